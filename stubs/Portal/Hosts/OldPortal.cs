// Part of the portal stand-in: the old e-filing portal's pages (incometaxindiaefiling.gov.in and its
// portal., www. and www1. hosts), plain HTML holding just the elements the programs find, click,
// type into and read. Every user id has the password OldPortal.Password; the login page shows a
// captcha of digits (issued through Record.Issue("captcha")) that the person at the browser types.
// What is submitted is logged ("OLDPORTAL <page> key=value ...") and uploaded files are kept in
// PORTAL_RECORD/oldportal/<page>/<file name>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public partial class OldPortal : IHostRoutes
    {
        public const string Password = Eportal.Password;
        public string[] Hosts => new[]
        {
            "incometaxindiaefiling.gov.in", "portal.incometaxindiaefiling.gov.in",
            "www.incometaxindiaefiling.gov.in", "www1.incometaxindiaefiling.gov.in",
        };

        static readonly object Gate = new object();
        static readonly Dictionary<string, string> UserBySession = new Dictionary<string, string>();
        // The PAN an ERI (a user id starting with ERI) typed at its login: its home page lists that PAN's returns.
        static readonly Dictionary<string, string> ClientBySession = new Dictionary<string, string>();

        public void Map(WebApplication app)
        {
            var g = app.MapGroup("").RequireHost(Hosts);
            g.MapGet("/home", () => Page("Income Tax Department", "<a href='/e-Filing/UserLogin/LoginHome.html'>Login Here</a>"));
            g.MapGet("/e-Filing/UserLogin/LoginHome.html", (HttpContext ctx) => LoginPage(null, null, "", ""));
            g.MapPost("/e-Filing/UserLogin/LoginHome.html", (Func<HttpContext, Task<IResult>>)Login);
            g.MapGet("/e-Filing/CreateCaptcha.do", () => Results.Bytes(CaptchaBmp(Record.Issued("captcha") ?? Record.Issue("captcha")), "image/bmp"));
            g.MapGet("/e-Filing/RefreshCaptcha.do", () => { Record.Issue("captcha"); return Results.Redirect("/e-Filing/CreateCaptcha.do?" + Guid.NewGuid().ToString("N")); });
            g.MapGet("/e-Filing/Logout.html", (HttpContext ctx) => Logout(ctx));
            g.MapGet("/e-Filing/MyAccount/MyAccountHome.html", (HttpContext ctx) => Authed(ctx, Home));
            g.MapGet("/e-Filing/MyAccount/UploadReturn.html", (HttpContext ctx) => Authed(ctx, UploadReturnPage));
            g.MapPost("/e-Filing/MyAccount/UploadReturn.html", (Func<HttpContext, Task<IResult>>)(ctx => Received(ctx, "UploadReturn", "Return uploaded successfully")));
            g.MapGet("/e-Filing/MyAccount/UploadForms.html", (HttpContext ctx) => Authed(ctx, UploadFormsPage));
            g.MapPost("/e-Filing/MyAccount/UploadForms.html", (Func<HttpContext, Task<IResult>>)(ctx => Received(ctx, "UploadForms", "Form uploaded successfully")));
            g.MapGet("/e-Filing/MyAccount/ViewEfiledRecords.html", (HttpContext ctx) => Authed(ctx, EfiledRecords));
            g.MapGet("/e-Filing/MyAccount/ViewMyDetails.html", (HttpContext ctx) => Authed(ctx, ItrVPdf));
            MapSigning(g);
            MapTds(g);
        }

        // ---- pages ----

        static IResult Page(string title, string body, string head = "") =>
            Results.Content("<!DOCTYPE html><html><head><meta charset='utf-8'><title>" + title + "</title>" + head +
                            "</head><body>" + body + "</body></html>", "text/html", Encoding.UTF8);

        static string H(string s) => WebUtility.HtmlEncode(s ?? "");

        // The login form: table rows as the programs read them (row 6: field error, row 10: captcha
        // image and refresh link, row 12: the captcha message); Tab leads from the date of birth to the captcha.
        // After a refused login the user id and date of birth stay filled in and the password has the focus.
        static IResult LoginPage(string actionMessage, string captchaMessage, string user, string dob)
        {
            Record.Issue("captcha");
            var rows = new[]
            {
                "<td>User ID <input type='text' id='Login_userName' name='userName' value='" + H(user) + "'></td>",
                "<td>Password <input type='password' id='Login_password' name='password'" + (user != "" ? " autofocus" : "") + "></td>",
                "<td>Date of Birth <input type='text' id='dateField1' name='dob' value='" + H(dob) + "'></td>",
                "<td></td>", "<td></td>",
                "<td><div class='" + (actionMessage != null ? "error" : "") + "'>" + H(actionMessage) + "</div></td>",
                "<td></td>", "<td></td>", "<td></td>",
                "<td><div><img id='captchaImg' src='/e-Filing/CreateCaptcha.do?" + Guid.NewGuid().ToString("N") + "' width='180' height='60'></div>" +
                "<div><a href='#' tabindex='-1' onclick=\"document.getElementById('captchaImg').src='/e-Filing/RefreshCaptcha.do?'+Math.random();return false;\">Refresh</a></div></td>",
                "<td>Captcha <input type='text' id='Login_captchaCode' name='captchaCode' autocomplete='off'></td>",
                "<td><div>" + H(captchaMessage) + "</div></td>",
                "<td><input type='submit' id='Login_submit' value='Login'> PAN <input type='text' id='userPanFiled' name='pan'></td>",
            };
            return Page("Login", (actionMessage != null ? "<ul id='actionMessages'><li>" + H(actionMessage) + "</li></ul>" : "") +
                "<form id='Login' method='post' action='/e-Filing/UserLogin/LoginHome.html'><table><tbody>" +
                string.Concat(rows.Select(r => "<tr>" + r + "</tr>")) + "</tbody></table></form>");
        }

        static async Task<IResult> Login(HttpContext ctx)
        {
            var f = await ctx.Request.ReadFormAsync();
            var user = f["userName"].ToString();
            if (f["captchaCode"].ToString() != Record.Issued("captcha"))
            {
                Record.Log("OLDPORTAL Login rejected captcha user=" + user);
                return LoginPage(null, "Invalid Code. Please enter the code as it appears in the image.", user, f["dob"]);
            }
            if (user == "" || f["password"].ToString() != Password)
            {
                Record.Log("OLDPORTAL Login rejected password user=" + user);
                return LoginPage("Invalid UserId/Password", null, user, f["dob"]);
            }
            var sid = Guid.NewGuid().ToString("N").ToUpperInvariant();
            var client = f["pan"].ToString();
            lock (Gate)
            {
                UserBySession[sid] = user;
                if (client != "" && user.StartsWith("ERI")) ClientBySession[sid] = client;
            }
            ctx.Response.Cookies.Append("JSESSIONID", sid, new CookieOptions { Path = "/", Secure = true, HttpOnly = true });
            Record.Log("OLDPORTAL Login user=" + user + " dob=" + f["dob"]);
            return Results.Redirect("/e-Filing/MyAccount/MyAccountHome.html?ID=" + sid);
        }

        static string SessionUser(HttpContext ctx)
        {
            var sid = ctx.Request.Cookies["JSESSIONID"];
            lock (Gate) return sid != null && UserBySession.TryGetValue(sid, out var u) ? u : null;
        }

        static IResult Authed(HttpContext ctx, Func<HttpContext, string, string, IResult> page)
        {
            var user = SessionUser(ctx);
            return user == null ? Results.Redirect("/e-Filing/UserLogin/LoginHome.html") : page(ctx, user, ctx.Request.Cookies["JSESSIONID"]);
        }

        static IResult Logout(HttpContext ctx)
        {
            var sid = ctx.Request.Cookies["JSESSIONID"];
            lock (Gate) if (sid != null) { UserBySession.Remove(sid); ClientBySession.Remove(sid); }
            ctx.Response.Cookies.Delete("JSESSIONID");
            Record.Log("OLDPORTAL Logout");
            return Page("Logged out", "<p>You have been logged out.</p>");
        }

        // Header of the signed-in pages: div[1]/div[1]/a and div[1]/div[2]/div[2]/a carry ID=<session>.
        static string Header(string user, string sid) =>
            "<div id='header'><div><div><a href='/e-Filing/MyAccount/MyAccountHome.html?ID=" + sid + "'>Home</a></div>" +
            "<div><div>Welcome " + H(user) + "</div><div><a href='/e-Filing/Logout.html?ID=" + sid + "'>Logout</a></div></div></div></div>";

        static IResult Home(HttpContext ctx, string user, string sid) => Page("My Account", Header(user, sid) + ClientReturns(sid) +
            "<div><a href='/e-Filing/MyAccount/UploadReturn.html?ID=" + sid + "'>Upload Return</a> " +
            "<a href='/e-Filing/MyAccount/UploadForms.html?ID=" + sid + "'>Upload Form</a> " +
            "<a href='/e-Filing/MyAccount/ViewEfiledRecords.html?ID=" + sid + "'>View Returns / Forms</a></div>" +
            "<div></div>" +
            "<div id='notice' style='border:1px solid;padding:8px'><div><button type='button' " +
            "onclick=\"document.getElementById('notice').style.display='none'\">Close</button></div><div>Notice to the user</div></div>");

        static string Options(params string[] labels) => string.Concat(labels.Select(l => "<option>" + l + "</option>"));

        // A full-width submit button along the bottom of the window, where the user presses it.
        const string SubmitBar = "<input type='submit' id='submitBtn' value='Submit' " +
            "style='position:fixed;left:0;bottom:0;width:100%;height:120px;font-size:40px'>";

        static IResult UploadReturnPage(HttpContext ctx, string user, string sid) => Page("Upload Return", Header(user, sid) +
            "<form method='post' enctype='multipart/form-data' action='/e-Filing/MyAccount/UploadReturn.html'>" +
            "<select id='returnType' name='returnType'>" + Options("ITR-1", "ITR-2", "ITR-3", "ITR-4", "ITR-5", "ITR-6", "ITR-7") + "</select>" +
            "<select id='finYear' name='finYear'>" + Options("2018-19", "2019-20", "2020-21", "2021-22") + "</select>" +
            "<input type='file' id='UploadReturn_uploadFile' name='uploadFile'>" +
            "<input type='checkbox' id='section44AB' name='section44AB' value='Y'>" + SubmitBar + "</form>");

        static IResult UploadFormsPage(HttpContext ctx, string user, string sid) => Page("Upload Form", Header(user, sid) +
            "<form method='post' enctype='multipart/form-data' action='/e-Filing/MyAccount/UploadForms.html'>" +
            "<input type='text' id='UploadForms_formDetailsBean_panNumber' name='panNumber'>" +
            "<input type='text' id='UploadForms_formDetailsBean_caPanNumber' name='caPanNumber'>" +
            "<select id='UploadForms_formDetailsBean_formName' name='formName'>" + Options("FORM3CA", "FORM3CB", "FORM10B", "FORM10BB", "FORM29B") + "</select>" +
            "<select id='finYear' name='finYear'>" + Options("2018-19", "2019-20", "2020-21", "2021-22") + "</select>" +
            "<select id='filingType' name='filingType'>" + Options("Original", "Revised") + "</select>" +
            "<input type='file' id='UploadForms_uploadFile' name='uploadFile'>" + SubmitBar + "</form>");

        // Keeps what a form sent: one log line with the fields, the files under oldportal/<page>/.
        static async Task<IResult> Received(HttpContext ctx, string page, string reply, bool signedIn = true)
        {
            // Every upload is stored and answered with the same success message, with no check of
            // the file or the fields; the real portal validates an uploaded return or form and can
            // reject it.
            if (signedIn && SessionUser(ctx) == null) return Results.Redirect("/e-Filing/UserLogin/LoginHome.html");
            await Keep(ctx, page);
            return Page(page, "<div id='actionMessages'>" + reply + "</div>");
        }

        static async Task<IFormCollection> Keep(HttpContext ctx, string page)
        {
            var f = await ctx.Request.ReadFormAsync();
            var dir = Path.Combine(Record.Folder, "oldportal", page);
            Directory.CreateDirectory(dir);
            var line = new StringBuilder("OLDPORTAL " + page + " user=" + SessionUser(ctx));
            foreach (var kv in f) line.Append(' ').Append(kv.Key).Append('=').Append(kv.Value.ToString());
            foreach (var file in f.Files)
            {
                var name = Path.GetFileName(file.FileName);
                line.Append(' ').Append(file.Name).Append("=file:").Append(name);
                if (name == "") continue;
                using (var s = File.Create(Path.Combine(dir, name))) await file.CopyToAsync(s);
            }
            Record.Log(line.ToString());
            return f;
        }

        // ---- filed returns of the signed-in user (table rows 3, 5, 7 hold AY 2018-19 .. 2020-21) ----

        public static string AckNo(string user, string ay) => Eportal.Digits(user + ay, 15);

        // The ITRs uploaded (UploadReturnWithOptedEVerification): user, year as chosen ("2019"), form and
        // filing type (Revised for an XML whose ReturnFileSec is 17, else Original).
        static readonly List<(string User, string Ay, string Form, string Type)> Itrs = new List<(string, string, string, string)>();

        // The user's returns: those uploaded, or for a user who uploaded none, the rows given.
        static (string Ay, string Form, string Type)[] Returns(string user, params (string, string, string)[] none)
        {
            lock (Gate)
            {
                var uploaded = Itrs.Where(r => r.User == user).Select(r => (r.Ay, r.Form, r.Type)).ToArray();
                return uploaded.Length > 0 ? uploaded : none;
            }
        }

        static string AyShown(string ay) => ay.Length == 4 && int.TryParse(ay, out var y) ? ay + "-" + ((y + 1) % 100).ToString("D2") : ay;

        static IResult EfiledRecords(HttpContext ctx, string user, string sid)
        {
            var rows = new StringBuilder("<tr><th>S.No</th><th>A.Y.</th><th>ITR/Form</th><th>Filing Date</th><th>Filing Type</th><th>Ack. No</th><th>Status</th></tr><tr><td colspan='7'></td></tr>");
            var n = 0;
            // The three years, numbers, dates and statuses here are made up from the user id
            // alone, so every user sees the same three rows. The real portal lists the returns
            // that user actually filed.
            foreach (var ay in new[] { "2018-19", "2019-20", "2020-21" })
            {
                var received = ay == "2019-20";
                var ack = AckNo(user, ay);
                rows.Append("<tr><td>" + ++n + "</td><td>" + ay + "</td><td>" + Eportal.Digits(user + ay + "tx", 9) + "</td><td>20/07/" + ay.Substring(0, 4) +
                            "</td><td>Original</td><td style='cursor:pointer;color:blue' onclick=\"showStatus('" + ack + "','" +
                            (received ? "ITRV Received" : "ITR-V Not Received") + "','" + (received ? Eportal.Digits(ack, 8) : "") + "','" +
                            (received ? "05/08/" + ay.Substring(0, 4) : "") + "')\">" + ack + "</td><td>" +
                            (received ? "ITR Processed" : "Return Submitted") + "</td></tr><tr><td colspan='7'></td></tr>");
            }
            rows.Append("<tr><td colspan='7'>End of list</td></tr>");
            return Page("View e-Filed Returns/Forms", Header(user, sid) +
                "<input type='hidden' id='sessionId' value='" + sid + "'>" +
                "<div id='staticContentsUrl'><div></div><div></div><div><div><table><tbody>" + rows + "</tbody></table></div></div></div>" +
                "<div id='returnStatusViewDialog' style='display:none;border:1px solid'><div>" +
                "<table><tbody><tr><td>Return status</td></tr></tbody></table>" +
                "<table><tbody><tr><td>Ack. No</td><td id='dlgAck'></td></tr><tr><td></td><td></td></tr>" +
                "<tr><td>Status</td><td id='dlgStatus'></td></tr></tbody></table>" +
                "<input type='text' id='printITRVAck_rcptNo'><input type='text' id='printITRVAck_procDt'></div></div>" +
                "<script>function showStatus(a,s,r,d){document.getElementById('dlgAck').textContent=a;" +
                "document.getElementById('dlgStatus').textContent=s;document.getElementById('printITRVAck_rcptNo').value=r;" +
                "document.getElementById('printITRVAck_procDt').value=d;document.getElementById('returnStatusViewDialog').style.display='block';}" +
                "document.addEventListener('keydown',function(e){if(e.key==='Escape')document.getElementById('returnStatusViewDialog').style.display='none';});</script>");
        }

        // An ERI's home page: the returns of the PAN it signed in for (Returns; with none uploaded, AY
        // 2018-19 .. 2020-21, ITR-1, original), one row of S.No, year, form, filing date, type, ack. no. and status each.
        static string ClientReturns(string sid)
        {
            string pan;
            lock (Gate) if (!ClientBySession.TryGetValue(sid, out pan)) return "";
            var rows = new StringBuilder("<tr><th>S.No</th><th>A.Y.</th><th>ITR/Form</th><th>Filing Date</th><th>Filing Type</th><th>Ack. No</th><th>Status</th></tr>");
            var n = 0;
            // Unless that PAN has uploaded returns, this shows three fixed ITR-1 rows, unlike the
            // real portal, which lists only the client's actual filings.
            foreach (var (ay, form, type) in Returns(pan, ("2018-19", "ITR-1", "Original"), ("2019-20", "ITR-1", "Original"), ("2020-21", "ITR-1", "Original")))
                rows.Append("<tr><td>" + ++n + "</td><td>" + H(AyShown(ay)) + "</td><td>" + H(form) + "</td><td>20/07/" + H(ay.Substring(0, 4)) + "</td><td>" + H(type) + "</td><td>" +
                            AckNo(pan, ay) + "</td><td>" + (ay == "2020-21" ? "Return Submitted" : "ITR Processed") + "</td></tr>");
            return "<input type='hidden' id='sessionId' value='" + sid + "'><div id='ViewReturnsItdHdEri'><table><tbody><tr><td>Returns of " +
                   H(pan) + "</td></tr></tbody></table><table><tbody>" + rows + "</tbody></table></div>";
        }

        static IResult ItrVPdf(HttpContext ctx, string user, string sid)
        {
            var ack = ctx.Request.Query["ackNumber"].ToString();
            Record.Log("OLDPORTAL ITRV user=" + user + " ackNumber=" + ack);
            ctx.Response.Headers["Content-Disposition"] = "attachment; filename=\"ITRV_" + ack + ".pdf\"";
            // The acknowledgement is a one-page PDF with a single line of text, not the full ITR-V
            // form the real portal gives.
            return Results.Bytes(Pdf("ITR-V Acknowledgement " + ack + " " + user), "application/pdf");
        }

        // A one-page PDF showing one line of text.
        public static byte[] Pdf(string text)
        {
            var content = "BT /F1 14 Tf 50 780 Td (" + text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj ET";
            var objs = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            };
            var sb = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objs.Length; i++)
            {
                offsets.Add(sb.Length);
                sb.Append(i + 1).Append(" 0 obj\n").Append(objs[i]).Append("\nendobj\n");
            }
            var xref = sb.Length;
            sb.Append("xref\n0 ").Append(objs.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var o in offsets) sb.Append(o.ToString("D10")).Append(" 00000 n \n");
            sb.Append("trailer\n<< /Size ").Append(objs.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(sb.ToString());
        }

        // ---- captcha image: the digits drawn in a 3x5 font, as a 24-bit BMP ----

        static readonly string[] Font =
        {
            "111101101101111", "010110010010111", "111001111100111", "111001111001111", "101101111001001",
            "111100111001111", "111100111101111", "111001001001001", "111101111101111", "111101111001111",
        };

        static byte[] CaptchaBmp(string digits)
        {
            const int scale = 8, w = 180, h = 60;
            var px = new bool[w, h];
            for (int d = 0; d < digits.Length; d++)
            {
                var glyph = Font[digits[d] - '0'];
                for (int gy = 0; gy < 5; gy++)
                    for (int gx = 0; gx < 3; gx++)
                        if (glyph[gy * 3 + gx] == '1')
                            for (int y = 0; y < scale; y++)
                                for (int x = 0; x < scale; x++)
                                    px[10 + d * 28 + gx * scale + x, 10 + gy * scale + y] = true;
            }
            var stride = (w * 3 + 3) & ~3;
            var bmp = new byte[54 + stride * h];
            void Put(int at, int v) { bmp[at] = (byte)v; bmp[at + 1] = (byte)(v >> 8); bmp[at + 2] = (byte)(v >> 16); bmp[at + 3] = (byte)(v >> 24); }
            bmp[0] = (byte)'B'; bmp[1] = (byte)'M'; Put(2, bmp.Length); Put(10, 54); Put(14, 40); Put(18, w); Put(22, h);
            bmp[26] = 1; bmp[28] = 24; Put(34, stride * h);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    var at = 54 + (h - 1 - y) * stride + x * 3;
                    var v = px[x, y] ? 0 : 255;
                    bmp[at] = bmp[at + 1] = bmp[at + 2] = (byte)v;
                }
            return bmp;
        }
    }
}
