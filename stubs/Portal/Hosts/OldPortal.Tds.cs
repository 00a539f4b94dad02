// Part of the portal stand-in: the old e-filing portal's TDS return upload (statement parameters,
// then the FVU zip and its signature, answered with a token number), the list of filed TDS
// returns with each one's status and its receipt (a PDF). See OldPortal.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Portal.Hosts
{
    public partial class OldPortal
    {
        sealed class TdsReturn
        {
            public string User, Token, FinYr, FormName, Period, UploadType, Date;
        }

        static readonly List<TdsReturn> TdsReturns = new List<TdsReturn>();

        static void MapTds(RouteGroupBuilder g)
        {
            g.MapGet("/e-Filing/Services/UploadTdsLink.html", (HttpContext ctx) => Authed(ctx, UploadTdsPage));
            g.MapPost("/e-Filing/Services/TdsParamValidate.html", (Func<HttpContext, Task<IResult>>)TdsParamValidate);
            g.MapPost("/e-Filing/Services/UploadTdsReturn.html", (Func<HttpContext, Task<IResult>>)UploadTdsReturn);
            g.MapGet("/e-Filing/Services/ViewFiledTdsLink.html", (HttpContext ctx) => Authed(ctx, ViewFiledTdsPage));
            g.MapGet("/e-Filing/Services/ViewFiledTds.html", (HttpContext ctx) => Authed(ctx, ViewFiledTds));
            g.MapGet("/e-Filing/Services/DownloadTdsReceipt.html", (HttpContext ctx) => Authed(ctx, TdsReceipt));
        }

        static readonly string[] FinYears = { "2019", "2020", "2021" }, TdsForms = { "24Q", "26Q", "27Q", "27EQ" }, Quarters = { "Q1", "Q2", "Q3", "Q4" };

        static IResult UploadTdsPage(HttpContext ctx, string user, string sid) => Page("Upload TDS", Header(user, sid) +
            "<form method='post' action='/e-Filing/Services/TdsParamValidate.html'>" +
            "<select id='UploadTdsParamValidate_stmtParamater_fvuVersion' name='fvuVersion'>" + Values("5.6", "5.7", "6.0") + "</select>" +
            "<select id='UploadTdsParamValidate_stmtParamater_finYr' name='finYr'>" + Values(FinYears) + "</select>" +
            "<select id='UploadTdsParamValidate_stmtParamater_formName' name='formName'>" + Values(TdsForms) + "</select>" +
            "<select id='UploadTdsParamValidate_stmtParamater_period' name='period'>" + Values(Quarters) + "</select>" +
            "<select id='uploadType' name='uploadType'>" + Values("R", "C") + "</select>" +
            "<input type='text' id='orgRRR' name='orgRRR'><input type='text' id='prevRRR' name='prevRRR'>" +
            "<input type='submit' id='UploadTdsParamValidate_0' value='Validate'></form>");

        // The parameters go on, hidden, with the file inputs of the upload.
        static async Task<IResult> TdsParamValidate(HttpContext ctx)
        {
            var user = SessionUser(ctx);
            if (user == null) return Results.Redirect("/e-Filing/UserLogin/LoginHome.html");
            return UploadTdsReturnPage(ctx, user, await ctx.Request.ReadFormAsync(), "");
        }

        // After a refused OTP the same page comes back with its error above, the parameters kept.
        internal static IResult UploadTdsReturnPage(HttpContext ctx, string user, IFormCollection f, string error) =>
            Page("Upload TDS Return", Header(user, ctx.Request.Cookies["JSESSIONID"]) +
                (error != "" ? "<div id='actionMessages'><ul><li><span>" + H(error) + "</span></li></ul></div>" : "") + Form("/e-Filing/Services/UploadTdsReturn.html",
                string.Concat(f.Where(kv => !new[] { "aadhaarOtp", "userconfrmnFlag", "sigFile", "zipFile" }.Contains(kv.Key)).Select(kv => "<input type='hidden' name='" + H(kv.Key) + "' value='" + H(kv.Value) + "'>")) +
                "<input type='file' id='UploadTdsReturn_fileUploadBean_file' name='zipFile'>" +
                "<input type='file' id='UploadTdsReturn_sigFileUploadBean_file' name='sigFile'>" + AutomationPages.TdsEverify + SubmitBar));

        static async Task<IResult> UploadTdsReturn(HttpContext ctx)
        {
            var user = SessionUser(ctx);
            if (user == null) return Results.Redirect("/e-Filing/UserLogin/LoginHome.html");
            var f = await Keep(ctx, "UploadTdsReturn");
            var r = new TdsReturn
            {
                User = user, FinYr = f["finYr"], FormName = f["formName"], Period = f["period"], UploadType = f["uploadType"],
                Token = Eportal.Digits(user + f["finYr"] + f["formName"] + f["period"] + DateTime.Now.Ticks, 15), Date = DateTime.Now.ToString("dd/MM/yyyy"),
            };
            lock (Gate) TdsReturns.Add(r);
            return Page("Upload TDS Return", Header(user, ctx.Request.Cookies["JSESSIONID"]) +
                "<div id='dynamicContent'><div></div><div><div></div><div><div><table><tbody><tr><td>" +
                "<p>Thank you for submitting the TDS statement.</p><p>Form " + H(r.FormName) + " " + H(r.Period) + "</p>" +
                "<p>Token Number: <strong>" + r.Token + "</strong></p></td></tr></tbody></table></div></div></div></div>");
        }

        static IResult ViewFiledTdsPage(HttpContext ctx, string user, string sid) => Page("View Filed TDS", Header(user, sid) +
            "<form method='get' action='/e-Filing/Services/ViewFiledTds.html'>" +
            "<select id='ViewFiledTds_searchCriteria_finYr' name='finYr'>" + Options(FinYears) + "</select>" +
            "<select id='ViewFiledTds_searchCriteria_formName' name='formName'>" + Options(TdsForms) + "</select>" +
            "<select id='ViewFiledTds_searchCriteria_period' name='period'>" + Options(Quarters) + "</select>" +
            "<input type='submit' id='ViewFiledTds_0' value='Submit'></form>");

        // Rows 2.. of the table: ten columns, column 9 opens the status dialog with the receipt link.
        static IResult ViewFiledTds(HttpContext ctx, string user, string sid)
        {
            var q = ctx.Request.Query;
            List<TdsReturn> list;
            lock (Gate)
                list = TdsReturns.Where(r => r.User == user && r.FinYr == q["finYr"] && r.FormName == q["formName"] && r.Period == q["period"]).ToList();
            var rows = new StringBuilder("<tr>" + string.Concat(new[] { "TAN", "F.Y.", "Quarter", "Form", "Type", "Date", "Token", "Mode", "Status", "Remarks" }.Select(h => "<th>" + h + "</th>")) + "</tr>");
            // Every stored return is listed as Accepted, with "-" as its remark, and its dialog
            // always says Statement Accepted; the real portal can also show a statement as
            // rejected after processing, which this stub never does.
            foreach (var r in list)
                rows.Append("<tr><td>" + H(user) + "</td><td>" + H(r.FinYr) + "</td><td>" + H(r.Period) + "</td><td>" + H(r.FormName) + "</td><td>" +
                            (r.UploadType == "C" ? "Correction" : "Regular") + "</td><td>" + r.Date + "</td><td>" + r.Token + "</td><td>DSC</td>" +
                            "<td><a href='#' onclick=\"showTds('" + r.Token + "');return false;\">Accepted</a></td><td>-</td></tr>");
            return Page("View Filed TDS", Header(user, sid) +
                "<div id='staticContentsUrl'><div></div><div><div><table><tbody>" + rows + "</tbody></table></div></div></div>" +
                "<div id='returnStatusViewDialog' style='display:none'><table><tbody><tr><td>Status of the statement</td></tr></tbody></table>" +
                "<table><tbody><tr><td></td></tr><tr><td></td></tr><tr><td>Token</td><td id='dlgToken'></td><td>Status</td><td>Statement Accepted</td></tr></tbody></table>" +
                "<div id='dlgLink'></div></div>" +
                "<script>function showTds(t){document.getElementById('dlgToken').textContent=t;" +
                "document.getElementById('dlgLink').innerHTML=\"<div id='downloadITRV'><a href='/e-Filing/Services/DownloadTdsReceipt.html?token=\"+t+\"'>Download Receipt</a></div>\";" +
                "document.getElementById('returnStatusViewDialog').style.display='block';}</script>");
        }

        static IResult TdsReceipt(HttpContext ctx, string user, string sid)
        {
            var token = ctx.Request.Query["token"].ToString();
            Record.Log("OLDPORTAL TdsReceipt user=" + user + " token=" + token);
            return Results.Bytes(Pdf("Provisional Receipt token " + token + " " + user), "application/pdf");
        }
    }
}
