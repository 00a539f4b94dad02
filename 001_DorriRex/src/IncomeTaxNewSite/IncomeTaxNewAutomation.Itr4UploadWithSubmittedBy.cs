/*
 * Files one income tax return end to end over a single shared HTTP session, ending the process
 * with a message box at the first failure. It logs in, checks that the assessment year is open for
 * online filing and, for users whose role code is not IND, checks that the PAN exists. It uploads
 * the JSON return to get an acknowledgement number, then runs one of four verification routes
 * picked by serviceName. It files the return with that number and writes the final number to
 * ResultFile. Each portal call uses the same pattern: retry until HTTP 200 or until _tryCount
 * reaches _tryLimit, then check the body for messages and errors.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Chilkat;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        /// <summary>
        /// Any invalid input, portal failure or declined confirmation ends the process through
        /// Environment.Exit(0) rather than returning, so the caller gets control back only after a
        /// successful run.
        /// </summary>
        public void UploadItr4ReturnOiginalWithSubmittedBy(string userName, string password, string returnFormName, int assttYear, string pan,
           string incomeTaxSecCd, string flag44ab, string submittedBy, string serviceName, string jsonFilePath, string ResultFile)
        {
            // Holds the filing type code sent in the upload header. It is overwritten below from
            // incomeTaxSecCd.
            var filingType = "O";
            // ResultFile is cleared first, so a file found there after the run can only hold the
            // acknowledgement number written by this run's successful filing.
            if (File.Exists(ResultFile)) File.Delete(ResultFile);
            // A missing JSON file stops the run before any timer, status window or network call is
            // started.
            if (!File.Exists(jsonFilePath))
            {
                MessageBox.Show("Return File(JSON) does not exists...");
                Environment.Exit(0);
            }
            // Section codes 11 and 12 give filing type "O" and 17 gives "R". Any other code exits,
            // so the upload header only ever carries one of these two types.
            if (incomeTaxSecCd == "11" || incomeTaxSecCd == "12") filingType = "O";
            else if (incomeTaxSecCd == "17") filingType = "R";
            else
            {
                MessageBox.Show("Invalid Sec Code " + incomeTaxSecCd);
                Environment.Exit(0);
            }
            // Timing starts here. TimerStop runs only on the success path and the download-error
            // path near the end.
            TimerStart();
            try
            {
                // The status window must exist before the SetStatus calls that report each stage.
                InitStatusWindow();
                SetStatus("Authenticating...");
                // Auth must run before any request below, because every later call goes through
                // the same http object and its session.
                Auth(userName, password);
                SetStatus("Checking Existing Return Status...");
                // Headers set on the shared Chilkat Http object, including the quick headers, stay
                // in force for every later PostJson in this method.
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.AutoAddHostHeader = true;
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");
                // Asks the master-data service for assessment years with their online-filing mode,
                // newest first, so the requested year can be checked against it.
                var reqString = "{\"tokenName\":\"assment_year\",\"requiredColumns\":[\"assment_year_cd\",\"assment_year_desc\",\"itr_mode\"],\"dependentField\":{\"itr_flag\":\"Y\"},\"orderBy\":[[\"assment_year_cd\",\"desc\"]]}";
                // The retry counter is reset before each request group so every call gets its own
                // attempt budget. With _tryLimit 3, three failures give counts 1, 2 and 3, and the
                // third one breaks out.
                _tryCount = 0;
                HttpResponse resp;
                // The loop exits on the first 200 response or once the limit is reached. After the
                // loop only a null response is treated as failure, so a non-200 response left at
                // the limit is still parsed below.
                while (true)
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/master/getDetails", reqString);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                }
                if (resp == null)
                {
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                var data = JsonConvert.DeserializeObject<ItrAllowedStatus>(resp.BodyStr);
                // An empty or missing year list is treated as an error. A year that is absent from
                // a non-empty list is not rejected, because only a found entry whose itr_mode is
                // not "ON" stops the run.
                if (data != null && data.data != null && data.data.Count > 0)
                {
                    var asstYrData = data.data.FirstOrDefault(c => c.assment_year_cd == assttYear);
                    if (asstYrData != null && asstYrData.itr_mode != "ON")
                    {
                        MessageBox.Show("ITR for Asstt Year:" + assttYear + " is not allowed.");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }
                else
                {
                    MessageBox.Show("Error in checking if ITR is allowed or not allowed.");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                SetStatus("Checking User Status...");
                // The user-existence check is skipped when the role code is IND. For every other
                // role, any message or error in the response aborts the run.
                if (_rolecode != "IND")
                {
                    reqString = "{\"header\":{\"formName\":\"FO-052-RDSCT\"},\"userInfo\":\"" + pan + "\",\"foreignEmailId\":\"\",\"serviceName\":\"userExistsService\"}";
                    _tryCount = 0;
                    while (true)
                    {
                        resp = http.PostJson("https://eportal.incometax.gov.in/iec/dscservices/auth/saveEntity", reqString);
                        if (resp == null || resp.StatusCode != 200)
                        {
                            _tryCount++;
                            if (_tryCount < _tryLimit) continue;
                        }
                        break;
                    }
                    if (resp == null)
                    {
                        MessageBox.Show("Error in checking user status...Try again...");
                        Environment.Exit(0);
                    }
                    var resp11 = JsonConvert.DeserializeObject<UserExistsServiceResponse>(resp.BodyStr);
                    if (resp11 != null && resp11.messages != null && resp11.messages.Count > 0)
                    {
                        var msg9 = "";
                        // All message descriptions are joined one per line, so the user sees every
                        // reason in a single dialog.
                        for (var i = 0; i < resp11.messages.Count; i++) msg9 += resp11.messages[i].desc + Environment.NewLine;
                        MessageBox.Show("Error in Checking User Status:" + Environment.NewLine + msg9);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (resp11 != null && resp11.errors != null && resp11.errors.Count > 0)
                    {
                        var msg9 = "";
                        for (var i = 0; i < resp11.errors.Count; i++) msg9 += resp11.errors[i].errDesc + Environment.NewLine;
                        MessageBox.Show("Error in Checking User Status:" + Environment.NewLine + msg9);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }
                SetStatus("Uploading Return...");
                // The same request object is serialized twice: here for the upload, and again
                // after verification with ackNum added for the final filing.
                var uploadReq = new UploadItrFileRequest(); 
                // formData carries the return file's raw text as a string, not as a parsed object.
                uploadReq.formData = File.ReadAllText(jsonFilePath);
                // entityType is the single character at index 3 of the PAN, so the PAN must be at
                // least four characters long. userName serves as both entityNum and createdBy.
                uploadReq.header = new UploadItrFileRequestHeader()
                {
                    formName = returnFormName, mimeType = "json", entityType = pan.Substring(3, 1), entityNum = userName,
                    ay = assttYear.ToString(), createdBy = userName, filingTypeCd = filingType, filingMode = "OF",
                    incomeTaxSecCd = incomeTaxSecCd, submittedBy = submittedBy
                };
                // NullValueHandling.Ignore drops header fields left null from the body instead of
                // sending them as JSON nulls.
                reqString = JsonConvert.SerializeObject(uploadReq, new JsonSerializerSettings{NullValueHandling = NullValueHandling.Ignore});
                _tryCount = 0;
                while (true)
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/submit/wzrd/xml", reqString);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        // A non-200 body containing "Gateway" or "html" is an HTML page rather
                        // than JSON. The run exits at once, showing that page's title text,
                        // instead of retrying.
                        if (resp != null && (resp.BodyStr.Contains("Gateway") || resp.BodyStr.Contains("html")))
                        {
                            var error = GetStringBetween(resp.BodyStr, "<title>", "</title>");
                            MessageBox.Show("Error in uploading return file..." + Environment.NewLine + error + Environment.NewLine + "Website issue, Try again after sometime...");
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                }
                // This catches a gateway page that came back with status 200, which the loop above
                // accepted.
                if (resp == null || resp.BodyStr.Contains("Gateway"))
                {
                    MessageBox.Show("Error in uploading return file...Try again...");
                    Environment.Exit(0);
                }
                var uploadResp = JsonConvert.DeserializeObject<UploadItrFileResponse>(resp.BodyStr);
                if (uploadResp != null && uploadResp.messages != null && uploadResp.messages.Count > 0)
                {
                    var msg9 = "";
                    for (var i = 0; i < uploadResp.messages.Count; i++) msg9 += uploadResp.messages[i].desc + Environment.NewLine;
                    MessageBox.Show("Error in Uploading Return:" + Environment.NewLine + msg9);
                    LogOutHttp();
                    Environment.Exit(0);
                }
                if (uploadResp != null && uploadResp.errors != null && uploadResp.errors.Count > 0)
                {
                    var msg9 = "";
                    // GetItrErrList fills _itrErrList, which is then used to turn each error code
                    // into readable text.
                    GetItrErrList();
                    for (var i = 0; i < uploadResp.errors.Count; i++)
                    {
                        // Codes are looked up with a "pdm." prefix. For example, errCd "X1" is
                        // shown as the text stored under "pdm.X1", or as the bare "X1" if no such
                        // key exists.
                        if (_itrErrList.ContainsKey("pdm." + uploadResp.errors[i].errCd))
                            msg9 += _itrErrList["pdm." + uploadResp.errors[i].errCd] + Environment.NewLine;
                        else msg9 += uploadResp.errors[i].errCd + Environment.NewLine;
                    }
                    MessageBox.Show("Error in Uploading Return:" + Environment.NewLine + msg9);
                    // Errors of category B or D can be overridden. The user sees an explanation
                    // and then a Yes/No prompt that defaults to No, and only Yes continues. Errors
                    // of any other category always end the run.
                    if (uploadResp.errors.TrueForAll(c => c.errCtg == "B" || c.errCtg == "D"))
                    {
                        var msg22 = "You will be allowed to upload the return. There is a possible defect present in the return or some of the deduction/claim may not be allowed";
                        MessageBox.Show(msg22, "Category of defect B/D");
                        var dialogResult22 = MessageBox.Show(msg22 + Environment.NewLine + "Do you want to continue filing return ???", "Confirmation",
                          MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (dialogResult22 == DialogResult.No)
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
                // The number returned by the upload identifies the return in every verification
                // request below and is later stored in the filing request header.
                var ackNo = uploadResp.arnNumber;
                SetStatus("Validating Return...");
                var aadharTransId = "";
                var evc = "";
                SetStatus("Validating Service Type...");
                // everifyLater and verifyThroughITRV post to this default URL in the shared save
                // step. The Aadhaar and DSC routes replace both the URL and the request body.
                var url = "https://eportal.incometax.gov.in/iec/verificationservices/auth/saveEntity";
                if (serviceName == "everifyLater")
                {
                    // The form code is the text after the first hyphen of returnFormName, so
                    // "ITR-4" gives "4". A name with no hyphen makes Split return one element, and
                    // indexing it throws.
                    reqString = "{\"serviceName\":\"everifyLater\",\"panNumber\":\"" + pan + "\",\"verifPan\":\"\",\"assessmntYr\":\"" + assttYear + "\""
                        + ",\"ackNum\":\"" + ackNo + "\",\"moduleCode\":\"ITR\",\"selectionFlag\":\"L\",\"formCd\":\"" + returnFormName.Split('-')[1] + "\"}";
                }
                else if (serviceName == "verifyThroughITRV")
                {
                    reqString = "{\"serviceName\":\"verifyThroughITRV\",\"panNumber\":\"" + pan + "\",\"verifPan\":\"\",\"assessmntYr\":\"" + assttYear + "\""
                        + ",\"ackNum\":\"" + ackNo + "\",\"formCd\":\"" + returnFormName.Split('-')[1] + "\"}";
                }
                else if (serviceName == "verifyOtpUsingAadhar")
                {
                    // The Aadhaar route makes three calls: a getEntity check, a saveEntity call
                    // that requests the OTP, then a validateOTP body that the shared save step
                    // posts.
                    SetStatus("Saving Return...Verify using Aadhaar");
                    while (true)
                    {
                        reqString = "{\"serviceName\":\"verifyOtpUsingAadhar\",\"header\":{\"formName\":\"FO-091-EVERI\"}}";
                        resp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/getEntity", reqString);
                        if (resp == null || resp.StatusCode != 200)
                        {
                            _tryCount++;
                            if (_tryCount < _tryLimit) continue;
                        }
                        break;
                    }
                    // A null response skips both body checks and is caught by the null test that
                    // follows them.
                    var dscResp = resp != null ? JsonConvert.DeserializeObject<ItrFilingResponse>(resp.BodyStr) : null;
                    if (dscResp != null && dscResp.messages != null && dscResp.messages.Count > 0)
                    {
                        var msg9 = "";
                        // Messages of type INFO are ignored here. Only messages of any other type
                        // stop the run.
                        var list9 = dscResp.messages.Where(c => c.type != "INFO").ToList();
                        if (list9.Count > 0)
                        {
                            for (var i = 0; i < list9.Count; i++) msg9 += list9[i].desc + Environment.NewLine;
                            MessageBox.Show("Error in Submitting Return:" + Environment.NewLine + msg9);
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }
                    if (dscResp != null && dscResp.errors != null && dscResp.errors.Count > 0)
                    {
                        var msg9 = "";
                        for (var i = 0; i < dscResp.errors.Count; i++) msg9 += dscResp.errors[i].errCd + @": "+ dscResp.errors[i].errDesc + Environment.NewLine;
                        MessageBox.Show("Error in Checking Aadhaar Linking:" + Environment.NewLine + msg9);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (resp == null)
                    {
                        MessageBox.Show("Error in verifying OTP...Try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    while (true)
                    {
                        reqString = "{\"serviceName\":\"verifyOtpUsingAadhar\",\"header\":{\"formName\":\"FO-091-EVERI\"}}";
                        resp =
                            http.PostJson(
                                "https://eportal.incometax.gov.in/iec/verificationservices/auth/saveEntity", reqString);
                        if (resp == null || resp.StatusCode != 200)
                        {
                            _tryCount++;
                            if (_tryCount < _tryLimit) continue;
                        }
                        break;
                    }
                    if (resp == null)
                    {
                        MessageBox.Show("Error in requesting OTP...Try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    dscResp = JsonConvert.DeserializeObject<ItrFilingResponse>(resp.BodyStr);
                    if (dscResp != null && dscResp.messages != null && dscResp.messages.Count > 0)
                    {
                        var msg9 = "";
                        var list9 = dscResp.messages.Where(c => c.type != "INFO").ToList();
                        if (list9.Count > 0)
                        {
                            for (var i = 0; i < list9.Count; i++) msg9 += list9[i].desc + Environment.NewLine;
                            MessageBox.Show("Error in Submitting Return:" + Environment.NewLine + msg9);
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }
                    if (dscResp != null && dscResp.errors != null && dscResp.errors.Count > 0)
                    {
                        var msg9 = "";
                        for (var i = 0; i < dscResp.errors.Count; i++) msg9 += dscResp.errors[i].errCd + @": " + dscResp.errors[i].errDesc + Environment.NewLine;
                        MessageBox.Show("Error in Checking Aadhaar Linking:" + Environment.NewLine + msg9);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    // OTP generation counts as successful only when the response's top-level
                    // status is exactly "SUCCESS".
                    var status = JObject.Parse(resp.BodyStr).GetValue("status").ToString();
                    if (status != "SUCCESS")
                    {
                        MessageBox.Show("Error in generating OTP...Try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    // The Aadhaar transaction id from the OTP request is sent back with the OTP,
                    // tying the two calls together.
                    aadharTransId = JObject.Parse(resp.BodyStr).GetValue("aadhaarTxnId").ToString();
                    // Interaction.InputBox returns an empty string when the user cancels, so both
                    // cancel and a blank entry end the run through the check below.
                    evc = Interaction.InputBox("Pl provide the Aadhaar OTP received on phone???", "Enter EVC");
                    if (string.IsNullOrEmpty(evc))
                    {
                        MessageBox.Show("Error in getting OTP...Try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    // The OTP and the form code are inserted into the JSON text as they are, so
                    // the OTP is sent exactly as typed.
                    reqString = "{\"serviceName\":\"verifyOtpUsingAadhar\",\"verifPan\":\"\",\"otp\":\"" + evc + "\",\"assessmntYr\":\"" + assttYear +
                        "\",\"ackNum\":\"" + ackNo + "\",\"moduleCode\":\"ITR\",\"selectionFlag\":\"N\",\"formCd\":\"" +
                        returnFormName.Split('-')[1] + "\",\"aadhaarTxnId\":\"" + aadharTransId + "\",\"header\":{\"formName\":\"FO-091-EVERI\"}}";
                    url = "https://eportal.incometax.gov.in/iec/verificationservices/auth/validateOTP";
                }
                else if (serviceName == "verifyUsingDsc")
                {
                    // The DSC route validates the return for DSC with flag44ab, then calls
                    // verifyDsc, then signs through pkcsSignService. The shared save step finally
                    // posts a verifyDsc saveEntity request.
                    SetStatus("Saving Return...Verify using DSC...Step1");
                    while (true)
                    {
                        reqString =
                            "{\"ay\":\"" + assttYear +
                            "\",\"ackNum\":\"" + ackNo + "\",\"formCode\":\"" +
                            returnFormName.Split('-')[1] + "\",\"flag44ab\":\"" + flag44ab + "\"}";
                        resp =
                            http.PostJson(
                                "https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/validation/dsc",
                                reqString);
                        if (resp == null || resp.StatusCode != 200)
                        {
                            _tryCount++;
                            if (_tryCount < _tryLimit) continue;
                        }
                        break;
                    }
                    var dscResp = resp != null ? JsonConvert.DeserializeObject<ItrFilingResponse>(resp.BodyStr) : null;
                    // Unlike the Aadhaar route, any message here, INFO included, stops the run.
                    if (dscResp != null && dscResp.messages != null && dscResp.messages.Count > 0)
                    {
                        var msg9 = "";
                        for (var i = 0; i < dscResp.messages.Count; i++) msg9 += dscResp.messages[i].desc + Environment.NewLine;
                        MessageBox.Show("Error in Checking Dsc:" + Environment.NewLine + msg9);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (dscResp != null && dscResp.errors != null && dscResp.errors.Count > 0)
                    {
                        var msg9 = "";
                        for (var i = 0; i < dscResp.errors.Count; i++) msg9 += dscResp.errors[i].errCd + @": " + dscResp.errors[i].errDesc + Environment.NewLine;
                        MessageBox.Show("Error in Checking Dsc:" + Environment.NewLine + msg9);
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

                        // The return file is read again and embedded as a JSON string value, so
                        // {"a":1} is sent as "{\"a\":1}" and line breaks and backslashes are escaped.
                        var jsonstr = File.ReadAllText(jsonFilePath);
                        reqString = "{\"serviceName\":\"verifyDsc\",\"entityNum\":\"" + userName + "\",\"formData\":" + JsonConvert.ToString(jsonstr) +
                                    ",\"returnUrl\":\"/dashboard/fileIncomeTaxReturn/successfulFiledITR\",\"dscId\":\"" + ackNo + "\",\"verifPan\":\"\",\"formCd\":\"" +
                                    returnFormName.Split('-')[1] + "\",\"assessmntYr\":\"" + assttYear + "\"}";
                        resp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/getEntity", reqString);
                        if (resp == null || resp.StatusCode != 200)
                        {
                            _tryCount++;
                            if (_tryCount < _tryLimit) continue;
                        }
                        break;
                    }
                    // A body whose errors list holds any entry is treated as a failure, and the
                    // raw body is shown to the user.
                    if (resp != null && JsonConvert.DeserializeObject<ItrFilingResponse>(resp.BodyStr)?.errors?.Count > 0)
                    {
                        MessageBox.Show(resp.BodyStr);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (resp == null)
                    {
                        MessageBox.Show("Error in verifying DSC...Update DSC and try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    SetStatus("Saving Return...Verify using DSC...Step3");

                    // The value returned by GetTokenHash, computed for the FO-052-RDSCT form and
                    // this PAN, becomes responseData in the signing request.
                    var dataToSign = GetTokenHash("FO-052-RDSCT", pan);
                    while (true)
                    {
                        SetStatus("Saving Return...Verify using DSC...Step4");
                        // The signing request uses the token name, certificate fields, IP address,
                        // mobile number, email and role code that the class holds. dscId takes
                        // ackNo without quotes, so the body is valid JSON only when ackNo is
                        // numeric.
                        reqString = "{\"header\":{\"formName\":\"FO-052-RDSCT\"},\"responseData\":\"" + dataToSign + "\",\"tokenName\":\"" + _tokenName +
                        "\",\"certificateId\":\"" + _cert.certificateId +
                        "\",\"userInfo\":\"" + pan + "\",\"foreignEmailId\":\"\",\"IpAddress\":\"" + _ipAddress +
                        "\",\"commonName\":\"" + _cert.commonName + "\",\"certClass\":\"" + _cert.certClass + "\",\"mobNo\":\"" + _mobNo + "\",\"emailId\":\"" + _emailId +
                        "\",\"dscId\":" + ackNo + ",\"requestType\":\"verify\",\"rolecode\":\"" + _rolecode +
                        "\",\"loggedInPan\":\"" + userName +
                        "\",\"loggedInUserInfo\":\"\",\"serviceName\":\"pkcsSignService\"}";
                        resp = http.PostJson("https://eportal.incometax.gov.in/iec/dscservices/auth/saveEntity", reqString);
                        if (resp == null || resp.StatusCode != 200)
                        {
                            _tryCount++;
                            if (_tryCount < _tryLimit) continue;
                        }
                        break;
                    }
                    dscResp = resp != null ? JsonConvert.DeserializeObject<ItrFilingResponse>(resp.BodyStr) : null;
                    if (dscResp != null && dscResp.messages != null && dscResp.messages.Count > 0)
                    {
                        var msg9 = "";
                        for (var i = 0; i < dscResp.messages.Count; i++) msg9 += dscResp.messages[i].desc + Environment.NewLine;
                        MessageBox.Show("Error in Signing Return:" + Environment.NewLine + msg9);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (dscResp != null && dscResp.errors != null && dscResp.errors.Count > 0)
                    {
                        var msg9 = "";
                        for (var i = 0; i < dscResp.errors.Count; i++) msg9 += dscResp.errors[i].errCd + @": " + dscResp.errors[i].errDesc + Environment.NewLine;
                        MessageBox.Show("Error in Signing Return:" + Environment.NewLine + msg9);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (resp == null)
                    {
                        MessageBox.Show("Error in Signing Return...Try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    url = "https://eportal.incometax.gov.in/iec/verificationservices/auth/saveEntity";
                    // After signing, this body is posted by the shared save step to the
                    // verificationservices saveEntity URL with selection flag N.
                    reqString = "{\"serviceName\":\"verifyDsc\",\"dscId\":\"" + ackNo +
                        "\",\"selectionFlag\":\"N\",\"moduleCode\":\"ITR\",\"header\":{\"formName\":\"FO-091-EVERI\"}}";
                }
                else
                {
                    // An unknown serviceName ends the run after the return has been uploaded but
                    // before any verification or filing.
                    MessageBox.Show("Invalid Service Name");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                SetStatus("Saving Return...");
                _tryCount = 0;
                while (true)
                {
                    // One post serves every route: url and reqString were set by whichever branch
                    // above ran.
                    resp = http.PostJson(url, reqString);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                }
                if (resp == null)
                {
                    MessageBox.Show("Error in validating return...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // Only non-INFO messages in the save response stop the run. The errors list is not
                // examined at this step.
                var validateResp = JsonConvert.DeserializeObject<ItrSaveResponse>(resp.BodyStr);
                if (validateResp != null && validateResp.messages != null && validateResp.messages.Count > 0)
                {
                    var msg9 = "";
                    var list9 = validateResp.messages.Where(c => c.type != "INFO").ToList();
                    if (list9.Count > 0)
                    {
                        for (var i = 0; i < list9.Count; i++) msg9 += list9[i].desc + Environment.NewLine;
                        MessageBox.Show("Error in Submitting Return:" + Environment.NewLine + msg9);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }
                SetStatus("Filing Return...");
                // Adding the acknowledgement number to the upload header turns the same payload
                // into the final filing request. It is posted to the endpoint without the /xml
                // suffix.
                uploadReq.header.ackNum = ackNo;
                reqString = JsonConvert.SerializeObject(uploadReq, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                _tryCount = 0;
                while (true)
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/submit/wzrd",
                        reqString);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                }
                if (resp == null)
                {
                    MessageBox.Show("Error in Filing return...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                var finalResp = JsonConvert.DeserializeObject<ItrFilingResponse>(resp.BodyStr);
                // Any message in the filing response, of any type, is shown and ends the run
                // before the success path.
                if (finalResp != null && finalResp.messages != null && finalResp.messages.Count > 0)
                {
                    var msg9 = "";
                    for (var i = 0; i < finalResp.messages.Count; i++) msg9 += finalResp.messages[i].desc + Environment.NewLine;
                    MessageBox.Show("Message in Filing Return:" + Environment.NewLine + msg9);
                    LogOutHttp();
                    Environment.Exit(0);
                }
                if (finalResp != null && finalResp.errors != null && finalResp.errors.Count > 0)
                {
                    var msg9 = "";
                    for (var i = 0; i < finalResp.errors.Count; i++) msg9 += finalResp.errors[i].errCd + @": " + finalResp.errors[i].errDesc + Environment.NewLine;
                    if (finalResp.errors.Exists(c => c.errCtg == "B" || c.errCtg == "D"))
                    {
                        MessageBox.Show(msg9, "Category of defect B/D");
                        if (finalResp.errors.Exists(c => c.errCtg != "B" && c.errCtg != "D"))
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
                // The success text is built from the transaction number. The acknowledgement
                // number is then replaced by the one in the filing response, and that is the value
                // written to ResultFile.
                var msg = "Return Filed Successfully. TransactionNo:" + finalResp.transactionNo;
                ackNo = finalResp.arnNumber;
                File.WriteAllText(ResultFile,ackNo);
                // ResultFile is already written before this prompt, so declining the download or
                // failing it does not undo the recorded filing.
                var dialogResult = MessageBox.Show("Download ITR-V???", "Confirmation!!!", MessageBoxButtons.YesNo);
                if (dialogResult == DialogResult.Yes)
                {
                    SetStatus("Downloading ITRV...");
                    // A two-second pause comes before the first download request.
                    Thread.Sleep(2000);
                    try
                    {
                        // The receipt is saved next to the JSON file under the same name, so
                        // C:\r\a.json produces C:\r\a.pdf.
                        var pdfPath = Path.ChangeExtension(jsonFilePath, ".pdf");
                        // Aadhaar and DSC returns are downloaded through the returns/pdf endpoint,
                        // and e-verify-later returns through the itrv endpoint with entitynum
                        // added. A verifyThroughITRV run reaches the else branch, shows an error
                        // and exits after stopping the timer.
                        if (serviceName == "verifyOtpUsingAadhar" || serviceName == "verifyUsingDsc")
                        {
                            url = "https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/pdf";
                            reqString = "{\"ackNum\":\"" + ackNo + "\",\"ay\":\"" + assttYear + "\"}";
                        }
                        else if (serviceName == "everifyLater")
                        {
                            url = "https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/itrv";
                            reqString = "{\"ackNum\":\"" + ackNo + "\",\"entitynum\":\"" + userName + "\",\"ay\":\"" + assttYear + "\"}";
                        }
                        else
                        {
                            MessageBox.Show("Error in downloading Receipt. Try again later...");
                            LogOutHttp();
                            TimerStop();
                            Environment.Exit(0);
                        }
                        _tryCount = 0;
                        while (true)
                        {
                            resp = http.PostJson(url, reqString);
                            // This loop retries on a null response or on a body flagged by the
                            // IsNull check, waiting a second between tries. It does not look at
                            // the status code, so any other body is written to disk as the PDF.
                            if (resp == null || resp.BodyStr.IsNull())
                            {
                                _tryCount++;
                                Thread.Sleep(1000);
                                SetStatus("Downloading ITRV...");
                                if (_tryCount < _tryLimit) continue;
                            }
                            else File.WriteAllBytes(pdfPath, resp.Body);
                            break;
                        }
                    }
                    catch
                    {
                    }
                }
                LogOutHttp();
                TimerStop();
                // The final dialog pairs the success text with _timeTakenMsg, shown after
                // TimerStop has run.
                MessageBox.Show(msg + Environment.NewLine + _timeTakenMsg);
            }
            catch (Exception exe)
            {
                // Exceptions from the authentication, upload, verification or filing steps are
                // passed on to the caller. No logout or timer stop happens on that path.
                throw exe;
            }
        }
    }
}
