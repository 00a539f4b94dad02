/*
 * Files a client's form through the e-filing portal's JSON endpoints, using the session held in
 * http, with one long method that runs every step in order. SaveForm3CbCdByCa checks the input
 * files, has AcceptRequestByCa take the client's request, selects the entity, saves the return
 * JSON with rewritten metadata and keeps the ackId the portal returns. It then uploads each
 * supporting file as multipart form data and collects the portal's document records. Next it signs
 * with the token hash and certificate fields, verifies the DSC against ackId and resubmits the
 * return with the document list spliced in. RemoveErrFromCookieXml makes the session's cookie XML
 * loadable, so the upload requests can carry the AuthToken and dtCookie cookies. Every path ends
 * the whole process through Environment.Exit instead of returning.
 */
using Chilkat;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        #region ovverride

        /// <summary>
        /// Runs the whole filing and never returns normally: success, each failure message and each
        /// missing file all end the process with exit code 0, and only an exception escapes, after
        /// the browser is closed. The JSON return file, balance sheet and profit and loss file are
        /// required. The cost audit and others paths are optional and are checked only when
        /// NullSafe gives a value that IsNotNull accepts. lstFilePath collects the documents in the
        /// order balance sheet, profit and loss, cost audit, others, and they are uploaded and
        /// listed in the attachment array in that order.
        /// </summary>
        public void SaveForm3CbCdByCa(string userName, string password, string caPan, string pan, string assttYr, string filingType, string formCd, string udin,
            string jsonFilePath, string bsFilePath, string plFilePath, string costAuditFilePath, string othersFilePath)
        {
            try
            {
                TimerStart();
                // ackId comes from the save response and ties the signing, verification and final
                // submission to the same form. attDoc holds the serialized attachment list with a
                // leading comma, so it can be spliced in after an existing JSON value.
                string ackId = "", attDoc = "";
                List<string> lstFilePath = new List<string>();
                // The JSON file is checked but not added to lstFilePath, because its content is
                // posted as the return body and not uploaded as a document.
                if (!File.Exists(jsonFilePath.NullSafe()))
                {
                    MessageBox.Show("Return File: " + jsonFilePath + " does not exists.");
                    Environment.Exit(0);
                }
                if (!File.Exists(bsFilePath.NullSafe()))
                {
                    MessageBox.Show("BalanceSheet File: " + bsFilePath + " does not exists.");
                    Environment.Exit(0);
                }
                else
                {
                    lstFilePath.Add(bsFilePath.NullSafe());
                }

                if (!File.Exists(plFilePath.NullSafe()))
                {
                    MessageBox.Show("Profit and loss File: " + plFilePath + " does not exists.");
                    Environment.Exit(0);
                }
                else
                {
                    lstFilePath.Add(plFilePath.NullSafe());
                }

                if (costAuditFilePath.NullSafe().IsNotNull())
                    if (!File.Exists(costAuditFilePath))
                    {
                        MessageBox.Show("Cost Audit File: " + costAuditFilePath + " does not exists.");
                        Environment.Exit(0);
                    }
                    else
                    {
                        lstFilePath.Add(costAuditFilePath.NullSafe());
                    }

                if (othersFilePath.NullSafe().IsNotNull())
                    if (!File.Exists(othersFilePath))
                    {
                        MessageBox.Show("Others File: " + othersFilePath + " does not exists.");
                        Environment.Exit(0);
                    }
                    else
                    {
                        lstFilePath.Add(othersFilePath.NullSafe());
                    }

                // A false result means no client request was accepted for this PAN, year and form,
                // and the run stops before the entity is selected or any file is sent.
                var req = AcceptRequestByCa(userName, password, pan, assttYr, filingType, formCd);
                if (!req)
                {
                    MessageBox.Show("No request found !!!");
                    Environment.Exit(0);
                }

                SetStatus("Selecting Request...");

                string savePayload = @"{""entityNum"":""" + userName + @""",""roleCd"":""" + _rolecode +
                                     @""",""serviceName"":""fileIncomeTaxUploadService"",""requestKeyType"":""SINGLE""}";
                var response = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity",
                    savePayload);

                // Asks for the client PAN's offline form work list entry; after the retry loop
                // only whether a response arrived is checked.
                savePayload = @"{""metadata"":{""filingType"":""" + filingType +
                              @""",""operation"":""get"",""refYearType"":""AY"",""financialQtr"":""0"",""formName"":""" + formCd +
                              @""",""refYear"":""" + assttYr +
                              @""",""sn"":""manageOfflineFormServiceImpl"",""hash"":"""",""workList"":""Y"",""returnUrl"":""dashboard/fileIncomeTaxForm/offline""},""data"":{""entityNum"":""" +
                              pan + @"""}}";
                // _tryCount is reset only here, so every retry loop below draws on the same
                // budget. With a _tryLimit of 3, a first loop that fails twice leaves the count at
                // 2, and the next failure anywhere later reaches 3 and is not retried.
                _tryCount = 0;
                // Retries while the post returns null or a non-200 status and _tryCount stays
                // below _tryLimit; once the limit is reached the loop breaks with the failing
                // response in hand. Example: with _tryLimit 3 and every call failing, counts 1 and
                // 2 continue and count 3 breaks, so three posts are made.
                do
                {
                    response = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", savePayload);
                    if (response == null || response.StatusCode != 200)
                    {
                        _tryCount += 1;
                        if (_tryCount < _tryLimit)
                            continue;
                    }

                    break;
                } while (true);

                if (response == null)
                {
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                SetStatus("Uploading return data...");

                // The return JSON is sent as read, apart from two splices: the Place value is
                // given _ipAddress, and the metadata object gets a save operation in preview mode.
                // initData keeps these edits and is reused for the final submission.
                var initData = File.ReadAllText(jsonFilePath);
                initData = SetStringBetween(initData, @",""Place"":""", @""",""", _ipAddress);

                savePayload = @"{""filingType"":""" + filingType +
                              @""",""operation"":""save"",""refYearType"":""AY"",""financialQtr"":""0"",""formName"":""" + formCd +
                              @""",""refYear"":""" + assttYr +
                              @""",""sn"":""manageOfflineFormServiceImpl"",""hash"":"""",""preview"":""Y"",""returnUrl"":""dashboard/fileIncomeTaxForm/offline""}";
                // The markers run from the opening of the metadata member to the start of the data
                // member, so only the metadata part is swapped for the new save metadata.
                initData = SetStringBetween(initData, @"{""metadata"":", @",""data"":", savePayload);
                savePayload = initData;
                tryAgainSave:
                response = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", savePayload);
                if (response == null || response.StatusCode != 200)
                {
                    _tryCount += 1;
                    if (_tryCount < _tryLimit)
                        goto tryAgainSave;

                    MessageBox.Show("Error in uploading Return(.josn). Try again later");
                    Environment.Exit(0);
                }

                var rslt3 = JsonConvert.DeserializeObject<ItrFilingResponse>(response.BodyStr);
                // Messages of type INFO are ignored here; any other message, or any entry in
                // errors below, logs out and ends the run.
                if (rslt3 != null && rslt3.messages != null && rslt3.messages.Count > 0)
                {
                    var msg = "";
                    var validMsg = rslt3.messages.Where(c => c.type != "INFO").ToList();
                    if (validMsg.Count > 0)
                    {
                        for (int i = 0; i < validMsg.Count; i++)
                        {
                            msg += validMsg[i].desc + Environment.NewLine;
                        }

                        MessageBox.Show("Error in Uploading Return:" + Environment.NewLine + msg);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }

                if (rslt3 != null && rslt3.errors != null && rslt3.errors.Count > 0)
                {
                    var msg = "";
                    for (int i = 0; i < rslt3.errors.Count; i++)
                        msg += rslt3.errors[i].errCd + ": " + rslt3.errors[i].errDesc + Environment.NewLine;

                    MessageBox.Show("Error in Uploading Return:" + Environment.NewLine + msg);
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // The ackId under data in the save response identifies the saved form in the DSC
                // signing, verification and submission calls.
                ackId = JObject.Parse(response.BodyStr).GetValue("data")["ackId"].ToString();
                SetStatus("Uploading Documents (.pdf / .zip)...");
                var lstAttDoc = new List<Attachmentdocument>();
                // Each file goes in its own multipart request built from scratch instead of
                // through PostJson, so the host headers and session cookies are copied in by hand.
                for (int i = 0; i < lstFilePath.Count; i++)
                {
                    HttpRequest req1 = new HttpRequest();
                    req1.HttpVerb = "POST";
                    req1.AddHeader("Host", "eportal.incometax.gov.in");
                    req1.AddHeader("Connection", "keep-alive");
                    req1.AddHeader("Origin", "https://eportal.incometax.gov.in");
                    req1.AddHeader("User-Agent", _agent);
                    req1.ContentType = "multipart/form-data";
                    req1.AddHeader("Accept", "application/json, text/plain, */*");
                    req1.AddHeader("Referer", "https://eportal.incometax.gov.in/iec/foservices/");
                    req1.AddHeader("Accept-Encoding", "gzip, deflate, br");
                    req1.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
                    // Cookie names starting with a digit are not valid XML element names, so the
                    // XML is rewritten before loading. AuthToken is read unconditionally, while
                    // dtCookie is sent only when present.
                    var cookieXml = http.GetCookieXml("incometax.gov.in");
                    cookieXml = RemoveErrFromCookieXml(cookieXml);
                    var authToken = "";
                    string dtCookie = "";
                    if (cookieXml != null)
                    {
                        var docXml = new XmlDocument();
                        docXml.LoadXml(cookieXml);
                        authToken = docXml.GetElementsByTagName("AuthToken")[0].InnerText;
                        var xDtCookies = docXml.GetElementsByTagName("dtCookie");
                        if (xDtCookies.Count > 0)
                            dtCookie = docXml.GetElementsByTagName("dtCookie")[0].InnerText;
                    }

                    // Example: with both cookies present the header is dtCookie=V; AuthToken=T,
                    // and without dtCookie it is just AuthToken=T.
                    if (dtCookie.IsNotNull())
                        req1.AddHeader("Cookie", "dtCookie=" + dtCookie + "; AuthToken=" + authToken);
                    else
                        req1.AddHeader("Cookie", "AuthToken=" + authToken);

                    req1.Path = @"iec/document/";
                    // The form carries three parts: the file under file, with a content type from
                    // GetContentTypeForFile, the fixed form code FO-033-ITFUP under ty, and the
                    // client PAN under ap.
                    var s = req1.AddFileForUpload2("file", lstFilePath[i], GetContentTypeForFile(lstFilePath[i]));
                    var t = req1.AddStringForUpload("ty", "", "FO-033-ITFUP", "utf-8");
                    var u = req1.AddStringForUpload("ap", "", pan, "utf-8");

                    var strToPost = req1.GenerateRequestText();
                    var sresp = http.SynchronousRequest("eportal.incometax.gov.in", 443, true, req1);
                    // A null response or an error status counts as failure here. The body is then
                    // parsed as JSON with ct, hash, id, nm and size members, and id and size must
                    // fit in an Int32.
                    if (sresp == null || sresp.StatusCode != 200)
                    {
                        MessageBox.Show("Error in uploading Return File...try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }

                    // docType is set to null so that NullValueHandling.Ignore drops it from the
                    // serialized attachment entries.
                    Attachmentdocument doc = new Attachmentdocument();
                    doc.contentType = JObject.Parse(sresp.BodyStr).GetValue("ct").ToString();
                    doc.docHash = JObject.Parse(sresp.BodyStr).GetValue("hash").ToString();
                    doc.docId = Convert.ToInt32(JObject.Parse(sresp.BodyStr).GetValue("id").ToString());
                    doc.docName = JObject.Parse(sresp.BodyStr).GetValue("nm").ToString();
                    doc.docSize = Convert.ToInt32(JObject.Parse(sresp.BodyStr).GetValue("size").ToString());
                    doc.docType = null;
                    lstAttDoc.Add(doc);
                }

                // Each entry is serialized without a docType member, and Formatting.None keeps the
                // array on one line so it can be spliced into initData.
                attDoc = ",\"attachmentDocument\":" + JsonConvert.SerializeObject(lstAttDoc, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    Formatting = Newtonsoft.Json.Formatting.None
                });

                // The hash for form FO-052-RDSCT and the CA PAN becomes responseData in the
                // signing request. The certificate id, common name and class are read from _cert.
                var hashString = GetTokenHash("FO-052-RDSCT", caPan);
                do
                {
                    // dscId carries the ackId, which ties the signature to the saved form;
                    // requestType verify and rolecode CA go with the accountant's PAN as
                    // loggedInPan.
                    savePayload = @"{""header"":{""formName"":""FO-052-RDSCT""},""responseData"":""" + hashString +
                                  @""",""tokenName"":""" + _tokenName + @""",""certificateId"":""" + _cert.certificateId +
                                  @""",""userInfo"":""" + caPan + @""",""foreignEmailId"":"""",""IpAddress"":""" + _ipAddress +
                                  @""",""commonName"":""" + _cert.commonName + @""",""certClass"":""" + _cert.certClass +
                                  @""",""mobNo"":""" + _mobNo + @""",""emailId"":""" + _emailId + @""",""dscId"":""" + ackId +
                                  @""",""requestType"":""verify"",""rolecode"":""CA"",""loggedInPan"":""" + caPan +
                                  @""",""loggedInUserInfo"":"""",""userName"":""" + _cert.commonName +
                                  @""",""serviceName"":""pkcsSignService""}";
                    response = http.PostJson("https://eportal.incometax.gov.in/iec/dscservices/auth/saveEntity",
                        savePayload);
                    if (response == null || response.StatusCode != 200)
                    {
                        _tryCount += 1;
                        if (_tryCount < _tryLimit)
                            continue;
                    }

                    break;
                } while (true);

                if (response == null)
                {
                    MessageBox.Show("Error in Signing Return. Try again later");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // Unlike the upload and verification checks, any message here counts as failure,
                // INFO messages included.
                rslt3 = JsonConvert.DeserializeObject<ItrFilingResponse>(response.BodyStr);
                if (rslt3 != null && rslt3.messages != null && rslt3.messages.Count > 0)
                {
                    var msg = "";
                    for (int i = 0; i < rslt3.messages.Count; i++)
                        msg += rslt3.messages[i].desc + Environment.NewLine;

                    MessageBox.Show("Error in Signing Return:" + Environment.NewLine + msg);
                    LogOutHttp();
                    Environment.Exit(0);
                }

                if (rslt3 != null && rslt3.errors != null && rslt3.errors.Count > 0)
                {
                    var msg = "";
                    for (int i = 0; i < rslt3.errors.Count; i++)
                        msg += rslt3.errors[i].errCd + ": " + rslt3.errors[i].errDesc + Environment.NewLine;

                    MessageBox.Show("Error in Signing Return:" + Environment.NewLine + msg);
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // The verifyDsc call with form FO-091-EVERI checks the signature recorded under
                // ackId.
                do
                {
                    savePayload = @"{""serviceName"":""verifyDsc"",""dscId"":""" + ackId +
                                  @""",""selectionFlag"":""N"",""moduleCode"":""NON-ITR"",""delayCd"":"""",""delayOthTxt"":"""",""header"":{""formName"":""FO-091-EVERI""}}";
                    response = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/saveEntity",
                        savePayload);

                    if (response == null || response.StatusCode != 200)
                    {
                        _tryCount += 1;
                        if (_tryCount < _tryLimit)
                            continue;
                    }

                    break;
                } while (true);

                if (response == null)
                {
                    MessageBox.Show("Error in verify DSC. Try again later");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                rslt3 = JsonConvert.DeserializeObject<ItrFilingResponse>(response.BodyStr);
                if (rslt3 != null && rslt3.messages != null && rslt3.messages.Count > 0)
                {
                    var msg = "";
                    var validMsg = rslt3.messages.Where(c => c.type != "INFO").ToList();
                    if (validMsg.Count > 0)
                    {
                        for (int i = 0; i < validMsg.Count; i++)
                        {
                            msg += validMsg[i].desc + Environment.NewLine;
                        }

                        MessageBox.Show("Error in verify DSC:" + Environment.NewLine + msg);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }

                if (rslt3 != null && rslt3.errors != null && rslt3.errors.Count > 0)
                {
                    var msg = "";
                    for (int i = 0; i < rslt3.errors.Count; i++)
                        msg += rslt3.errors[i].errCd + ": " + rslt3.errors[i].errDesc + Environment.NewLine;

                    MessageBox.Show("Error in verify DSC:" + Environment.NewLine + msg);
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // For the final submission, operation SUBMITTOTP with the ackId replaces the
                // metadata in initData again. The attachment array goes right after the FirmRegNum
                // value, or after the MembershipNo value when the first splice leaves no
                // attachmentDocument in the text.
                do
                {
                    savePayload = @"{""filingType"":""" + filingType +
                                  @""",""operation"":""SUBMITTOTP"",""refYearType"":""AY"",""financialQtr"":""0"",""formName"":""" +
                                  formCd + @""",""refYear"":""" + assttYr +
                                  @""",""sn"":""manageOfflineFormServiceImpl"",""hash"":"""",""preview"":""N"",""workList"":""Y"",""ackId"":""" +
                                  ackId + @"""}";
                    initData = SetStringBetween(initData, @"{""metadata"":", @",""data"":", savePayload);

                    // frNumber is read and written back as part of the opening marker, so the
                    // value is kept and attDoc, with its leading comma, follows it as a new
                    // member. Example: "FirmRegNum":"X"} becomes
                    // "FirmRegNum":"X","attachmentDocument":[...]}.
                    var frNumber = GetStringBetween(initData, @"""FirmRegNum"":""", @"""}");
                    initData = SetStringBetween(initData, @"""FirmRegNum"":""" + frNumber + @"""", @"}", attDoc);

                    // Contains is the only test that the splice took effect; if neither key leaves
                    // room for the array, the run stops instead of submitting without documents.
                    if (!initData.Contains("attachmentDocument"))
                    {
                        var memNo = GetStringBetween(initData, @"""MembershipNo"":""", @"""}");
                        initData = SetStringBetween(initData, @"""MembershipNo"":""" + memNo + @"""", @"}",
                            attDoc);

                        if (!initData.Contains("attachmentDocument"))
                        {
                            MessageBox.Show(
                                "Error in Uploading Document JSON. Kindly contact Solvatix customer care.");
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }

                    savePayload = initData;
                    response = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", savePayload);
                    if (response == null || response.StatusCode != 200)
                    {
                        _tryCount += 1;
                        if (_tryCount < _tryLimit)
                            continue;
                    }

                    break;
                } while (true);

                if (response == null)
                {
                    MessageBox.Show("Error in Submitting Return. Try again later");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // Same filtering as after the save: INFO messages pass, while other messages and
                // any errors end the run; the text shown reuses the verify DSC wording.
                rslt3 = JsonConvert.DeserializeObject<ItrFilingResponse>(response.BodyStr);
                if (rslt3 != null && rslt3.messages != null && rslt3.messages.Count > 0)
                {
                    var msg = "";
                    var validMsg = rslt3.messages.Where(c => c.type != "INFO").ToList();
                    if (validMsg.Count > 0)
                    {
                        for (int i = 0; i < validMsg.Count; i++)
                        {
                            msg += validMsg[i].desc + Environment.NewLine;
                        }

                        MessageBox.Show("Error in verify DSC:" + Environment.NewLine + msg);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }

                if (rslt3 != null && rslt3.errors != null && rslt3.errors.Count > 0)
                {
                    var msg = "";
                    for (int i = 0; i < rslt3.errors.Count; i++)
                        msg += rslt3.errors[i].errCd + ": " + rslt3.errors[i].errDesc + Environment.NewLine;

                    MessageBox.Show("Error in verify DSC:" + Environment.NewLine + msg);
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // The transaction id under data.txId confirms the filing; an empty value is
                // reported as a filing error, and either way the session is logged out and the
                // process exits.
                var txnId = JObject.Parse(response.BodyStr).GetValue("data")["txId"].ToString();
                if (txnId.IsNotNull())
                {
                    MessageBox.Show("Return Submitted successfully. TXN ID - " + txnId);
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
                // Closes the Selenium browser before the exception passes to the caller.
                ExitBrowser();
                throw e;
            }
        }

        /// <summary>
        /// Rewrites element tags in the cookie XML whose names begin with a digit from 0 to 9,
        /// turning that digit into the letter a so that XmlDocument can load the text. Example:
        /// &lt;5ab&gt;v&lt;/5ab&gt; becomes &lt;aab&gt;v&lt;/aab&gt;. Every less-than sign followed
        /// by a digit is changed, including any that appear inside cookie values.
        /// </summary>
        private string RemoveErrFromCookieXml(string cookieXml)
        {
            for (int i = 0; i < 10; i++)
            {
                cookieXml = cookieXml.Replace("<" + i, "<a").Replace("</" + i, "</a");
            }

            return cookieXml;
        }

        #endregion
    }
}
