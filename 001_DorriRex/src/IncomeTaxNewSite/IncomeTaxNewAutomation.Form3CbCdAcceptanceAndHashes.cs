/*
 * Drives the e-filing portal over HTTP and edits return files on disk. AcceptForm3CbCdByAssessee
 * signs in and reads the worklist. It picks the pending acceptance for the requested year and
 * form, then chains four posts: fetch acknowledgement, DSC sign, DSC verify and worklist accept.
 * Each post feeds ids from earlier replies into the next, and each is retried through the shared
 * _tryCount and _tryLimit fields. Any fatal reply shows a message box, logs out and ends the
 * process, so callers get control back only when an exception escapes. The hash methods run the
 * same iterated HMAC-SHA256 over a file and splice the Base64 result over a "-" placeholder;
 * RepairJson rewrites JSON layout and CheckEmBridgeActive probes the local signing bridge.
 */
#region Using

using Chilkat;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Security.AccessControl;
using Ionic.Zip;

#endregion Using

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        /// <summary>
        /// Accepts, as the assessee, a pending form request found in the worklist. assttYr must
        /// equal the entry's assessmentYear and formCd its secCode, and both are echoed into later
        /// payloads. On success and on every handled failure it ends the process through
        /// Environment.Exit.
        /// </summary>
        public void AcceptForm3CbCdByAssessee(string userName, string password, string pan, string assttYr, string filingType, string formCd)
        {
            try
            {
                // Sign-in happens before any portal call; every later post reuses the same http
                // client object.
                TimerStart();
                InitStatusWindow();
                SetStatus("Authenticating...");
                Auth(userName, password);
                string dscId = "", dataType = "", ackNum = "", asseseeName = "", lastUpdatedBy = "";
                var postData = "";
                SetStatus("Checking Request...");
                // Asks for the worklist; userName is spliced into the JSON as is, with no
                // escaping.
                postData = "{\"header\":{\"formName\":\"FO-083-WRKLT\"},\"serviceName\":\"worklist\",\"userId\":\"" + userName + "\"}";
                // The retry counter is set to zero here; each do-while below adds one per failed
                // attempt.
                _tryCount = 0;
                Chilkat.HttpResponse checkRequestStatus;
                // Repeats while failures stay under _tryLimit and the last reply is missing or not
                // 200. For example, with _tryLimit 3 and three failed replies, the loop stops and
                // keeps the third failed reply.
                do
                {
                    checkRequestStatus = http.PostJson(@"https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", postData);
                    if (checkRequestStatus == null || checkRequestStatus.StatusCode != 200)
                    {
                        _tryCount++;
                    }
                } while ((_tryCount < _tryLimit) && (checkRequestStatus == null || checkRequestStatus.StatusCode != 200));
                if (checkRequestStatus == null)
                {
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                // The worklist reply is mapped onto AssesseeWorkList; a null result or an empty
                // pending-acceptance list ends the run below.
                var assesseeLst = JsonConvert.DeserializeObject<AssesseeWorkList>(checkRequestStatus.BodyStr);
                if (assesseeLst == null)
                {
                    MessageBox.Show("Worklist is empty");
                    Environment.Exit(0);
                }
                if (assesseeLst.pendingActions == null || assesseeLst.pendingActions.formPendingAcceptanceReqList == null || assesseeLst.pendingActions.formPendingAcceptanceReqList.Count == 0)
                {
                    MessageBox.Show("Worklist PendingAction List is empty");
                    Environment.Exit(0);
                }
                // Takes the first entry for this year and form; if several match, later ones are
                // ignored.
                var getFormPendingAcceptanceReqDetail = assesseeLst.pendingActions.formPendingAcceptanceReqList.FirstOrDefault(c => c.assessmentYear == assttYr && c.secCode == formCd);
                if (getFormPendingAcceptanceReqDetail == null || getFormPendingAcceptanceReqDetail.assessmentYear.IsNull())
                {
                    MessageBox.Show("Worklist PendingAction List does not contain the requested return");
                    Environment.Exit(0);
                }
                // Within that entry, the first process whose taskStatus is "ACPT" is used. Its
                // processId, taskId and lastUpdatedBy become processId, wfTaskId and
                // reportEntityName in the final accept post.
                var getProcessDetail = getFormPendingAcceptanceReqDetail.processList.FirstOrDefault(c => c.taskStatus == "ACPT");
                if (getProcessDetail == null || getProcessDetail.processId.NullSafe().IsNull())
                {
                    MessageBox.Show("Worklist PendingAction List does not contain the requested return");
                    Environment.Exit(0);
                }
                dataType = getProcessDetail.processId.NullSafe();
                ackNum = getProcessDetail.taskId.NullSafe();
                lastUpdatedBy = getProcessDetail.lastUpdatedBy.NullSafe();
                SetStatus("Accepting Request...");
                // Fetches the acknowledgement for the form in preview mode; the reply's data.ackId
                // becomes dscId for the signing, verifying and accepting steps.
                postData = "{\"metadata\":{\"entityType\":\"P\",\"filingType\":\"" + filingType + "\",\"refYearType\":\"AY\",\"financialQtr\":\"0\",\"refYear\":\"" + assttYr + "\",\"operation\":\"get\",\"formName\":\"" + formCd + "\",\"sn\":\"getAckToVerifyForm\",\"hash\":\"\",\"preview\":\"Y\"}}";
                do
                {
                    checkRequestStatus = http.PostJson(@"https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", postData);
                    if (checkRequestStatus == null || checkRequestStatus.StatusCode != 200)
                    {
                        _tryCount++;
                    }
                } while ((_tryCount < _tryLimit) && (checkRequestStatus == null || checkRequestStatus.StatusCode != 200));
                // Here, unlike the worklist step, a final reply that is present but not 200 also
                // ends the run.
                if (checkRequestStatus == null || checkRequestStatus.StatusCode != 200)
                {
                    MessageBox.Show("Error in uploading Return(.josn). Try again later");
                    Environment.Exit(0);
                }
                ItrFilingResponse errorMsgAndErrors = JsonConvert.DeserializeObject<ItrFilingResponse>(checkRequestStatus.BodyStr);
                if (errorMsgAndErrors != null)
                {
                    if (errorMsgAndErrors.messages != null && errorMsgAndErrors.messages.Count > 0)
                    {
                        string errorMessages = "";
                        // Only messages whose type is not "INFO" count as errors, so a reply
                        // carrying only INFO messages lets the flow go on.
                        var infoMessages = errorMsgAndErrors.messages.Where(c => c.type != "INFO").ToList();
                        if (infoMessages.Count > 0)
                        {
                            for (int i = 0; i < infoMessages.Count; i++)
                            {
                                errorMessages = errorMessages + infoMessages[i].desc + Environment.NewLine;
                            }
                            MessageBox.Show("Error in fetching return details:" + Environment.NewLine + errorMessages);
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }
                    if (errorMsgAndErrors.errors != null && errorMsgAndErrors.errors.Count > 0)
                    {
                        string errorMessages = "";
                        for (int i = 0; i < errorMsgAndErrors.errors.Count; i++)
                        {
                            errorMessages = errorMessages + errorMsgAndErrors.errors[i].errCd + ": " + errorMsgAndErrors.errors[i].errDesc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in fetching return details:" + Environment.NewLine + errorMessages);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }
                // Reads data.ackId from the raw reply; the same value is later sent as dscId and
                // as submitAckNum.
                dscId = JObject.Parse(checkRequestStatus.BodyStr).GetValue("data")["ackId"].ToString();
                // The token hash is built for form FO-052-RDSCT and the PAN and is sent as
                // responseData in the signing payload.
                var tokenHash = GetTokenHash("FO-052-RDSCT", pan);
                // The instance fields _tokenName, _cert, _ipAddress and _rolecode must already
                // hold the selected token, certificate and session values before this post is
                // built.
                postData = "{\"header\":{\"formName\":\"FO-052-RDSCT\"},\"responseData\":\"" +
                        tokenHash +
                        "\",\"tokenName\":\"" +
                        _tokenName +
                        "\",\"certificateId\":\"" +
                        _cert.certificateId +
                        "\",\"userInfo\":\"" +
                        pan +
                        "\",\"foreignEmailId\":\"\",\"IpAddress\":\"" +
                        _ipAddress +
                        "\",\"commonName\":\"" +
                        _cert.commonName +
                        "\",\"certClass\":\"" +
                        _cert.certClass +
                        "\",\"dscId\":\"" +
                        dscId +
                        "\",\"requestType\":\"verify\",\"rolecode\":\"" +
                        _rolecode +
                        "\",\"loggedInPan\":\"" +
                        userName +
                        "\",\"loggedInUserInfo\":\"\",\"userName\":\"\",\"serviceName\":\"pkcsSignService\"}";
                do
                {
                    // Sends the signing request to the DSC service.
                    checkRequestStatus = http.PostJson(@"https://eportal.incometax.gov.in/iec/dscservices/auth/saveEntity", postData);
                    if (checkRequestStatus == null || checkRequestStatus.StatusCode != 200)
                    {
                        _tryCount++;
                    }
                } while ((_tryCount < _tryLimit) && (checkRequestStatus == null || checkRequestStatus.StatusCode != 200));
                if (checkRequestStatus == null)
                {
                    MessageBox.Show("Error in Signing Return. Try again later");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                errorMsgAndErrors = JsonConvert.DeserializeObject<ItrFilingResponse>(checkRequestStatus.BodyStr);
                if (errorMsgAndErrors != null)
                {
                    // Unlike the other steps, any message at all, INFO included, is treated as a
                    // signing failure.
                    if (errorMsgAndErrors.messages != null && errorMsgAndErrors.messages.Count > 0)
                    {
                        string errorMessages = "";
                        for (int i = 0; i < errorMsgAndErrors.messages.Count; i++)
                        {
                            errorMessages = errorMessages + errorMsgAndErrors.messages[i].desc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Signing Return:" + Environment.NewLine + errorMessages);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (errorMsgAndErrors.errors != null && errorMsgAndErrors.errors.Count > 0)
                    {
                        string errorMessages = "";
                        for (int i = 0; i < errorMsgAndErrors.errors.Count; i++)
                        {
                            errorMessages = errorMessages + errorMsgAndErrors.errors[i].errCd + ": " + errorMsgAndErrors.errors[i].errDesc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Signing Return:" + Environment.NewLine + errorMessages);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }
                do
                {
                    // Asks the portal to verify the DSC signature tied to dscId, as a NON-ITR
                    // module.
                    postData = "{\"serviceName\":\"verifyDsc\",\"dscId\":\"" + dscId + "\",\"selectionFlag\":\"N\",\"moduleCode\":\"NON-ITR\",\"delayCd\":\"\",\"delayOthTxt\":\"\",\"header\":{\"formName\":\"FO-091-EVERI\"}}";
                    checkRequestStatus = http.PostJson(@"https://eportal.incometax.gov.in/iec/verificationservices/auth/saveEntity", postData);
                    if (checkRequestStatus == null || checkRequestStatus.StatusCode != 200)
                    {
                        _tryCount++;
                    }
                } while ((_tryCount < _tryLimit) && (checkRequestStatus == null || checkRequestStatus.StatusCode != 200));
                if (checkRequestStatus == null)
                {
                    MessageBox.Show("Error in verify DSC. Try again later");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                errorMsgAndErrors = JsonConvert.DeserializeObject<ItrFilingResponse>(checkRequestStatus.BodyStr);
                if (errorMsgAndErrors != null)
                {
                    if (errorMsgAndErrors.messages != null && errorMsgAndErrors.messages.Count > 0)
                    {
                        string errorMessages = "";
                        var infoMessages = errorMsgAndErrors.messages.Where(c => c.type != "INFO").ToList();
                        if (infoMessages.Count > 0)
                        {
                            for (int i = 0; i < infoMessages.Count; i++)
                            {
                                errorMessages = errorMessages + infoMessages[i].desc + Environment.NewLine;
                            }
                            MessageBox.Show("Error in verify DSC:" + Environment.NewLine + errorMessages);
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }
                    if (errorMsgAndErrors.errors != null && errorMsgAndErrors.errors.Count > 0)
                    {
                        string errorMessages = "";
                        for (int i = 0; i < errorMsgAndErrors.errors.Count; i++)
                        {
                            errorMessages = errorMessages + errorMsgAndErrors.errors[i].errCd + ": " + errorMsgAndErrors.errors[i].errDesc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in verify DSC:" + Environment.NewLine + errorMessages);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }
                SetStatus("Final Acceptance...");
                do
                {
                    // Final accept combines ids from three earlier replies: processId and wfTaskId
                    // from the worklist process, submitAckNum from the acknowledgement, and
                    // reportEntityName from lastUpdatedBy.
                    postData = "{" +
                               "\"header\":{\"formName\":\"FO-083-WRKLT\"}" +
                               ",\"serviceName\":\"worklistAction\"" +
                               ",\"userId\":\"" + userName + "\"" +
                               ",\"action\":\"ACCEPT\"" +
                               ",\"workflowType\":\"FPAR\"" +
                               ",\"processId\":\"" + dataType + "\"" +
                               ",\"filingType\":\"" + filingType + "\"" +
                               ",\"refYearType\":\"AY\"" +
                               ",\"financialQtr\":\"0\"" +
                               ",\"formName\":\"" + formCd + "\"" +
                               ",\"referenceYear\":\"" + assttYr + "\"" +
                               ",\"submitAckNum\":\"" + dscId + "\"" +
                               ",\"entityType\":\"Pan\"" +
                               ",\"wfTaskId\":\"" + ackNum + "\"" +
                               ",\"reportEntityName\":\"" + lastUpdatedBy + "\"" +
                               "}";
                    checkRequestStatus = http.PostJson(@"https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", postData);
                    if (checkRequestStatus == null || checkRequestStatus.StatusCode != 200)
                    {
                        _tryCount++;
                    }
                } while ((_tryCount < _tryLimit) && (checkRequestStatus == null || checkRequestStatus.StatusCode != 200));
                if (checkRequestStatus == null)
                {
                    MessageBox.Show("Error in Final Acceptance. Try again later");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                errorMsgAndErrors = JsonConvert.DeserializeObject<ItrFilingResponse>(checkRequestStatus.BodyStr);
                if (errorMsgAndErrors != null)
                {
                    if (errorMsgAndErrors.messages != null && errorMsgAndErrors.messages.Count > 0)
                    {
                        string errorMessages = "";
                        var infoMessages = errorMsgAndErrors.messages.Where(c => c.type != "INFO").ToList();
                        if (infoMessages.Count > 0)
                        {
                            for (int i = 0; i < infoMessages.Count; i++)
                            {
                                errorMessages = errorMessages + infoMessages[i].desc + Environment.NewLine;
                            }
                            MessageBox.Show("Error in verify DSC:" + Environment.NewLine + errorMessages);
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }
                    if (errorMsgAndErrors.errors != null && errorMsgAndErrors.errors.Count > 0)
                    {
                        string errorMessages = "";
                        for (int i = 0; i < errorMsgAndErrors.errors.Count; i++)
                        {
                            errorMessages = errorMessages + errorMsgAndErrors.errors[i].errCd + ": " + errorMsgAndErrors.errors[i].errDesc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in verify DSC:" + Environment.NewLine + errorMessages);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }
                // Success is read from the top-level submitTransactId field, which is shown to the
                // user as the transaction id.
                var submitTransactId = JObject.Parse(checkRequestStatus.BodyStr).GetValue("submitTransactId")?.ToString();
                if (submitTransactId.IsNotNull())
                {
                    MessageBox.Show("Return Accepted successfully. TXN ID - " + submitTransactId);
                }
                else
                {
                    MessageBox.Show("Error in Filing Return.");
                }
                LogOutHttp();
                Environment.Exit(0);
            }
            catch (Exception e)
            {
                // Closes the browser before the exception is passed on to the caller.
                ExitBrowser();
                throw e;
            }
        }

        /// <summary>
        /// Maps a file's extension to the upload content type. The match is exact and
        /// case-sensitive: "a.zip" gives the zip type, but "a.PDF" or a name with no extension
        /// falls through, shows a message and ends the process.
        /// </summary>
        private string GetContentTypeForFile(string filePath)
        {
            string extension = Path.GetExtension(filePath);
            switch (extension)
            {
                case (".zip"):
                    {
                        return "application/x-zip-compressed";
                    }
                case (".pdf"):
                    {
                        return "application/pdf";
                    }
            }
            MessageBox.Show("File type for file " + filePath + " is not supported. Kindly upload only pdf or zip file.");
            LogOutHttp();
            Environment.Exit(0);
            // Never reached after Environment.Exit, but the compiler needs a return on every path.
            return "";
        }

        public void SaveForm10bByCa(string userName, string password, string pan, string assttYr, string filingType, string formCd, string jsonFilePath)
        {
            try
            {
                // The CA-side acceptance of the request runs first, then the form itself is
                // fetched.
                bool linkStatus = AcceptRequestByCa(userName, password, pan, assttYr, filingType, formCd);
                SetStatus("Selecting Request...");
                // Fetches the form through manageForm in worklist mode, keyed by the PAN as
                // entityNum.
                string postData = "{\"metadata\":{\"filingType\":\"" + filingType + "\",\"operation\":\"get\",\"refYearType\":\"AY\",\"financialQtr\":\"0\",\"formName\":\"" + formCd + "\",\"refYear\":\"" + assttYr + "\",\"sn\":\"manageForm\",\"hash\":\"\",\"workList\":\"Y\"},\"data\":{\"entityNum\":\"" + pan + "\"}}";
                _tryCount = 0;
                Chilkat.HttpResponse checkRequestStatus;
                do
                {
                    checkRequestStatus = http.PostJson(@"https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", postData);
                    if (checkRequestStatus == null || checkRequestStatus.StatusCode != 200)
                    {
                        _tryCount++;
                    }
                } while ((_tryCount < _tryLimit) && (checkRequestStatus == null || checkRequestStatus.StatusCode != 200));
                if (checkRequestStatus == null)
                {
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                // Both the portal's copy and the local JSON file are mapped onto F10bClass.
                F10bClass forms = JsonConvert.DeserializeObject<F10bClass>(checkRequestStatus.BodyStr);
                string jsonString = File.ReadAllText(jsonFilePath);
                F10bClass form10b = JsonConvert.DeserializeObject<F10bClass>(jsonString);
                #region Saving
                // Replaces the fetched metadata with a save-operation block. formName is fixed to
                // F10B whatever formCd was passed, while year and filing type come from the
                // arguments.
                forms.metadata = new Metadata();
                forms.metadata.filingType = filingType;
                forms.metadata.refYearType = "AY";
                forms.metadata.financialQtr = "0";
                forms.metadata.refYear = assttYr;
                forms.metadata.operation = "save";
                forms.metadata.subMode = "";
                forms.metadata.formName = "F10B";
                forms.metadata.sn = "manageForm";
                forms.metadata.preview = "N";
                forms.metadata.returnUrl = "";
                forms.metadata.ackId = "";
                forms.metadata.workList = "Y";
                forms.metadata.hash = "";
                forms.data = new Data();
                // After the metadata is filled, the session is logged out and the process ends.
                LogOutHttp();
                Environment.Exit(0);
                #endregion
            }
            catch (Exception ex)
            {
                ExitBrowser();
                throw ex;
            }
        }

        /// <summary>
        /// Rewrites a JSON file in a normalized layout. indent "TRUE" or "true" gives indented
        /// output, and any other text, such as "yes", gives one line. The top level must be a JSON
        /// object, or JObject.Parse throws before the file is touched.
        /// </summary>
        public void RepairJson(string filePath, string indent)
        {
            string text = File.ReadAllText(filePath);
            JObject jsonParsed = JObject.Parse(text);
            string updatedJsonText = JsonConvert.SerializeObject(jsonParsed, new JsonSerializerSettings
            {
                Formatting = indent.Equals("true", StringComparison.CurrentCultureIgnoreCase) ? Formatting.Indented : Formatting.None,
                NullValueHandling = NullValueHandling.Include
            });
            if (File.Exists(filePath))
                File.Delete(filePath);
            File.WriteAllText(filePath, updatedJsonText);
        }

        /// <summary>
        /// Stamps an iterated HMAC-SHA256 digest into a JSON return. The key and the file text are
        /// turned into bytes with ASCII encoding, so any non-ASCII character is hashed as '?'.
        /// </summary>
        public void GenerateItrJsonHash(string filePath, string Key, int Iteration)
        {
            string Digest = "";
            string key = Key;
            int iteration = Iteration;
            using (var hmac = new HMACSHA256())
            {
                hmac.Key = Encoding.ASCII.GetBytes(key);
                string jsonData = File.ReadAllText(filePath);
                byte[] textBytes = Encoding.ASCII.GetBytes(jsonData);
                // The bound is inclusive, so the loop runs Iteration + 1 passes, each hashing the
                // previous 32-byte result. With Iteration 0 there is exactly one HMAC of the file
                // text.
                for (int i = 0; i <= iteration; ++i)
                {
                    textBytes = hmac.ComputeHash(textBytes);
                }
                // A 32-byte digest always becomes a 44-character Base64 string.
                Digest = Convert.ToBase64String(textBytes);
            }
            var itrJsonString = File.ReadAllText(filePath);
            // The digest covers the file as it was, placeholder included. Only the compact form
            // "Digest":"- is matched: every such occurrence becomes "Digest":"<digest>, and the
            // closing quote is kept. "Digest": "-" with a space is not matched and the file is
            // written back unchanged.
            itrJsonString = itrJsonString.Replace("\"Digest\":\"-", "\"Digest\":\"" + Digest);
            File.WriteAllText(filePath, itrJsonString);
        }

        /// <summary>
        /// Same stamping as GenerateItrJsonHash, but with a fixed key and iteration count instead
        /// of arguments.
        /// </summary>
        public void GenerateItrJsonHashOfItd(string filePath)
        {
            string Digest = "";
            string key = "YOUR_ITD_JSON_HASH_KEY";
            // With 1027 the inclusive loop below runs 1028 HMAC passes.
            int iteration = 1027;
            using (var hmac = new HMACSHA256())
            {
                hmac.Key = Encoding.ASCII.GetBytes(key);
                string jsonData = File.ReadAllText(filePath);
                byte[] textBytes = Encoding.ASCII.GetBytes(jsonData);
                for (int i = 0; i <= iteration; ++i)
                {
                    textBytes = hmac.ComputeHash(textBytes);
                }
                Digest = Convert.ToBase64String(textBytes);
            }
            var itrJsonString = File.ReadAllText(filePath);
            itrJsonString = itrJsonString.Replace("\"Digest\":\"-", "\"Digest\":\"" + Digest);
            File.WriteAllText(filePath, itrJsonString);
        }

        /// <summary>
        /// XML variant of the stamping: the digest is computed over the whole XML text the same way
        /// as for JSON.
        /// </summary>
        public void GenerateItrXmlHash(string filePath, string Key, int Iteration)
        {
            string Digest = "";
            string key = Key;
            int iteration = Iteration;
            using (var hmac = new HMACSHA256())
            {
                hmac.Key = Encoding.ASCII.GetBytes(key);
                string jsonData = File.ReadAllText(filePath);
                byte[] textBytes = Encoding.ASCII.GetBytes(jsonData);
                for (int i = 0; i <= iteration; ++i)
                {
                    textBytes = hmac.ComputeHash(textBytes);
                }
                Digest = Convert.ToBase64String(textBytes);
            }
            var itrJsonString = File.ReadAllText(filePath);
            // Matches any element whose name ends in Digest and holds just "-"; for example,
            // "Digest>-</" becomes "Digest>" followed by the digest and "</".
            itrJsonString = itrJsonString.Replace("Digest>-</", "Digest>" + Digest.NullSafe() + "</");
            File.WriteAllText(filePath, itrJsonString);
        }

        /// <summary>
        /// Returns the iterated digest without writing anything. When filePath passes IsNotNull,
        /// the file's text replaces the data argument; otherwise the data string itself is hashed.
        /// </summary>
        public string GenerateTdsHash(string filePath, string data = "")
        {
            string Digest = "";
            string key = "1234567890";
            // With 1207 the inclusive loop below runs 1208 HMAC passes.
            int iteration = 1207;
            using (var hmac = new HMACSHA256())
            {
                hmac.Key = Encoding.ASCII.GetBytes(key);
                if (filePath.IsNotNull())
                    data = File.ReadAllText(filePath);
                byte[] textBytes = Encoding.ASCII.GetBytes(data);
                for (int i = 0; i <= iteration; ++i)
                {
                    textBytes = hmac.ComputeHash(textBytes);
                }
                Digest = Convert.ToBase64String(textBytes);
            }
            return Digest;
        }

        /// <summary>
        /// Checks that the local signing bridge answers before signing is attempted.
        /// </summary>
        private void CheckEmBridgeActive()
        {
            SetStatus("Checking EmBridge Status...");
            string url = "https://localhost.emudhra.com:26769/DSC/ListToken";
            HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create(url);
            // Sends a browser-style CORS preflight: an OPTIONS request with the portal as Origin
            // and Referer, asking to POST with a content-type header.
            httpWReq.Method = "OPTIONS";
            httpWReq.Headers["authority"] = "localhost.emudhra.com:26769";
            httpWReq.Headers["Access-Control-Request-Method"] = "POST";
            httpWReq.Headers["Access-Control-Request-Headers"] = "content-type";
            httpWReq.Headers["Origin"] = "https://eportal.incometax.gov.in";
            httpWReq.Referer = "https://eportal.incometax.gov.in/";
            try
            {
                // GetResponse throws for connection failures and for error status codes, so any of
                // these leads to the message and the process exit below.
                HttpWebResponse result = (HttpWebResponse)httpWReq.GetResponse();
                using (var sr = new StreamReader(result.GetResponseStream()))
                {
                    // The body is read and discarded; reaching this point is all that counts as
                    // the bridge running.
                    var text = sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Make sure EmBridge is running...");
                Environment.Exit(0);
            }
        }
    }
}
