/*
 * Files one income tax return from start to finish in a single method call, on the shared Chilkat
 * http client that Auth signs in first. The method posts to the e-filing portal in a fixed order:
 * year check, user check, return upload, the chosen verification steps, a save step, the filing
 * call, and an optional acknowledgement download. Every request uses the same retry pattern,
 * driven by the shared _tryCount and _tryLimit fields. Any rejection shows a message box, logs out
 * where the code calls LogOutHttp, and ends the whole process with Environment.Exit, so no step
 * ever returns to the caller on failure.
 */
using Chilkat;
using Ionic.Zip;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation:AutomationHelpers
    {

        /// <summary>
        /// Runs the whole upload, verify and file sequence for one return read from jsonFilePath,
        /// and writes the resulting acknowledgement number to ResultFile. serviceName picks the
        /// verification path: everifyLater, verifyThroughITRV, verifyOtpUsingAadhar or
        /// verifyUsingDsc; any other value ends the process after upload. incomeTaxSecCd picks the
        /// filing type sent to the portal. flag44ab is used only by the DSC path. The method either
        /// finishes with a success message or ends the process; an exception is passed back to the
        /// caller.
        /// </summary>
        public void UploadItr4ReturnOiginal(string userName, string password, string returnFormName, int assttYear, string pan, string incomeTaxSecCd, string flag44ab, string serviceName, string jsonFilePath, string ResultFile)
        {
            // Filing type defaults to original ("O") and is then set from the section code below.
            string filingTypeCd = "O";
            // An old ResultFile is deleted first, so a ResultFile that exists after the run can
            // only come from this run reaching the filing step.
            if(File.Exists(ResultFile))
                File.Delete(ResultFile);
            // Environment.Exit ends the process at once, which is why this check and the later
            // ones need no return statement.
            if (!File.Exists(jsonFilePath))
            {
                MessageBox.Show("Return File(JSON) does not exists...");
                Environment.Exit(0);
            }
            // Section codes map to filing types: "11" or "12" give "O", "17" gives "R", and "21"
            // gives "U". Any other code ends the process. For example, incomeTaxSecCd "17" sends
            // filingTypeCd "R" in the upload header.
            if (incomeTaxSecCd == "11" || incomeTaxSecCd == "12")
                filingTypeCd = "O";
            else if (incomeTaxSecCd == "17")
                filingTypeCd = "R";
            else if (incomeTaxSecCd == "21")
            {
                // An updated return ("21") may only use a verification that happens immediately.
                // everifyLater and verifyThroughITRV are refused here, before any request is sent.
                if (serviceName != "everifyLater" && serviceName != "verifyThroughITRV")
                    filingTypeCd = "U";
                else
                {
                    MessageBox.Show("ITR-U is not allowed using Verify Later method");
                    Environment.Exit(0);
                }
            }
            else
            {
                MessageBox.Show("Invalid Sec Code "+ incomeTaxSecCd);
                Environment.Exit(0);
            }
            // The timer runs until TimerStop at the end, and its result is shown through
            // _timeTakenMsg in the final message.
            TimerStart();
            try
            {
                InitStatusWindow();

                SetStatus("Authenticating...");
                // Auth runs on the shared http client, and every later request in this method goes
                // through that same client.
                Auth(userName, password);

                SetStatus("Checking Existing Return Status...");
                // These headers are set once on the shared client, so the later PostJson calls
                // carry the same referer, origin, agent and JSON content type.
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.AutoAddHostHeader = true;
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                int tryCnt = 0;
                // Asks the portal's master data for assessment years where itr_flag is Y, with
                // code, description and itr_mode, newest year first.
                string getDetailsJson = @"{""tokenName"":""assment_year"",""requiredColumns"":[""assment_year_cd"",""assment_year_desc"",""itr_mode""],""dependentField"":{""itr_flag"":""Y""},""orderBy"":[[""assment_year_cd"",""desc""]]}";
                // _tryCount is a shared field. It is set to zero before most retry loops so that
                // each loop gets up to _tryLimit attempts.
                _tryCount = 0;
                Chilkat.HttpResponse resp;

                // Retry pattern used throughout: a null response or a status other than 200 counts
                // as a failed attempt and the post is repeated while _tryCount stays below
                // _tryLimit. For example, with _tryLimit 3, three failed posts end the loop with
                // the last response still held in resp. A 200 response leaves the loop at once.
                while (true)
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/master/getDetails", getDetailsJson);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                        {
                            continue;
                        }
                    }
                    break;
                }
                // After the retries only a null response counts as failure. A non-200 response
                // that still has a body goes on to be parsed below.
                if (resp == null)
                {
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                // Updated returns ("U") skip the year check entirely.
                if (filingTypeCd != "U")
                {
                    ItrAllowedStatus allowedObj = JsonConvert.DeserializeObject<ItrAllowedStatus>(resp.BodyStr);
                    if (allowedObj != null && allowedObj.data != null && allowedObj.data.Count > 0)
                    {
                        // If the requested year is missing from the list, no check is made and the
                        // run continues. Only a listed year whose itr_mode is not "ON" stops it.
                        var assttYearObj = allowedObj.data.FirstOrDefault(c => c.assment_year_cd == assttYear);
                        if (assttYearObj != null)
                        {
                            string itr_mode = assttYearObj.itr_mode;
                            if (itr_mode != "ON")
                            {
                                MessageBox.Show("ITR for Asstt Year:" + assttYear + " is not allowed.");

                                LogOutHttp();
                                Environment.Exit(0);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Error in checking if ITR is allowed or not allowed.");

                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }


                SetStatus("Checking User Status...");
                // The user check runs only when _rolecode is not "IND". It asks the DSC service
                // whether the user for this PAN exists.
                if (_rolecode != "IND")
                {
                    getDetailsJson = @"{""header"":{""formName"":""FO-052-RDSCT""},""userInfo"":""" + pan + @""",""foreignEmailId"":"""",""serviceName"":""userExistsService""}";
                    _tryCount = 0;
                    while (true)
                    {
                        resp = http.PostJson("https://eportal.incometax.gov.in/iec/dscservices/auth/saveEntity", getDetailsJson);
                        if (resp == null || resp.StatusCode != 200)
                        {
                            _tryCount++;
                            if (_tryCount < _tryLimit)
                            {
                                continue;
                            }
                        }
                        break;
                    }
                    if (resp == null)
                    {
                        MessageBox.Show("Error in checking user status...Try again...");
                        Environment.Exit(0);
                    }

                    UserExistsServiceResponse userExistsServiceRes = JsonConvert.DeserializeObject<UserExistsServiceResponse>(resp.BodyStr);
                    // Any message or any error in the user check response ends the run. Their
                    // descriptions are joined one per line into the message box.
                    if (userExistsServiceRes != null && userExistsServiceRes.messages != null && userExistsServiceRes.messages.Count > 0)
                    {
                        string msgText = "";
                        for (int j = 0; j < userExistsServiceRes.messages.Count; j++)
                        {
                            msgText += userExistsServiceRes.messages[j].desc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Checking User Status:" + Environment.NewLine + msgText);

                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (userExistsServiceRes != null && userExistsServiceRes.errors != null && userExistsServiceRes.errors.Count > 0)
                    {
                        string msgText = "";
                        for (int j = 0; j < userExistsServiceRes.errors.Count; j++)
                        {
                            msgText += userExistsServiceRes.errors[j].errDesc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Checking User Status:" + Environment.NewLine + msgText);

                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }

                SetStatus("Uploading Return...");
                // dataObj is kept after upload. The filing step sends it again with ackNum added
                // to its header.
                UploadItrFileRequest dataObj = new UploadItrFileRequest();
                dataObj.formData = File.ReadAllText(jsonFilePath);
                dataObj.header = new UploadItrFileRequestHeader()
                {
                    formName = returnFormName,
                    mimeType = "json",
                    entityType = pan.Substring(3, 1),
                    entityNum = userName,
                    ay = assttYear.ToString(),
                    createdBy = userName,
                    filingTypeCd = filingTypeCd,
                    filingMode = "OF",
                    incomeTaxSecCd = incomeTaxSecCd,
                    submittedBy = "SLF"
                };

                // NullValueHandling.Ignore leaves out header properties that are still null, such
                // as an ackNum that has not been set yet. The same settings are used again when
                // filing.
                getDetailsJson = JsonConvert.SerializeObject(dataObj, Newtonsoft.Json.Formatting.None,
                new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });
                _tryCount = 0;
                while (true)
                {
                    // Upload goes to the submit/wzrd/xml endpoint. The later filing call uses
                    // submit/wzrd, without the /xml suffix.
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/submit/wzrd/xml", getDetailsJson);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        // A failed response whose body contains "Gateway" or "html" is treated as
                        // a portal outage. The page title is shown and the process ends without
                        // any further retries.
                        if (resp != null && (resp.BodyStr.Contains("Gateway") || resp.BodyStr.Contains("html")))
                        {
                            string errorMessage = GetStringBetween(resp.BodyStr, "<title>", "</title>");

                            MessageBox.Show("Error in uploading return file..."
                                + Environment.NewLine + errorMessage +
                                Environment.NewLine + "Website issue, Try again after sometime...");

                            LogOutHttp();
                            Environment.Exit(0);
                        }
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                        {
                            continue;
                        }
                    }
                    break;
                }
                // After the loop, a null response or a body that mentions "Gateway" ends the run.
                if (resp == null || resp.BodyStr.Contains("Gateway"))
                {
                    MessageBox.Show("Error in uploading return file...Try again...");
                    Environment.Exit(0);
                }

                UploadItrFileResponse itrFileObj = JsonConvert.DeserializeObject<UploadItrFileResponse>(resp.BodyStr);
                // Any message in the upload response is treated as a rejection and ends the run.
                if (itrFileObj != null && itrFileObj.messages != null && itrFileObj.messages.Count > 0)
                {
                    string msgText = "";
                    for (int j = 0; j < itrFileObj.messages.Count; j++)
                    {
                        msgText += itrFileObj.messages[j].desc + Environment.NewLine;
                    }
                    MessageBox.Show("Error in Uploading Return:" + Environment.NewLine + msgText);

                    LogOutHttp();
                    Environment.Exit(0);
                }

                if (itrFileObj != null && itrFileObj.errors != null && itrFileObj.errors.Count > 0)
                {
                    string msgText = "";
                    // GetItrErrList fills _itrErrList. Each error code is looked up under the key
                    // "pdm." plus the code, and the raw code is shown when there is no entry. For
                    // example, errCd "X1" is looked up as "pdm.X1".
                    GetItrErrList();
                    for (int j = 0; j < itrFileObj.errors.Count; j++)
                    {
                        if (_itrErrList.ContainsKey("pdm." + itrFileObj.errors[j].errCd))
                            msgText += _itrErrList["pdm." + itrFileObj.errors[j].errCd] + Environment.NewLine;
                        else
                            msgText += itrFileObj.errors[j].errCd + Environment.NewLine;
                    }
                    MessageBox.Show("Error in Uploading Return:" + Environment.NewLine + msgText);

                    // Errors of category B or D let the user choose to go on. The first box
                    // explains this, and the Yes/No box defaults to No. Errors of any other
                    // category always end the run.
                    if (itrFileObj.errors.TrueForAll(c => c.errCtg == "B" || c.errCtg == "D"))
                    {
                        string questionText = "You will be allowed to upload the return. There is a possible defect present in the return or some of the deduction/claim may not be allowed";
                        MessageBox.Show(questionText, "Category of defect B/D");
                        DialogResult result = MessageBox.Show(questionText + Environment.NewLine + "Do you want to continue filing return ???", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (result == DialogResult.No)
                        {
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }
                    else
                    {
                        LogOutHttp();
                        Environment.Exit(0);
                    }

                }


                // The arnNumber from the upload response becomes ackNum, which every verification
                // request below refers to.
                string ackNum = itrFileObj.arnNumber;

                SetStatus("Validating Return...");

                string otpTxnNo = "";
                string otp = "";


                SetStatus("Validating Service Type...");
                // This default save URL serves everifyLater and verifyThroughITRV. The Aadhaar and
                // DSC branches replace it with their own final endpoint.
                string url = "https://eportal.incometax.gov.in/iec/verificationservices/auth/saveEntity";
                if (serviceName == "everifyLater")
                {
                    // Verify-later sends selectionFlag "L". formCd is the text after the first
                    // hyphen of returnFormName, so "ITR-4" gives "4". A form name with no hyphen
                    // makes the Split index throw.
                    getDetailsJson = @"{""serviceName"":""everifyLater"",""panNumber"":""" + pan + @""",""verifPan"":"""",""assessmntYr"":""" + assttYear + @""",""ackNum"":""" + ackNum + @""",""moduleCode"":""ITR"",""selectionFlag"":""L"",""formCd"":""" + returnFormName.Split('-')[1] + @"""}";
                }
                else if (serviceName == "verifyThroughITRV")
                {
                    // Verification through ITR-V only builds the save body here. No request is
                    // sent until the common save step below.
                    getDetailsJson = @"{""serviceName"":""verifyThroughITRV"",""panNumber"":""" + pan + @""",""verifPan"":"""",""assessmntYr"":""" + assttYear + @""",""ackNum"":""" + ackNum + @""",""formCd"":""" + returnFormName.Split('-')[1] + @"""}";
                }
                else if (serviceName == "verifyOtpUsingAadhar")
                {
                    // The Aadhaar path takes three requests: getEntity checks that Aadhaar
                    // verification is available, saveEntity asks for an OTP, and validateOTP is
                    // sent later as the common save step.
                    SetStatus("Saving Return...Verify using Aadhaar");
                    while (true)
                    {
                        getDetailsJson = @"{""serviceName"":""verifyOtpUsingAadhar"",""header"":{""formName"":""FO-091-EVERI""}}";
                        resp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/getEntity", getDetailsJson);

                        if (resp == null || resp.StatusCode != 200)
                        {
                            _tryCount++;
                            if (_tryCount < _tryLimit)
                            {
                                continue;
                            }
                        }
                        break;
                    }

                    ItrFilingResponse itrCsvFinalServiceObj = JsonConvert.DeserializeObject<ItrFilingResponse>(resp.BodyStr);
                    // Only messages whose type is not "INFO" count as failure here. An
                    // informational message alone lets the run continue.
                    if (itrCsvFinalServiceObj != null && itrCsvFinalServiceObj.messages != null && itrCsvFinalServiceObj.messages.Count > 0)
                    {
                        string msgText = "";
                        var filteredMessages = itrCsvFinalServiceObj.messages.Where(c => c.type != "INFO").ToList();
                        if (filteredMessages.Count > 0)
                        {
                            for (int j = 0; j < filteredMessages.Count; j++)
                            {
                                msgText += filteredMessages[j].desc + Environment.NewLine;
                            }
                            MessageBox.Show("Error in Submitting Return:" + Environment.NewLine + msgText);

                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }
                    if (itrCsvFinalServiceObj != null && itrCsvFinalServiceObj.errors != null && itrCsvFinalServiceObj.errors.Count > 0)
                    {
                        string msgText = "";
                        for (int j = 0; j < itrCsvFinalServiceObj.errors.Count; j++)
                        {
                            msgText += itrCsvFinalServiceObj.errors[j].errCd + ": " + itrCsvFinalServiceObj.errors[j].errDesc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Checking Aadhaar Linking:" + Environment.NewLine + msgText);

                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (resp == null)
                    {
                        MessageBox.Show("Error in verifying OTP...Try again...");

                        LogOutHttp();
                        Environment.Exit(0);
                    }

                    // The saveEntity call with the same service name asks the portal to send the
                    // Aadhaar OTP. Its response must report status SUCCESS and return
                    // aadhaarTxnId.
                    while (true)
                    {
                        getDetailsJson = @"{""serviceName"":""verifyOtpUsingAadhar"",""header"":{""formName"":""FO-091-EVERI""}}";
                        resp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/saveEntity", getDetailsJson);

                        if (resp == null || resp.StatusCode != 200)
                        {
                            _tryCount++;
                            if (_tryCount < _tryLimit)
                            {
                                continue;
                            }
                        }
                        break;
                    }
                    if (resp == null)
                    {
                        MessageBox.Show("Error in requesting OTP...Try again...");

                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    itrCsvFinalServiceObj = JsonConvert.DeserializeObject<ItrFilingResponse>(resp.BodyStr);
                    if (itrCsvFinalServiceObj != null && itrCsvFinalServiceObj.messages != null && itrCsvFinalServiceObj.messages.Count > 0)
                    {
                        string msgText = "";
                        var filteredMessages = itrCsvFinalServiceObj.messages.Where(c => c.type != "INFO").ToList();
                        if (filteredMessages.Count > 0)
                        {
                            for (int j = 0; j < filteredMessages.Count; j++)
                            {
                                msgText += filteredMessages[j].desc + Environment.NewLine;
                            }
                            MessageBox.Show("Error in Submitting Return:" + Environment.NewLine + msgText);

                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }
                    if (itrCsvFinalServiceObj != null && itrCsvFinalServiceObj.errors != null && itrCsvFinalServiceObj.errors.Count > 0)
                    {
                        string msgText = "";
                        for (int j = 0; j < itrCsvFinalServiceObj.errors.Count; j++)
                        {
                            msgText += itrCsvFinalServiceObj.errors[j].errCd + ": " + itrCsvFinalServiceObj.errors[j].errDesc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Checking Aadhaar Linking:" + Environment.NewLine + msgText);

                        LogOutHttp();
                        Environment.Exit(0);
                    }

                    // The body is parsed again as a JObject to read status. If the status field is
                    // absent, ToString on the missing value throws, and the outer catch passes
                    // that exception back to the caller.
                    string status = JObject.Parse(resp.BodyStr).GetValue("status").ToString();
                    if (status != "SUCCESS")
                    {
                        MessageBox.Show("Error in generating OTP...Try again...");

                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    // aadhaarTxnId ties the OTP typed by the user to this request and is sent back
                    // with it in the validateOTP body.
                    otpTxnNo = JObject.Parse(resp.BodyStr).GetValue("aadhaarTxnId").ToString();

                    // InputBox returns an empty string when the user cancels, so Cancel and an
                    // empty entry both end the run.
                    otp = Microsoft.VisualBasic.Interaction.InputBox("Pl provide the Aadhaar OTP received on phone???", "Enter EVC");
                    if (string.IsNullOrEmpty(otp))
                    {
                        MessageBox.Show("Error in getting OTP...Try again...");

                        LogOutHttp();
                        Environment.Exit(0);
                    }


                    // The body carries the OTP, the transaction id, ackNum and selectionFlag "N".
                    // Changing url means the common save step below posts this body to
                    // validateOTP.
                    getDetailsJson = @"{""serviceName"":""verifyOtpUsingAadhar"",""verifPan"":"""",""otp"":""" + otp + @""",""assessmntYr"":""" + assttYear + @""",""ackNum"":""" + ackNum + @""",""moduleCode"":""ITR"",""selectionFlag"":""N"",""formCd"":""" + returnFormName.Split('-')[1] + @""",""aadhaarTxnId"":""" + otpTxnNo + @""",""header"":{""formName"":""FO-091-EVERI""}}";

                    url = "https://eportal.incometax.gov.in/iec/verificationservices/auth/validateOTP";
                }
                else if (serviceName == "verifyUsingDsc")
                {
                    // The DSC path runs in order: validate the return for DSC with flag44ab, send
                    // the return file to verifyDsc, get a token hash, sign with pkcsSignService,
                    // and finally save verifyDsc through the common step below.
                    SetStatus("Saving Return...Verify using DSC...Step1");
                    while (true)
                    {
                        getDetailsJson = @"{""ay"":""" + assttYear + @""",""ackNum"":""" + ackNum + @""",""formCode"":""" + returnFormName.Split('-')[1] + @""",""flag44ab"":""" + flag44ab + @"""}";
                        resp = http.PostJson("https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/validation/dsc", getDetailsJson);

                        if (resp == null || resp.StatusCode != 200)
                        {
                            _tryCount++;
                            if (_tryCount < _tryLimit)
                            {
                                continue;
                            }
                        }
                        break;
                    }

                    ItrFilingResponse itrCsvFinalServiceObj = JsonConvert.DeserializeObject<ItrFilingResponse>(resp.BodyStr);
                    // Unlike the Aadhaar path, every message here ends the run, including INFO
                    // messages.
                    if (itrCsvFinalServiceObj != null && itrCsvFinalServiceObj.messages != null && itrCsvFinalServiceObj.messages.Count > 0)
                    {
                        string msgText = "";
                        for (int j = 0; j < itrCsvFinalServiceObj.messages.Count; j++)
                        {
                            msgText += itrCsvFinalServiceObj.messages[j].desc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Checking Dsc:" + Environment.NewLine + msgText);

                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (itrCsvFinalServiceObj != null && itrCsvFinalServiceObj.errors != null && itrCsvFinalServiceObj.errors.Count > 0)
                    {
                        string msgText = "";
                        for (int j = 0; j < itrCsvFinalServiceObj.errors.Count; j++)
                        {
                            msgText += itrCsvFinalServiceObj.errors[j].errCd + ": " + itrCsvFinalServiceObj.errors[j].errDesc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Checking Dsc:" + Environment.NewLine + msgText);

                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (resp == null)
                    {
                        MessageBox.Show("Error in Checking Dsc...Try again...");

                        LogOutHttp();
                        Environment.Exit(0);
                    }

                    while (true)
                    {
                        SetStatus("Saving Return...Verify using DSC...Step2");
                        // The return file is read again and put into formData as a JSON string,
                        // its quotes, line breaks and backslashes escaped.
                        string xmlPath = File.ReadAllText(jsonFilePath);
                        getDetailsJson = @"{""serviceName"":""verifyDsc"",""entityNum"":""" + userName + @""",""formData"":" + JsonConvert.ToString(xmlPath) + @",""returnUrl"":""/dashboard/fileIncomeTaxReturn/successfulFiledITR"",""dscId"":""" + ackNum + @""",""verifPan"":"""",""formCd"":""" + returnFormName.Split('-')[1] + @""",""assessmntYr"":""" + assttYear + @"""}";
                        resp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/getEntity", getDetailsJson);
                        if (resp == null || resp.StatusCode != 200)
                        {
                            _tryCount++;
                            if (_tryCount < _tryLimit)
                            {
                                continue;
                            }
                        }
                        break;
                    }
                    // A body whose errors list holds any entry is shown raw and ends the run.
                    if (resp != null && JsonConvert.DeserializeObject<ItrFilingResponse>(resp.BodyStr)?.errors?.Count > 0)
                    {
                        MessageBox.Show(resp.BodyStr);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (resp == null )
                    {
                        MessageBox.Show("Error in verifying DSC...Update DSC and try again...");

                        LogOutHttp();
                        Environment.Exit(0);
                    }

                    SetStatus("Saving Return...Verify using DSC...Step3");
                    // GetTokenHash is called with the same form name and PAN that the signing
                    // request sends. Its result goes into that request as responseData.
                    string hashKey=GetTokenHash("FO-052-RDSCT", pan);


                    while (true)
                    {
                        SetStatus("Saving Return...Verify using DSC...Step4");
                        // The signing body reads shared fields set elsewhere: _tokenName and _cert
                        // by GetTokenHash, _ipAddress, _mobNo, _emailId and _rolecode by Auth. dscId is
                        // written without quotes here, so the body is valid JSON only when ackNum
                        // is numeric.
                        getDetailsJson = @"{""header"":{""formName"":""FO-052-RDSCT""},""responseData"":"""+ hashKey+@""",""tokenName"":""" + _tokenName + @""",""certificateId"":""" + _cert.certificateId + @""",""userInfo"":""" + pan + @""",""foreignEmailId"":"""",""IpAddress"":""" + _ipAddress + @""",""commonName"":""" + _cert.commonName + @""",""certClass"":""" + _cert.certClass + @""",""mobNo"":""" + _mobNo + @""",""emailId"":""" + _emailId + @""",""dscId"":" + ackNum + @",""requestType"":""verify"",""rolecode"":""" + _rolecode + @""",""loggedInPan"":""" + userName + @""",""loggedInUserInfo"":"""",""serviceName"":""pkcsSignService""}";
                        resp = http.PostJson("https://eportal.incometax.gov.in/iec/dscservices/auth/saveEntity", getDetailsJson);
                        if (resp == null || resp.StatusCode != 200)
                        {
                            _tryCount++;
                            if (_tryCount < _tryLimit)
                            {
                                continue;
                            }
                        }
                        break;
                    }

                    itrCsvFinalServiceObj = JsonConvert.DeserializeObject<ItrFilingResponse>(resp.BodyStr);
                    if (itrCsvFinalServiceObj != null && itrCsvFinalServiceObj.messages != null && itrCsvFinalServiceObj.messages.Count > 0)
                    {
                        string msgText = "";
                        for (int j = 0; j < itrCsvFinalServiceObj.messages.Count; j++)
                        {
                            msgText += itrCsvFinalServiceObj.messages[j].desc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Signing Return:" + Environment.NewLine + msgText);

                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (itrCsvFinalServiceObj != null && itrCsvFinalServiceObj.errors != null && itrCsvFinalServiceObj.errors.Count > 0)
                    {
                        string msgText = "";
                        for (int j = 0; j < itrCsvFinalServiceObj.errors.Count; j++)
                        {
                            msgText += itrCsvFinalServiceObj.errors[j].errCd + ": " + itrCsvFinalServiceObj.errors[j].errDesc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Signing Return:" + Environment.NewLine + msgText);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (resp == null)
                    {
                        MessageBox.Show("Error in Signing Return...Try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }

                    // After signing, the common save step posts verifyDsc with selectionFlag "N"
                    // back to the save endpoint.
                    url = "https://eportal.incometax.gov.in/iec/verificationservices/auth/saveEntity";
                    getDetailsJson = @"{""serviceName"":""verifyDsc"",""dscId"":""" + ackNum + @""",""selectionFlag"":""N"",""moduleCode"":""ITR"",""header"":{""formName"":""FO-091-EVERI""}}";
                }
                else
                {
                    MessageBox.Show("Invalid Service Name");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // Common save step. It posts the url and body chosen by the verification branch: a
                // verify-later or ITR-V save, an Aadhaar OTP validation, or a DSC save.
                SetStatus("Saving Return...");

                _tryCount = 0;
                while (true)
                {
                    resp = http.PostJson(url, getDetailsJson);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                        {
                            continue;
                        }
                    }
                    break;
                }

                if (resp == null)
                {
                    MessageBox.Show("Error in validating return...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                ItrSaveResponse itrSaveObj = JsonConvert.DeserializeObject<ItrSaveResponse>(resp.BodyStr);
                // Only messages whose type is not "INFO" stop the run here.
                if (itrSaveObj != null && itrSaveObj.messages != null && itrSaveObj.messages.Count > 0)
                {
                    string msgText = "";
                    var filteredMessages = itrSaveObj.messages.Where(c => c.type != "INFO").ToList();
                    if (filteredMessages.Count > 0)
                    {
                        for (int j = 0; j < filteredMessages.Count; j++)
                        {
                            msgText += filteredMessages[j].desc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Submitting Return:" + Environment.NewLine + msgText);

                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }


                SetStatus("Filing Return...");

                // The same upload object is sent again, now with ackNum, as the actual filing
                // request.
                dataObj.header.ackNum = ackNum;

                getDetailsJson = JsonConvert.SerializeObject(dataObj, Newtonsoft.Json.Formatting.None,
                new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

                _tryCount = 0;
                while (true)
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/submit/wzrd", getDetailsJson);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                        {
                            continue;
                        }
                    }
                    break;
                }
                if (resp == null)
                {
                    MessageBox.Show("Error in Filing return...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                ItrFilingResponse itrFilingObj = JsonConvert.DeserializeObject<ItrFilingResponse>(resp.BodyStr);
                // At filing, any message ends the run, including INFO messages.
                if (itrFilingObj != null && itrFilingObj.messages != null && itrFilingObj.messages.Count > 0)
                {
                    string msgText = "";
                    for (int j = 0; j < itrFilingObj.messages.Count; j++)
                    {
                        msgText += itrFilingObj.messages[j].desc + Environment.NewLine;
                    }
                    MessageBox.Show("Message in Filing Return:" + Environment.NewLine + msgText);

                    LogOutHttp();
                    Environment.Exit(0);
                }
                if (itrFilingObj != null && itrFilingObj.errors != null && itrFilingObj.errors.Count > 0)
                {
                    string msgText = "";
                    for (int j = 0; j < itrFilingObj.errors.Count; j++)
                    {
                        msgText += itrFilingObj.errors[j].errCd + ": " + itrFilingObj.errors[j].errDesc + Environment.NewLine;
                    }

                    // When an error of category B or D is present, the collected error list is
                    // shown under the defect B/D title. Errors of any other category end the run
                    // without showing the list.
                    if (itrFilingObj.errors.Exists(c => c.errCtg == "B" || c.errCtg == "D"))
                    {
                        MessageBox.Show(msgText, "Category of defect B/D");
                        if (itrFilingObj.errors.Exists(c => c.errCtg != "B" && c.errCtg != "D"))
                        {
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }

                    else
                    {
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }


                // The filing response supplies the transaction number for the success message and
                // a fresh arnNumber, which replaces ackNum.
                string receiptNoMsg = "Return Filed Successfully. TransactionNo:" + itrFilingObj.transactionNo;
                ackNum = itrFilingObj.arnNumber;

                // ResultFile receives only the acknowledgement number, written before the optional
                // download. A later failure during download still leaves the result in place.
                File.WriteAllText(ResultFile, ackNum);
                

                // The download is optional. Whatever the user answers, the run goes on to log out
                // and show the success message.
                DialogResult dr= MessageBox.Show("Download ITR-V???", "Confirmation!!!", MessageBoxButtons.YesNo);
                if (dr == DialogResult.Yes)
                {
                    SetStatus("Downloading ITRV...");
                    Thread.Sleep(2000);
                    try
                    {
                        // The PDF is saved beside the return file with its extension changed. For
                        // example, C:\r\itr.json becomes C:\r\itr.pdf.
                        string fileName = Path.ChangeExtension(jsonFilePath, ".pdf");
                        // Aadhaar and DSC returns download the filed return from returns/pdf.
                        // Verify-later returns download the ITR-V from returns/itrv, which also
                        // needs entitynum.
                        if (serviceName == "verifyOtpUsingAadhar" || serviceName == "verifyUsingDsc")
                        {
                            url = "https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/pdf";
                            getDetailsJson = @"{""ackNum"":""" + ackNum + @""",""ay"":""" + assttYear + @"""}";
                        }
                        else if (serviceName == "everifyLater")
                        {
                            url = "https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/itrv";
                            getDetailsJson = @"{""ackNum"":""" + ackNum + @""",""entitynum"":""" + userName + @""",""ay"":""" + assttYear + @"""}";
                        }
                        else
                        {
                            // The verifyThroughITRV path reaches this branch and ends the process
                            // here, after ResultFile has been written but before the success
                            // message is shown.
                            MessageBox.Show("Error in downloading Receipt. Try again later...");

                            LogOutHttp();
                            TimerStop();
                            Environment.Exit(0);
                        }
                        _tryCount = 0;
                        while (true)
                        {
                            resp = http.PostJson(url, getDetailsJson);
                            // This loop retries when the response is null or its BodyStr counts as
                            // IsNull, waiting one second between tries. The status code is not
                            // checked. A non-empty body is written as raw bytes.
                            if (resp == null || resp.BodyStr.IsNull())
                            {
                                _tryCount++;
                                Thread.Sleep(1000);
                                SetStatus("Downloading ITRV...");
                                if (_tryCount < _tryLimit)
                                {
                                    continue;
                                }
                            }
                            else
                                File.WriteAllBytes(fileName, resp.Body);

                            break;
                        }
                    }
                    catch
                    {
                    }
                }

                // Logout and TimerStop come before the final message so that _timeTakenMsg is
                // ready when it is shown.
                LogOutHttp();
                TimerStop();


                MessageBox.Show(receiptNoMsg+Environment.NewLine+ _timeTakenMsg);
            }
            catch (Exception ex)
            {
                // Exceptions from any step, including JSON parsing and the Substring and Split
                // calls, go back to the caller from here.
                throw ex;
            }
        }

    }
}
