// Part of the portal stand-in: the AIS service's API (portal-auth.insight.gov.in hands out a token
// for the parameters the e-filing portal's aisIntegrationService gave; portal-api.insight.gov.in
// answers with the taxpayer's information for that token). Replies are built from the PAN and the
// financial year sent (figures below); a malformed financial year (e.g. 20X4-25) is refused. A PAN whose
// four digits are 5000 gets code 500 from the activity history.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public class Insight : IHostRoutes
    {
        public string[] Hosts => new[] { "portal-auth.insight.gov.in", "portal-api.insight.gov.in" };

        static readonly object Gate = new object();
        static readonly Dictionary<string, string> UserByParams = new Dictionary<string, string>();   // param3 -> user
        static readonly Dictionary<string, string> UserByToken = new Dictionary<string, string>();
        static readonly Dictionary<string, List<object>> Activities = new Dictionary<string, List<object>>();   // PAN|FY -> AIS entries
        static readonly HashSet<string> AisFiles = new HashSet<string>();                                      // PAN|file name

        // Called by the e-filing portal's aisIntegrationService: the hand-off parameters for a user.
        public static object HandOff(string user)
        {
            var p3 = Guid.NewGuid().ToString("N");
            lock (Gate) UserByParams[p3] = user;
            return new { param1 = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(user)), param2 = "efiling", param3 = p3, messages = new object[0] };
        }

        public void Map(WebApplication app)
        {
            var auth = app.MapGroup("/auth/portal/eFiling").RequireHost("portal-auth.insight.gov.in");
            auth.MapPost("/userDetails", Handler(b => User(b) is string u ? new { code = "200", data = new { pan = u, name = "ASSESSEE " + u }, message = "Success" } : Denied()));
            auth.MapPost("/accessToken", Handler(b =>
            {
                if (User(b) is not string u) return Denied();
                var token = Guid.NewGuid().ToString("N");
                lock (Gate) UserByToken[token] = u;
                return new { code = "200", data = new { accessToken = token }, message = "Success" };
            }));

            var api = app.MapGroup("/ais").RequireHost("portal-api.insight.gov.in");
            api.MapPost("/general/general-info/user", Api(GeneralInfo));
            api.MapPost("/general/activity-history/activities", Api(ActivityHistory));
            api.MapPost("/data/download/ais-details-pdf", Api(RequestAisPdf));
            api.MapPost("/data/download/activityHistoryPDF", Api(ActivityPdf));
            api.MapPost("/summary/l2/summary", Api(Summary));
            api.MapPost("/26as/l2/details", Api(Details));
            api.MapPost("/26as/sft/l1", Api(SftDetails));
            api.MapPost("/26as/tds-tcs/l1", Api(TdsDetails));
            api.MapPost("/data/download/tis", Api(TisJson));
        }

        static string User(JsonObject b)
        {
            lock (Gate) return UserByParams.TryGetValue(b.Str("param3") ?? "", out var u) ? u : null;
        }

        static object Denied() => new { code = "401", message = "Invalid or expired session" };

        static Delegate Handler(Func<JsonObject, object> f) => (Func<HttpContext, Task<IResult>>)(async ctx => Json.Reply(f(await Json.Body(ctx.Request))));

        // Needs "Authorization: Bearer <token>" from accessToken, for the PAN sent as loggedInPan.
        static Delegate Api(Func<JsonObject, object> f) => (Func<HttpContext, Task<IResult>>)(async ctx =>
        {
            var b = await Json.Body(ctx.Request);
            var auth = ctx.Request.Headers.Authorization.ToString();
            string user = null;
            lock (Gate) if (auth.StartsWith("Bearer ")) UserByToken.TryGetValue(auth.Substring(7), out user);
            if (user == null) return Json.Reply(Denied(), 401);
            var r = f(b);
            return r as IResult ?? Json.Reply(r);
        });

        /// <summary>
        /// The name and date of birth are fixed placeholders built from the PAN sent, not the
        /// taxpayer's registered details that the real service returns.
        /// </summary>
        static object GeneralInfo(JsonObject b) => new
        {
            code = "200", message = "Success",
            data = new { elements = new[] { new { pan = b.Str("pan"), name = "ASSESSEE " + b.Str("pan"), dob = "01/01/1980" } } },
        };

        // ---- AIS PDF: asked for, then listed in the activity history, then downloaded ----

        static string Fy(string fy) => FyStart(fy) is int y ? y + "-" + ((y + 1) % 100).ToString("D2") : null;
        static string AisFileName(string pan, string fy) => "XXX" + pan.Substring(3, 6) + "X_" + Fy(fy) + "_AIS.pdf";

        static object ActivityHistory(JsonObject b)
        {
            var pan = b.Str("pan") ?? "";
            var fy = b.Str("filterOptions", "financialYear");
            if (pan.Length == 10 && pan.Substring(5, 4) == "5000") return new { code = "500", message = "Activity history is not available" };   // the job then opens the AIS portal (AisPortal.cs)
            var entries = new List<object>
            {
                new { formType = "TIS_DETAILS", statusInformation = "Viewed", financialYear = fy, fileName = (string)null, createDate = "01/04/2024", time = "10:00:00", activityType = "VIEW", pan },
            };
            lock (Gate) if (Activities.TryGetValue(pan + "|" + fy, out var l)) entries.AddRange(l);
            return new { code = "200", message = "Success", data = new { activityHistory = new Dictionary<string, object> { [DateTime.UtcNow.ToString("dd-MM-yyyy")] = entries } } };
        }

        static object RequestAisPdf(JsonObject b)
        {
            var pan = b.Str("pan") ?? "";
            var fy = b.Str("financialYear");
            if (pan.Length != 10 || Fy(fy) == null) return new { code = "400", message = "Invalid request" };
            var today = DateTime.Now.ToString("dd/MM/yyyy");
            lock (Gate)
            {
                if (!Activities.TryGetValue(pan + "|" + fy, out var l)) Activities[pan + "|" + fy] = l = new List<object>();
                AisFiles.Add(pan + "|" + AisFileName(pan, fy));
                l.Add(new { formType = "AIS_DETAILS", statusInformation = "PDF Generated", financialYear = today, fileName = AisFileName(pan, fy), createDate = today, time = "10:00:00", activityType = "DOWNLOAD", pan });
            }
            // No email is sent. The request only records an activity entry and the file name that
            // ActivityPdf later serves.
            return new { code = "200", message = "Your request has been accepted. PDF will be sent to you on your registered email id" };
        }

        static object ActivityPdf(JsonObject b)
        {
            var pan = b.Str("pan") ?? "";
            var name = b.Str("fileName");
            lock (Gate)
                if (!AisFiles.Contains(pan + "|" + name))
                    return new { code = "404", message = "File not found" };
            // The PDF is generated on the spot and holds only the PAN and file name, not the
            // statement the real service provides.
            return Results.File(Pdf.Make("Annual Information Statement (AIS)", new[] { "PAN: " + pan, "File: " + name }, Eportal.IntimationPassword(pan)), "application/pdf");
        }

        // ---- a PAN's figures for a financial year, from the PAN's four digits n and the year's start y ----
        // units of a fund sold: y - 2000 units at n x 10 each; dividend (n + y - 2000) x 10 with a tenth
        // deducted as TDS; salary n x 100 + (y - 2000) x 10000; payers' TANs MUM<kind><n><last digit of y>A.

        // The start year of a financial year written yyyy-yy or yyyy-yyyy, else null (e.g. "20X4-25").
        public static int? FyStart(string fy)
        {
            var p = (fy ?? "").Split('-');
            if (p.Length != 2 || p[0].Length != 4 || !p.All(x => x.Length > 0 && x.All(char.IsDigit))) return null;
            var y = int.Parse(p[0]);
            return int.Parse(p[1]) == (p[1].Length == 4 ? y + 1 : (y + 1) % 100) ? y : null;
        }

        static int N(string pan) => pan != null && pan.Length == 10 && int.TryParse(pan.Substring(5, 4), out var n) ? n : 0;
        public static string Tan(string pan, int y, char kind) => "MUM" + kind + N(pan).ToString("D4") + y % 10 + "A";
        public static long Salary(string pan, int y) => N(pan) * 100L + (y - 2000) * 10000L;
        static long Units(int y) => y - 2000;
        static long UnitPrice(string pan) => N(pan) * 10L;
        static long Sale(string pan, int y) => Units(y) * UnitPrice(pan);
        static long Tds(string pan, int y) => N(pan) + y - 2000;
        public static long Dividend(string pan, int y) => Tds(pan, y) * 10;

        static object BadYear() => new { code = 400, message = "Invalid Financial Year" };

        // ---- TIS details: summary by category, its parts, then the transactions of each information code ----

        static object Summary(JsonObject b)
        {
            if (FyStart(b.Str("financialYear")) is not int y) return BadYear();
            var pan = b.Str("pan");
            var cat = b.Str("infoCatCode");
            var part = cat == "SOS" ? "SFT" : "TDS/TCS";
            // each row of columnData comes wrapped in an array of its own; no deposits, so no interest (IND)
            var row = new[] { new { infoCat = b.Str("infoCat"), infoCatCode = cat, part, infoCode = cat == "SOS" ? "SFT-018(M)" : "TDS-194", amountReported = (double)(cat == "SOS" ? Sale(pan, y) : Dividend(pan, y)) } };
            return new { code = 200, data = new { infoDetails = new { columnDefs = new object[0], columnData = cat == "IND" ? new object[0] : new[] { row } } }, message = "Success" };
        }

        static object Details(JsonObject b)
        {
            if (FyStart(b.Str("financialYear")) is not int y) return BadYear();
            var pan = b.Str("pan");
            var sft = b.Str("sourceType") == "SFT";
            var tan = Tan(pan, y, sft ? 'F' : 'D');
            var row = sft
                ? new { infoCode = "SFT-018(M)", infoSrcId = tan, infoCat = "SFT", infoDesc = "Sale of units of mutual fund", infoSrc = "AMC " + tan, amtDesc = "Sales consideration", amountProcessed = (double)Sale(pan, y) }
                : new { infoCode = "TDS-194", infoSrcId = tan, infoCat = "TDS", infoDesc = "Dividend", infoSrc = "COMPANY " + tan, amtDesc = "Amount paid", amountProcessed = (double)Dividend(pan, y) };
            return new { code = 200, data = new { subParts = new[] { new { type = "L2", infoDetails = new { columnDefs = new object[0], columnData = new[] { row } } } } }, message = "Success" };
        }

        static object SftDetails(JsonObject b)
        {
            if (FyStart(b.Str("financialYear")) is not int y) return BadYear();
            var pan = b.Str("pan");
            var src = b.Str("infoSrc");
            return new
            {
                code = 200, message = "Success",
                data = new { infoDetails = new { columnDefs = new object[0], columnData = new[]
                {
                    new { amcNameCode = "AMC " + src + " (" + src + ")", transferDate = "15/06/" + y, securityClass = "Equity", securityName = "FUND OF AMC " + src, debitType = "Redemption", creditType = "", assetType = "MF",
                          quantity = (double)Units(y), sellPricePerUnit = (double)UnitPrice(pan), salesConsideration = (double)Sale(pan, y), stt = Sale(pan, y) / 1000.0, costOfAcquisition = Sale(pan, y) * 0.8,
                          fmvValue = 0.0, fmvValueUnit = 0.0, indexCostOfAcquisition = 0.0, status = "Active", transFeedback = "", tsnId = "TSN" + Eportal.Digits(pan + y + b.Str("infoCode"), 8) },
                } } },
            };
        }

        static object TdsDetails(JsonObject b)
        {
            if (FyStart(b.Str("financialYear")) is not int y) return BadYear();
            var pan = b.Str("pan");
            return new
            {
                code = 200, message = "Success",
                data = new { infoDetails = new { columnDefs = new object[0], columnData = new[]
                {
                    new { status = "Active", quarter = "Q2", transactionDate = "20/09/" + y, amtPaid = (double)Dividend(pan, y), amountDeducted = (double)Tds(pan, y), amountDeposited = (double)Tds(pan, y),
                          tsnId = "TSN" + Eportal.Digits(pan + y + b.Str("infoCode") + "q2", 8) },
                } } },
            };
        }

        // data/download/tis: the TIS as JSON (data.jsonData); table cells come as one array per row, each row wrapped once more
        static object TisJson(JsonObject b)
        {
            if (FyStart(b.Str("financialYear")) is not int y) return BadYear();
            var pan = b.Str("pan");
            string sal = Salary(pan, y).ToString(), div = Dividend(pan, y).ToString(), employer = Tan(pan, y, 'S'), company = Tan(pan, y, 'D');
            var rows = new[] { new[] { new[] { "1", "Salary", sal, sal } }, new[] { new[] { "2", "Dividend", div, div } } };
            var labels = new[] { "S.No", "Source", "Name", "Amount" };
            object Table(string[][][] data) => new { title = (string)null, columnLabel = labels, columnData = data };
            return new
            {
                code = 200,
                data = new
                {
                    jsonData = new
                    {
                        partA = new { title = "Part A", columnLabel = new[] { "PAN", "Name" }, columnData = new[] { pan, "ASSESSEE " + pan } },
                        partB = new { title = (string)null, sections = new[] { new { title = (string)null, elements = new object[]
                        {
                            new { title = "Taxpayer Information Summary (TIS)",
                                  l3 = new { title = (string)null, columnLabel = new[] { "S.No", "Information Category", "Processed Value", "Derived Value" }, columnData = rows } },
                            new { title = "Salary", l2 = Table(new[] { new[] { new[] { "1", employer, "EMPLOYER " + employer, sal } } }) },
                            new { title = "Dividend", l2 = Table(new[] { new[] { new[] { "1", company, "COMPANY " + company, div } } }) },
                        } } } },
                    },
                    date = DateTime.UtcNow.ToString("dd/MM/yyyy"),
                    requestMessage = b.Str("downloadType") == "PDF" ? "Your TIS download request has been placed" : null,   // the PDF itself comes through ais.insight.gov.in (AisPortal.cs)
                },
            };
        }
    }
}
