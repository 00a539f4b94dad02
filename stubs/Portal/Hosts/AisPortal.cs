// Part of the portal stand-in: the AIS portal's browser pages (ais.insight.gov.in) that DownloadTis
// and DownloadAis's open mode drive after the e-filing hand-off: /portal/access?param1..3 (param1
// carries the user, as the e-filing stand-in's aisIntegrationService gives it) opens the AIS home:
// the Activity History link, the AIS tab, the financial-year menu, the TIS and AIS cards whose
// download icons open the download dialogs, and their Download buttons, which download the PDF
// (the PAN's salary and dividend of the year as Insight.cs derives them, protected with the
// password the e-filing stand-in gives its notices) as
// XXX<PAN 4-9>X_<yyyy-yy>_<TIS|AIS>.pdf; logged as "AIS <TIS|AIS> download user=... fy=...".
// Also www.google.com, which the jobs open first only to read the browser's user agent: an empty
// page.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    /// <summary>
    /// Serves a browser flow that turns an e-filing hand-off into a PDF download. The access route
    /// checks the hand-off query, stores the user under a fresh random session id in the shared
    /// UserBySession map, sets that id as a cookie and answers with the home page. The download
    /// route finds the PAN again through that cookie, so it works only after an access call in the
    /// same browser. The home page's script keeps the chosen year in a variable and passes it to
    /// the download route as ?fy=, which picks both the year of the figures and the file name.
    /// </summary>
    public class AisPortal : IHostRoutes
    {
        public string[] Hosts => new[] { "ais.insight.gov.in", "www.google.com" };

        /// <summary>
        /// Session id to PAN, shared by all requests and so concurrent. No route removes an entry,
        /// so each access call adds one that lasts as long as the process.
        /// </summary>
        static readonly ConcurrentDictionary<string, string> UserBySession = new ConcurrentDictionary<string, string>();

        public void Map(WebApplication app)
        {
            // Only the title and an empty body, which is enough for a page the jobs load just to
            // read the user agent.
            app.MapGet("/", () => Results.Content("<!DOCTYPE html><html><head><title>Google</title></head><body></body></html>", "text/html", Encoding.UTF8))
                .RequireHost("www.google.com");
            var g = app.MapGroup("/portal").RequireHost("ais.insight.gov.in");
            g.MapGet("/access", (HttpContext ctx) =>
            {
                string user;
                // param1 is base64 of the UTF-8 user id. Text that is not base64 gives an empty
                // user, which the length check below then turns away.
                try { user = Encoding.UTF8.GetString(Convert.FromBase64String(ctx.Request.Query["param1"].ToString())); }
                catch (FormatException) { user = ""; }
                // The user must be exactly 10 characters, param2 exactly "efiling" and param3
                // anything non-empty. A failure gets an ordinary 200 page with a session-expired
                // message, not an error status.
                if (user.Length != 10 || ctx.Request.Query["param2"] != "efiling" || ctx.Request.Query["param3"].ToString() == "")
                    return Results.Content("<html><body><p>Session expired. Please login through the e-filing portal.</p></body></html>", "text/html");
                // Every successful access makes a new id, so opening the link again gives the
                // browser a new cookie while the old entry stays in the map.
                var sid = Guid.NewGuid().ToString("N");
                UserBySession[sid] = user;
                // Secure means the browser sends the cookie back only over HTTPS, and HttpOnly
                // hides it from the page's script; the download links need neither, because they
                // are plain navigations.
                ctx.Response.Cookies.Append("ais_session", sid, new CookieOptions { Path = "/", Secure = true, HttpOnly = true });
                return Results.Content(Home(user), "text/html", Encoding.UTF8);
            });
            // ASP.NET Core matches regex route constraints without regard to case, so
            // /download/TIS also reaches this handler; the kind is upper-cased below either way.
            g.MapGet("/download/{kind:regex(^(tis|ais)$)}", (HttpContext ctx, string kind) =>
            {
                var sid = ctx.Request.Cookies["ais_session"];
                // A missing cookie, or an id this process did not issue, gets 401 before anything
                // is logged.
                if (sid == null || !UserBySession.TryGetValue(sid, out var pan)) return Results.Unauthorized();
                var fy = ctx.Request.Query["fy"].ToString();   // yyyy-yy
                // y is the start year that FyStart reads from the fy text; when it yields no
                // number the request gets 400. The script always sends a value from the year menu,
                // by default 2024-25.
                if (Insight.FyStart(fy) is not int y) return Results.BadRequest();
                var k = kind.ToUpperInvariant();
                Record.Log("AIS " + k + " download user=" + pan + " fy=" + fy);
                var pdf = Pdf.Make(k == "TIS" ? "Taxpayer Information Summary (TIS)" : "Annual Information Statement (AIS)",
                    new[] { "PAN: " + pan, "Financial Year: " + fy, "Salary: " + Insight.Salary(pan, y), "Dividend: " + Insight.Dividend(pan, y) }, Eportal.IntimationPassword(pan));
                // The stored PAN always has 10 characters, because access checked it, so
                // Substring(3, 6) is safe. It takes characters 4 to 9: ABCDE1234F with fy 2024-25
                // gives XXXDE1234X_2024-25_TIS.pdf.
                return Results.File(pdf, "application/pdf", "XXX" + pan.Substring(3, 6) + "X_" + fy + "_" + k + ".pdf");
            });
        }

        /// <summary>
        /// Both download dialogs start hidden and open only from the download icons. The AIS
        /// section opens only from the AIS tab. Each Download button sends the browser to the
        /// download route with the year held in the script's fy variable and closes its dialog.
        /// </summary>
        static string Home(string pan)
        {
            // One menu button for each start year from 2021 to 2025. The label and value come from
            // y and (y + 1) % 100, so 2024 gives "2024-25".
            var years = string.Concat(Enumerable.Range(2021, 5).Select(y => "<button type='button' onclick=\"pick('" + y + "-" + (y + 1) % 100 + "')\">F.Y. " + y + "-" + (y + 1) % 100 + "</button>"));
            return "<!DOCTYPE html><html><head><meta charset='utf-8'><title>AIS</title></head><body>" +
                "<div id='overlay'><div></div><div><div><mat-dialog-container id='dialog' style='display:none'><app-summary-download>" +
                "<div>Download TIS</div><div><div><div><div>Taxpayer Information Summary</div><div>Format: PDF</div>" +
                "<div><button type='button' onclick=\"location.href='/portal/download/tis?fy='+fy;document.getElementById('dialog').style.display='none'\">Download</button></div>" +
                "</div></div></div></app-summary-download></mat-dialog-container>" +
                "<mat-dialog-container id='mat-dialog-0' style='display:none'><app-download><div>Download AIS</div><div><div><div><div>Annual Information Statement PDF</div>" +
                "<div><button type='button' onclick=\"location.href='/portal/download/ais?fy='+fy;document.getElementById('mat-dialog-0').style.display='none'\">Download</button></div>" +
                "</div></div></div></app-download></mat-dialog-container></div></div></div>" +
                "<div id='header'><span>Home</span> <span>Activity History</span> <span>" + pan + "</span></div>" +
                "<div id='content-page'><div>" +
                "<app-ais-instructions><div><app-ais-dash-tabs><nav><a href='#'>Home</a><a href='#' onclick=\"document.querySelector('app-ais').style.display='block';return false\">AIS</a></nav>" +
                "</app-ais-dash-tabs></div></app-ais-instructions>" +
                "<app-ais style='display:none'><div><div>" +
                "<div><button type='button' id='dropdownMenuButton' onclick=\"document.getElementById('fyMenu').style.display='block'\">F.Y. <span id='fy'>2024-25</span></button>" +
                "<div id='fyMenu' style='display:none'>" + years + "</div></div>" +
                "<div><div><app-ais-card><div><div>Taxpayer Information Summary (TIS)</div><div><div>TIS</div>" +
                "<div><img alt='download' width='24' height='24' src='data:image/gif;base64,R0lGODlhAQABAIAAAAAAAP///ywAAAAAAQABAAACAUwAOw==' style='border:1px solid #000' " +
                "onclick=\"document.getElementById('dialog').style.display='block'\"></div></div></div></app-ais-card></div>" +
                "<div><app-ais-card><div><div>Annual Information Statement (AIS)</div><div><div>AIS</div><div><div>" +
                "<img alt='view' width='24' height='24' src='data:image/gif;base64,R0lGODlhAQABAIAAAAAAAP///ywAAAAAAQABAAACAUwAOw=='>" +
                "<img alt='download' width='24' height='24' src='data:image/gif;base64,R0lGODlhAQABAIAAAAAAAP///ywAAAAAAQABAAACAUwAOw==' style='border:1px solid #000' " +
                "onclick=\"document.getElementById('mat-dialog-0').style.display='block'\"></div></div></div></div></app-ais-card></div></div>" +
                "</div></div></app-ais></div></div>" +
                "<script>var fy='2024-25';function pick(y){fy=y;document.getElementById('fy').textContent=y;document.getElementById('fyMenu').style.display='none';}</script>" +
                "</body></html>";
        }
    }
}
