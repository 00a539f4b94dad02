// Part of the portal stand-in: the old e-filing portal's signed-in pages that DorriRex's Automation
// tasks drive (see OldPortal.cs for the login, the header and the logging of submitted forms):
// profile (PAN tab), Aadhaar link, returns pending e-verification with EVC generation and
// submission or by Aadhaar OTP, and the returns list with its ITR-V acknowledgement download. The EVC is issued
// through Record.Issue("evc"), as the portal sends it to the user's phone; so is the Aadhaar OTP.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public partial class OldPortal
    {
        public class AutomationPages : IHostRoutes
        {
            public string[] Hosts => new OldPortal().Hosts;

            public void Map(WebApplication app)
            {
                var g = app.MapGroup("/e-Filing/MyAccount").RequireHost(Hosts);
                g.MapGet("/myProfile.html", (HttpContext ctx) => Authed(ctx, Profile));
                g.MapGet("/LinkAadhaar.html", (HttpContext ctx) => Authed(ctx, LinkAadhaar));
                g.MapPost("/LinkAadhaar.html", (Func<HttpContext, Task<IResult>>)(ctx => Received(ctx, "LinkAadhaar", "Aadhaar linked with PAN")));
                g.MapGet("/ESignReturnsHome.html", (HttpContext ctx) => Authed(ctx, PendingVerification));
                g.MapGet("/EVerifyOptions.html", (HttpContext ctx) => Authed(ctx, (c, u, s) => EvcPage(c, u, s, false)));
                g.MapGet("/GenerateEvc.html", (HttpContext ctx) => Authed(ctx, (c, u, s) => EvcPage(c, u, s, true)));
                g.MapPost("/SubmitEvc.html", (Func<HttpContext, Task<IResult>>)SubmitEvc);
                g.MapGet("/AadhaarOtpEverify.html", (HttpContext ctx) => Authed(ctx, AadhaarOtpPage));
                g.MapPost("/SubmitAadhaarOtp.html", (Func<HttpContext, Task<IResult>>)SubmitAadhaarOtp);
                g.MapGet("/ViewMyReturnsITR.html", (HttpContext ctx) => Authed(ctx, MyReturns));
                g.MapGet("/PrintITRVAck.html", (HttpContext ctx) => Authed(ctx, PrintReceipt));
                g.MapGet("/OnlineAndUploadItrLink.html", (HttpContext ctx) => Authed(ctx, ItrUploadChoices));
                g.MapGet("/UploadReturnWithOptedEVerificationLink.html", (HttpContext ctx) => Authed(ctx, ItrUploadFiles));
                g.MapPost("/UploadReturnWithOptedEVerification.html", (Func<HttpContext, Task<IResult>>)ItrUploaded);
                var services = app.MapGroup("/e-Filing/Services").RequireHost(Hosts);
                services.MapPost("/GenerateAadhaarOtpForms.html", (HttpContext ctx) =>
                {
                    if (SessionUser(ctx) == null) return Results.Unauthorized();
                    Record.Issue("evc");
                    Record.Log("OLDPORTAL GenerateAadhaarOtpForms user=" + SessionUser(ctx));
                    return Results.Ok();
                });
                services.MapPost("/UploadTdsReturnEverify.html", (Func<HttpContext, Task<IResult>>)UploadTdsReturnEverify);
                var reg = app.MapGroup("").RequireHost(Hosts);
                reg.MapGet("/e-FilingGS/Registration/RegistrationHome.html", () => Page("Registration", "<a href='/e-Filing/Registration/RegistrationHome.html'>Register Yourself</a>"));
                reg.MapGet("/e-Filing/Registration/RegistrationHome.html", () => RegistrationHome());
                reg.MapGet("/e-Filing/Registration/RegistrationTDSValidation.html", (HttpContext ctx) => RegistrationTdsValidation(ctx));
                reg.MapPost("/e-Filing/Registration/RegistrationTDS.html", (Func<HttpContext, Task<IResult>>)RegistrationTds);
                reg.MapPost("/e-Filing/Registration/RegistrationTDSSubmit.html", (Func<HttpContext, Task<IResult>>)RegistrationTdsSubmit);
                var forms = app.MapGroup("/e-Filing/OnlineForms").RequireHost(Hosts);
                forms.MapGet("/CommonFormsHomeLinkCA.html", (HttpContext ctx) => Authed(ctx, CaFormUpload));
                forms.MapPost("/UploadOfflineFormsAsyncCA.html", (Func<HttpContext, Task<IResult>>)(ctx => Received(ctx, "UploadFormsCA", "Form uploaded successfully")));
            }

            static string Name(string user) => "ASSESSEE " + user;

            // The header with the logout button whose onclick carries the session (class pri_btn).
            static string Top(string user, string sid) => Header(user, sid) +
                "<script>function go(u){location.href='/e-Filing/'+u;}</script>" +
                "<input type='button' class='pri_btn' value='Logout' onclick=\"go('Logout.html?ID=" + sid + "')\">";

            // PAN tab: table rows of td[1]/div label and td[2] value.
            static IResult Profile(HttpContext ctx, string user, string sid)
            {
                // Date of birth, gender and residential status are the same fixed values for every
                // PAN, and the name is built from the PAN, where the portal shows the holder's own
                // details.
                var rows = new[]
                {
                    ("PAN", user), ("Name", Name(user)), ("Date of Birth", "01/01/1980"), ("Gender", "Male"),
                    ("Status", Eportal.Role(user) == "HUF" ? "HUF" : "Individual"), ("Residential Status", "Resident"),
                };
                return Page("My Profile", Top(user, sid) +
                    "<ul><li><a id='PanTab' href='#' onclick=\"document.getElementById('Pan').style.display='block';return false;\">PAN Details</a></li></ul>" +
                    "<div id='Pan' style='display:none'><table><tbody>" +
                    string.Concat(rows.Select(r => "<tr><td><div>" + H(r.Item1) + "</div></td><td>" + H(r.Item2) + "</td></tr>")) +
                    "</tbody></table><table><tbody><tr><td>Contact</td></tr></tbody></table></div>");
            }

            // A PAN whose fourth letter is C (a company) has its Aadhaar link refused with a message.
            static IResult LinkAadhaar(HttpContext ctx, string user, string sid)
            {
                if (user.Length == 10 && user[3] == 'C')
                    return Page("Link Aadhaar", Top(user, sid) +
                        "<div id='LinkAadhaarHome'><div><ul><li><span>Aadhaar linking is not applicable for this PAN</span></li></ul></div></div>");
                return Page("Link Aadhaar", Top(user, sid) +
                    "<div id='LinkAadhaarHome'><div></div><form id='ValidateAadhaar' method='post' action='/e-Filing/MyAccount/LinkAadhaar.html'>" +
                    "PAN " + H(user) + "<br>Aadhaar Number <input type='text' id='aadhaarNo' name='aadhaarNo'><br>" +
                    "Name as per Aadhaar <input type='text' id='ValidateAadhaar_aadhaarPanLinking_nameAsOnAadhaarCard' name='nameAsOnAadhaarCard'><br>" +
                    "<input type='checkbox' name='aadhaarPanLinking.yearOfBirthFlag' value='Y'> Only year of birth in Aadhaar<br>" +
                    "<input type='checkbox' id='ValidateAadhaar_aadhaarPanLinking_userconfrmnFlag' name='userconfrmnFlag' value='Y'> I agree<br>" +
                    SubmitBar + "</form></div>");
            }

            // Returns pending e-verification (Returns; with none uploaded, ITR-1 of 2019-20 original and
            // 2020-21 revised): table[2] rows 2.. with ack no. (td 2), filing type (td 5), link (td 8).
            static IResult PendingVerification(HttpContext ctx, string user, string sid)
            {
                var rows = new StringBuilder("<tr><th>S.No</th><th>Ack. No</th><th>A.Y.</th><th>ITR</th><th>Filing Type</th><th>Filing Date</th><th>Status</th><th>e-Verify</th></tr>");
                var n = 0;
                foreach (var (ay, form, type) in Returns(user, ("2019-20", "ITR-1", "Original"), ("2020-21", "ITR-1", "Revised")))
                {
                    var ack = AckNo(user, ay);
                    // The filing date is fixed to 20 July of the first year of the A.Y. ("2019-20"
                    // gives 20/07/2019), not the date the return was actually filed.
                    rows.Append("<tr><td>" + ++n + "</td><td>" + ack + "</td><td>" + H(AyShown(ay)) + "</td><td>" + H(form) + "</td><td>" + H(type) + "</td><td>20/07/" +
                                ay.Substring(0, 4) + "</td><td>Pending for e-Verification</td><td><a href='/e-Filing/MyAccount/EVerifyOptions.html?ID=" +
                                sid + "&ackNo=" + ack + "'>e-Verify</a></td></tr>");
                }
                return Page("e-Verify Return", Top(user, sid) +
                    "<div id='ESignReturnLink'><table><tbody><tr><td>Returns pending for e-Verification</td></tr></tbody></table><table><tbody>" + rows + "</tbody></table></div>");
            }

            // The e-verify options; after "Generate EVC" the same page also offers "I already have an EVC",
            // which opens the form the EVC is typed into.
            static IResult EvcPage(HttpContext ctx, string user, string sid, bool generated)
            {
                var ack = ctx.Request.Query["ackNo"].ToString();
                if (generated)
                {
                    Record.Issue("evc", 10);
                    Record.Log("OLDPORTAL GenerateEvc user=" + user + " ackNo=" + ack);
                }
                return Page("e-Verify", Top(user, sid) +
                    "<div><button type='button' id='generate_evc' onclick=\"location.href='/e-Filing/MyAccount/GenerateEvc.html?ID=" + sid + "&ackNo=" + ack + "'\">Generate EVC</button> " +
                    "<button type='button' id='generate_aadhaar_otp' onclick=\"location.href='/e-Filing/MyAccount/AadhaarOtpEverify.html?ID=" + sid + "&ackNo=" + ack + "'\">Aadhaar OTP</button> " +
                    (generated ? "<button type='button' id='submit_evc' onclick=\"document.getElementById('SubmitGenEvcEverifyReturn').style.display='block'\">I already have an EVC</button>" : "") +
                    "</div>" + EvcForm(sid, ack, null, false));
            }

            static string EvcForm(string sid, string ack, string message, bool shown) =>
                (message != null ? "<div id='actionMessages'>" + H(message) + "</div>" : "") +
                "<form id='SubmitGenEvcEverifyReturn' method='post' action='/e-Filing/MyAccount/SubmitEvc.html' style='display:" + (shown ? "block" : "none") + "'>" +
                "<p>e-Verify Return</p><p>Acknowledgement No. " + H(ack) + ": the EVC sent to your registered mobile is valid for 72 hours.</p>" +
                "<input type='hidden' name='ackNo' value='" + H(ack) + "'>EVC <input type='text' id='evc' name='evc'>" +
                "<input type='submit' id='UpdateContactDtls_0' value='Submit'></form>";

            static async Task<IResult> SubmitEvc(HttpContext ctx)
            {
                var user = SessionUser(ctx);
                if (user == null) return Results.Redirect("/e-Filing/UserLogin/LoginHome.html");
                var f = await ctx.Request.ReadFormAsync();
                var sid = ctx.Request.Cookies["JSESSIONID"];
                var ack = f["ackNo"].ToString();
                if (f["evc"].ToString() != Record.Issued("evc"))
                {
                    Record.Log("OLDPORTAL EVerify rejected user=" + user + " ackNo=" + ack);
                    return Page("e-Verify", Top(user, sid) + EvcForm(sid, ack, "Invalid EVC. Please enter the EVC sent to your mobile.", true));
                }
                Record.Log("OLDPORTAL EVerify user=" + user + " ackNo=" + ack);
                return Verified(user, sid, ack);
            }

            // e-Verify by Aadhaar OTP: "Generate OTP" sends the OTP and shows the form it is typed into,
            // whose seventh row holds the Submit.
            static IResult AadhaarOtpPage(HttpContext ctx, string user, string sid)
            {
                var ack = ctx.Request.Query["ackNo"].ToString();
                var generated = ctx.Request.Query["generate"] == "1";
                if (generated)
                {
                    Record.Issue("evc");
                    Record.Log("OLDPORTAL GenerateAadhaarOtp user=" + user + " ackNo=" + ack);
                }
                return Page("e-Verify", Top(user, sid) + "<button type='button' id='generate_nsubmit_aadhaar_otp' onclick=\"location.href=" +
                    "'/e-Filing/MyAccount/AadhaarOtpEverify.html?ID=" + sid + "&ackNo=" + ack + "&generate=1'\">Generate Aadhaar OTP</button>" +
                    (generated ? AadhaarOtpForm(ack, null) : ""));
            }

            static string AadhaarOtpForm(string ack, string message) =>
                (message != null ? "<div id='actionMessages'>" + H(message) + "</div>" : "") +
                "<form id='SubmitAadhaarOtpEverifyReturn' method='post' action='/e-Filing/MyAccount/SubmitAadhaarOtp.html'><table><tbody>" +
                "<tr><td>Acknowledgement No. " + H(ack) + "<input type='hidden' name='ackNo' value='" + H(ack) + "'></td></tr>" +
                "<tr><td>The OTP has been sent to the mobile number registered with Aadhaar.</td></tr><tr><td>It is valid for 15 minutes.</td></tr>" +
                "<tr><td>Enter the OTP</td></tr><tr><td><input type='text' id='aadhaarOtp' name='aadhaarOtp'></td></tr>" +
                "<tr><td><input type='checkbox' id='SubmitAadhaarOtpEverifyReturn_userconfrmnFlag' name='userconfrmnFlag' value='Y'> I agree to validate my Aadhaar</td></tr>" +
                "<tr><td><div><input type='submit' value='Submit'></div></td></tr></tbody></table></form>";

            static async Task<IResult> SubmitAadhaarOtp(HttpContext ctx)
            {
                var user = SessionUser(ctx);
                if (user == null) return Results.Redirect("/e-Filing/UserLogin/LoginHome.html");
                var f = await ctx.Request.ReadFormAsync();
                var ack = f["ackNo"].ToString();
                var sid = ctx.Request.Cookies["JSESSIONID"];
                if (!AadhaarOtpAccepted(f))
                {
                    Record.Log("OLDPORTAL EVerify by Aadhaar OTP rejected user=" + user + " ackNo=" + ack);
                    return Page("e-Verify", Top(user, sid) + AadhaarOtpForm(ack, "Invalid Aadhaar OTP or consent not given."));
                }
                Record.Log("OLDPORTAL EVerify by Aadhaar OTP user=" + user + " ackNo=" + ack);
                return Verified(user, sid, ack);
            }

            // The OTP the portal sent, with the user's consent ticked.
            static bool AadhaarOtpAccepted(IFormCollection f) =>
                f["aadhaarOtp"].ToString() == Record.Issued("evc") && f["userconfrmnFlag"].ToString() == "Y";

            static IResult Verified(string user, string sid, string ack) =>
                Page("e-Verify", Top(user, sid) + "<div id='successMessage'>Return " + H(ack) + " successfully e-Verified.</div>");

            // Returns filed for the PAN and year: table[2] with 8 header cells; a row holds S.No, A.Y., ITR,
            // filing date, filing type, the PDF cell (opens the document links), ack no. and status.
            static IResult MyReturns(HttpContext ctx, string user, string sid)
            {
                var ay = ctx.Request.Query["assmtYear"].ToString();
                var pan = ctx.Request.Query["panNo"].ToString();
                var rows = new StringBuilder("<tr><th>S.No</th><th>A.Y.</th><th>ITR</th><th>Filing Date</th><th>Filing Type</th><th>Documents</th><th>Ack. No</th><th>Status</th></tr>");
                var filed = ay != "" && pan == user ? Returns(user, (ay, "ITR-1", "Original")).Where(r => r.Ay.Split('-')[0] == ay.Split('-')[0]).ToArray() : new (string Ay, string Form, string Type)[0];
                var n = 0;
                foreach (var (fy, form, type) in filed)
                {
                    var ack = AckNo(user, fy);
                    rows.Append("<tr><td>" + ++n + "</td><td>" + H(AyShown(fy)) + "</td><td>" + H(form) + "</td><td>20/07/" + H(ay.Split('-')[0]) + "</td><td>" + H(type) + "</td>" +
                                "<td style='cursor:pointer;color:blue' onclick=\"document.getElementById('docs" + n + "').style.display='block'\">PDF</td>" +
                                "<td style='cursor:pointer;color:blue' onclick=\"document.getElementById('dynamicContent').style.display='block'\">" + ack + "</td><td>ITR Processed</td></tr>");
                    rows.Append("<tr><td colspan='8'><div id='docs" + n + "' style='display:none'><a href='/e-Filing/MyAccount/ViewMyDetails.html?ID=" + sid +
                                "&ackNumber=" + ack + "'>ITR-V/Acknowledgement</a></div></td></tr>");
                }
                return Page("My Returns", Top(user, sid) +
                    "<div id='ViewMyReturnsITR'><table><tbody><tr><td>Returns of " + H(pan) + "</td></tr></tbody></table><table><tbody>" + rows + "</tbody></table></div>" +
                    (filed.Length > 0 ? ReturnDetails(sid, AckNo(user, filed[0].Ay), ay) : ""));
            }

            // The detail view of a return: the ITR-V receipt fields, the status history table and the print link.
            static string ReturnDetails(string sid, string ack, string ay) =>
                "<div id='dynamicContent' style='display:none'><div>Return details</div><div><div>" +
                "<table><tbody><tr><td>Acknowledgement No. " + ack + "</td></tr></tbody></table>" +
                "<table><tbody><tr><td>Return Uploaded</td><td>20/07/" + H(ay.Split('-')[0]) + "</td></tr>" +
                "<tr><td>ITR-V Received</td><td>05/08/" + H(ay.Split('-')[0]) + "</td></tr>" +
                "<tr><td>ITR Processed</td><td>10/09/" + H(ay.Split('-')[0]) + "</td></tr></tbody></table></div></div>" +
                "<input type='hidden' id='printITRVAck_rcptNo' value='" + Eportal.Digits(ack, 8) + "'>" +
                "<input type='hidden' id='printITRVAck_procDt' value='10/09/" + H(ay.Split('-')[0]) + "'>" +
                "<div id='printITRVAck'><a href='/e-Filing/MyAccount/PrintITRVAck.html?ID=" + sid + "&ackNo=" + ack + "' target='_blank'>Print</a></div></div>";

            static IResult PrintReceipt(HttpContext ctx, string user, string sid)
            {
                var ack = ctx.Request.Query["ackNo"].ToString();
                Record.Log("OLDPORTAL PrintITRVAck user=" + user + " ackNo=" + ack);
                return Page("ITR-V Receipt", "<p>ITR-V received for acknowledgement no. " + H(ack) + ", receipt no. " + Eportal.Digits(ack, 8) + "</p>");
            }

            static string Select(string id, params string[] values) =>
                "<select id='" + id + "' name='" + id + "'>" + string.Concat(values.Select(v => "<option value='" + v + "'>" + v + "</option>")) + "</select>";

            // The CA's form upload: assessee and form details; Continue (UpdateContactDtls_0) shows the
            // file inputs (form XML, signature and the form's attachments).
            static IResult CaFormUpload(HttpContext ctx, string user, string sid)
            {
                var forms = new[] { "FORM3CA", "FORM3CB", "FORM10B", "FORM10BB", "FORM29B" };
                string File(string id) => "<input type='file' id='UploadOfflineFormsAsyncCA_" + id + "' name='" + id + "'>";
                return Page("Upload Form", Top(user, sid) +
                    "<form method='post' enctype='multipart/form-data' action='/e-Filing/OnlineForms/UploadOfflineFormsAsyncCA.html'>" +
                    "PAN of assessee <input type='text' id='panOfAssessee' name='panOfAssessee'>" +
                    "CA PAN <input type='text' id='CommonFormsLinkCA_formBean_caPanNumber' name='caPanNumber'>" +
                    Select("UploadForms_formDetailsBean_formName", forms) + Select("formType", forms) + Select("mode", "ON", "OF") +
                    Select("filingType", "O", "R") + Select("finYear", "2018", "2019", "2020", "2021") +
                    string.Concat(Enumerable.Range(1, 4).Select(i => "<input type='checkbox' id='reasons-" + i + "' name='reasons' value='" + i + "'>")) +
                    "<input type='text' id='description' name='description'>" +
                    "<input type='button' id='UpdateContactDtls_0' value='Continue' onclick=\"document.getElementById('files').style.display='block'\">" +
                    "<div id='files' style='display:none'>" + File("uploadFile") + File("uploadSignature") +
                    string.Concat(new[] { "balanceSheet", "profitLossStatement", "costAuditReport", "otherReport", "profitLossAccount", "balanceSheet10BB",
                        "miscellaneous", "slNo9PartA", "slNo10PartA" }.Select(a => File("formAttachements_" + a + "_attachment"))) +
                    SubmitBar + "</div></form>");
            }

            // Upload of an ITR: the choices (year, form, audit flags, mode, how the return is verified),
            // then the XML (and the signature, Aadhaar OTP or bank EVC the choice asks for).
            static IResult ItrUploadChoices(HttpContext ctx, string user, string sid) => Page("e-File Income Tax Return", Top(user, sid) +
                "<form method='get' action='/e-Filing/MyAccount/UploadReturnWithOptedEVerificationLink.html'>" +
                "<input type='hidden' name='ID' value='" + sid + "'>" +
                Select("finYear", "2018", "2019", "2020", "2021") + Select("returnType", "ITR-1", "ITR-2", "ITR-3", "ITR-4", "ITR-5", "ITR-6", "ITR-7") +
                "<input type='checkbox' id='section44AB' name='section44AB' value='Y'><input type='checkbox' id='section92E' name='section92E' value='Y'>" +
                Select("1192bYesNoFlag", "N", "Y") + Select("mode", "O", "U") +
                string.Concat(new[] { "DSC", "AADHAAR", "UNUSEDEVC", "ITRV" }.Select(v => "<input type='radio' name='evcOption' value='" + v + "'>" + v)) +
                "<input type='submit' id='UpdateContactDtls_0' value='Continue'></form>");

            static IResult ItrUploadFiles(HttpContext ctx, string user, string sid)
            {
                var q = ctx.Request.Query;
                string Hidden(string name) => "<input type='hidden' name='" + name + "' value='" + H(q[name]) + "'>";
                return Page("Upload Return", Top(user, sid) +
                    "<form id='UploadReturnWithOptedEVerification' method='post' enctype='multipart/form-data' action='/e-Filing/MyAccount/UploadReturnWithOptedEVerification.html'>" +
                    Hidden("finYear") + Hidden("returnType") + Hidden("section44AB") + Hidden("section92E") + Hidden("1192bYesNoFlag") + Hidden("mode") + Hidden("evcOption") +
                    "<input type='file' id='UploadReturnWithOptedEVerification_uploadFile' name='uploadFile'>" +
                    (q["evcOption"] == "DSC" ? "<input type='file' id='UploadReturnWithOptedEVerification_uploadSignature' name='uploadSignature'>" : "") +
                    (q["evcOption"] == "UNUSEDEVC" ? "<input type='text' id='bankEvc' name='bankEvc'>" : "") +
                    "<input type='submit' id='UpdateContactDtls_0' value='Submit'></form>");
            }

            // Keeps the upload as Received does and lists the return (Itrs); the reply names the acknowledgement in a plain message.
            static async Task<IResult> ItrUploaded(HttpContext ctx)
            {
                var user = SessionUser(ctx);
                await Received(ctx, "UploadReturnWithOptedEVerification", "");
                if (user == null) return Results.Redirect("/e-Filing/UserLogin/LoginHome.html");
                var f = await ctx.Request.ReadFormAsync();
                var xml = f.Files["uploadFile"] is IFormFile x ? new StreamReader(x.OpenReadStream()).ReadToEnd() : "";
                lock (Gate) Itrs.Add((user, f["finYear"], f["returnType"], xml.Contains("ReturnFileSec>17<") ? "Revised" : "Original"));
                return Page("Upload Return", Top(user, ctx.Request.Cookies["JSESSIONID"]) +
                    "<div id='successMessage'>Return uploaded. Acknowledgement No. " + AckNo(user, f["finYear"]) + "</div>");
            }

            // The TDS upload's e-verification by Aadhaar OTP, offered beside the signature on the upload
            // page; its Submit sends the upload here, where the OTP is checked before the upload is taken.
            public const string TdsEverify =
                "<input type='button' id='displayEverifyDtls' value='e-Verify' onclick=\"document.getElementById('everify').style.display='block'\">" +
                "<div id='everify' style='display:none'><input type='button' id='generate_aadhaar_otp_forms' value='Aadhaar OTP' " +
                "onclick=\"document.getElementById('aadhaarOtpDtls').style.display='block'\"><div id='aadhaarOtpDtls' style='display:none'>" +
                "<input type='button' id='generate_nsubmit_aadhaar_otp_forms' value='Generate OTP' " +
                "onclick=\"fetch('/e-Filing/Services/GenerateAadhaarOtpForms.html',{method:'POST'})\">" +
                "OTP <input type='text' id='aadhaarOtp' name='aadhaarOtp'><input type='checkbox' id='userconfrmnFlag' name='userconfrmnFlag' value='Y'>" +
                "<input type='submit' id='ajaxButton' value='Submit' formaction='/e-Filing/Services/UploadTdsReturnEverify.html'></div></div>";

            static async Task<IResult> UploadTdsReturnEverify(HttpContext ctx)
            {
                var user = SessionUser(ctx);
                if (user == null) return Results.Redirect("/e-Filing/UserLogin/LoginHome.html");
                var f = await ctx.Request.ReadFormAsync();
                if (!AadhaarOtpAccepted(f))
                {
                    Record.Log("OLDPORTAL UploadTdsReturn rejected otp user=" + user);
                    return UploadTdsReturnPage(ctx, user, f, "Invalid Aadhaar OTP");
                }
                return await UploadTdsReturn(ctx);
            }

            // ---- registration of a tax deductor: user type, then TAN and name, then the user's details ----

            static IResult RegistrationHome()
            {
                var types = new[] { ("IND", "Individual"), ("HUF", "Hindu Undivided Family"), ("OTH", "Other than Individual/HUF"), ("CA", "Chartered Accountant"), ("TDS", "Tax Deductor & Collector") };
                return Page("Registration", "<form id='RegistrationControl' method='get' action='/e-Filing/Registration/RegistrationTDSValidation.html'><fieldset><table><tbody>" +
                    string.Concat(types.Select(t => "<tr><td><div><input type='radio' name='userType' value='" + t.Item1 + "'></div><div>" + H(t.Item2) + "</div></td></tr>")) +
                    "</tbody></table></fieldset><div><input type='submit' value='Continue'></div></form>");
            }

            static IResult RegistrationTdsValidation(HttpContext ctx)
            {
                // Only the TDS user type leads on. Every other choice on RegistrationHome stops at
                // this message, where the portal takes each user type to its own registration
                // form.
                if (ctx.Request.Query["userType"] != "TDS")
                    return Page("Registration", "<div id='actionMessages'>Please select the user type</div>");
                return Page("Registration", "<form id='RegistrationTDSValidation' method='post' action='/e-Filing/Registration/RegistrationTDS.html'>" +
                    "TAN <input type='text' id='RegistrationTDSValidation_userProfile_userId' name='userId'>" +
                    "Name <input type='text' id='RegistrationTDSValidation_userProfile_orgName' name='orgName'>" +
                    "<input type='submit' id='RegistrationTDSValidation_0' value='Continue'></form>");
            }

            // The details form; the captcha field sits just above the Submit bar, where the user types it.
            static async Task<IResult> RegistrationTds(HttpContext ctx)
            {
                var f = await ctx.Request.ReadFormAsync();
                Record.Issue("captcha");
                string Text(string id, string name = null) => "<input type='text' id='" + id + "' name='" + (name ?? id) + "'>";
                return Page("Registration Form", "<form id='RegistrationTDS' method='post' enctype='multipart/form-data' action='/e-Filing/Registration/RegistrationTDSSubmit.html'>" +
                    "<input type='hidden' name='userId' value='" + H(f["userId"]) + "'><input type='hidden' name='orgName' value='" + H(f["orgName"]) + "'>" +
                    "<input type='password' id='password' name='password'><input type='password' id='passwordConf' name='passwordConf'>" +
                    Text("primaryQuestionSec") + Text("RegistrationTDS_userProfile_userMiscDetails_secretAnswerPri", "secretAnswerPri") +
                    Text("secretQuestionSec") + Text("RegistrationTDS_userProfile_userMiscDetails_secretAnswerSec", "secretAnswerSec") +
                    string.Concat(new[] { "contactPAN", "designation", "surName", "middleName", "firstName", "dateField1", "contactMobNo", "altMobileNo", "emailId", "altEmailId" }.Select(i => Text(i))) +
                    Select("tds_panAvailability", "YES", "NO") + Text("orgPan") + Text("panOrgName") + Text("panNotAvailReason") +
                    "<input type='text' name='userProfile.userContactDetails.stdCode'>" + Text("phoneNumber") +
                    "<input type='text' name='userProfile.userContactDetails.faxStdCode'>" + Text("faxNumber") +
                    string.Concat(new[] { "cur_door_no", "cur_street_name", "cur_locality", "cur_city", "cur_pincode", "cur_state" }.Select(i => Text(i))) +
                    "<input type='file' id='RegistrationTDS_sigFileUploadBean_file' name='sigFile'>" +
                    "<img id='captchaImg' src='/e-Filing/CreateCaptcha.do?" + Guid.NewGuid().ToString("N") + "' width='180' height='60'>" +
                    "<input type='text' id='RegistrationTDS_captchaCode' name='captchaCode' autocomplete='off' " +
                    "style='position:fixed;left:0;bottom:130px;width:100%;height:60px;font-size:30px'>" +
                    "<input type='submit' id='RegistrationTDS_0' value='Submit' style='position:fixed;left:0;bottom:0;width:100%;height:120px;font-size:40px'></form>");
            }

            static async Task<IResult> RegistrationTdsSubmit(HttpContext ctx)
            {
                var f = await ctx.Request.ReadFormAsync();
                if (f["captchaCode"].ToString() != Record.Issued("captcha"))
                {
                    Record.Log("OLDPORTAL RegistrationTDS rejected captcha userId=" + f["userId"]);
                    return Page("Registration", "<div id='actionMessages'>Invalid Code. Please enter the code as it appears in the image.</div>");
                }
                return await Received(ctx, "RegistrationTDS", "Registration successful. An activation link is sent to your e-mail.", false);
            }
        }
    }
}
