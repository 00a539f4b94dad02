/*
 * Drives the e-verification of one filed return through a chain of JSON POSTs on a single Chilkat
 * session: login, lookup of the pending return, revised-return validation, an Aadhaar OTP request,
 * OTP validation, and final verification. Each step reads the previous response and stops the
 * whole process with Environment.Exit(0) as soon as something fails, so nothing after a failed
 * check ever runs. The pending entry's delay count and the Aadhaar transaction id are carried
 * forward into the OTP validation body. Results go to a per-PAN status file, and the user sees a
 * message box.
 */
using Chilkat;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        /// <summary>
        /// The outcome is written as the text "Success" or "Failure" in a file named after the PAN.
        /// The process exit code is 0 on success and on failure alike, so a caller has to read that
        /// file to learn the result.
        /// </summary>
        public void EverifyReturnPostLogin(string userName, string password,string pan, string assttYr, string ackNo)
        {
            // For example, a _folderLoc of C:\out and a PAN of ABCDE1234F give
            // C:\out\ABCDE1234F.txt. The file is deleted first so a result from an earlier run
            // cannot be mistaken for this one.
            string statusFile = _folderLoc + "\\" + pan + ".txt";
            if (File.Exists(statusFile)) File.Delete(statusFile);
            try
            {
                InitStatusWindow();
                SetStatus("Authenticating...");
                TimerStart();
                Auth(userName, password);

                SetStatus("Checking Info...");
                // The session object is used only after Auth has run. A null http at this point is
                // treated as a failed login, and the process stops before any request is made.
                if (http == null)
                {
                    File.WriteAllText(statusFile, "Failure");
                    MessageBox.Show("Automation tool error...");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // Cookies are kept in memory, and these headers stay on the object, so every later
                // PostJson in this method reuses the same session settings and JSON content type.
                http.CookieDir = "memory";
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.8,en;q=0.6";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                // This stays 0 unless a matching pending entry supplies noOfDelay. It is later
                // placed unquoted in the OTP body, so a value of 3 is sent as "noOfDelay":3.
                int delay = 0;

                // The entity number sent here is the login user name, not the pan argument.
                string gt17 = "{\"header\":{\"formName\":\"FO-016-EVRTN\"},\"entityNum\":\"" + userName + "\",\"serviceName\":\"eVerifyReturnPostLoginService\"}";

                Chilkat.HttpResponse resp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/getEntity", gt17);
                if (resp == null)
                { 
                    File.WriteAllText(statusFile, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                else
                {
                    // This text is checked on the raw body before any JSON parsing, so the "no
                    // record" reply fails with its own message.
                    if (resp.BodyStr.Contains("No record found for the entered PAN"))
                    {
                        File.WriteAllText(statusFile, "Failure");
                        MessageBox.Show("Return not found for verification...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    // If the body has no activeList key, ToString on the missing token throws. The
                    // catch below then records Failure.
                    string activeListJson = JObject.Parse(resp.BodyStr)["activeList"].ToString();
                    List<EvcPendingList> evcLst = JsonConvert.DeserializeObject<List<EvcPendingList>>(activeListJson);
                    // Only the entry whose ackNum equals ackNo exactly is used. A null result
                    // means no pending return matches this acknowledgement number.
                    var evcPendLst = evcLst.FirstOrDefault(o => o.ackNum == ackNo);
                    if (evcPendLst == null || evcPendLst.ackNum != ackNo)
                    {
                        File.WriteAllText(statusFile, "Failure");
                        MessageBox.Show("Return not found for verification...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    else
                    {
                        delay = evcPendLst.noOfDelay;
                    }
                }

                // This call checks the assessment year given by assttYr. Any entries in errors are
                // joined as one line each, so two errors show as "code1: desc1" and "code2: desc2"
                // on separate lines.
                var strReq = "{\"serviceName\":\"everifyReturnPostLoginRevisedValidation\",\"assmentYear\":\"" + assttYr + "\",\"entityNum\":\"" + userName + "\"}";

                resp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/getEntity", strReq);
                if (resp == null)
                {
                    File.WriteAllText(statusFile, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                
                var evcReply = JsonConvert.DeserializeObject<EvcReturn>(resp.BodyStr);
                if (evcReply != null && evcReply.errors != null && evcReply.errors.Count > 0)
                {
                    string errorText = "";
                    for (int i3 = 0; i3 < evcReply.errors.Count; i3++)
                    {
                        errorText = errorText + evcReply.errors[i3].errCd + ": " + evcReply.errors[i3].errDesc + Environment.NewLine;
                    }
                    File.WriteAllText(statusFile, "Failure");
                    MessageBox.Show("Error: " + Environment.NewLine + errorText);
                    LogOutHttp();
                    Environment.Exit(0);
                }
                else if (evcReply == null)
                {
                    File.WriteAllText(statusFile, "Failure");
                    MessageBox.Show("Error occured...");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // The same body is sent first to getEntity and then, below, to saveEntity. Only
                // the saveEntity reply is read for the Aadhaar transaction id.
                strReq = "{\"serviceName\":\"verifyOtpUsingAadhar\",\"header\":{\"formName\":\"FO-091-EVERI\"}}";

                resp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/getEntity", strReq);

                if (resp == null)
                {
                    File.WriteAllText(statusFile, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                evcReply = JsonConvert.DeserializeObject<EvcReturn>(resp.BodyStr);
                if (evcReply != null && evcReply.errors != null && evcReply.errors.Count > 0)
                {
                    string errorText = "";
                    for (int i3 = 0; i3 < evcReply.errors.Count; i3++)
                    {
                        errorText = errorText + evcReply.errors[i3].errCd + ": " + evcReply.errors[i3].errDesc + Environment.NewLine;
                    }
                    File.WriteAllText(statusFile, "Failure");
                    MessageBox.Show("Error: " + Environment.NewLine + errorText);
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // The reply passes when any message has type INFO. If it has none, but does have
                // other messages, their descriptions are shown and the run fails. With no messages
                // at all, execution carries on.
                var hasInfo = evcReply.messages.Exists(c => c.type == "INFO");
                if (!hasInfo){
                    if (evcReply.messages != null && evcReply.messages.Count > 0)
                    {
                        var errorText = "";
                        for (int i3 = 0; i3 < evcReply.messages.Count; i3++)
                        {
                            errorText = errorText + evcReply.messages[i3].desc + Environment.NewLine;
                        }
                        File.WriteAllText(statusFile, "Failure");
                        MessageBox.Show("Error: " + Environment.NewLine + errorText);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }

                strReq = "{\"serviceName\":\"verifyOtpUsingAadhar\",\"header\":{\"formName\":\"FO-091-EVERI\"}}";

                resp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/saveEntity", strReq);

                if (resp == null)
                {
                    File.WriteAllText(statusFile, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                evcReply = JsonConvert.DeserializeObject<EvcReturn>(resp.BodyStr);
                // Any errorRemarks in the saveEntity reply ends the run before the transaction id
                // is read.
                if (evcReply.errorRemarks.IsNotNull())
                {
                    File.WriteAllText(statusFile, "Failure");
                    MessageBox.Show("Error: " + evcReply.errorRemarks);
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // This id links the OTP request made above to the validateOTP call below. Without
                // it, the OTP cannot be submitted, so a null value ends the run.
                var prop4 = evcReply.aadhaarTxnId;

                if (prop4.IsNull())
                {
                    File.WriteAllText(statusFile, "Failure");
                    MessageBox.Show("Transaction ID is NULL");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // The timer is paused while the input box waits for the user, and resumed once an
                // OTP has been given.
                TimerPause();

                string txtotpemail = "";
                // Interaction.InputBox returns an empty string when the user cancels, so
                // cancelling and submitting a blank value both end in Failure.
                txtotpemail = Interaction.InputBox("Pl provide the OTP received on phone???", "Enter OTP", "", -1, -1);
                if (string.IsNullOrEmpty(txtotpemail))
                {
                    File.WriteAllText(statusFile, "Failure");
                    MessageBox.Show("Error in getting OTP...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                
                TimerResume();

                // The body combines the typed OTP, the acknowledgement number, the Aadhaar
                // transaction id, the delay count from the pending entry and the PAN.
                strReq = "{\"otp\":\"" + txtotpemail + "\",\"serviceName\":\"verifyOtpUsingAadhar\",\"ackNum\":\"" + ackNo + "\",\"moduleCode\":\"ITR\",\"selectionFlag\":\"L\",\"aadhaarTxnId\":\"" + prop4 + "\",\"noOfDelay\":" + delay + ",\"delayCd\":null,\"delayOthTxt\":\"\",\"verifPan\":\"" + pan + "\"}";

                resp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/validateOTP", strReq);
                if (resp == null)
                {
                    File.WriteAllText(statusFile, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                evcReply = JsonConvert.DeserializeObject<EvcReturn>(resp.BodyStr);
                // Only a message whose type is INFO and whose desc is exactly "OTP VALIDATED"
                // counts as success. The comparison is case-sensitive.
                var otpValidated = evcReply.messages.Exists(c => c.type == "INFO" && c.desc == "OTP VALIDATED");
                if (!otpValidated){
                    if (evcReply.messages != null && evcReply.messages.Count > 0)
                    {
                        var errorText = "";
                        for (int i3 = 0; i3 < evcReply.messages.Count; i3++)
                        {
                            errorText = errorText + evcReply.messages[i3].desc + Environment.NewLine;
                        }
                        File.WriteAllText(statusFile, "Failure");
                        MessageBox.Show("Error: " + Environment.NewLine + errorText);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }

                // The final verification is requested with nothing but the acknowledgement number.
                // It relies on the OTP having just been validated in the same session.
                strReq = "{\"ackNum\":\"" + ackNo + "\"}";

                resp = http.PostJson("https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/verification", strReq);
                if (resp == null)
                {
                    File.WriteAllText(statusFile, "Failure");
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                evcReply = JsonConvert.DeserializeObject<EvcReturn>(resp.BodyStr);
                
                // The check is a case-sensitive search for "successfully" in any message
                // description.
                var isVerified = evcReply.messages.Exists(c => c.desc.Contains("successfully"));
                if (!isVerified){
                    if (evcReply.messages != null && evcReply.messages.Count > 0)
                    {
                        var errorText = "";
                        for (int i3 = 0; i3 < evcReply.messages.Count; i3++)
                        {
                            errorText = errorText + evcReply.messages[i3].desc + Environment.NewLine;
                        }
                        File.WriteAllText(statusFile, "Failure");
                        MessageBox.Show("Error: " + Environment.NewLine + errorText);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }

                var resp1 = "";
                // The written result follows the check above. For example, with the messages
                // ["Note", "Return verified successfully"], "Success" is written.
                if (isVerified)
                {
                    resp1 = "Return e-Verifed SuccessFully";
                    File.WriteAllText(statusFile, "Success");
                }
                else
                {
                    resp1 = evcReply.messages.First().desc;
                    File.WriteAllText(statusFile, "Failure");
                }
                // The timer is stopped before the message box so that _timeTakenMsg covers the
                // whole run, minus the pause for OTP entry.
                TimerStop();
                MessageBox.Show(resp1 + " " + _timeTakenMsg);
                Environment.Exit(0);
            }
            catch (Exception e)
            {
                // Unhandled errors, including a parse of a missing key or a null message list,
                // still leave "Failure" in the status file before the exception is passed on to
                // the caller.
                File.WriteAllText(statusFile, "Failure");
                ExitBrowser();
                throw e;
            }
        }
    }
}
