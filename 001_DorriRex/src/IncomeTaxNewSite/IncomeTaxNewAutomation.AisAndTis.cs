/*
 * Fetches a taxpayer's yearly AIS and TIS statements through the e-filing portal's AIS service.
 * Both methods log in with Auth and post to the e-filing saveEntity service to get three handoff
 * values, param1 to param3. They trade these for a bearer token, which every later AIS API call
 * sends in the Authorization header. DownloadAis stays on the shared Chilkat http object: it looks
 * in the activity history for a recently generated PDF, asks for one when none exists, downloads
 * it and can remove its password, and it falls back to DownloadAisOpenMode when no matching file
 * is found. DownloadTis hands the token and cookies to a Chrome session and clicks through the AIS
 * site to start the download, then waits for the file on disk. A successful run of either method
 * ends the whole process with Environment.Exit instead of returning.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Chilkat;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.Extensions;
using OpenQA.Selenium.Support.UI;


namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// Uses AutomationHelpers for the shared http object, _agent, _browser and the status, login,
    /// cookie, navigation and click helpers that both methods call.
    /// </summary>
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        /// <summary>
        /// Counts DownloadAis download replies that did not contain the text PDF; the download loop
        /// retries only while this stays below _tryLimit.
        /// </summary>
        private int _tryCount;
        /// <summary>
        /// Upper bound for _tryCount; once it is reached, the download loop stops without writing a
        /// file.
        /// </summary>
        private int _tryLimit;

        /// <summary>
        /// type is sent as downloadType in the generation request, and when it equals PDF an
        /// existing output .pdf is deleted first. With openMode set, the activity-history search is
        /// skipped and control goes straight to DownloadAisOpenMode.
        /// </summary>
        public void DownloadAis(string userName, string password, string pan, string assttYr, string type, string outputFileWithoutExt, string pdfPwd, bool openMode = false)
        {
            this.TimerStart();

            try
            {
                // Builds the name the portal gives the generated PDF: characters 3 to 8 of pan,
                // and the first four and the eighth and ninth characters of assttYr. For
                // example, pan PQRST6789U and assttYr ABCD-EFGH give XXXST6789X_ABCD-GH_AIS.pdf; a
                // pan shorter than 9 characters or an assttYr shorter than 9 throws
                // ArgumentOutOfRangeException.
                var fileName = "XXX" + pan.Substring(3, 6) + "X_" + assttYr.Substring(0, 4) + "-" + assttYr.Substring(7, 2) + "_AIS.pdf";

                // fileName has no folder, so this check uses the current working directory.
                if (File.Exists(fileName))
                    File.Delete(fileName);

                if (type == "PDF" && File.Exists(outputFileWithoutExt + ".pdf"))
                {
                    File.Delete(outputFileWithoutExt + ".pdf");
                }

                this.InitStatusWindow();

                this.SetStatus("Authenticating...");

                // Auth runs before any portal request; all the calls below go through the shared
                // http object.
                this.Auth(userName, password);

                // With Chilkat, a CookieDir of memory keeps the session cookies in memory and does
                // not write them to disk.
                http.CookieDir = "memory";
                http.AutoAddHostHeader = true;

                this.SetStatus("Redirecting to AIS Portal...");
                http.Referer = "https://eportal.incometax.gov.in/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-US,en;q=0.9";
                http.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,image/avif,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9";
                http.AddQuickHeader("Content-Type", "application/json");

                // Asks the e-filing portal for the handoff to the AIS service. The reply carries
                // param1, param2 and param3, which are sent back unchanged to the AIS auth API.
                var postDatax =
                    "{\"header\":{\"formName\":\"FO-042-CPRS\"},\"serviceName\":\"aisIntegrationService\"}";
                var respx = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity",
                    postDatax);

                // A null response means the request itself failed, so the user is told, the
                // session is logged out and the process ends.
                if (respx == null)
                {
                    MessageBox.Show("Error in fetching info...Try again...");
                    this.LogOutHttp();
                    Environment.Exit(0);
                }

                this.SetStatus("Redirecting to AIS Portal...Authenticating");

                var param1 = JObject.Parse(respx.BodyStr).GetValue("param1")?.ToString();
                var param2 = JObject.Parse(respx.BodyStr).GetValue("param2")?.ToString();
                var param3 = JObject.Parse(respx.BodyStr).GetValue("param3")?.ToString();

                if (param1.IsNull() || param2.IsNull() || param3.IsNull())
                {
                    MessageBox.Show("Error in authenticating to AIS Portal. Try again...");
                    Environment.Exit(0);
                }
                
                this.SetStatus("Redirected to AIS...");
                

                // The AIS API calls need these headers. The polling loop below sets the same set
                // again at the start of each pass, together with the token.
                http.AddQuickHeader("Referer", "https://ais.insight.gov.in/");
                http.AddQuickHeader("Origin", "https://ais.insight.gov.in");
                http.AddQuickHeader("Accept-Encoding", "gzip, deflate, br");
                http.AddQuickHeader("app_id", "YOUR_APP_ID");
                http.AddQuickHeader("app_key", "YOUR_APP_KEY");
                http.AcceptLanguage = "en-US,en;q=0.9";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                var postData =
                        "{\"param3\":\"" + param3 + "\",\"param2\":\"" + param2 + "\",\"param1\":\"" + param1 + "\"}";
                // The userDetails reply is never read. The call is made with the same body just
                // before the accessToken request.
                var resp = http.PostJson("https://portal-auth.insight.gov.in/auth/portal/eFiling/userDetails", postData);

                postData =
                        "{\"param3\":\"" + param3 + "\",\"param2\":\"" + param2 + "\",\"param1\":\"" + param1 + "\"}";
                resp = http.PostJson("https://portal-auth.insight.gov.in/auth/portal/eFiling/accessToken", postData);
                // The token is the accessToken field under data, with a Bearer prefix added; for
                // example, abc becomes Bearer abc.
                var token = "Bearer " + JObject.Parse(resp.BodyStr).GetValue("data")["accessToken"];

                // tryAgain limits how many times a new generation request is followed by another
                // poll. foundAis records that the exact fileName is in the history, and
                // foundWithinOneMonth records that some generated AIS PDF under a month old is
                // there.
                var tryAgain = 0;
                var foundAis = false;
                var foundWithinOneMonth = false;
                // Each pass reads the user info and the activity history again, so after a
                // generation request the loop can see whether the portal has since produced the
                // file.
                while (true)
                {
                    foundAis = false;
                    foundWithinOneMonth = false;
                    http.AddQuickHeader("Referer", "https://ais.insight.gov.in/");
                    http.AddQuickHeader("Origin", "https://ais.insight.gov.in");
                    http.AddQuickHeader("Accept-Encoding", "gzip, deflate, br");
                    http.AddQuickHeader("app_id", "YOUR_APP_ID");
                    http.AddQuickHeader("app_key", "YOUR_APP_KEY");
                    http.AcceptLanguage = "en-US,en;q=0.9";
                    http.Accept = "application/json, text/plain, */*";
                    http.AddQuickHeader("Content-Type", "application/json");
                    http.AddQuickHeader("Authorization", token);

                    postData =
                        "{\"pan\":\"" + pan +
                        "\",\"platform\":\"web\",\"financialYear\":\"\",\"deviceId\":\"\",\"loggedInPan\":\"" + pan + "\"}";
                    // The general-info call is made in both modes. With openMode it is the last
                    // AIS call before the fallback.
                    resp = http.PostJson("https://portal-api.insight.gov.in/ais/general/general-info/user", postData);

                    if (!openMode)
                    {
                        // Removing the brackets turns an empty elements array into an empty
                        // string, which is the case checked for missing data.
                        var elements =
                            JObject.Parse(resp.BodyStr).GetValue("data")["elements"].ToString().Replace("[", "")
                                .Replace("]", "");
                        if (elements.IsNull())
                        {
                            MessageBox.Show("Your data is not available !!!");
                            Environment.Exit(0);
                        }

                        foundWithinOneMonth = false;
                        foundAis = false;
                        
                        http.AddQuickHeader("Authorization", token);
                        postData = "{\"pan\":\"" + pan +
                                   "\",\"platform\":\"web\",\"filterOptions\":{\"activityFor\":\"All\",\"financialYear\":\"" +
                                   assttYr + "\"},\"loggedInPan\":\"" + pan + "\"}";
                        resp = http.PostJson("https://portal-api.insight.gov.in/ais/general/activity-history/activities",
                            postData);

                        // Code 500 ends polling with foundAis still false, which leads to the
                        // open-mode fallback. Any other code except 200 shows the portal's message
                        // and ends the process.
                        var code = JObject.Parse(resp.BodyStr).GetValue("code").ToString();

                        if (code == "500")
                        {
                            break;
                        }
                        else if(code!= "200")
                        {
                            var message = JObject.Parse(resp.BodyStr).GetValue("message").ToString();
                            MessageBox.Show(message);
                            Environment.Exit(0);
                        }

                        else
                        {
                            // activityHistory is a JSON object whose values are arrays of entries,
                            // so it is deserialized as a dictionary of arrays keyed by the
                            // property names.
                            var _data =
                                JObject.Parse(resp.BodyStr).GetValue("data")["activityHistory"].ToString();
                            var actHis =
                                JsonConvert.DeserializeObject<Dictionary<string, ActivityhistoryArr[]>>(
                                    _data);

                            if (actHis != null && actHis.Count > 0)
                            {
                                // An entry counts only if its form type is AIS_DETAILS, its status
                                // is PDF Generated, it was created in the last month, and its
                                // financialYear, read through ToDateObject, falls after one month
                                // ago. Among those entries, a match on the exact fileName sets
                                // foundAis and stops the scan.
                                for (var i = 0; i < actHis.Count; i++)
                                {
                                    var actHis1 = actHis.ElementAt(i).Value;
                                    var actHis2 = actHis1.Where(c =>c.formType == "AIS_DETAILS" && c!= null && c.statusInformation == "PDF Generated" && c.createDate.ToDateObject() >= DateTime.Now.AddMonths(-1) && c.financialYear.ToDateObject() > DateTime.Now.AddMonths(-1)).ToList();
                                    actHis2 = actHis2.Where(c => c.createDate.ToDateObject() >= DateTime.Now.AddMonths(-1)).ToList();
                                    if (actHis2.Count > 0)
                                    {
                                        foundWithinOneMonth = true;
                                        if (actHis2.Exists(c => c.fileName == fileName))
                                        {
                                            foundAis = true;
                                            // This break leaves only the for loop. The outer loop
                                            // then reaches the break after the generation check.
                                            break;
                                        }
                                    }
                                }
                            }

                            // A new PDF is requested only when the history is not empty, the raw
                            // response does not mention fileName, and no generated AIS PDF is
                            // under a month old. This way a recent request is not placed again.
                            if (actHis.Count > 0 && !resp.BodyStr.Contains(fileName) && !foundWithinOneMonth && tryAgain == 0)
                            {
                                http.AddQuickHeader("Authorization", token);
                                postData = "{\"financialYear\":\"" + assttYr + "\",\"pan\":\"" + pan +
                                           "\",\"downloadType\":\"" + type + "\",\"platform\":\"web\",\"loggedInPan\":\"" +
                                           pan + "\"}";
                                resp = http.PostJson("https://portal-api.insight.gov.in/ais/data/download/ais-details-pdf",
                                    postData);
                                // When the portal confirms that the PDF will be sent to the
                                // registered contact, the loop waits 3 seconds and polls again.
                                // tryAgain++ < 4 holds for the values 0 to 3, so at most four
                                // extra polls follow before the loop stops.
                                if (resp.BodyStr.Contains("PDF will be sent to you on your registered"))
                                {
                                    foundWithinOneMonth = true;
                                    MessageBox.Show("Request to download AIS has been placed.");
                                    Thread.Sleep(3000);
                                    if (tryAgain++ < 4)
                                        continue;
                                }
                            }
                            else if (!foundAis && tryAgain > 0 && tryAgain++ < 4)
                            {
                                Thread.Sleep(3000);
                                continue;
                            }

                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                
                // With no matching history entry, the HTTP session is logged out and set to null,
                // and DownloadAisOpenMode receives the same arguments. The process ends when it
                // returns.
                if (!foundAis)
                {
                    LogOutHttp();
                    http = null;
                    this.DownloadAisOpenMode(userName, password, pan, assttYr, type, outputFileWithoutExt, pdfPwd);
                    Environment.Exit(0);
                }

                // Requests the PDF by fileName. It retries while the reply is null, empty or does
                // not contain PDF, as long as _tryCount stays below _tryLimit; once the limit is
                // reached, it breaks without writing anything.
                while (true)
                {
                    http.AddQuickHeader("Authorization", token);
                    postData = "{\"pan\":\"" + pan +
                               "\",\"pdfType\":\"AIS_DETAILS\",\"fileName\":\"" + fileName +
                               "\",\"platform\":\"web\",\"loggedInPan\":\"" + pan + "\"}";
                    resp = http.PostJson("https://portal-api.insight.gov.in/ais/data/download/activityHistoryPDF",
                        postData);
                    // A PDF body starts with the %PDF header, so a reply without that text counts
                    // as a failed attempt.
                    if (resp == null || resp.BodyStr.IsNull() || !resp.BodyStr.Contains("PDF"))
                    {
                        this._tryCount++;
                        this.SetStatus("Downloading AIS Report...");
                        if (this._tryCount < this._tryLimit)
                            continue;
                    }
                    else
                    {
                        // The download is always written to outputFileWithoutExt_tmp.pdf. The .pdf
                        // is written by DecryptPdf, or, when the user declines or gives no
                        // password, copied from the _tmp file as it is.
                        File.WriteAllBytes(outputFileWithoutExt + "_tmp.pdf", resp.Body);
                        this.SetStatus("File Downloaded...");
                        var userPdfFile = outputFileWithoutExt + ".pdf";
                        var res = MessageBox.Show("Do you want to remove password from file ???", "Confirmation",
                            MessageBoxButtons.YesNo);
                        if (res == DialogResult.Yes)
                        {
                            // A password passed in is used as it is. Otherwise the user is asked
                            // for one, and when the answer fails IsNotNull, no decryption happens.
                            if(pdfPwd.IsNull())
                                pdfPwd = Interaction.InputBox("Pl provide password for PDF file???", "Enter PDF Password");
                            if (pdfPwd.IsNotNull())
                            {
                                new Automation().DecryptPdf(outputFileWithoutExt + "_tmp.pdf", pdfPwd, userPdfFile);
                            }
                        }
                        if (res != DialogResult.Yes || pdfPwd.IsNull())
                            File.Copy(outputFileWithoutExt + "_tmp.pdf", userPdfFile, true);
                        MessageBox.Show("AIS report downloaded...");
                    }

                    break;
                }

                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// The token alone only gives API access here. The TIS PDF is started by clicking through
        /// the AIS site in a browser, and the finished file is then picked up from disk. type only
        /// controls whether an old output .pdf is deleted, because downloadType is always sent as
        /// PDF.
        /// </summary>
        public void DownloadTis(string userName, string password, string pan, string assttYr, string type, string outputFileWithoutExt, string pdfPwd)
        {
            this.TimerStart();


            try
            {
                // Same naming rule as in DownloadAis, ending in _TIS.pdf; for example, pan
                // PQRST6789U and assttYr ABCD-EFGH give XXXST6789X_ABCD-GH_TIS.pdf.
                var fileName = "XXX" + pan.Substring(3, 6) + "X_" + assttYr.Substring(0, 4) + "-" + assttYr.Substring(7, 2) + "_TIS.pdf";

                if (File.Exists(fileName))
                    File.Delete(fileName);

                if (type == "PDF" && File.Exists(outputFileWithoutExt + ".pdf"))
                {
                    File.Delete(outputFileWithoutExt + ".pdf");
                }

                // Chrome is started with the output file's folder, which is also where the file is
                // looked for later. A page is loaded first so that navigator.userAgent can be
                // read, and the http requests then send the same user agent as the browser.
                this.Init(Browser.ChromeI, Directory.GetParent(outputFileWithoutExt + ".pdf").ToString(), false);
                this.Goto("https://www.google.com");
                _agent = (string)_browser.ExecuteScript("return navigator.userAgent;");


                this.InitStatusWindow();

                this.SetStatus("Authenticating...");

                this.Auth(userName, password);

                http.CookieDir = "memory";

                this.SetStatus("Redirecting to AIS Portal...");
                http.Referer = "https://eportal.incometax.gov.in/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-US,en;q=0.9";
                http.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,image/avif,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9";
                http.AddQuickHeader("Content-Type", "application/json");

                var postDatax =
                    "{\"header\":{\"formName\":\"FO-042-CPRS\"},\"serviceName\":\"aisIntegrationService\"}";
                var respx = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity",
                    postDatax);

                if (respx == null)
                {
                    MessageBox.Show("Error in fetching info...Try again...");
                    this.LogOutHttp();
                    Environment.Exit(0);
                }

                this.SetStatus("Redirecting to AIS Portal...Authenticating");

                var param1 = JObject.Parse(respx.BodyStr).GetValue("param1").ToString();
                var param2 = JObject.Parse(respx.BodyStr).GetValue("param2").ToString();
                var param3 = JObject.Parse(respx.BodyStr).GetValue("param3").ToString();

                if (param1.IsNull() || param2.IsNull() || param3.IsNull())
                {
                    MessageBox.Show("Error in authenticating to AIS Portal. Try again...");
                    Environment.Exit(0);
                }

                this.SetStatus("Redirected to AIS...");

                http.AddQuickHeader("Referer", "https://ais.insight.gov.in/");
                http.AddQuickHeader("app_id", "YOUR_APP_ID");
                http.AddQuickHeader("app_key", "YOUR_APP_KEY");

                var postData =
                    "{\"param3\":\"" + param3 + "\",\"param2\":\"" + param2 + "\",\"param1\":\"" + param1 + "\"}";
                // Unlike DownloadAis, no userDetails call is made here; the handoff values go
                // straight to accessToken.
                var resp = http.PostJson("https://portal-auth.insight.gov.in/auth/portal/eFiling/accessToken", postData);
                var token = "Bearer " + JObject.Parse(resp.BodyStr).GetValue("data")["accessToken"];


                http.AddQuickHeader("Authorization", token);
                postData =
                   "{\"pan\":\"" + pan +
                   "\",\"platform\":\"web\",\"financialYear\":\"\",\"deviceId\":\"\",\"loggedInPan\":\"" + pan + "\"}";
                resp = http.PostJson("https://portal-api.insight.gov.in/ais/general/general-info/user", postData);

                var elements = JObject.Parse(resp.BodyStr).GetValue("data")["elements"].ToString().Replace("[", "")
                        .Replace("]", "");
                if (elements.IsNull())
                {
                    MessageBox.Show("Your data is not available !!!");
                    Environment.Exit(0);
                }


                http.AddQuickHeader("Authorization", token);
                postData = "{\"financialYear\":\"" + assttYr + "\",\"pan\":\"" + pan +
                           "\",\"downloadType\":\"PDF\",\"platform\":\"web\",\"loggedInPan\":\"" +
                           pan + "\"}";
                // Asks the AIS API for the TIS. requestMessage holds the portal's answer, and the
                // only answer handled here is the one saying no TIS details exist, which ends the
                // process.
                resp = http.PostJson("https://portal-api.insight.gov.in/ais/data/download/tis",
                    postData);
                var messageToWait = JObject.Parse(resp.BodyStr).GetValue("data")["requestMessage"].ToString();
                if (messageToWait.IsNotNull() && messageToWait.Contains("You don't have any TIS details to download."))
                {
                    MessageBox.Show(messageToWait);
                    Environment.Exit(0);
                }

                this.SetStatus("Getting Auth Info...");
                // The cookies from the TIS response, plus the bearer token under the name
                // Authorization, are handed to SetCookies before the browser opens the AIS site.
                var cookies = this.GetCookies(resp);

                this.SetStatus("Opening Portal...");
                this.SetStatus("Loading portal...Step1");

                cookies.Add("Authorization", token);

                this.SetCookies(cookies, true);

                this.SetStatus("Loading portal...Step2");

                // The handoff values are escaped with EscapeDataString and sent as query parameters
                // to the access page, which is where the browser enters the AIS site.
                var url = string.Format("https://ais.insight.gov.in/portal/access?param1={0}&param2={1}&param3={2}",
                   Uri.EscapeDataString(param1),
                   Uri.EscapeDataString(param2),
                   Uri.EscapeDataString(param3));

                this.Goto(url);
                this.SetStatus("Waiting for portal to load...");

                // Both waits below share this 20-second limit. Each check catches lookup errors
                // and returns false, so WebDriverWait keeps polling until the page is ready or the
                // time runs out.
                var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(20));

                try
                {
                    wait.Until(d => {

                        try
                        {
                            var aa = _browser.FindElementsByTagName("span").Where(c => c.Text.Contains("Activity History")).ToList();
                            return aa.Count > 0;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    });
                }
                catch (Exception ee)
                {
                    throw new Exception("Error in loading login page..." + ee.Message);
                }

                this.SetStatus("Selecting TIS Form");
                // Short fixed pauses give the page time to settle between the waits and the
                // clicks.
                Thread.Sleep(1200);
                
                try
                {
                    wait.Until((d) =>
                    {
                        try
                        {
                            var element = _browser.FindElementByXPath("//*[@id='content-page']/div/app-ais-instructions/div/app-ais-dash-tabs/nav/a[2]");
                            return true;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    });
                }
                catch
                {
                    throw new Exception("Error in loading login page...");
                }

                // Opens the second tab of the dashboard nav, then the first dropdownMenuButton.
                // Indexing with [0] throws when nothing matches, and the exception reaches the
                // caller.
                this.ClickByXpath("//*[@id='content-page']/div/app-ais-instructions/div/app-ais-dash-tabs/nav/a[2]");
                Thread.Sleep(1200);
                var menus = _browser.FindElementsById("dropdownMenuButton");
                menus[0].Click();
                Thread.Sleep(500);

                // Builds the year label from assttYr in the same way as the file name; for
                // example, ABCD-EFGH gives F.Y. ABCD-GH. It is compared with each button's text
                // after trimming.
                var fyText = "F.Y. " + assttYr.Substring(0, 4) + "-" + assttYr.Substring(7, 2);

                var menuItems = _browser.FindElementsByTagName("button").Where(c => c.Text.Trim() == fyText)
                    .ToList();
                menuItems[0].Click();

                this.SetStatus("Selecting TIS Download option");
                // Clicks the image on the first card, then the button in the summary download
                // dialog, which starts the download in the browser.
                this.ClickByXpath("//*[@id='content-page']/div/app-ais/div/div/div[2]/div[1]/app-ais-card/div/div[2]/div[2]/img");

                Thread.Sleep(1200);

                this.SetStatus("Downloading TIS Report");

                this.ClickByXpath("/html/body/div/div[2]/div/mat-dialog-container/app-summary-download/div[2]/div/div/div[3]/button");


                // The path polled is fileName inside the output file's folder.
                var filePath = Directory.GetParent(outputFileWithoutExt + ".pdf") + "\\" + fileName;

                // Polls up to 10 times, about one second apart. Alert dialog text ends the process
                // with that message, a file at filePath finishes the job, and running out of tries
                // ends the process with no message.
                var maxTr = 10;
                var currT = 0;

                var userPdfFile = outputFileWithoutExt + ".pdf";
                while (currT < maxTr)
                {
                    try
                    {
                        // Any exception from ReadByXpath is caught and ignored, so polling goes
                        // on.
                        var stopMessage = this.ReadByXpath("//*[@id=\"mat-dialog-1\"]/app-alert-dialog/div[2]/p");
                        if (stopMessage.IsNotNull())
                        {
                            MessageBox.Show(stopMessage);
                            Environment.Exit(0);
                        }
                    }
                    catch
                    {
                    }

                    if (File.Exists(filePath))
                    {
                        this.SetStatus("TIS Report downloaded...");
                        var res1 = MessageBox.Show("Do you want to remove password from file ???", "Confirmation",
                            MessageBoxButtons.YesNo);
                        
                        // Unlike DownloadAis, the output .pdf is always produced here: a declined
                        // request or an empty password copies the downloaded file unchanged.
                        if (res1 == DialogResult.Yes)
                        {
                            if (pdfPwd.IsNull())
                                pdfPwd = Interaction.InputBox("Pl provide password for PDF file???", "Enter PDF Password");
                            if (pdfPwd.IsNotNull())
                                new Automation().DecryptPdf(filePath, pdfPwd, userPdfFile);
                            else
                                File.Copy(filePath, userPdfFile, true);
                        }
                        else
                            File.Copy(filePath, userPdfFile, true);

                        // After a one-second pause, the downloaded copy is deleted and the browser
                        // is closed before the final message and the exit.
                        Thread.Sleep(1000);
                        if (File.Exists(filePath)) File.Delete(filePath);
                        ExitBrowser();
                        
                        MessageBox.Show("TIS report downloaded...");
                        Environment.Exit(0);
                    }

                    Thread.Sleep(1000);
                    currT++;
                }

                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
