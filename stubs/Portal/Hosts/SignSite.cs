// Part of the portal stand-in: the signing site's sign-up pages that PantaSignUsingAadhaar and
// PantaSignUsingPan fill. Their address is the job's argument; here they are
// https://esign.example/signup/aadhaar (offline e-KYC XML, share code, contact, password; Next
// posts the form, kept as PORTAL_RECORD/esign/<PAN or phone>/ with a log line "ESIGN aadhaar ...")
// and https://esign.example/signup/pan (no submit button: like a form that keeps a draft, the page
// posts the fields to /signup/draft shortly after typing stops; logged as "ESIGN pan-draft ...").
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public class SignSite : IHostRoutes
    {
        public string[] Hosts => new[] { "esign.example" };

        public void Map(WebApplication app)
        {
            var g = app.MapGroup("/signup").RequireHost(Hosts);
            g.MapGet("/aadhaar", () => Page("Sign up with Aadhaar",
                "<form method='post' action='/signup/aadhaar' enctype='multipart/form-data'>" +
                "Offline e-KYC XML / zip <input type='file' id='XmlFile' name='XmlFile'><br>" +
                "Share Code <input type='text' id='ShareCode' name='ShareCode'><br>" +
                "PAN <input type='text' id='PanNo' name='PanNo'><br>" +
                "Mobile <input type='text' id='PhoneNumber' name='PhoneNumber'><br>" +
                "Email <input type='text' id='Email' name='Email'><br>" +
                "Password <input type='password' id='Password' name='Password'><br>" +
                "Confirm Password <input type='password' id='CPassword' name='CPassword'><br>" +
                "<button type='submit' id='BtnNext'>Next</button></form>"));
            g.MapPost("/aadhaar", (Func<HttpContext, Task<IResult>>)Aadhaar);
            g.MapGet("/pan", () => Page("Sign up with PAN",
                "<form id='f'>PAN <input type='text' id='PanNo' name='PanNo'><br>" +
                "Full Name <input type='text' id='FullName' name='FullName'><br>" +
                "Gender <label><input type='radio' id='Male' name='Gender' value='M'>Male</label>" +
                "<label><input type='radio' id='female' name='Gender' value='F'>Female</label>" +
                "<label><input type='radio' id='others' name='Gender' value='O'>Others</label><br>" +
                string.Concat(new[] { "DateOfBirth", "Email", "PhoneNumber", "City", "State", "CountryId" }
                    .Select(n => n + " <input type='text' id='" + n + "' name='" + n + "'><br>")) +
                "Password <input type='password' id='Password' name='Password'><br>" +
                "Confirm Password <input type='password' id='CPassword' name='CPassword'><br>" +
                "Address <textarea id='Address' name='Address'></textarea><br>" +
                "Pincode <input type='text' id='Pincode' name='Pincode'></form>" +
                "<script>var t;function save(){clearTimeout(t);t=setTimeout(function(){" +
                "fetch('/signup/draft',{method:'POST',body:new URLSearchParams(new FormData(document.getElementById('f')))});},400);}" +
                "document.getElementById('f').addEventListener('input',save);document.getElementById('f').addEventListener('change',save);</script>"));
            g.MapPost("/draft", async (HttpContext ctx) =>
            {
                var f = await ctx.Request.ReadFormAsync();
                Record.Log("ESIGN pan-draft " + string.Join(" ", f.Keys.Where(k => !k.Contains("Password")).Select(k => k + "=" + f[k])) +
                    " passwordsMatch=" + (f["Password"].ToString() != "" && f["Password"] == f["CPassword"]));
                return Results.Ok();
            });
        }

        static IResult Page(string title, string body) =>
            Results.Content("<!DOCTYPE html><html><head><meta charset='utf-8'><title>" + title + "</title></head><body>" + body + "</body></html>",
                "text/html", Encoding.UTF8);

        static async Task<IResult> Aadhaar(HttpContext ctx)
        {
            var f = await ctx.Request.ReadFormAsync();
            var file = f.Files["XmlFile"];
            var id = f["PanNo"].ToString() != "" ? f["PanNo"].ToString() : f["PhoneNumber"].ToString();
            if (file == null || f["ShareCode"].ToString().Length != 4 || f["Password"] != f["CPassword"])
            {
                Record.Log("ESIGN aadhaar rejected id=" + id);
                return Page("Sign up with Aadhaar", "<div id='error'>Please upload the e-KYC file, a 4 digit share code and matching passwords.</div>");
            }
            var dir = Path.Combine(Record.Folder, "esign", id);
            Directory.CreateDirectory(dir);
            using (var s = File.Create(Path.Combine(dir, Path.GetFileName(file.FileName))))
                await file.CopyToAsync(s);
            Record.Log("ESIGN aadhaar file=" + Path.GetFileName(file.FileName) + " ShareCode=" + f["ShareCode"] + " PanNo=" + f["PanNo"] +
                " PhoneNumber=" + f["PhoneNumber"] + " Email=" + f["Email"]);
            return Page("Verify mobile", "<p>An OTP has been sent to " + System.Net.WebUtility.HtmlEncode(f["PhoneNumber"]) + ".</p>");
        }
    }
}
