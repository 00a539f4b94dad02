// Part of the portal stand-in: the TRACES pages (www.tdscpc.gov.in/app) a taxpayer goes through for
// Form 26AS: login (user type, user id, password, PAN, a captcha of digits issued through
// Record.Issue("captcha") that the person at the browser types), the Form 26AS request page, the
// requested-downloads page, and the download servlet with the file it points to (a zip holding
// the statement as text). Plain HTML holding just the elements the programs find, click, type into
// and read. Every user id has the password Eportal.Password. A request is ready at once. The real
// file's zip is protected by a password; this one is not.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public partial class Traces : IHostRoutes
    {
        public string[] Hosts => new[] { "www.tdscpc.gov.in" };

        sealed class Request26As
        {
            public string ReqNo, Pan, Year, View;
            public List<string> Deductees = new List<string>();   // a deductor's KYC: "PAN:amount deducted"
        }

        static readonly object Gate = new object();
        static readonly Dictionary<string, string> PanBySession = new Dictionary<string, string>();
        static readonly Dictionary<string, Request26As> Requests = new Dictionary<string, Request26As>();

        public void Map(WebApplication app)
        {
            var g = app.MapGroup("/app").RequireHost(Hosts);
            g.MapGet("/login.xhtml", () => LoginPage(null));
            g.MapPost("/login.xhtml", (Func<HttpContext, Task<IResult>>)Login);
            g.MapGet("/tap/home.xhtml", (HttpContext ctx) => Authed(ctx, pan => Page("Home", Menu() + "<p>Welcome " + H(pan) + "</p>")));
            g.MapGet("/tap/view26AS.xhtml", (HttpContext ctx) => Authed(ctx, pan => View26AsPage()));
            g.MapPost("/tap/view26AS.xhtml", (Func<HttpContext, Task<IResult>>)Request26AsFile);
            g.MapGet("/tap/tpfiledwnld.xhtml", (HttpContext ctx) => Authed(ctx, pan => DownloadsPage(pan, ctx.Request.Query["reqNo"])));
            g.MapPost("/srv/DownloadServlet", (Func<HttpContext, Task<IResult>>)DownloadLink);
            g.MapGet("/srv/GetFile", (HttpContext ctx) => File26As(ctx.Request.Query["reqNo"]));
            g.MapGet("/logout.xhtml", (HttpContext ctx) =>
            {
                var sid = ctx.Request.Cookies["JSESSIONID"];
                lock (Gate) if (sid != null) PanBySession.Remove(sid);
                return Page("Logged out", "<p>You have been logged out.</p>");
            });
        }

        static IResult Page(string title, string body) =>
            Results.Content("<!DOCTYPE html><html><head><meta charset='utf-8'><title>" + title + "</title></head><body>" + body + "</body></html>",
                "text/html", Encoding.UTF8);

        static string H(string s) => WebUtility.HtmlEncode(s ?? "");

        // The top menu; its eleventh entry is the Logout link.
        static string Menu()
        {
            var items = new[] { "Home", "Statements / Forms", "View Tax Credit", "Downloads", "Profile", "Communications", "Grievances", "Tutorials", "Help", "Contact Us" }
                .Select((t, i) => "<li><a href='/app/tap/" + (i == 2 ? "view26AS" : i == 3 ? "tpfiledwnld" : "home") + ".xhtml'>" + t + "</a></li>");
            return "<ul id='top_left'>" + string.Concat(items) + "<li><a href='/app/logout.xhtml'>Logout</a></li></ul>";
        }

        // A deductor's login error goes where the deductor's login reads it (err_Summary).
        static IResult LoginPage(string error, string errorId = "loginErr")
        {
            var captcha = Record.Issue("captcha", 5);
            // The verification code appears here as plain text digits inside the captchaImg div,
            // while the TRACES login shows it as an image.
            return Page("TRACES Login", (error != null ? "<div id='" + errorId + "'>" + H(error) + "</div>" : "") +
                "<form method='post' action='/app/login.xhtml'>" +
                "<label><input type='radio' id='tded' name='usertype' value='ded' checked>Deductor</label> " +
                "<label><input type='radio' id='tpao' name='usertype' value='tp'>Taxpayer</label><br>" +
                "User ID <input type='text' id='userId' name='userId'><br>" +
                "Password <input type='password' id='psw' name='psw'><br>" +
                "PAN <input type='text' id='tanpan' name='tanpan'><br>" +
                "<div id='captchaImg' style='display:inline-block;width:180px;height:50px;background:#eee;font:bold 36px monospace;letter-spacing:6px'>" + captcha + "</div><br>" +
                "Verification Code <input type='text' id='captcha' name='captcha' autocomplete='off'><br>" +
                "<button type='submit' id='clickLogin'>Login</button></form>");
        }

        static async Task<IResult> Login(HttpContext ctx)
        {
            var f = await ctx.Request.ReadFormAsync();
            var user = f["userId"].ToString();
            var pan = f["tanpan"].ToString();
            if (f["captcha"].ToString() != Record.Issued("captcha"))
                return LoginPage("Please enter valid verification code", f["usertype"].ToString() == "ded" ? "err_Summary" : "loginErr");
            if (f["usertype"].ToString() == "ded") return DeductorLogin(ctx, f);   // Traces.Deductor.cs
            if (f["usertype"].ToString() != "tp" || user == "" || f["psw"].ToString() != Eportal.Password || pan == "")
            {
                Record.Log("TRACES Login rejected user=" + user);
                return LoginPage("Invalid User ID / Password");
            }
            var sid = Guid.NewGuid().ToString("N").ToUpperInvariant();
            lock (Gate) PanBySession[sid] = pan;
            ctx.Response.Cookies.Append("JSESSIONID", sid, new CookieOptions { Path = "/app", Secure = true, HttpOnly = true });
            Record.Log("TRACES Login user=" + user + " pan=" + pan);
            return Results.Redirect("/app/tap/home.xhtml");
        }

        static string SessionPan(HttpContext ctx)
        {
            var sid = ctx.Request.Cookies["JSESSIONID"];
            lock (Gate) return sid != null && PanBySession.TryGetValue(sid, out var p) ? p : null;
        }

        static IResult Authed(HttpContext ctx, Func<string, IResult> page)
        {
            var pan = SessionPan(ctx);
            return pan == null ? Results.Redirect("/app/login.xhtml") : page(pan);
        }

        static IResult View26AsPage()
        {
            var years = Enumerable.Range(2019, 8).Select(y => "<option value='" + y + "'>" + y + "-" + (y + 1) % 100 + "</option>");
            return Page("View Form 26AS", Menu() + "<form method='post' action='/app/tap/view26AS.xhtml'>" +
                "Assessment Year <select id='AssessmentYearDropDown' name='ay'><option value=''>--Select--</option>" + string.Concat(years) + "</select> " +
                "View As <select id='viewType' name='viewType'><option value=''>--Select--</option><option value='HTML'>HTML</option><option value='Text'>Text</option></select> " +
                "<button type='submit' id='btnSubmit'>View / Download</button></form>");
        }

        static async Task<IResult> Request26AsFile(HttpContext ctx)
        {
            var pan = SessionPan(ctx);
            if (pan == null) return Results.Redirect("/app/login.xhtml");
            var f = await ctx.Request.ReadFormAsync();
            if (f["ay"].ToString() == "" || f["viewType"].ToString() == "")
                return Page("View Form 26AS", Menu() + "<div id='ui-id-4'>Please select Assessment Year and View As.</div>");
            var r = new Request26As { Pan = pan, Year = f["ay"], View = f["viewType"] };
            lock (Gate)
            {
                r.ReqNo = (100000000 + Requests.Count + 1).ToString();
                Requests[r.ReqNo] = r;
            }
            Record.Log("TRACES 26AS request " + r.ReqNo + " pan=" + pan + " ay=" + r.Year + " view=" + r.View);
            return Page("View Form 26AS", Menu() +
                "<div role='dialog'><div id='ui-id-4'>Your request for Form 26AS has been submitted successfully. Request Number is " + r.ReqNo +
                ". Please download the file from Requested Downloads.</div><button type='button'>Ok</button></div>");
        }

        // The requests of this PAN; with reqNo, only that one, in the row with id 1 (status in the
        // seventh cell, remark in the eighth).
        static IResult DownloadsPage(string pan, string reqNo)
        {
            List<Request26As> rows;
            lock (Gate) rows = Requests.Values.Where(r => r.Pan == pan && (string.IsNullOrEmpty(reqNo) || r.ReqNo == reqNo)).ToList();
            var table = string.Concat(rows.Select((r, i) => "<tr id='" + (i + 1) + "'><td>" + (i + 1) + "</td><td>" + r.ReqNo + "</td><td>" + H(r.Pan) +
                "</td><td>Form 26AS</td><td>" + H(r.Year) + "</td><td>" + H(r.View) + "</td><td>Available</td><td></td></tr>"));
            return Page("Requested Downloads", Menu() + "<form method='get' action='/app/tap/tpfiledwnld.xhtml'>" +
                "Request Number <input type='text' id='reqNo' name='reqNo'> <button type='submit' id='getListByReqId'>View Request</button></form>" +
                "<table id='requestList'><tr><th>Sr</th><th>Request No</th><th>PAN</th><th>Type</th><th>AY</th><th>View</th><th>Status</th><th>Remarks</th></tr>" + table + "</table>");
        }

        static async Task<IResult> DownloadLink(HttpContext ctx)
        {
            var pan = SessionPan(ctx);
            var reqNo = (await ctx.Request.ReadFormAsync())["reqNo"].ToString();
            Request26As r;
            lock (Gate) Requests.TryGetValue(reqNo, out r);
            if (pan == null || r == null || r.Pan != pan)
                return Results.Text("[{\"error\":\"Invalid request\"}]", "application/json");
            return Results.Text("[{\"url\":\"https://www.tdscpc.gov.in/app/srv/GetFile?reqNo=" + reqNo + "\"}]", "application/json");
        }

        static IResult File26As(string reqNo)
        {
            Request26As r;
            lock (Gate) Requests.TryGetValue(reqNo ?? "", out r);
            if (r == null) return Results.NotFound();
            if (r.View is "Conso" or "Form16") return DeductorFile(r);   // Traces.Deductor.cs
            // The TDS rows (1% deducted, as in the Conso file): each deductor that gave this PAN for the
            // financial year before the AY (DeductorTds), else one from the deductor <PAN's letters 1-4>0<PAN's
            // digits><PAN's last letter>, 25000 × the AY's last two digits paid.
            var tds = DeductorTds(r.Pan, (int.Parse(r.Year) - 1) + (int.Parse(r.Year) % 100).ToString("D2"));
            if (tds.Count == 0) tds.Add((r.Pan.Substring(0, 4) + "0" + r.Pan.Substring(5), 250m * (int.Parse(r.Year) % 100)));
            // Only the header lines and the PART-I rows are written; the TRACES Form 26AS text
            // file goes on with further parts (PART-II onward), which this stub leaves out.
            var text = string.Join("\r\n", new[]
            {
                "Annual Tax Statement under Section 203AA of the Income Tax Act, 1961",
                "Permanent Account Number (PAN)^" + r.Pan,
                "Assessment Year^" + r.Year + "-" + (int.Parse(r.Year) + 1) % 100,
                "PART-I - Details of Tax Deducted at Source",
            }.Concat(tds.Select((t, i) => (i + 1) + "^DEDUCTOR " + t.Tan + "^" + t.Tan + "^" + Amount(t.Tax * 100) + "^" + Amount(t.Tax) + "^" + Amount(t.Tax))));
            var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            using (var w = new StreamWriter(zip.CreateEntry(r.Pan + "-" + r.Year + ".txt").Open(), new UTF8Encoding(false)))
                w.Write(text);
            return Results.Bytes(ms.ToArray(), "application/zip", r.Pan + "-" + r.Year + ".zip");
        }
    }
}
