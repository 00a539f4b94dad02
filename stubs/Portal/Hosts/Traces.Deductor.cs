// Part of the portal stand-in: the TRACES pages a deductor goes through (www.tdscpc.gov.in/app/ded):
// the login as deductor (the login page's default user type; user id, password, TAN and the
// captcha), the deductor's home, PAN verification (form type, PAN, Go: name and status of the
// PAN), the declaration for non-filing of statements, the Conso file request (year, quarter, form
// type) and the Form 16 request (bulk, by year), each with its KYC (with DSC, or without: token
// number, one challan, PANs and amounts), the request confirmation and the requested-downloads
// list. The file itself comes through the download servlet of Traces.cs: a zip holding the Conso
// statement as text, or a Form 16 PDF per deductee (the real one is protected by a password, this
// one is not). A request is ready at once. A PAN whose digits are 0000 is not in the PAN database
// (name "Not Available", status "Invalid"); any other well-formed PAN belongs to "HOLDER <first
// five letters>" and is "Active". Plain HTML holding just the elements TdsAutomation finds,
// clicks, types into and reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public partial class Traces
    {
        static IResult DeductorLogin(HttpContext ctx, IFormCollection f)
        {
            var user = f["userId"].ToString();
            var tan = f["tanpan"].ToString();
            if (user == "" || f["psw"].ToString() != Eportal.Password || tan.Length != 10)
            {
                Record.Log("TRACES Login rejected user=" + user);
                return LoginPage("Invalid User ID / Password", "err_Summary");
            }
            var sid = Guid.NewGuid().ToString("N").ToUpperInvariant();
            lock (Gate) PanBySession[sid] = tan;   // the session's TAN, where a taxpayer's has the PAN
            ctx.Response.Cookies.Append("JSESSIONID", sid, new CookieOptions { Path = "/app", Secure = true, HttpOnly = true });
            Record.Log("TRACES Login deductor user=" + user + " tan=" + tan);
            return Results.Redirect("/app/ded/home.xhtml");
        }

        static string SessionTan(HttpContext ctx) => SessionPan(ctx);

        // The deductees of a deductor's request: the PANs and amounts its KYC gave; with none given
        // (KYC with DSC) two from the TAN and year: <TAN's letters 1-3>P<TAN's letter 4><TAN's last two
        // digits><FY's digits 3-4> ending A and B, with 1000 and 2000 × (1 + the TAN's last digit) deducted.
        static List<(string Pan, decimal Tax)> Deductees(Request26As r) => r.Deductees.Count > 0
            ? r.Deductees.Select(d => (d.Split(':')[0], decimal.Parse(d.Split(':')[1], CultureInfo.InvariantCulture))).ToList()
            : new[] { 1, 2 }.Select(n => (r.Pan.Substring(0, 3) + "P" + r.Pan[3] + r.Pan.Substring(7, 2) + r.Year.Substring(2, 2) + (char)('A' + n - 1),
                1000m * n * (1 + r.Pan[8] - '0'))).ToList();

        // The TAN and amount of each deductor whose request for that financial year has the PAN among its deductees.
        static List<(string Tan, decimal Tax)> DeductorTds(string pan, string finYr)
        {
            lock (Gate)
                return Requests.Values.Where(d => d.View is "Conso" or "Form16" && d.Year == finYr)
                    .SelectMany(d => Deductees(d).Where(e => e.Pan == pan).Select(e => (d.Pan, e.Tax))).Distinct().ToList();
        }

        static string Amount(decimal a) => a.ToString("0.00", CultureInfo.InvariantCulture);

        // The file of a deductor's request: a zip holding the Conso statement as text (a row per
        // deductee, section 194C at 1%), or the Form 16 of each deductee as a PDF.
        static IResult DeductorFile(Request26As r)
        {
            var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                if (r.View == "Form16")
                    foreach (var (pan, tax) in Deductees(r))
                        using (var s = zip.CreateEntry(pan + "_" + r.Year + ".pdf").Open())
                        {
                            var pdf = Pdf.Make("Form No. 16 Part A", new[] { "Certificate under section 203", "TAN of the Deductor: " + r.Pan, "PAN of the Employee: " + pan,
                                "Financial Year: " + r.Year, "Tax Deducted: " + Amount(tax), "Request Number: " + r.ReqNo });
                            s.Write(pdf, 0, pdf.Length);
                        }
                else
                    using (var w = new StreamWriter(zip.CreateEntry(r.Pan + "_" + r.ReqNo + ".txt").Open(), new UTF8Encoding(false)))
                        w.Write("Consolidated TDS File^" + r.Pan + "^" + r.Year + "\r\n" + string.Concat(Deductees(r).Select((d, i) =>
                            (i + 1) + "^" + d.Pan + "^HOLDER " + d.Pan.Substring(0, 5) + "^194C^" + Amount(d.Tax * 100) + "^" + Amount(d.Tax) + "\r\n")));
            return Results.Bytes(ms.ToArray(), "application/zip", r.Pan + "_" + r.ReqNo + ".zip");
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
                g.MapGet("/nsdlconsofile.xhtml", (HttpContext ctx) => Deductor(ctx, tan => Page("Request for Conso File", Menu() + Err() +
                    "<form method='post' action='/app/ded/nsdlconsofile.xhtml'>Financial Year <input type='text' id='finYr' name='finYr'> " +
                    "Quarter <input type='text' id='qrtr' name='qrtr'> Form Type <input type='text' id='frmType' name='frmType'> " +
                    "<button type='submit' id='download_conso'>Submit Request</button></form>")));
                g.MapPost("/nsdlconsofile.xhtml", (Func<HttpContext, Task<IResult>>)(async ctx =>
                {
                    var tan = SessionTan(ctx);
                    if (tan == null) return Results.Redirect("/app/login.xhtml");
                    var f = await ctx.Request.ReadFormAsync();
                    if (!Regex.IsMatch(f["finYr"].ToString(), "^20[0-9]{4}$") || !Regex.IsMatch(f["qrtr"].ToString(), "^Q[1-4]$") || f["frmType"].ToString() == "")
                        return Page("Request for Conso File", Menu() + Err("Please enter Financial Year, Quarter and Form Type"));
                    return KycPage("Conso", f["finYr"], f["qrtr"], f["frmType"], "");
                }));
                g.MapGet("/download16.xhtml", (HttpContext ctx) => Deductor(ctx, tan => Page("Download Form 16", Menu() + Err() +
                    "<form method='post' action='/app/ded/download16.xhtml'><fieldset><legend>Bulk PAN download</legend>Financial Year <input type='text' id='bulkfinYr' name='finYr'> " +
                    "<button type='button' id='bulkGo' onclick=\"document.getElementById('confirm16').style.display='block'\">Go</button>" +
                    "<div id='confirm16' style='display:none'>Form 16 of all deductees will be requested. " +
                    "<button type='submit' id='j_id1972728517_7cc7de5f'>Submit Request</button></div></fieldset></form>")));
                g.MapPost("/download16.xhtml", (Func<HttpContext, Task<IResult>>)(async ctx =>
                {
                    var tan = SessionTan(ctx);
                    if (tan == null) return Results.Redirect("/app/login.xhtml");
                    var f = await ctx.Request.ReadFormAsync();
                    if (!Regex.IsMatch(f["finYr"].ToString(), "^20[0-9]{4}$"))
                        return Page("Download Form 16", Menu() + Err("Please enter a valid Financial Year"));
                    return KycPage("Form16", f["finYr"], "Q4", "24Q", "");
                }));
                g.MapPost("/kyc.xhtml", (Func<HttpContext, Task<IResult>>)Kyc);
                g.MapGet("/dwnldreqconfirm.xhtml", (HttpContext ctx) => Deductor(ctx, tan => Confirmation(ctx.Request.Query["dwnldReqId"])));
                g.MapGet("/filedownload.xhtml", (HttpContext ctx) => Deductor(ctx, tan => FileDownloadPage(tan, ctx.Request.Query["reqNo"])));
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

            // The deductor's KYC before a download request: with DSC (search1, dsckyc), or without
            // (search2, normalkyc): the token number of a filed statement, one challan of it (or
            // the NIL-challan box) and up to three PANs with the amounts deducted.
            static IResult KycPage(string type, string finYr, string qrtr, string frmType, string error)
            {
                string Field(string id, string label) => label + " <input type='text' id='" + id + "' name='" + id + "'><br>";
                return Page("KYC Validation", Menu() + Err(error) + "<form method='post' action='/app/ded/kyc.xhtml'>" +
                    "<input type='hidden' name='type' value='" + H(type) + "'><input type='hidden' name='finYr' value='" + H(finYr) + "'>" +
                    "<input type='hidden' name='qrtr' value='" + H(qrtr) + "'><input type='hidden' name='frmType' value='" + H(frmType) + "'>" +
                    "<label><input type='radio' id='search1' name='mode' value='dsc'>With DSC</label> <button type='submit' id='dsckyc' name='kyc' value='DSC'>Proceed with DSC</button><br>" +
                    "<label><input type='radio' id='search2' name='mode' value='nondsc'>Without DSC</label> <button type='button' id='normalkyc'>Proceed</button><br>" +
                    Field("token", "Token Number") + Field("bsr", "BSR Code") + Field("dtoftaxdep", "Date of Tax Deposit") + Field("csn", "Challan Serial Number") +
                    Field("chlnamt", "Challan Amount") + "<label><input type='checkbox' id='cinbinCheck' name='nilChallan' value='Y'>NIL Challan</label> " +
                    "<label><input type='checkbox' id='bkEntryCheck' name='bookEntry' value='Y'>Book Entry</label><br>" +
                    Field("pan1", "PAN 1") + Field("amt1", "Amount 1") + Field("pan2", "PAN 2") + Field("amt2", "Amount 2") + Field("pan3", "PAN 3") + Field("amt3", "Amount 3") +
                    "<button type='submit' id='clickKYC' name='kyc' value='NONDSC' onclick=\"return confirm('Submit the KYC details?')\">Validate</button></form>");
            }

            static async Task<IResult> Kyc(HttpContext ctx)
            {
                var tan = SessionTan(ctx);
                if (tan == null) return Results.Redirect("/app/login.xhtml");
                var f = await ctx.Request.ReadFormAsync();
                string V(string k) => f[k].ToString().Trim();
                var pans = new[] { 1, 2, 3 }.Where(i => V("pan" + i) != "").Select(i => V("pan" + i) + ":" + V("amt" + i)).ToList();
                if (V("kyc") == "NONDSC")
                {
                    string error = null;
                    if (!Regex.IsMatch(V("token"), "^[0-9]{15}$")) error = "Please enter a valid Token Number";
                    else if (V("nilChallan") != "Y" && (!Regex.IsMatch(V("bsr"), "^[0-9]{7}$") || !decimal.TryParse(V("chlnamt"), out _) || V("dtoftaxdep") == "" ||
                                                         (V("csn") == "" && V("bookEntry") != "Y")))
                        error = "Please enter the challan details";
                    else if (pans.Count == 0 || pans.Any(p => !Regex.IsMatch(p, "^[A-Z]{5}[0-9]{4}[A-Z]:[0-9.]+$")))
                        error = "Please enter PAN and amount deducted";
                    if (error != null)
                    {
                        Record.Log("TRACES KYC rejected tan=" + tan + " " + error);
                        return KycPage(V("type"), V("finYr"), V("qrtr"), V("frmType"), error);
                    }
                }
                var r = new Request26As { Pan = tan, Year = V("finYr"), View = V("type"), Deductees = pans };
                lock (Gate)
                {
                    r.ReqNo = (100000000 + Requests.Count + 1).ToString();
                    Requests[r.ReqNo] = r;
                }
                Record.Log("TRACES " + r.View + " request " + r.ReqNo + " tan=" + tan + " finYr=" + r.Year + " qrtr=" + V("qrtr") + " frmType=" + V("frmType") +
                    " kyc=" + V("kyc") + (V("kyc") == "NONDSC" ? " token=" + V("token") + " bsr=" + V("bsr") + " csn=" + V("csn") + " chlnamt=" + V("chlnamt") +
                    " pans=" + string.Join(",", pans) : ""));
                var next = "/app/ded/dwnldreqconfirm.xhtml?dwnldReqId=" + r.ReqNo + "&type=" + r.View;
                if (V("kyc") == "DSC") return Results.Redirect(next);
                return Page("KYC Validation", Menu() + Err() + "<p>KYC details validated successfully.</p>" +
                    "<button type='button' id='redirect' onclick=\"location.href='" + next + "'\">Continue</button>");
            }

            static IResult Confirmation(string reqNo) =>
                Page("Request Submitted", Menu() + Err() + "<div id='content'><div><h4>Download Request</h4></div><div><h5>Your request for the file has been submitted successfully. " +
                    "Request Number is " + H(reqNo) + ". Please download the file from Requested Downloads.</h5></div></div>");

            // The deductor's requests; with reqNo, only that one, in the row with id 1 (status in
            // the seventh cell, remark in the eighth).
            static IResult FileDownloadPage(string tan, string reqNo)
            {
                List<Request26As> rows;
                lock (Gate) rows = Requests.Values.Where(r => r.Pan == tan && (string.IsNullOrEmpty(reqNo) || r.ReqNo == reqNo)).ToList();
                return Page("Requested Downloads", Menu() + Err() + "<form method='get' action='/app/ded/filedownload.xhtml'>" +
                    "Request Number <input type='text' id='reqNo' name='reqNo'> <button type='submit' id='getListByReqId'>View Request</button></form>" +
                    "<table><tr><th>Sr</th><th>Request No</th><th>TAN</th><th>File</th><th>FY</th><th>Requested</th><th>Status</th><th>Remarks</th></tr>" +
                    string.Concat(rows.Select((r, i) => "<tr id='" + (i + 1) + "'><td>" + (i + 1) + "</td><td>" + r.ReqNo + "</td><td>" + H(r.Pan) + "</td><td>" + H(r.View) +
                        "</td><td>" + H(r.Year) + "</td><td>" + DateTime.Now.ToString("dd-MMM-yyyy") + "</td><td>Available</td><td></td></tr>")) + "</table>");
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
                    "PAN <input type='text' id='pannumber' name='pan' value='" + H(pan) + "'> <button type='button' id='clickGo1' onclick='check()'>Go</button></form>" +
                    "<table><tr><td>Name</td><td><span id='name'>" + H(name) + "</span></td></tr><tr><td>PAN Status</td><td><span id='status'>" + H(status) + "</span></td></tr></table>" +
                    // Go updates the name and status in place, as the real page's partial update does (the request is answered before the click returns)
                    "<script>function check(){var x=new XMLHttpRequest();x.open('POST','/app/ded/panverify.xhtml',false);" +
                    "x.setRequestHeader('Content-Type','application/x-www-form-urlencoded');x.setRequestHeader('Faces-Request','partial/ajax');" +
                    "x.send(new URLSearchParams(new FormData(document.forms[0])).toString());var r=JSON.parse(x.responseText);" +
                    "document.getElementById('name').textContent=r.name;document.getElementById('status').textContent=r.status;}</script>");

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
                return ctx.Request.Headers["Faces-Request"] == "partial/ajax" ? Json.Reply(new { name, status }) : PanVerifyPage(f["frmType"], pan, name, status);
            }
        }
    }
}
