/*
 * Drives the income-tax portal through one shared http client. Each public method shows a status
 * window, logs in with Auth where needed, sets the JSON headers on http and posts service
 * requests, then writes the results to a local text or JSON file or ends the process. The upload
 * runs in a fixed sequence: upload the zip, fetch or build the return record, save it, sign it
 * with the certificate, verify the signature and submit. Each of those steps feeds an id from the
 * previous response into the next request. Several calls retry through the shared _tryCount
 * counter bounded by _tryLimit, and most failure paths show a message box and end the process with
 * Environment.Exit.
 */
using Chilkat;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        /// <summary>
        /// Uploads a zipped withholding return and takes it through save, sign, verify and submit
        /// for the given TAN. pan is used only in the signing step, and on success the
        /// acknowledgement id is written next to the zip. fYear must parse as an integer, or
        /// Convert.ToInt32 throws when the return data is filled.
        /// </summary>
        public void UploadTdsReturnOiginal(string userName, string password, string returnFormName, string fYear, string qtr, string tan, string pan, string zipFilePath)
        {
            TimerStart();
            // The file check runs before any login, so a missing zip ends the process without
            // opening a portal session.
            if (!File.Exists(zipFilePath))
            {
                System.Windows.Forms.MessageBox.Show("Return File does not exists...");
                Environment.Exit(0);
            }


            try
            {
                InitStatusWindow();
                SetStatus("Authenticating...");

                //Login
                Auth(userName, password);

                SetStatus("Checking Existing Return Status...");

                // These settings live on the shared http object and apply to the PostJson calls
                // below. Origin and Content-Type are added as quick headers, so every later
                // request sent through http carries them.
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.AutoAddHostHeader = true;
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                // refYear starts at zero and is replaced by the current calendar year before the
                // first fetch. Both the fetch and the save requests therefore use
                // DateTime.Now.Year, not fYear.
                int refYear = 0;
                SetStatus("Uploading Document (.zip)...");

                // The upload is built as a separate HttpRequest and sent through
                // SynchronousRequest, so it sets its own full header list, including an explicit
                // Cookie header, and is multipart rather than JSON.
                HttpRequest hr = new HttpRequest();
                hr.HttpVerb = "POST";
                hr.AddHeader("Host", "eportal.incometax.gov.in");
                hr.AddHeader("Connection", "keep-alive");
                hr.AddHeader("Origin", "https://eportal.incometax.gov.in");
                hr.AddHeader("User-Agent", _agent);
                hr.ContentType = "multipart/form-data";
                hr.AddHeader("Accept", "application/json, text/plain, */*");
                hr.AddHeader("Referer", "https://eportal.incometax.gov.in/iec/foservices/");
                hr.AddHeader("Accept-Encoding", "gzip, deflate, br");
                hr.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");
                // The AuthToken value is read from the cookie XML that http holds for the domain
                // and copied into the Cookie header. When the cleaned XML is null, the header goes
                // out as "AuthToken=" with an empty value.
                string cookieStr = http.GetCookieXml("incometax.gov.in");
                cookieStr = RemoveErrFromCookieXml(cookieStr);
                string authToken = "";
                if (cookieStr != null)
                {
                    XmlDocument xd1 = new XmlDocument();
                    xd1.LoadXml(cookieStr);
                    // Only the first AuthToken element is used if the XML contains several.
                    authToken = xd1.GetElementsByTagName("AuthToken")[0].InnerText;
                }
                hr.AddHeader("Cookie", "AuthToken=" + authToken);
                hr.Path = "iec/document";
                // The multipart body has two parts: the zip under the field name "file", and a
                // text field "ty" set to "FTDS".
                hr.AddFileForUpload2("file", zipFilePath, "application/x-zip-compressed");
                hr.AddStringForUpload("ty", "", "FTDS", "utf-8");
                string dx = hr.GenerateRequestText();
                HttpResponse reIS = http.SynchronousRequest("eportal.incometax.gov.in", 443, true, hr);
                // A null response means the request itself did not complete, so the session is
                // logged out before the process ends. A non-null response with an error status
                // still reaches the JSON parsing below.
                if (reIS == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in uploading Return File...try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                string returnHash = JObject.Parse(reIS.BodyStr).GetValue("hash").ToString();
                // The upload response fields id, ty, ct, nm, size and hash become the
                // Attachmentdocument that both branches below attach to the return. Its docId also
                // becomes the return's own docId.
                Attachmentdocument attachment = new Attachmentdocument();
                attachment.docId = Convert.ToInt32(JObject.Parse(reIS.BodyStr).GetValue("id").ToString());
                attachment.docType = JObject.Parse(reIS.BodyStr).GetValue("ty").ToString();
                attachment.contentType = JObject.Parse(reIS.BodyStr).GetValue("ct").ToString();
                attachment.docName = JObject.Parse(reIS.BodyStr).GetValue("nm").ToString();
                attachment.docSize = Convert.ToInt32(JObject.Parse(reIS.BodyStr).GetValue("size").ToString());
                attachment.docHash = JObject.Parse(reIS.BodyStr).GetValue("hash").ToString();

                SetStatus("Fetching return data...");
                if (refYear == 0)
                    refYear = DateTime.Now.Year;
                // This "get" call asks whether a return record already exists for the TAN. Its
                // answer decides whether the record is built from the user profile or taken from
                // this response.
                string bodyDATA = "{\"metadata\":{\"entityType\":\"P\",\"filingType\":\"O\",\"refYearType\":\"NA\",\"financialQtr\":\"0\",\"refYear\":" + refYear + ",\"operation\":\"get\",\"formName\":\"FTDS\",\"sn\":\"manageForm\"},\"data\":{\"entityNumber\":\"" + tan + "\"}}";
                HttpResponse hrt;
                ReturnTdsRequest rtr;
                _tryCount = 0;
                // A null or non-200 response increments _tryCount and retries until the count
                // reaches _tryLimit, after which the last response is kept. With a limit of 3, the
                // third failure leaves _tryCount at 3 and the loop goes on with that response. The
                // profile request in the first branch shares this counter, and its continue
                // restarts from the fetch, not from the profile call.
                while (true)
                {
                    hrt = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", bodyDATA);
                    if ((hrt == null) || (hrt.StatusCode != 200))
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                        {
                            continue;
                        }
                    }
                    if (hrt == null)
                    {
                        System.Windows.Forms.MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                        Environment.Exit(0);
                    }

                    // rtr is created anew on every pass, so a pass that restarts through continue
                    // discards anything already placed in it.
                    rtr = new ReturnTdsRequest();
                    // allOk is read as text and compared without case, so a JSON boolean true,
                    // which Json.NET prints as "True", counts as success. The body is still routed
                    // to the build branch when it contains the no-return message, even if allOk is
                    // true.
                    string allStr = JObject.Parse(hrt.BodyStr).GetValue("allOk").ToString();
                    if (!allStr.Equals("true", StringComparison.CurrentCultureIgnoreCase) || hrt.BodyStr.Contains("No return found for this combination"))
                    {
                        ReturnTdsRequestData rtReq = new ReturnTdsRequestData();

                        // With no existing record, the return data is assembled from the user
                        // profile service. Fields the profile does not supply are sent as empty
                        // strings or zero.
                        bodyDATA = "{\"serviceName\":\"userProfileService\"}";
                        hrt = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", bodyDATA);
                        if ((hrt == null) || (hrt.StatusCode != 200))
                        {
                            _tryCount++;
                            if (_tryCount < _tryLimit)
                            {
                                continue;
                            }
                        }
                        if (hrt == null)
                        {
                            System.Windows.Forms.MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                            Environment.Exit(0);
                        }
                        UserProfile thisUserProfile = JsonConvert.DeserializeObject<UserProfile>(hrt.BodyStr);

                        rtReq.arn = "";
                        rtReq.citId = 1;
                        rtReq.docId = attachment.docId;
                        // Each pair of spaces is removed outright rather than collapsed, and
                        // ampersands are dropped, so "12  Main & Co" becomes "12Main  Co".
                        rtReq.entityAddrLine1Txt = thisUserProfile.addrLine1Txt.Replace("  ", "").Replace("&", "");
                        rtReq.entityAddrLine2Txt = "";
                        rtReq.entityCountryCd = "";
                        rtReq.entityCountryName = "";
                        rtReq.entityDesig = "";
                        rtReq.entityDistrictCd = 0;
                        rtReq.entityDistrictDesc = "";
                        rtReq.entityFirstName = thisUserProfile.orgName;
                        rtReq.entityJursdAoNbr = "";
                        rtReq.entityJursdAoTypeCode = "";
                        rtReq.entityJursdAreaCode = "";
                        rtReq.entityJursdRangeCode = "";
                        rtReq.entityLastName = "";
                        rtReq.entityLocalityCd = 0;
                        rtReq.entityLocalityDesc = thisUserProfile.addrLine4Txt;
                        rtReq.entityMidName = "";
                        rtReq.entityNumber = thisUserProfile.tan;
                        rtReq.entityPinCd = thisUserProfile.pinCd;
                        rtReq.entityPostOfficeCd = 0;
                        rtReq.entityPostofficeDesc = thisUserProfile.addrLine3Txt;
                        rtReq.entityPrimaryEmail = thisUserProfile.priEmailId;
                        rtReq.entityPrimaryMobile = thisUserProfile.priMobileNum;
                        rtReq.entitySecondaryEmail = "";
                        rtReq.entitySecondaryMobile = "";
                        // Both the numeric state code and its description come from the same
                        // profile stateCd, the description through GetStateName.
                        rtReq.entityStateCd = Convert.ToInt32(thisUserProfile.stateCd);
                        rtReq.entityStateDesc = GetStateName(thisUserProfile.stateCd);
                        rtReq.entityTaxPayerCatgCd = "TDS";
                        rtReq.entityTaxPayerCatgDesc = "TDS";
                        rtReq.filingTypeCode = "G";
                        rtReq.financialQrtr = qtr;
                        rtReq.financialYear = Convert.ToInt32(fYear);
                        rtReq.foreignEmail = "";
                        rtReq.formTypeCode = returnFormName;
                        rtReq.formVersion = 1;
                        rtReq.formtdsDetPK = "";
                        rtReq.fvuVersion = "7.1";
                        rtReq.origRrrNo = "";
                        rtReq.payeePan = "";
                        rtReq.pcDesig = "";
                        rtReq.pcFirstName = thisUserProfile.contactFirstName;
                        rtReq.pcLastName = thisUserProfile.contactLastName;
                        rtReq.pcMidName = "";
                        rtReq.pcPan = thisUserProfile.contanctPanNo;
                        rtReq.prevRrrNo = "";
                        rtReq.repEmail = "";
                        rtReq.repMobile = "";
                        rtReq.repName = "";
                        rtReq.repPan = "";
                        rtReq.repRole = "";
                        rtReq.schemaVersion = 1;
                        rtReq.tan = thisUserProfile.tan;
                        rtReq.userEmail = thisUserProfile.priEmailId;
                        rtReq.userFirstName = thisUserProfile.orgName;
                        rtReq.userId = thisUserProfile.userId;
                        rtReq.userLastName = "";
                        rtReq.userMidName = "";
                        rtReq.userMobile = thisUserProfile.priMobileNum;
                        rtReq.userPan = thisUserProfile.contanctPanNo;
                        rtReq.userRoleCd = "TDS";
                        rtReq.attachmentDocument = new List<Attachmentdocument>() { attachment };
                        rtr.data = rtReq;
                    }

                    else
                    {
                        // With an existing record, the response's data object is deserialized as
                        // it stands. Only the attachment, form type, quarter, year, FVU version
                        // and docId are overwritten, so every other stored field goes back to the
                        // portal unchanged.
                        string dataFetch = JObject.Parse(hrt.BodyStr).GetValue("data").ToString();

                        ReturnTdsRequestData rtReq = JsonConvert.DeserializeObject<ReturnTdsRequestData>(dataFetch);

                        rtReq.attachmentDocument = new List<Attachmentdocument>() { attachment };
                        rtReq.formTypeCode = returnFormName;
                        rtReq.financialQrtr = qtr;
                        rtReq.financialYear = Convert.ToInt32(fYear);
                        rtReq.fvuVersion = "7.1";
                        rtReq.docId = attachment.docId;

                        rtr.data = rtReq;
                    }
                    break;
                }

                if (refYear == 0)
                    refYear = DateTime.Now.Year;
                // Metadata for the save call, sent with preview "Y". The same object is later
                // switched to "submit", and because rtr.metadata refers to it, those changes reach
                // the next serialization.
                ReturnTdsRequestMetadata metaData = new ReturnTdsRequestMetadata();
                metaData.ackId = "";
                metaData.filingType = "O";
                metaData.financialQtr = "0";
                metaData.formName = "FTDS";
                metaData.hash = "";
                metaData.operation = "save";
                metaData.preview = "Y";
                metaData.refYear = refYear.ToString();
                metaData.refYearType = "NA";
                metaData.returnUrl = "dashboard/fileIncomeTaxForm/FTDS";
                metaData.sn = "manageForm";
                metaData.subMode = "";
                metaData.workList = "N";
                rtr.metadata = metaData;
                // NullValueHandling.Include writes null properties as JSON null instead of
                // omitting them, so every field of the request classes appears in the body.
                string data1 = JsonConvert.SerializeObject(rtr, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include });

                // Every ampersand in the serialized text is dropped, including those in fields
                // copied unchanged from the fetched record.
                data1 = data1.Replace("&", "");

                // Same retry pattern as the fetch: after _tryLimit failed attempts the last
                // response is kept, and only a null one stops the process.
                _tryCount = 0;
                while (true)
                {
                    hrt = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", data1);
                    if ((hrt == null) || (hrt.StatusCode != 200))
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                        {
                            continue;
                        }
                    }
                    break;
                }
                if (hrt == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                // The save response's data.ackId identifies the saved return and is passed to
                // signing as dscId.
                ReturnTdsResponse rp = JsonConvert.DeserializeObject<ReturnTdsResponse>(hrt.BodyStr);

                //Verify PAN
                string formNameVerify = "FO-052-RDSCT";
                // GetTokenHash receives the verify form name and the PAN, and its result becomes
                // responseData in the signing request.
                string panHash = GetTokenHash(formNameVerify, pan);

                SetStatus("Signing with DSC...");

                // The signing request combines the PAN with the certificate, token name, contact
                // details and IP address held in fields of this class.
                VerifyTdsReturnRequest vt = new VerifyTdsReturnRequest();
                vt.header = new Header { formName = formNameVerify };
                vt.responseData = panHash;
                vt.tokenName = _tokenName;
                vt.certificateId = _cert.certificateId;
                vt.userInfo = pan;
                vt.loggedInPan = pan;
                vt.loggedInUserInfo = "";
                vt.commonName = _cert.commonName;
                vt.certClass = _cert.certClass;
                vt.mobNo = _mobNo;
                vt.emailId = _emailId;
                vt.requestType = "verify";
                vt.IpAddress = _ipAddress;
                vt.rolecode = _rolecode;
                vt.userName = _cert.commonName;
                vt.serviceName = "pkcsSignService";
                vt.foreignEmailId = "";
                vt.dscId = rp.data.ackId;
                bodyDATA = JsonConvert.SerializeObject(vt, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include });
                HttpResponse rvt = http.PostJson("https://eportal.incometax.gov.in/iec/dscservices/auth/saveEntity", bodyDATA);
                if (rvt == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in Signing Return...try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                VerifyTdsReturnResponse rvtp = JsonConvert.DeserializeObject<VerifyTdsReturnResponse>(rvt.BodyStr);
                string verifyTdsMsgs;
                // Any message in the signing response counts as a failure. The descriptions are
                // joined with a newline after each, so two messages "A" and "B" become "A",
                // newline, "B", newline. The session is then logged out and the process ends.
                if (rvtp != null)
                    if (rvtp.messages != null)
                        if (rvtp.messages.Count > 0)
                        {
                            verifyTdsMsgs = "";
                            for (int i = 0; i < rvtp.messages.Count; i++)
                            {
                                verifyTdsMsgs += rvtp.messages[i].desc + Environment.NewLine;
                            }
                            System.Windows.Forms.MessageBox.Show("Error in Signing Return:" + Environment.NewLine + verifyTdsMsgs);
                            LogOutHttp();
                            Environment.Exit(0);
                        }

                //Verify Dsc

                if (rvtp == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in Signing Return...try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                bodyDATA = "{\"serviceName\":\"verifyDsc\",\"dscId\":\"" + rvtp.ackNum + "\",\"selectionFlag\":\"N\",\"moduleCode\":\"NON-ITR\",\"header\":{\"formName\":\"FO-091-EVERI\"}}";
                // The signing response's ackNum is sent as dscId here, and the ackNum in this
                // verify response becomes the ackId for submission.
                HttpResponse rverD = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/saveEntity", bodyDATA);
                if (rverD == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in verifying DSC...try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                VerifyDscResponse rverDp = JsonConvert.DeserializeObject<VerifyDscResponse>(rverD.BodyStr);

                rtr.data.docId = rtr.data.docId;
                rtr.metadata.ackId = rverDp.ackNum;
                // metaData is the same object as rtr.metadata, so setting the operation and hash
                // here changes the submit body. The hash is whatever GenerateTdsHash returns for
                // two empty strings.
                metaData.operation = "submit";
                metaData.hash = GenerateTdsHash("", "");
                // This second serialization keeps ampersands, because the removal step is not
                // repeated.
                data1 = JsonConvert.SerializeObject(rtr, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include });
                _tryCount = 0;
                // Submission uses the same bounded retry as the save call.
                while (true)
                {
                    hrt = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", data1);
                    if ((hrt == null) || (hrt.StatusCode != 200))
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                        {
                            continue;
                        }
                    }
                    break;
                }

                if ((hrt == null) || (hrt.StatusCode != 200))
                {
                    System.Windows.Forms.MessageBox.Show("Error in submitting Return...try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                //write ack number
                string ackFile = Path.ChangeExtension(zipFilePath, ".txt");
                // The file path is the zip path with a .txt extension, so C:\Returns\Q1.zip gives
                // C:\Returns\Q1.txt. It holds vt.dscId, which is the save response's ackId, not
                // the verification ackNum.
                File.WriteAllText(ackFile, vt.dscId);

                LogOutHttp();
                TimerStop();
                System.Windows.Forms.MessageBox.Show("TDS Return Uploaded Successfully..." + Environment.NewLine + _timeTakenMsg);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Logs in, sets the JSON headers on http, logs out and shows a completion message. Any
        /// file already at pdfFilePath is deleted first, before the login.
        /// </summary>
        public void DownloadTdsReturnOiginal(string userName, string password, string ackNo, string pdfFilePath)
        {
            TimerStart();
            if (File.Exists(pdfFilePath))
            {
                File.Delete(pdfFilePath);
            }

            try
            {
                InitStatusWindow();
                SetStatus("Authenticating...");

                //Login
                Auth(userName, password);

                SetStatus("Checking Existing Return Status...");

                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.AutoAddHostHeader = true;
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");



                LogOutHttp();
                TimerStop();

                System.Windows.Forms.MessageBox.Show("TDS Return Uploaded Successfully..." + Environment.NewLine + _timeTakenMsg);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Checks PAN–Aadhaar link status for each line of a comma-separated file without logging
        /// in, then overwrites the same file with the results and ends the process. Each input line
        /// is a PAN, a comma and an Aadhaar number, and fields after the second are ignored.
        /// </summary>
        public void GetAadhaarStatus(string filePath)
        {
            try
            {
                InitStatusWindow();
                string[] panPairs = File.ReadAllLines(filePath);
                StringBuilder sbResult = new StringBuilder();


                SetStatus("Starting Process...");

                SetChilkatStatic();

                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                for (int j = 0; j < panPairs.Length; j++)
                {
                    SetStatus("Processing PAN (" + (j + 1) + "/" + panPairs.Length + ")");
                    string[] kpan = panPairs[j].Split(',');
                    // Lines with fewer than two fields, or with an empty first or second field,
                    // are skipped and so are absent from the rewritten file.
                    if (kpan.Length < 2) continue;
                    if (kpan[0] == "" || kpan[1] == "") continue;

                    int erCount = 0;
                    HttpResponse hrtVK2;
                    // A null response waits five seconds and retries. erCount reaches 1, 2 and 3
                    // on the first three failures and the loop continues; on the fourth it reaches
                    // 4, the error is shown and the process ends. Each PAN therefore gets at most
                    // four attempts.
                    while (true)
                    {
                        string bodyDATA;

                        // In the format string {0} is the PAN and {1} the Aadhaar number, so the
                        // JSON field order differs from the order in the file line.
                        bodyDATA = "{" + string.Format("\"aadhaarNumber\":\"{1}\",\"pan\":\"{0}\",\"preLoginFlag\":\"Y\",\"serviceName\":\"linkAadhaarPreLoginService\"", kpan[0], kpan[1]) + "}";
                        hrtVK2 = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/getEntity", bodyDATA);


                        if (hrtVK2 == null)
                        {
                            erCount++;
                            System.Threading.Thread.Sleep(5 * 1000);
                            if (erCount < 4)
                            {
                                continue;
                            }
                            System.Windows.Forms.MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                            Environment.Exit(0);
                        }
                        break;
                    }

                    string message = "";


                    // The status is the description of the first message in the response. With no
                    // messages it stays empty, and the line is written with an empty third field.
                    LoginStep1Class loginStep1Class = JsonConvert.DeserializeObject<LoginStep1Class>(hrtVK2.BodyStr);
                    if (loginStep1Class != null && loginStep1Class.messages != null && loginStep1Class.messages.Count > 0)
                    {
                        message = loginStep1Class.messages[0].desc.NullSafe();
                    }

                    // This continue belongs to the for loop, so a pair whose message mentions a
                    // technical error is not retried; its line is kept as it was, without a status.
                    if (message.Contains("technical error"))
                    {
                        sbResult.AppendLine(panPairs[j]);
                        continue;
                    }
                    string tempDescription = message;

                    string aadhaarStatus = tempDescription;

                    // Each result line is the PAN, the Aadhaar number and the status,
                    // comma-separated and in input order.
                    sbResult.AppendLine(kpan[0] + "," + kpan[1] + "," + aadhaarStatus);
                }
                SetStatus("Writing Result...");
                // File.CreateText truncates the input file, so the original list is replaced by
                // the results. sbResult already ends in a newline, so WriteLine leaves a trailing
                // empty line.
                StreamWriter sw = File.CreateText(filePath);
                sw.WriteLine(sbResult.ToString());
                sw.Close();

                SetStatus("Exiting...");
                // The process also exits on success, so this method never returns to its caller.
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Downloads the pre-filled return data for a PAN and assessment year and writes it as
        /// JSON. On success it shows the time taken and then ends the process at the bottom of the
        /// method.
        /// </summary>
        public void GetPreFillCurrentYr(string userName, string password, string pan, string assttYr, string jsonFilePath)
        {
            TimerStart();

            try
            {
                // The old file is deleted before login, so a failed run never leaves data from an
                // earlier run at jsonFilePath.
                if (File.Exists(jsonFilePath))
                    File.Delete(jsonFilePath);
                InitStatusWindow();
                SetStatus("Authenticating...");
                Auth(userName, password);


                SetStatus("Fetching PreFill Data...");

                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.8,en;q=0.6";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                string bodyDATA;
                // assttYr is passed through unchanged as the assessmentYear text.
                bodyDATA = "{" + string.Format("\"pan\":\"{0}\",\"assessmentYear\":\"{1}\"", pan, assttYr) + "}";
                HttpResponse hrtVK2 = http.PostJson("https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/getPrefillCurrentYr", bodyDATA);
                if (hrtVK2 == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }


                SetStatus("Analysing PreFill Data...");

                string responseDesc = JObject.Parse(hrtVK2.BodyStr).GetValue("responseDesc").ToString();
                // Only a responseDesc of "Success", in any letter case, counts. Any other value
                // ends the process without writing a file.
                if (responseDesc.Equals("Success", StringComparison.CurrentCultureIgnoreCase))
                {
                    SetStatus("Fetched PreFill Data...");
                    // content comes from Json.NET's ToString, so an object or array is written as
                    // indented JSON, while a string token is written as its raw text without
                    // quotes.
                    string content = JObject.Parse(hrtVK2.BodyStr).GetValue("content").ToString();

                    SetStatus("Writing PreFill Data...");
                    File.WriteAllText(jsonFilePath, content);

                    TimerStop();
                    System.Windows.Forms.MessageBox.Show("Downloaded PreFilledData..." + _timeTakenMsg);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Error in getting PreFilledData... Try again later");
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Reached after a successful download. The process ends here, so control never returns
            // to the caller.
            Environment.Exit(0);
        }
        /// <summary>
        /// Collects the account profile, jurisdiction and active bank accounts into one
        /// caret-separated text file. Unlike the other methods, it returns to its caller after
        /// logout instead of ending the process, and it shows no completion message.
        /// </summary>
        public void GetMasterData(string userName, string password, string filePathTxt)
        {
            TimerStart();

            try
            {
                InitStatusWindow();
                SetStatus("Authenticating...");
                Auth(userName, password);
                SetStatus("Checking Existing Return Status...");

                //Get Profile
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.AutoAddHostHeader = true;
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                        string bodyDATA = "{\"serviceName\":\"userProfileService\"}";
                HttpResponse hrt;
                // Retries the profile request with the shared _tryCount and _tryLimit. After the
                // limit the last response is used, and only a null one stops the process.
                while (true)
                {
                    hrt = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", bodyDATA);
                    if ((hrt == null) || (hrt.StatusCode != 200))
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                        {
                            continue;
                        }
                    }
                    break;
                }
                if (hrt == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                UserProfile thisUserProfile = JsonConvert.DeserializeObject<UserProfile>(hrt.BodyStr);

                /////////////AppendLine to Text File
                StringBuilder sb = new StringBuilder();

                // Each line is the field name, a caret and the value, and a null value prints as
                // nothing after the caret.
                sb.AppendLine("userId^" + thisUserProfile.userId);
                sb.AppendLine("orgName^" + thisUserProfile.orgName);
                sb.AppendLine("priMobileNum^" + thisUserProfile.priMobileNum);
                sb.AppendLine("priEmailId^" + thisUserProfile.priEmailId);
                sb.AppendLine("addrLine1Txt^" + thisUserProfile.addrLine1Txt);
                sb.AppendLine("addrLine3Txt^" + thisUserProfile.addrLine3Txt);
                sb.AppendLine("addrLine4Txt^" + thisUserProfile.addrLine4Txt);
                sb.AppendLine("pinCd^" + thisUserProfile.pinCd);
                sb.AppendLine("stateCd^" + thisUserProfile.stateCd);
                // Timestamp fields pass through Extensions1.TimeStampToDateTime before writing.
                // The rest, including tanAllotDt and lastLogoutTmstmp, are written as they came
                // from the profile.
                sb.AppendLine("createdTmstmp^" + Extensions1.TimeStampToDateTime(thisUserProfile.createdTmstmp));
                sb.AppendLine("lastUpdatedTmstmp^" + Extensions1.TimeStampToDateTime(thisUserProfile.lastUpdatedTmstmp));
                sb.AppendLine("createdBy^" + thisUserProfile.createdBy);
                sb.AppendLine("lastUpdatedBy^" + thisUserProfile.lastUpdatedBy);
                sb.AppendLine("incorpDt^" + Extensions1.TimeStampToDateTime(thisUserProfile.incorpDt));
                sb.AppendLine("pan^" + thisUserProfile.pan);
                sb.AppendLine("panStatus^" + thisUserProfile.panStatus);
                sb.AppendLine("tan^" + thisUserProfile.tan);
                sb.AppendLine("roleCd^" + thisUserProfile.roleCd);
                sb.AppendLine("status^" + thisUserProfile.status);
                sb.AppendLine("lastLoginTmstmp^" + Extensions1.TimeStampToDateTime(thisUserProfile.lastLoginTmstmp));
                sb.AppendLine("dscFlag^" + thisUserProfile.dscFlag);
                sb.AppendLine("faxNo^" + thisUserProfile.faxNo);
                sb.AppendLine("faxStdCd^" + thisUserProfile.faxStdCd);
                sb.AppendLine("stdCd^" + thisUserProfile.stdCd);
                sb.AppendLine("landlineNo^" + thisUserProfile.landlineNo);
                sb.AppendLine("isMigrated^" + thisUserProfile.isMigrated);
                sb.AppendLine("oldTranId^" + thisUserProfile.oldTranId);
                sb.AppendLine("transactionNo^" + thisUserProfile.transactionNo);
                sb.AppendLine("createdByUser^" + thisUserProfile.createdByUser);
                sb.AppendLine("updatedByUser^" + thisUserProfile.updatedByUser);
                sb.AppendLine("userType^" + thisUserProfile.userType);
                sb.AppendLine("contactFirstName^" + thisUserProfile.contactFirstName);
                sb.AppendLine("contactLastName^" + thisUserProfile.contactLastName);
                sb.AppendLine("contanctPanNo^" + thisUserProfile.contanctPanNo);
                sb.AppendLine("tanAllotDt^" + thisUserProfile.tanAllotDt);
                sb.AppendLine("roleDesc^" + thisUserProfile.roleDesc);
                sb.AppendLine("lastLogoutTmstmp^" + thisUserProfile.lastLogoutTmstmp);
                sb.AppendLine("panOrdName^" + thisUserProfile.panOrdName);
                sb.AppendLine("panAvailabityFlag^" + thisUserProfile.panAvailabityFlag);
                sb.AppendLine("logoutCapturedFlg^" + thisUserProfile.logoutCapturedFlg);
                sb.AppendLine("aadhaarLinkFlag^" + thisUserProfile.aadhaarLinkFlag);

                // aadhaarNum arrives as Base64 text and is decoded and read as UTF-8 before
                // writing. Convert.FromBase64String throws on a null or malformed value, which
                // sends the export into the catch before any file is written.
                sb.AppendLine("aadhaarNum^" + Encoding.UTF8.GetString(Convert.FromBase64String(thisUserProfile.aadhaarNum)));

                ////Get Jursd Details
                bodyDATA = "{\"serviceName\":\"jurisdictionDetailsService\"}";
                hrt = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", bodyDATA);
                if (hrt == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in fetching Jurisdiction Details...Try again...");
                    Environment.Exit(0);
                }

                JurisdictionDetails jd = JsonConvert.DeserializeObject<JurisdictionDetails>(hrt.BodyStr);
                // When the jurisdiction body deserializes to null, the jurisdiction lines are left
                // out and the export continues with the bank accounts.
                if (jd != null)
                {
                    sb.AppendLine("areaCd^" + jd.areaCd);
                    sb.AppendLine("areaDesc^" + jd.areaDesc);
                    sb.AppendLine("aoType^" + jd.aoType);
                    sb.AppendLine("rangeCd^" + jd.rangeCd);
                    sb.AppendLine("aoNo^" + jd.aoNo);
                    sb.AppendLine("aoPplrName^" + jd.aoPplrName);
                    sb.AppendLine("aoEmailId^" + jd.aoEmailId);
                    sb.AppendLine("aoBldgId^" + jd.aoBldgId);
                    sb.AppendLine("aoBldgDesc^" + jd.aoBldgDesc);
                }

                //Bank Accounts


                bodyDATA = "{\"entityNum\":\"" + userName + "\",\"serviceName\":\"myBankAccountService\",\"header\":{\"formName\":\"FO-054-PBACC\"}}";
                // The bank service is queried with the login user name as entityNum.
                hrt = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/getEntity", bodyDATA);
                if (hrt == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in fetching Bank Details...Try again...");
                    Environment.Exit(0);
                }

                BankMasterDetails bmd = JsonConvert.DeserializeObject<BankMasterDetails>(hrt.BodyStr);
                if (bmd != null)
                    if (bmd.activeBank != null)
                    {
                        for (int i = 0; i < bmd.activeBank.Count; i++)
                        {
                            Activebank ab = bmd.activeBank[i];
                            // Each account number is Base64-decoded the same way as aadhaarNum.
                            // Every active account gives one line starting with "BankAccount",
                            // followed by the number, account type, IFSC, bank name, branch, name
                            // as per bank, status, refund flag and active flag, all separated by
                            // carets.
                            string bankAcNo = Encoding.UTF8.GetString(Convert.FromBase64String(ab.bankAcctNum));
                            sb.AppendLine("BankAccount^" + bankAcNo + "^" + ab.accountType + "^" + ab.ifscCd + "^" + ab.bankName + "^" + ab.bankBrnchTxt +
                                "^" + ab.nameAsPerBank + "^" + ab.status + "^" + ab.refundFlag + "^" + ab.activeFlag);
                        }
                    }
                // The target file is replaced only after all three requests have returned, so a
                // run that stops earlier leaves any earlier export in place.
                if (File.Exists(filePathTxt))
                    File.Delete(filePathTxt);
                File.WriteAllText(filePathTxt, sb.ToString());
                LogOutHttp();
                TimerStop();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fetches only the jurisdiction details and writes them in the same name-caret-value
        /// format as GetMasterData, then logs out and ends the process.
        /// </summary>
        public void GetJurisdictionDetails(string userName, string password, string filePathTxt)
        {
            try
            {
                InitStatusWindow();
                SetStatus("Authenticating...");

                //Login
                Auth(userName, password);

                SetStatus("Redirecting to Regsiter DSC...");

                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.8,en;q=0.6";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                SetStatus("Fetching Data...");
                //Get Jursd Details
                string bodyDATA = "{\"serviceName\":\"jurisdictionDetailsService\"}";
                HttpResponse hrt = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", bodyDATA);
                if (hrt == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in fetching Jurisdiction Details...Try again...");
                    Environment.Exit(0);
                }

                JurisdictionDetails jd = JsonConvert.DeserializeObject<JurisdictionDetails>(hrt.BodyStr);
                if (jd == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in fetching Jurisdiction Details...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // The existing file is removed only after the response has arrived, so a null
                // response leaves the earlier file untouched.
                if (File.Exists(filePathTxt))
                    File.Delete(filePathTxt);
                StringBuilder sb = new StringBuilder();

                sb.AppendLine("areaCd^" + jd.areaCd);
                sb.AppendLine("areaDesc^" + jd.areaDesc);
                sb.AppendLine("aoType^" + jd.aoType);
                sb.AppendLine("rangeCd^" + jd.rangeCd);
                sb.AppendLine("aoNo^" + jd.aoNo);
                sb.AppendLine("aoPplrName^" + jd.aoPplrName);
                sb.AppendLine("aoEmailId^" + jd.aoEmailId);
                sb.AppendLine("aoBldgId^" + jd.aoBldgId);
                sb.AppendLine("aoBldgDesc^" + jd.aoBldgDesc);
                File.WriteAllText(filePathTxt, sb.ToString());

                LogOutHttp();
                // The process ends after writing, so control never returns to the caller.
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
