/*
 * Drives the tax portal's JSON services over one shared Chilkat http object to fetch a filed audit
 * report's receipt PDF (and, if asked, the form PDF), and to e-verify a filed return through a
 * chain of mobile-OTP and Aadhaar-OTP calls. Both methods own the whole run. They open the status
 * window, start the timer, send strictly ordered requests on the same http session so cookies and
 * headers carry forward, and end with Environment.Exit rather than returning. DownloadAuditReport
 * needs Auth first and, when given no acknowledgement number, takes one from ViewFiledFormDetails.
 * EverifyReturnPreLogin needs no login and leaves its outcome as Success or Failure in a file
 * named after the PAN under _folderLoc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Chilkat;
using Capture = System.Text.RegularExpressions.Capture;
using File = System.IO.File;
using Group = System.Text.RegularExpressions.Group;
using Match = System.Text.RegularExpressions.Match;
using Regex = System.Text.RegularExpressions.Regex;
using Path = System.IO.Path;
using System.Threading;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        /// <summary>
        /// Logs in, resolves the acknowledgement number, reads the filed 3CA or 3CB form data,
        /// looks up state and district names for its PIN code, and posts all of it to the PDF
        /// service to write &lt;name&gt;_Receipt.pdf beside FilePath. With downloadPdf set it also
        /// fetches the form as a zip and extracts it as &lt;name&gt;_Form.pdf. assttYr is not read
        /// here. Every completed path ends the process, so control only returns to the caller
        /// through the rethrow in the catch.
        /// </summary>
        public void DownloadAuditReport(string userName, string password, string assttYr, string returnName, string returnType,
            string ackNo, string FilePath, bool downloadPdf = false)
        {
            try
            {
                // Removes a stale file at FilePath before the run; the outputs written below use
                // FilePath only for its folder and base name.
                if (File.Exists(FilePath)) File.Delete(FilePath);
                InitStatusWindow();
                SetStatus("Authenticating...");

                // Starts the timing that is reported through _timeTakenMsg in the final message
                // box.
                TimerStart();
                // Auth has to run before any auth/invoke request, because those requests go out on
                // the same http object and reuse the session it sets up.
                Auth(userName, password);



                SetStatus("Fetching Return Details...");
                // A dash means the caller has no acknowledgement number. It is then taken from the
                // first filed form with status Success returned by ViewFiledFormDetails, which is
                // given a .txt path beside FilePath.
                if (ackNo == "-")
                {
                    var xmlFilePath = Path.ChangeExtension(FilePath, ".txt");
                    List<ViewFiledItrForms> returnLst = ViewFiledFormDetails(userName, password, returnName, xmlFilePath, true);
                    ViewFiledItrForms returnItem = returnLst.FirstOrDefault(c => c.status == "Success");
                    // If there is no successful filing, or the one found has no ackNum, the method
                    // logs out and exits without writing any file.
                    if (returnItem == null || returnItem.ackNum.IsNull())
                    {
                        MessageBox.Show("Filed Returns Details not found...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }

                    ackNo = returnItem.ackNum;
                    SetStatus("Downloading AckNo: " + ackNo);
                }

                // One endpoint serves several services; the sn field in each payload's metadata
                // selects which one runs.
                var requestUri = "https://eportal.incometax.gov.in/iec/itfweb/auth/invoke";


                // These headers are set once on the shared http object, so they also go out with
                // every later request here, including the PDF service call.
                http.AddQuickHeader("Host", "eportal.incometax.gov.in");
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("AcceptEncoding", "gzip, deflate, br");
                http.AddQuickHeader("Content-Type", "application/json");

                // Asks viewFiledFormService for the filed form's data as JSON. returnName and
                // ackNo are inserted verbatim, so they must contain no double quotes.
                var payload = "{\"metadata\":{\"sn\":\"viewFiledFormService\",\"formName\":\"" + returnName +
                              "\"},\"data\":{\"ackNum\":\"" + ackNo + "\"}}";



                // Only an empty body triggers a retry. For example, with _tryLimit 3, empty bodies
                // on tries 1 and 2 repeat the post, and a third empty body leaves the loop with
                // that response. A null response ends the process at once.
                var tryCount = 0;
                HttpResponse hResp;
                while (true)
                {
                    hResp = http.PostJson(requestUri, payload);
                    if (hResp == null)
                    {
                        MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                        Environment.Exit(0);
                    }


                    if (hResp.BodyStr.IsNull())
                    {
                        tryCount = tryCount + 1;
                        SetStatus("Downloading Return..." + tryCount);
                        if (tryCount < _tryLimit) continue;
                    }
                    break;
                }


                // Only the data object is kept. It is deserialized into AuditFormResponseData,
                // whose FORM3CA or FORM3CB branch and everify block feed the rest of the method. A
                // body that is not a JSON object makes Parse throw, which ends in the catch below.
                var respStr = Newtonsoft.Json.Linq.JObject.Parse(hResp.BodyStr).GetValue("data").ToString();
                var formsData = Newtonsoft.Json.JsonConvert.DeserializeObject<AuditFormResponseData>(respStr);

                AuditFormResponseDataPartA entity = null;
                AuditFormResponseDataFormDetails frmDetails = null;

                // The form type is chosen by substring, so any returnName containing 3CA takes the
                // FORM3CA branch and any other name containing 3CB takes FORM3CB. Every other name
                // exits, which is why entity and frmDetails are always set past this point.
                if (returnName.Contains("3CA"))
                {
                    entity = formsData.FORM3CA.F3CA.PartA;
                    frmDetails = formsData.FORM3CA.F3CA.Form_Details;

                }
                else if (returnName.Contains("3CB"))
                {
                    entity = formsData.FORM3CB.F3CB.PartA;
                    frmDetails = formsData.FORM3CB.F3CB.Form_Details;
                }
                else
                {
                    MessageBox.Show("Invalid Return Name");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // Asks listService for the stateList keyed by the form's PIN code.
                payload = "{\"metadata\":{\"sn\":\"listService\",\"filingType\":\"\",\"refYearType\":\"\"," +
                    "\"financialQtr\":\"\",\"refYear\":\"\",\"operation\":\"\",\"subMode\":\"\",\"formName\":\"" +
                    returnName + "\",\"preview\":\"N\",\"returnUrl\":\"\",\"ackId\":\"\",\"workList\":" +
                    "\"N\",\"hash\":\"\"},\"data\":{\"list\":\"stateList\",\"key\":\"" +
                    entity.AddressDetail.PinCode + "\",\"formName\":\"" +
                    returnName + "\"}}";

                hResp = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", payload);
                // The list token is rendered to text, and its brackets and line breaks are
                // stripped, leaving the quoted items separated by commas.
                var index = Newtonsoft.Json.Linq.JObject.Parse(hResp.BodyStr).GetValue("data")["list"]
                .ToString().Replace("[", "").Replace("]", "").Replace(Environment.NewLine, "").Trim();

                // Takes the second item. For a list rendered as ["A", "B"], stripping and
                // splitting gives "B" with its quotes. DeserializeObject<string> then unquotes it
                // to B. This needs at least two items and no commas inside the first item.
                respStr = index.Split(',')[1].Trim();
                var clientState = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(respStr);

                // Same lookup for districtList, keyed by the same PIN code and read with the same
                // second-item rule.
                payload = "{\"metadata\":{\"sn\":\"listService\",\"filingType\":\"\",\"refYearType\":\"\"," +
                 "\"financialQtr\":\"\",\"refYear\":\"\",\"operation\":\"\",\"subMode\":\"\",\"formName\":\"" +
                 returnName + "\",\"preview\":\"N\",\"returnUrl\":\"\",\"ackId\":\"\",\"workList\":" +
                 "\"N\",\"hash\":\"\"},\"data\":{\"list\":\"districtList\",\"key\":\"" +
                 entity.AddressDetail.PinCode + "\",\"formName\":\"" +
                 returnName + "\"}}";

                hResp = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", payload);
                index = Newtonsoft.Json.Linq.JObject.Parse(hResp.BodyStr).GetValue("data")["list"]
                    .ToString().Replace("[", "").Replace("]", "").Replace(Environment.NewLine, "").Trim();

                respStr = index.Split(',')[1].Trim();
                var clientDistrict = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(respStr);

                // Builds the receipt request. The everify block supplies the filing date,
                // acknowledgement number and menShipNo, PartA supplies the name, PAN and address,
                // and Form_Details supplies the description and year.
                var xmlData = new AuditReceiptPdfRequest();
                xmlData.formName = "arn";
                xmlData.data = new AuditReceiptPdfRequestData();
                // Only the first ten characters of verDate are parsed by ToDateObject, and the
                // result is rendered as day, three-letter month and four-digit year joined by
                // hyphens.
                xmlData.data.dateOfEfiling = formsData.everify.verDate
                    .Substring(0, 10).ToDateObject().ToString("dd-MMM-yyyy");
                xmlData.data.arn = formsData.everify.ackNumber;
                xmlData.data.name = entity.AssesseeName.LastName;
                xmlData.data.entityNum = entity.PAN;
                var address = entity.AddressDetail;
                // The address joins the two address lines, fixed filler segments, the looked-up
                // district and state, and the PIN code, in that comma-separated order.
                xmlData.data.address = address.AddrDetail1 + ", " + address.AddrDetail2 +
                    ", , undefined, " + clientDistrict + ", undefined, " + clientState + ", " + address.PinCode;
                // Every letter F is removed from returnName to form the number, so a name such as
                // F3CA gives Form 3CA.
                xmlData.data.formNo = "Form " + returnName.Replace("F", "");
                xmlData.data.formdescription = frmDetails.Description;
                // Appends a hyphen and the third and fourth characters of AssessmentYear, passed
                // through INullSafe and increased by one. AssessmentYear needs at least four
                // characters, or Substring throws.
                xmlData.data.assessmentYear = frmDetails.AssessmentYear + "-" +
                    (frmDetails.AssessmentYear.Substring(2, 2).INullSafe() + 1);
                xmlData.data.financialYear = "-";
                xmlData.data.financialQtr = "-";
                // Only R marks a revision; any other returnType, including null, gives Original.
                xmlData.data.filingType = returnType == "R" ? "Revised" : "Original";
                xmlData.data.entityType = "Chartered Accountant";
                xmlData.data.verifiedBy = formsData.everify.menShipNo;
                xmlData.data.rrrNumber = "";
                // Nulls are included, so every request field appears in the JSON even when it was
                // never set.
                payload = Newtonsoft.Json.JsonConvert.SerializeObject(xmlData,
                    new Newtonsoft.Json.JsonSerializerSettings()
                    {
                        NullValueHandling = Newtonsoft.Json.NullValueHandling.Include
                    });
                // The response body is written out as the receipt bytes. A null response throws on
                // Body and ends in the catch.
                hResp = http.PostJson("https://eportal.incometax.gov.in/iec/pdfweb/pdf", payload);
                // Folder and name are joined with a double slash. For example, C:\out\a.txt gives
                // C:\out//a_Receipt.pdf.
                var outputPath = Path.GetDirectoryName(FilePath) + "//" + Path.GetFileNameWithoutExtension(FilePath) + "_Receipt.pdf";
                File.WriteAllBytes(outputPath, hResp.Body);

                // The form download is optional. Any exception inside it is swallowed, so the
                // receipt alone still ends in the success message.
                if (downloadPdf)
                {
                    try
                    {
                        var outputPath2 = Path.GetDirectoryName(FilePath) + "//" + Path.GetFileNameWithoutExtension(FilePath) + "_Form.zip";

                        // The same viewFiledFormService call as before, with requestedContentType
                        // pdf. The response body is then treated as a zip archive.
                        payload = "{\"metadata\":{\"sn\":\"viewFiledFormService\",\"formName\":\"" + returnName + "\",\"requestedContentType\":\"pdf\"},\"data\":{\"ackNum\":\"" + ackNo + "\"}}";

                        // This loop counts with the _tryCount field. It retries on a null or empty
                        // body after a one-second pause, so with _tryLimit 3 there are at most
                        // three posts. After the last failure it breaks without writing anything.
                        _tryCount = 0;
                        while (true)
                        {
                            hResp = http.PostJson(requestUri, payload);
                            if (hResp == null || hResp.BodyStr.IsNull())
                            {
                                _tryCount = _tryCount + 1;
                                System.Threading.Thread.Sleep(1000);
                                // Shows the number of the attempt about to be made, for example 2
                                // after the first failure.
                                SetStatus("Retry Downloading Form..." + (_tryCount+1));
                                if (_tryCount < _tryLimit) continue;
                            }
                            else
                            {
                                // The archive is written first so that DotNetZip can open it from
                                // disk for renaming and extraction.
                                File.WriteAllBytes(outputPath2, hResp.Body);

                                if (File.Exists(outputPath2))
                                {
                                    Ionic.Zip.ReadOptions options = new Ionic.Zip.ReadOptions();
                                    using (var zip = Ionic.Zip.ZipFile.Read(outputPath2, options))
                                    {
                                        var entries = zip.Entries;
                                        // Renames the first entry to <name>_Form.pdf and saves the
                                        // archive, so extraction produces that file beside the zip
                                        // and overwrites any earlier copy. Other entries keep
                                        // their names. An empty archive makes First throw, which
                                        // the surrounding catch absorbs.
                                        entries.First().FileName = Path.GetFileNameWithoutExtension(outputPath2) + ".pdf";
                                        zip.Save();
                                        zip.ExtractAll(Path.GetDirectoryName(outputPath2),
                                        Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                                    }

                                    // The zip is removed after extraction, leaving only the
                                    // extracted files.
                                    File.Delete(outputPath2);
                                }

                            }
                            break;
                        }
                    }
                    catch
                    {
                        //Do nothing pdf not download...continue
                    }
                }

                // Success path: stop the timer, report the elapsed time, log out of the portal,
                // and end the process.
                TimerStop();
                MessageBox.Show("Return downloaded..." + _timeTakenMsg);
                LogOutHttp();
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                // On any error the browser is closed and the exception goes back to the caller; no
                // logout is attempted on this path.
                ExitBrowser();
                throw ex;
            }
        }

        /// <summary>
        /// Runs the pre-login e-verify flow for a filed return. It validates the PAN, year,
        /// acknowledgement number and mobile number, confirms a mobile OTP typed by the user,
        /// checks Aadhaar-PAN linking, and confirms an Aadhaar OTP. It then posts the verification
        /// and the final update. Each step is sent only after the previous one passes, all on one
        /// http session with in-memory cookies. Every failure writes Failure to the status file
        /// before exiting.
        /// </summary>
        public void EverifyReturnPreLogin(string pan, string assttYr, string ackNo, string mobileNo)
        {
            // Status file named after the PAN in _folderLoc. It is deleted first, so any content
            // it has at the end comes from this run.
            var exitFilePath = _folderLoc + "\\" + pan + ".txt";
            if (File.Exists(exitFilePath)) File.Delete(exitFilePath);
            try
            {
                InitStatusWindow();
                SetStatus("Authenticating...");

                TimerStart();
                SetStatus("Checking Info...");
                // If http is still null after SetChilkatStatic, the run is recorded as Failure and
                // stops before any request.
                SetChilkatStatic();
                if (http == null)
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Automation tool error...");
                    Environment.Exit(0);
                }
                // Cookies live only in memory, so the session that links the steps lasts just for
                // this process.
                http.CookieDir = "memory";
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.8,en;q=0.6";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                // assmentYear is inserted without quotes, so assttYr must be plain numeric text
                // for the payload to be valid JSON.
                var payload = "{\"serviceName\":\"eVerifyReturnPreLoginValidationService\",\"ackNum\":\"" + ackNo + "\",\"assmentYear\":" + assttYr + ",\"mobileNum\":\"" + mobileNo + "\",\"entityNum\":\"" + pan + "\"}";
                var hResp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/getEntity", payload);
                if (hResp == null)
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                var res = Newtonsoft.Json.JsonConvert.DeserializeObject<EvcReturn>(hResp.BodyStr);

                // Any entries in errors end the run. Each one is shown as a line of errCd and
                // errDesc.
                if (res != null && res.errors != null && res.errors.Count > 0)
                {
                    var errorText = "";
                    for (int i = 0; i < res.errors.Count; i++)
                    {
                        errorText = errorText + res.errors[i].errCd + ": " + res.errors[i].errDesc + Environment.NewLine;
                    }
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error: " + Environment.NewLine + errorText);
                    Environment.Exit(0);
                }

                // Validation passes when any message has type INFO. Without one, all message texts
                // are shown and the run fails, but an empty list lets the flow continue. A
                // response with no messages list throws here and is recorded as Failure by the
                // catch.
                var messageExists = res.messages.Exists(c => c.type == "INFO");
                if (!messageExists)
                {
                    if (res.messages != null && res.messages.Count > 0)
                    {
                        var errorText = "";
                        for (int i = 0; i < res.messages.Count; i++)
                        {
                            errorText = errorText + res.messages[i].desc + Environment.NewLine;
                        }
                        File.WriteAllText(exitFilePath, "Failure");
                        MessageBox.Show("Error: " + Environment.NewLine + errorText);
                        Environment.Exit(0);
                    }
                }

                // Asks the portal to send the mobile OTP for this PAN and mobile number.
                payload = "{\"userId\":\"" + pan + "\",\"mobileNum\":\"" + mobileNo + "\",\"serviceName\":\"eVerifyReturnOtpService\"}";
                hResp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/saveEntity", payload);
                if (hResp == null)
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                res = Newtonsoft.Json.JsonConvert.DeserializeObject<EvcReturn>(hResp.BodyStr);
                // A non-empty errorRemarks is treated as failure; otherwise result holds the text
                // shown to the user next.
                if (res.errorRemarks.IsNotNull())
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error: " + res.errorRemarks);
                    Environment.Exit(0);
                }

                // The timer is paused while the user reads the message and types the OTP, so the
                // reported time leaves out waiting. A cancelled or empty input box fails the run.
                TimerPause();
                MessageBox.Show(res.result);
                var OTP = Microsoft.VisualBasic.Interaction.InputBox("Pl provide the OTP received on phone???", "Enter OTP", "");
                if (string.IsNullOrEmpty(OTP))
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error in getting OTP...Try again...");
                    Environment.Exit(0);
                }
                TimerResume();

                // The OTP passes only when result is exactly OTP VALIDATED.
                payload = "{\"userId\":\"" + pan + "\",\"otpValue\":\"" + OTP + "\",\"serviceName\":\"eVerifyReturnOtpService\"}";
                hResp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/validateOTP", payload);
                if (hResp == null)
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                res = Newtonsoft.Json.JsonConvert.DeserializeObject<EvcReturn>(hResp.BodyStr);
                if (res.result != "OTP VALIDATED")
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error:" + res.result + " " + res.errorRemarks);
                    Environment.Exit(0);
                }

                // The e-verify request itself. It passes when any message contains the word
                // successfully, with the same empty-list pass-through as the validation step.
                payload = "{\"serviceName\":\"eVerifyReturnPreLoginService\",\"ackNum\":\"" + ackNo + "\",\"assmentYear\":" + assttYr + ",\"mobileNum\":\"" + mobileNo + "\",\"entityNum\":\"" + pan + "\"}";
                hResp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/getEntity", payload);
                if (hResp == null)
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                res = Newtonsoft.Json.JsonConvert.DeserializeObject<EvcReturn>(hResp.BodyStr);

                if (!res.messages.Exists(c => c.desc.Contains("successfully")))
                {
                    if (res.messages != null && res.messages.Count > 0)
                    {
                        var errorText = "";
                        for (int i = 0; i < res.messages.Count; i++)
                        {
                            errorText = errorText + res.messages[i].desc + Environment.NewLine;
                        }
                        File.WriteAllText(exitFilePath, "Failure");
                        MessageBox.Show("Error: " + Environment.NewLine + errorText);
                        Environment.Exit(0);
                    }
                }

                // Checks Aadhaar-PAN linking. A message containing the expected linking text is
                // required unless the message list is empty.
                payload = "{\"serviceName\":\"verifyOtpUsingAadhar\",\"panNumber\":\"" + pan + "\"}";
                hResp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/getEntity", payload);
                if (hResp == null)
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                res = Newtonsoft.Json.JsonConvert.DeserializeObject<EvcReturn>(hResp.BodyStr);

                if (!res.messages.Exists(c => c.desc.Contains("Aadhar pan linking is present")))
                {
                    if (res.messages != null && res.messages.Count > 0)
                    {
                        var errorText = "";
                        for (int i = 0; i < res.messages.Count; i++)
                        {
                            errorText = errorText + res.messages[i].desc + Environment.NewLine;
                        }
                        File.WriteAllText(exitFilePath, "Failure");
                        MessageBox.Show("Error: " + Environment.NewLine + errorText);
                        Environment.Exit(0);
                    }
                }

                // Triggers the Aadhaar OTP. The aadhaarTxnId in this response stays in res and is
                // sent with the OTP below, so res must not be reassigned in between.
                payload = "{\"serviceName\":\"verifyOtpUsingAadhar\",\"panNumber\":\"" + pan + "\"}";
                hResp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/saveEntity", payload);
                if (hResp == null)
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                res = Newtonsoft.Json.JsonConvert.DeserializeObject<EvcReturn>(hResp.BodyStr);
                // Anything other than status SUCCESS fails when messages are present. With no
                // messages, the flow continues to the OTP prompt.
                if (res.status != "SUCCESS")
                {
                    if (res.messages != null && res.messages.Count > 0)
                    {
                        var errorText = "";
                        for (int i = 0; i < res.messages.Count; i++)
                        {
                            errorText = errorText + res.messages[i].desc + Environment.NewLine;
                        }
                        File.WriteAllText(exitFilePath, "Failure");
                        MessageBox.Show("Error: " + Environment.NewLine + errorText);
                        Environment.Exit(0);
                    }
                }

                TimerPause();

                MessageBox.Show("Aadhaar OTP has been sent to registered mobile.");
                var OTPAadhar = Microsoft.VisualBasic.Interaction.InputBox("Pl provide the OTP received on phone???", "Enter OTP", "");
                if (string.IsNullOrEmpty(OTPAadhar))
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error in getting OTP...Try again...");
                    Environment.Exit(0);
                }
                TimerResume();

                // Sends the typed Aadhaar OTP together with the transaction id from the saveEntity
                // response and the acknowledgement number. A message containing OTP VALIDATED is
                // required.
                payload = "{\"otp\":\"" + OTPAadhar + "\",\"serviceName\":\"verifyOtpUsingAadhar\",\"ackNum\":\"" + ackNo + "\",\"moduleCode\":\"ITR\",\"selectionFlag\":\"L\",\"aadhaarTxnId\":\"" + res.aadhaarTxnId + "\",\"panNumber\":\"" + pan + "\"}";
                hResp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/validateOTP", payload);
                if (hResp == null)
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                res = Newtonsoft.Json.JsonConvert.DeserializeObject<EvcReturn>(hResp.BodyStr);
                if (!res.messages.Exists(c => c.desc.Contains("OTP VALIDATED")))
                {
                    if (res.messages != null && res.messages.Count > 0)
                    {
                        var errorText = "";
                        for (int i = 0; i < res.messages.Count; i++)
                        {
                            errorText = errorText + res.messages[i].desc + Environment.NewLine;
                        }
                        File.WriteAllText(exitFilePath, "Failure");
                        MessageBox.Show("Error: " + Environment.NewLine + errorText);
                        Environment.Exit(0);
                    }
                }

                // Posts the acknowledgement number for verification and requires a message
                // containing DB Tables updated successfully.
                payload = "{\"ackNum\":\"" + ackNo + "\"}";
                hResp = http.PostJson("https://eportal.incometax.gov.in/iec/itrweb/v0.1/returns/verification", payload);
                if (hResp == null)
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                res = Newtonsoft.Json.JsonConvert.DeserializeObject<EvcReturn>(hResp.BodyStr);
                if (!res.messages.Exists(c => c.desc.Contains("DB Tables updated successfully")))
                {
                    if (res.messages != null && res.messages.Count > 0)
                    {
                        var errorText = "";
                        for (int i = 0; i < res.messages.Count; i++)
                        {
                            errorText = errorText + res.messages[i].desc + Environment.NewLine;
                        }
                        File.WriteAllText(exitFilePath, "Failure");
                        MessageBox.Show("Error: " + Environment.NewLine + errorText);
                        Environment.Exit(0);
                    }
                }

                // Final update, sent as a PUT with an ASCII JSON body. PutText returns the
                // response body as a string, and null means the request failed.
                payload = "{\"serviceName\":\"eVerifyReturnPreLoginService\",\"ackNum\":\"" + ackNo + "\",\"delayCd\":null,\"delayOthTxt\":\"\",\"entityNum\":\"" + pan + "\"}";
                var responseStr = http.PutText("https://eportal.incometax.gov.in/iec/servicesapi/updateEntity",
                    payload, "us-ascii", "application/json", false, false);
                if (responseStr == null)
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                res = Newtonsoft.Json.JsonConvert.DeserializeObject<EvcReturn>(responseStr);

                // Success needs a message containing this exact, case-sensitive text. Failure is
                // written before the list is checked. With an empty list, execution reaches the
                // last message box, where First throws and the catch records Failure again.
                if (!res.messages.Exists(c => c.desc.Contains("Return e-Verifed SuccessFully")))
                {
                    File.WriteAllText(exitFilePath, "Failure");
                    if (res.messages != null && res.messages.Count > 0)
                    {
                        var errorText = "";
                        for (int i = 0; i < res.messages.Count; i++)
                        {
                            errorText = errorText + res.messages[i].desc + Environment.NewLine;
                        }
                        MessageBox.Show("Error: " + Environment.NewLine + errorText);
                        Environment.Exit(0);
                    }
                }
                else
                {
                    // This is the only place that writes Success, and only after the matching
                    // message.
                    MessageBox.Show(res.messages.First().desc);
                    File.WriteAllText(exitFilePath, "Success");
                }


                TimerStop();

                // The status file already holds its result here; this message adds the elapsed
                // time before the process ends.
                MessageBox.Show(res.messages.First().desc + " " + _timeTakenMsg);
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                // Any exception overwrites the status file with Failure, even after Success was
                // written, then closes the browser and rethrows.
                File.WriteAllText(exitFilePath, "Failure");
                ExitBrowser();
                throw ex;
            }
        }
    }
}
