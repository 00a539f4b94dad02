// Part of the portal stand-in: ICAI's UDIN site (udin.icai.org) as CreateUdin fills it: the login
// (notice modal, member number, password and a captcha of digits issued through
// Record.Issue("captcha"), drawn as the UIDAI stand-in draws it) and the Generate UDIN form (the
// CBDT and fees notice modals, the firm registration number with its confirmation modal, document
// category, document type picked by typing its name, accounting year, document date and the
// particulars with their figures). The form is not submitted by the job; like a form that keeps a
// draft, the page posts its fields to /generate-udin/draft whenever they change (checked twice a
// second), logged as "UDIN draft member=... <field>=<value> ...". Every member has the password
// Eportal.Password.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public class Udin : IHostRoutes
    {
        public string[] Hosts => new[] { "udin.icai.org" };

        static readonly ConcurrentDictionary<string, string> MemberBySession = new ConcurrentDictionary<string, string>();
        static readonly string[] Particulars = { "Gross Turnover", "Net Profit", "Total Assets", "Tax Paid" };

        public void Map(WebApplication app)
        {
            app.MapGet("/", () => LoginPage("")).RequireHost(Hosts);
            app.MapGet("/captcha.png", () => Results.Bytes(Uidai.Png(Record.Issue("captcha", 5)), "image/png")).RequireHost(Hosts);
            app.MapPost("/login", (Func<HttpContext, Task<IResult>>)Login).RequireHost(Hosts);
            app.MapGet("/generate-udin", (HttpContext ctx) => Member(ctx) == null ? Results.Redirect("/") : FormPage()).RequireHost(Hosts);
            app.MapPost("/generate-udin/draft", (Func<HttpContext, Task<IResult>>)(async ctx =>
            {
                var member = Member(ctx);
                if (member == null) return Results.Unauthorized();
                var f = await ctx.Request.ReadFormAsync();
                Record.Log("UDIN draft member=" + member + " " + string.Join(" ", f.Keys.Where(k => f[k].ToString() != "").Select(k => k + "=" + f[k])));
                return Results.Ok();
            })).RequireHost(Hosts);
        }

        static string Member(HttpContext ctx)
        {
            var sid = ctx.Request.Cookies["udin_session"];
            return sid != null && MemberBySession.TryGetValue(sid, out var m) ? m : null;
        }

        static IResult Page(string title, string body) =>
            Results.Content("<!DOCTYPE html><html><head><meta charset='utf-8'><title>" + title + "</title><style>.modal{border:2px solid #888;padding:8px;margin:8px}</style></head><body>" +
                body + "</body></html>", "text/html", Encoding.UTF8);

        static string Modal(string id, string text, string buttons) =>
            "<div class='modal' id='" + id + "'><div><div><div><p>" + text + "</p></div><div></div><div>" + buttons + "</div></div></div></div>";

        static string Close => "<button type='button' onclick=\"this.closest('.modal').style.display='none'\">Close</button>";

        static IResult LoginPage(string error) => Page("UDIN Login",
            "<div class='modal' id='myModalAlert'><div><div><div><p>UDIN is mandatory for certificates issued by members.</p></div>" +
            "<div>" + Close + "</div></div></div></div>" + (error != "" ? "<div id='loginError'>" + error + "</div>" : "") +
            "<form id='login' method='post' action='/login'><div>Membership No. <input type='text' id='username' name='username'></div>" +
            "<div>Password <input type='password' id='exampleInputPassword1' name='password'></div>" +
            "<div><div><img src='/captcha.png' width='100' height='40' alt='captcha'></div><input type='text' id='captcha' name='captcha'></div>" +
            "<div><button type='submit'>Login</button></div></form>");

        static async Task<IResult> Login(HttpContext ctx)
        {
            var f = await ctx.Request.ReadFormAsync();
            var member = f["username"].ToString();
            if (f["captcha"].ToString() != Record.Issued("captcha")) return LoginPage("Invalid captcha");
            // Any non-empty membership number is treated as a member, with no lookup; the ICAI
            // site only admits registered members.
            if (member == "" || f["password"].ToString() != Eportal.Password)
            {
                Record.Log("UDIN login rejected member=" + member);
                return LoginPage("Invalid Membership No. or Password");
            }
            var sid = Guid.NewGuid().ToString("N");
            MemberBySession[sid] = member;
            ctx.Response.Cookies.Append("udin_session", sid, new CookieOptions { Path = "/", Secure = true, HttpOnly = true });
            Record.Log("UDIN login member=" + member);
            return Results.Redirect("/generate-udin");
        }

        static IResult FormPage()
        {
            string Options(params string[] values) => "<option value=''>--Select--</option>" + string.Concat(values.Select(v => "<option value='" + v + "'>" + v + "</option>"));
            var items = string.Concat(Particulars.Select((p, i) => "<div><input type='text' id='itemName" + (i + 1) + "' name='itemName" + (i + 1) + "' value='" + p +
                "' readonly> <input type='text' id='keywordName" + (i + 1) + "' name='keywordName" + (i + 1) + "'></div>"));
            // The choices are fixed: two firm registration numbers whatever the member, and three
            // document types, whereas the ICAI form offers many more document types.
            return Page("Generate UDIN",
                Modal("cbdtModal", "Certificates uploaded on the CBDT portal need a UDIN.", Close) +
                Modal("COPFeesModal", "Please ensure your certificate of practice fees are paid.", Close) +
                "<div class='modal' id='dialog-confirm_frn' style='display:none'><div><div><div><p>Use this firm registration number?</p></div><div></div><div>" +
                "<button type='button' onclick=\"this.closest('.modal').style.display='none'\">Yes</button><button type='button'>No</button></div></div></div></div>" +
                "<form id='frnGenerateUDIN'>" +
                "<div><label><input type='radio' id='DocumentIssuedRadio38' name='issuedIn' value='Firm' checked>Firm</label></div>" +
                "<div>Firm Registration Number <select id='FirmRegistrationNumber' name='FirmRegistrationNumber' " +
                "onchange=\"document.getElementById('dialog-confirm_frn').style.display='block'\">" + Options("001234S", "004321N") + "</select></div>" +
                "<div></div><div></div><div></div><div></div>" +
                "<div><div><div><div><div>Category</div><div><div><label><input type='radio' name='DocumentCategory' value='Certificate'>Certificate</label></div></div></div></div></div></div>" +
                "<div>Document Type <select id='DocumentTypesSub' name='DocumentTypesSub' style='display:none'>" +
                Options("Form 3CD", "Form 10B", "Net Worth Certificate") + "</select><div id='DocumentTypesSub_chosen'><a><input type='text' autocomplete='off' " +
                "onkeydown=\"if(event.key=='Enter'){var t=this.value.toLowerCase(),s=document.getElementById('DocumentTypesSub');" +
                "for(var o of s.options)if(o.text.toLowerCase()==t){s.value=o.value;}event.preventDefault();}\"></a></div></div>" +
                "<div>Accounting Year <select id='accountingYear' name='accountingYear'>" + Options("2022-23", "2023-24", "2024-25") + "</select></div>" +
                "<div>Document Date <input type='text' id='DocumentDate' name='DocumentDate'></div>" + items + "</form>" +
                "<script>var sent='';setInterval(function(){var d=new URLSearchParams(new FormData(document.getElementById('frnGenerateUDIN')));" +
                "d.delete('itemName1');d.delete('itemName2');d.delete('itemName3');d.delete('itemName4');var s=d.toString();" +
                "if(s!=sent){sent=s;fetch('/generate-udin/draft',{method:'POST',body:d});}},500);</script>");
        }
    }
}
