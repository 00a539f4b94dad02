// Part of the portal stand-in: the TRACES pages a deductor goes through (www.tdscpc.gov.in/app/ded):
// the login as deductor (the login page's default user type; user id, password, TAN and the
// captcha), the deductor's home, PAN verification (form type, PAN, Go: name and status of the
// PAN) and the declaration for non-filing of statements. A PAN whose digits are 0000 is not in
// the PAN database (name "Not Available", status "Invalid"); any other well-formed PAN belongs
// to "HOLDER <first five letters>" and is "Active". Plain HTML holding just the elements
// TdsAutomation finds, clicks, types into and reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public partial class Traces
    {
        static readonly Dictionary<string, string> TanBySession = new Dictionary<string, string>();

        static IResult DeductorLogin(HttpContext ctx, IFormCollection f)
        {
            var user = f["userId"].ToString();
            var tan = f["tanpan"].ToString();
            if (user == "" || f["psw"].ToString() != Eportal.Password || tan.Length != 10)
            {
                Record.Log("TRACES Login rejected user=" + user);
                return LoginPage("Invalid User ID / Password");
            }
            var sid = Guid.NewGuid().ToString("N").ToUpperInvariant();
            lock (Gate) TanBySession[sid] = tan;
            ctx.Response.Cookies.Append("JSESSIONID", sid, new CookieOptions { Path = "/app", Secure = true, HttpOnly = true });
            Record.Log("TRACES Login deductor user=" + user + " tan=" + tan);
            return Results.Redirect("/app/ded/home.xhtml");
        }

        static string SessionTan(HttpContext ctx)
        {
            var sid = ctx.Request.Cookies["JSESSIONID"];
            lock (Gate) return sid != null && TanBySession.TryGetValue(sid, out var t) ? t : null;
        }

        public sealed class DeductorPages : IHostRoutes
        {
            public string[] Hosts => new[] { "www.tdscpc.gov.in" };

            public void Map(WebApplication app)
            {
                var g = app.MapGroup("/app/ded").RequireHost(Hosts);
                g.MapGet("/home.xhtml", (HttpContext ctx) => Deductor(ctx, tan => Page("Deductor Home", Menu() + Err() + "<p>Welcome " + H(tan) + "</p>")));
                g.MapGet("/panverify.xhtml", (HttpContext ctx) => Deductor(ctx, tan => PanVerifyPage("26Q", "", "", "")));
                g.MapPost("/panverify.xhtml", (Func<HttpContext, Task<IResult>>)PanVerify);
                g.MapGet("/dclrtnaddnonfiling.xhtml", (HttpContext ctx) => Deductor(ctx, tan =>
                {
                    Record.Log("TRACES non-filing declaration page tan=" + tan);
                    return Page("Declaration for Non-Filing of Statement", Menu() + Err() +
                        "<form method='post' action='/app/ded/dclrtnaddnonfiling.xhtml'>Financial Year <select id='finYr' name='finYr'>" +
                        string.Concat(Enumerable.Range(2019, 8).Select(y => "<option>" + y + "-" + (y + 1) % 100 + "</option>")) + "</select> " +
                        "Quarter <select id='qrtr' name='qrtr'><option>Q1</option><option>Q2</option><option>Q3</option><option>Q4</option></select> " +
                        "Form Type <select id='frmType' name='frmType'><option>24Q</option><option>26Q</option><option>27Q</option><option>27EQ</option></select> " +
                        "Reason <input type='text' id='reason' name='reason'> <button type='submit' id='addNonFiling'>Add</button></form>");
                }));
            }

            static string Err(string text = "") => "<span id='err_Summary'>" + H(text) + "</span>";

            static IResult Deductor(HttpContext ctx, Func<string, IResult> page)
            {
                var tan = SessionTan(ctx);
                return tan == null ? Results.Redirect("/app/login.xhtml") : page(tan);
            }

            static IResult PanVerifyPage(string frmType, string pan, string name, string status) =>
                Page("PAN Verification", Menu() + Err() + "<form method='post' action='/app/ded/panverify.xhtml'>Form Type <select id='frmType1' name='frmType'>" +
                    string.Concat(new[] { "24Q", "26Q", "27Q", "27EQ" }.Select(t => "<option" + (t == frmType ? " selected" : "") + ">" + t + "</option>")) + "</select> " +
                    "PAN <input type='text' id='pannumber' name='pan' value='" + H(pan) + "'> <button type='submit' id='clickGo1'>Go</button></form>" +
                    "<table><tr><td>Name</td><td><span id='name'>" + H(name) + "</span></td></tr><tr><td>PAN Status</td><td><span id='status'>" + H(status) + "</span></td></tr></table>");

            static async Task<IResult> PanVerify(HttpContext ctx)
            {
                var tan = SessionTan(ctx);
                if (tan == null) return Results.Redirect("/app/login.xhtml");
                var f = await ctx.Request.ReadFormAsync();
                var pan = f["pan"].ToString().Trim().ToUpperInvariant();
                string name, status;
                if (!Regex.IsMatch(pan, "^[A-Z]{5}[0-9]{4}[A-Z]$")) { name = ""; status = ""; }
                else if (pan.Substring(5, 4) == "0000") { name = "Not Available"; status = "Invalid"; }
                else { name = "HOLDER " + pan.Substring(0, 5); status = "Active"; }
                Record.Log("TRACES panverify tan=" + tan + " frmType=" + f["frmType"] + " pan=" + pan + " status=" + status);
                return PanVerifyPage(f["frmType"], pan, name, status);
            }
        }
    }
}
