/*
 * Drives the income-tax e-filing portal and the TDS portal for a user who solves the captcha and
 * OTP prompts. It mixes Selenium page automation through _browser with direct HTTP calls made
 * through Chilkat Http and HttpWebRequest. The Chilkat login path fetches the login page to read a
 * requestId and session cookie, shows the captcha to the user, and posts the credentials. It then
 * clicks past forced-login and address-update pages. The browser-driven methods UploadReturn,
 * EVerification, ReadMasterData and LinkAadhaarCard expect a logged-in page whose header link
 * carries the form session ID that GetFrmSessionId reads. A cancelled prompt or a fatal page
 * message logs out, calls ExitPhanthom and ends the process with Environment.Exit, while progress
 * text goes to the shared _frmStatus form through SetStatus.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using Chilkat;
using OpenQA.Selenium;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Support.UI;
using System.Security.Cryptography.X509Certificates;
using System.Drawing;
using Ionic.Zip;
using OpenQA.Selenium.Interactions;

namespace DorriRex
{
    partial class Automation
    {
        /// <summary>
        /// Posts the request number to the TDS download servlet with the browser's cookies and user
        /// agent, reads a file URL from the reply, and downloads it with Chilkat to filePath. A
        /// failed download refreshes the request through CheckFileStatus and tries again up to five
        /// more times, then shows Chilkat's redirect and error details and returns false. Any
        /// exception is shown and also gives false.
        /// </summary>
        public bool DownloadZipFile(string reqNo, string filePath)
        {
            // The counter is declared before the S label so that jumping back keeps the count: n
            // runs 0 to 4 across retries, and the sixth failure gives up.
            int n = 0;

            try
            {
            // Each retry restarts here and rebuilds the Chilkat object and the HttpWebRequest from
            // scratch.
            S:
                String userAgent = (String)_browser.ExecuteScript("return navigator.userAgent;");
                String DirectoryName = Path.GetDirectoryName(filePath);
                // Missing parent folders are created first so that Chilkat can write filePath.
                if (!Directory.Exists(DirectoryName))
                {
                    Directory.CreateDirectory(DirectoryName);
                }
                Http http = new Http();
                // An unlock failure is only shown in a message box, and execution goes on with the
                // same object.
                bool success = http.UnlockComponent("CHILKAT_UNLOCK_CODE");
                if (success != true) MessageBox.Show(http.LastErrorText);

                // These ServicePointManager settings are process-wide and apply to every later
                // HttpWebRequest, not only this one; TLS 1.2 is forced for the servlet connection.
                System.Net.ServicePointManager.Expect100Continue = true;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                System.Net.ServicePointManager.DefaultConnectionLimit = 9999;

                HttpWebRequest httpRequest =
                    (HttpWebRequest)WebRequest.Create("https://www.tdscpc.gov.in/app/srv/DownloadServlet");

                httpRequest.Method = "POST";
                httpRequest.Host = "www.tdscpc.gov.in";
                httpRequest.Accept = "*/*";
                httpRequest.Headers.Add("Origin", "https://www.tdscpc.gov.in");
                httpRequest.UserAgent = userAgent;
                httpRequest.Headers.Add("X-Requested-With", "XMLHttpRequest");
                httpRequest.ContentType = "application/x-www-form-urlencoded";
                httpRequest.Referer = "https://www.tdscpc.gov.in/app/ded/filedownload.xhtml";
                httpRequest.Headers[HttpRequestHeader.AcceptEncoding] = "gzip, deflate, br";
                httpRequest.Headers[HttpRequestHeader.AcceptLanguage] = "en-US,en;q=0.9";
                // The cookies come from the Selenium browser through CookieString, so the user
                // must already be logged in to the TDS portal in _browser.
                httpRequest.Headers[HttpRequestHeader.Cookie] = CookieString(_browser);

                using (var streamWriter = new StreamWriter(httpRequest.GetRequestStream()))
                {
                    // The body holds the single form field reqNo, and the value is appended
                    // without URL encoding.
                    streamWriter.Write("reqNo=" + reqNo);
                }

                String results;
                using (HttpWebResponse response = (HttpWebResponse)httpRequest.GetResponse())
                {
                    results = StreamToString(response.GetResponseStream());
                }
                String[] values = results.Replace("[{", "").Replace("}]", "").Replace("\"", "").Split(':');
                // Pieces 1 and 2 are re-joined to restore the scheme colon, for example https +
                // ":" + //host/f.zip. Anything after a third colon is dropped, and fewer than
                // three pieces throws an index exception, which the catch turns into false.
                String URL = values[1] + ":" + values[2];

                SetStatus("Downloading File. . .");
                success = http.Download(URL, filePath);

                if (success == true)
                {
                    return true;
                }
                else
                {
                    if (n < 5)
                    {
                        SetStatus("error in downloading file, trying again . . .");
                        // Opens the request on the file-download page again before retrying. Its
                        // returned text is not used; if the row is missing, its exception ends the
                        // method through the catch.
                        CheckFileStatus(reqNo);
                        n += 1;
                        goto S;
                    }
                    // After the last retry, Chilkat's redirect flag, its final URL and its error
                    // text are shown in three separate boxes.
                    MessageBox.Show(http.WasRedirected.ToString());
                    MessageBox.Show(http.FinalRedirectUrl);
                    MessageBox.Show(http.LastErrorText);
                    return false;
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
                return false;
            }
        }

        /// <summary>
        /// Searches the TDS file-download page by request number and returns the seventh and eighth
        /// cells of the row with id 1, joined by a comma. The fixed three-second sleep gives the
        /// grid time to fill. If either cell is absent, the Selenium lookup failure is replaced by
        /// a plain exception with a fixed message.
        /// </summary>
        internal string CheckFileStatus(string reqNo)
        {
            _browser.Navigate().GoToUrl("https://www.tdscpc.gov.in/app/tap/tpfiledwnld.xhtml");
            TypeById("reqNo", reqNo);
            ClickById("getListByReqId");
            Thread.Sleep(3000);
            try
            {
                return _browser.FindElement(By.XPath("//*[@id='1']/td[7]")).Text + "," + _browser.FindElement(By.XPath("//*[@id='1']/td[8]")).Text;
            }
            catch
            {
                throw new Exception("Not able to find reference no.");
            }
        }

        /// <summary>
        /// Reads the whole response stream into one string, using StreamReader's default UTF-8
        /// decoding with byte-order-mark detection.
        /// </summary>
        private static String StreamToString(Stream stream)
        {
            StreamReader reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        /// <summary>
        /// Opens the portal home page first and waits two seconds before moving to _itrLoginUrl, so
        /// the login page is reached from the home page in the same browser session.
        /// </summary>
        public void GotoLoginUrl()
        {
            _browser.Navigate().GoToUrl("https://www.incometaxindiaefiling.gov.in/home");
            Thread.Sleep(2000);
            Goto(_itrLoginUrl);
        }
        /// <summary>
        /// Uses the same home-first navigation as GotoLoginUrl, but goes straight on to the
        /// registration page without a pause.
        /// </summary>
        public void GotoRegistrationUrl()
        {
            _browser.Navigate().GoToUrl("https://www.incometaxindiaefiling.gov.in/home");
            Goto("https://www1.incometaxindiaefiling.gov.in/e-FilingGS/Registration/RegistrationHome.html?lang=eng");
        }

        /// <summary>
        /// Logs in over HTTP with the caller's Chilkat object, whose in-memory cookies then carry
        /// the session for later calls on the same object. It fetches the login page for requestId
        /// and the session cookie, shows the captcha, posts the credentials, and then clears the
        /// forced-login and address-update pages. dob, pan and profileUpd are accepted but never
        /// read. It returns the last response, and an invalid password or an empty captcha ends the
        /// process.
        /// </summary>
        public HttpResponse LoginAndGetCaptcha(ref Http http, String userid, String password, String dob = "", String pan = "", bool profileUpd = false)
        {
            HttpResponse https;
            String requestId, jsessionid;
            Bitmap pic;
            FrmGetCaptcha captchaForm;
            String captcha;
            HttpRequest req;
            String url;
            HttpResponse https4;


        // Label L restarts the whole login after a wrong captcha or a response with no redirect,
        // fetching a fresh login page and requestId. There is no retry limit, so it repeats until
        // the user succeeds or cancels.
        L:
            http.CookieDir = "memory";
            http.AddQuickHeader("Host", "portal.incometaxindiaefiling.gov.in");
            http.UserAgent = _agent;
            http.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8";
            http.AddQuickHeader("AcceptEncoding", "gzip, deflate, br");
            http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
            http.Referer = "https://www.incometaxindiaefiling.gov.in/home";
            https = http.QuickGetObj("https://portal.incometaxindiaefiling.gov.in/e-Filing/UserLogin/LoginHome.html?lang=eng");
            if (https == null)
            {
                MessageBox.Show(http.LastErrorText);
                ExitPhanthom();
                Environment.Exit(0);
            }

            // requestId is cut from the hidden input whose id is Login_requestId. If those markers
            // are not found, GetStringBetween returns "" and the post carries an empty requestId.
            requestId = GetStringBetween(https.BodyStr, "requestId\" value=\"", "\" id=\"Login_requestId\"");
            // The first cookie of the response is taken as the session id that is appended to the
            // login URL below, so this relies on the session cookie coming first.
            jsessionid = https.GetCookieValue(0);

        // Label L1 fetches only a new captcha image when the user asks for a refresh, keeping the
        // same requestId and session.
        L1:
            http.AddQuickHeader("Host", "portal.incometaxindiaefiling.gov.in");
            http.UserAgent = _agent;
            http.Accept = "image/webp,image/apng,image/*,*/*;q=0.8";
            http.Referer = "https://portal.incometaxindiaefiling.gov.in/e-Filing/UserLogin/LoginHome.html?lang=eng";
            http.AddQuickHeader("AcceptEncoding", "gzip, deflate, br");
            http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
            https = http.QuickGetObj("https://portal.incometaxindiaefiling.gov.in/e-Filing/CreateCaptcha.do?0.36611763710123135");
            // The response bytes become a Bitmap for FrmGetCaptcha, whose modal dialog returns
            // either flagRefresh or the typed text in Captcha.
            pic = (Bitmap)new ImageConverter().ConvertFrom(https.Body);
            captchaForm = new FrmGetCaptcha(pic, true);
            captchaForm.ShowDialog();
            if (captchaForm.flagRefresh) goto L1;
            captcha = captchaForm.Captcha;

            // An empty or cancelled captcha calls ExitPhanthom and ends the application.
            if (String.IsNullOrEmpty(captcha))
            {
                ExitPhanthom();
                Environment.Exit(0);
            }

            req = new HttpRequest();
            req.HttpVerb = "POST";
            req.AddHeader("Host", "portal.incometaxindiaefiling.gov.in");
            req.AddHeader("Connection", "keep-alive");
            req.AddHeader("Origin", "https://portal.incometaxindiaefiling.gov.in");
            req.AddHeader("User-Agent", _agent);
            req.ContentType = "application/x-www-form-urlencoded";
            req.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
            req.AddHeader("Referer", "https://portal.incometaxindiaefiling.gov.in/e-Filing/UserLogin/LoginHome.html?lang=eng");
            req.AddHeader("Accept-Encoding", "gzip, deflate, br");
            req.AddHeader("Accept-Language", "en-US,en;q=0.9");

            // The fields follow the portal's login form. requestId is added twice, and userPan,
            // dob and rsaToken are always sent empty.
            req.AddParam("hindi", "N");
            req.AddParam("requestId", requestId);

            req.AddParam("nextPage", "");
            req.AddParam("userName", userid);

            req.AddParam("userPan", "");
            req.AddParam("password", password);
            req.AddParam("dob", "");
            req.AddParam("rsaToken", "");
            req.AddParam("requestId", requestId);


            req.AddParam("captchaCode", captcha);

            // The session id goes into the path after ";jsessionid=" as well as into the cookie
            // jar.
            url = "https://portal.incometaxindiaefiling.gov.in/e-Filing/UserLogin/Login.html;jsessionid=" + jsessionid;
            https4 = http.PostUrlEncoded(url, req);

            // The outcome is judged from the body text and the redirect. A bad password exits at
            // once, "Invalid Code" restarts at L, and an empty FinalRedirectUrl is treated as an
            // authentication error and also restarts.
            if (https4.BodyStr.Contains("Password is invalid") || https4.BodyStr.Contains("Invalid Password"))
            {
                MessageBox.Show("Invalid Password");
                ExitPhanthom();
                Environment.Exit(0);
            }

            if (https4.BodyStr.Contains("Invalid Code"))
            {
                MessageBox.Show("Invalid Captcha, Try Again...");
                goto L;
            }
            else
            {
                if (https4.FinalRedirectUrl == "")
                {
                    MessageBox.Show("Authentication Error, Try Again...");
                    goto L;
                }
                else goto M;
            }

        // This is reached only when the post was redirected and no error text matched.
        M: SetStatus("Logged in...");

            // When the portal answers with a forced-login page, the code posts that page's own
            // requestId with buttonType "Forced Login" to continue into the account.
            if (https4.BodyStr.Contains("ForcedLogin"))
            {
                req = new HttpRequest();
                req.HttpVerb = "POST";
                req.AddHeader("Host", "portal.incometaxindiaefiling.gov.in");
                req.AddHeader("Connection", "keep-alive");
                req.AddHeader("Origin", "https://portal.incometaxindiaefiling.gov.in");
                req.ContentType = "application/x-www-form-urlencoded";
                req.AddHeader("User-Agent", _agent);
                req.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8");
                req.AddHeader("Referer", https4.FinalRedirectUrl);
                req.AddHeader("Accept-Encoding", "gzip, deflate, br");
                req.AddHeader("Accept-Language", "en-US,en;q=0.9");
                requestId = GetStringBetween(https4.BodyStr, "requestId\" value=\"", "\" id=\"ForcedLogin_requestId\"");
                req.AddParam("requestId", requestId);
                req.AddParam("nextPage", "");
                req.AddParam("buttonType", "Forced Login");
                url = "https://portal.incometaxindiaefiling.gov.in/e-Filing/UserLogin/ForcedLogin.html";
                https4 = http.PostUrlEncoded(url, req);
            }

            // The address and post-office update pages are skipped by requesting SkipAddressUpdate
            // with the requestId read from each page's form. Both checks run in order, so the
            // response to the first skip can trigger the second.
            if (https4.FinalRedirectUrl.Contains("AuthUpdateAddressDtlsLink"))
            {
                requestId = GetStringBetween(https4.BodyStr, "requestId\" value=\"", "\" id=\"AuthUpdateAddressDetailsAction_requestId\"");
                https4 = http.QuickGetObj("https://portal.incometaxindiaefiling.gov.in/e-Filing/Services/SkipAddressUpdate.html?ID=" + requestId);
            }

            if (https4.FinalRedirectUrl.Contains("AuthUpdatePostOfficeDtlsLink"))
            {
                requestId = GetStringBetween(https4.BodyStr, "requestId\" value=\"", "\" id=\"AuthUpdatePostOfficeAction_requestId\"");
                https4 = http.QuickGetObj("https://portal.incometaxindiaefiling.gov.in/e-Filing/Services/SkipAddressUpdate.html?ID=" + requestId);
            }

            return https4;
        }

        /// <summary>
        /// Returns the text between the first p1 and the next p2 after it, or "" when either marker
        /// is missing. Example: str a="X" b with p1 a=" and p2 " b gives iFound 0, iStart 3, iEnd 4
        /// and the result X.
        /// </summary>
        private string GetStringBetween(string str, string p1, string p2)
        {
            Int32 iFound = str.IndexOf(p1);
            Int32 iStart = iFound + p1.Length;
            Int32 iEnd = iFound >= 0 ? str.IndexOf(p2, iStart) : -1;
            if (iFound >= 0 && iStart > 0 && iEnd > 0) return str.Substring(iStart, iEnd - iStart); else return "";
        }


        /// <summary>
        /// Creates a Chilkat Http object for callers. An unlock failure only shows a message, and
        /// the object is still returned. If a proxy.txt file exists in _folderLoc, whatever it
        /// contains, the object is switched to the Internet Explorer proxy settings.
        /// </summary>
        public static Http SetChilkat()
        {
            Http http = new Http();
            bool success2 = http.UnlockComponent("CHILKAT_UNLOCK_CODE");
            if (success2 != true) MessageBox.Show("Error in Initialising Automation Component");
            if (File.Exists(_folderLoc + "\\proxy.txt")) http.UseIEProxy = true;

            return http;
        }

        private void TypeByNameAndType(string type, string name, string data)
        {
            // Types into the first element with the given name whose type attribute, in lower
            // case, equals type, so type must be passed in lower case. If no element matches,
            // nothing is typed.
            var ele = _browser.FindElementsByName(name).FirstOrDefault(c => c.GetAttribute("type").ToLower() == type);
            if (ele != null) ele.SendKeys(data);
        }


        /// <summary>
        /// Reads the session ID from the onclick attribute of the first element with class pri_btn:
        /// the text after the first '=', with a trailing "')" removed. Example:
        /// go('Logout.html?ID=abc') gives abc.
        /// </summary>
        private String GetSessionId()
        {
            return _browser.FindElementByClassName("pri_btn").GetAttribute("onclick").Split('=')[1].Replace("')", "");
        }

        /// <summary>
        /// Takes the part of the first header link's href that follows the first '=', so ...?ID=xyz
        /// gives xyz. Logged-in portal pages need this ID in their query string.
        /// </summary>
        public string GetFrmSessionId()
        {
            return _browser.FindElementByXPath("//*[@id='header']/div[1]/div[1]/a").GetAttribute("href").Split('=')[1];
        }


        /// <summary>
        /// Calls Refresh so the new text is painted at once, even while the automation keeps the UI
        /// thread busy. Nothing happens when no status form exists.
        /// </summary>
        public void SetStatus(String p)
        {
            if (_frmStatus != null)
            {
                _frmStatus.lblStatus.Text = "Status: " + p;
                _frmStatus.Refresh();
            }

        }

        /// <summary>
        /// HideStatus and ShowStatus wrap the EVC prompt in EVerification, so the status form is
        /// hidden while the input box is open.
        /// </summary>
        public void HideStatus()
        {
            if (_frmStatus != null)
            {
                _frmStatus.Hide();
            }
        }

        private void ShowStatus()
        {
            if (_frmStatus != null)
            {
                _frmStatus.Show();
            }
        }

        /// <summary>
        /// Fills in and submits the portal's upload-return form in the browser. It picks the
        /// assessment year, ITR form, audit flags, the 1192bYesNoFlag value, upload mode and
        /// verification option, attaches the XML file, and then completes the step for the chosen
        /// method. Most optional controls sit in empty catches, so a field that a given form lacks
        /// does not stop the flow. An actionMessages element left on the page at the end is shown
        /// and ends the process.
        /// </summary>
        public void UploadReturn(String itrFormName, String assttYr, Boolean flagAudit44Ab, Boolean flagAudit92E, String flag1192B, String verificationMethod, String evcNo, String signPath, String xmlPath)
        {
            var frmSessionId = GetFrmSessionId();
            var url = "https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/OnlineAndUploadItrLink.html?ID=" + frmSessionId;

            Goto(url);

            Thread.Sleep(1200);

            _browser.Manage().Window.Maximize();

            try
            {
                // This link is clicked only if the page shows it; when it is absent, the failure
                // is ignored.
                ClickByXpath("//*[@id='optionDiv']/a");
            }
            catch
            { }
            // Waits up to ten seconds for the year dropdown. If it never appears, Until throws
            // WebDriverTimeoutException, which is not caught here and leaves the method.
            var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(10));
            wait.Until(d =>
            {
                try
                {
                    _browser.FindElementById("finYear");
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
            DropDownById("finYear", assttYr);

            // The pause gives the page time to update the returnType choices after the year
            // changes.
            Thread.Sleep(1000);

            DropDownById("returnType", itrFormName);

            try
            {
                if (flagAudit44Ab)
                {
                    ClickById("section44AB");
                }
            }
            catch
            { }
            try
            {
                if (flagAudit92E)
                {
                    ClickById("section92E");
                }
            }
            catch
            { }

            try
            {
                DropDownById("1192bYesNoFlag", flag1192B);
            }
            catch
            { }
            try
            {
                DropDownById("mode", "U");
            }
            catch
            { }
            // verificationMethod must equal the value of one evcOption radio button; the switch
            // below handles DSC, AADHAAR, UNUSEDEVC and ITRV. If no button matches, the user is
            // told to re-register the DSC, and the run logs out and exits.
            try
            {
                var option = _browser.FindElementsByName("evcOption").FirstOrDefault(c => c.GetAttribute("value") == verificationMethod);

                if (option != null)
                    option.Click();
                else
                {
                    MessageBox.Show("It appears that your DSC needs to be re-registered on ITD Portal. Kindly re-register your DSC and try again...");
                    LogoutIncomeTaxSite();
                    ExitPhanthom();
                    Environment.Exit(0);
                }
            }
            catch
            { }
            Thread.Sleep(2000);
            // The same id, UpdateContactDtls_0, serves as the continue or submit button at each
            // stage, which is why it is clicked again after the file fields are filled.
            ClickById("UpdateContactDtls_0");


            Thread.Sleep(2000);
            // The prefill consent box and its continue button appear only in some cases, so
            // failures here are ignored.
            try
            {
                ClickById("prefillConcentFlag");
                Thread.Sleep(1000);
                ClickByName("CntinueBtn");
            }
            catch
            { }
            // A JavaScript alert raised by the page is shown to the user and dismissed. When there
            // is no alert, SwitchTo().Alert() throws and the error is ignored.
            try
            {
                Thread.Sleep(1000);
                var alert = _browser.SwitchTo().Alert();
                MessageBox.Show(alert.Text, "Message From Website");
                alert.Dismiss();
            }
            catch
            { }

            Thread.Sleep(2000);

            // Typing the path into the file input makes the browser attach that file.
            TypeById("UploadReturnWithOptedEVerification_uploadFile", xmlPath);

            // Each method fills its own extra field and submits with UpdateContactDtls_0; any
            // other value submits nothing.
            switch (verificationMethod)
            {
                case "DSC":
                    TypeById("UploadReturnWithOptedEVerification_uploadSignature", signPath);
                    ClickById("UpdateContactDtls_0");

                    break;

                // Each pass clicks displayAadharOtpDtls, prompts for the OTP and submits. If error
                // text appears in the form's 13th row, it is shown, and the user may clear the OTP
                // field by its full id and try again; declining logs out and exits. When that text
                // cannot be read, the empty catch runs and break treats the upload as done.
                case "AADHAAR":
                    while (true)
                    {
                        ClickById("displayAadharOtpDtls");
                        var aadhaarCode = Microsoft.VisualBasic.Interaction.InputBox("Pl provide the Aadhaar OTP received on phone???", "Enter EVC", "", -1, -1);
                        if (String.IsNullOrEmpty(aadhaarCode))
                        {
                            LogoutIncomeTaxSite();

                            ExitPhanthom();

                            Environment.Exit(0);
                        }

                        TypeById("aadhaarOtp", aadhaarCode);

                        ClickById("UpdateContactDtls_0");

                        try
                        {
                            Thread.Sleep(1000);
                            var a = ReadByXpath("//*[@id='UploadReturnWithOptedEVerification']/table/tbody/tr[13]/td/div[1]");
                            MessageBox.Show(a);

                            var result = MessageBox.Show("Do you want to Re-Enter???", "Confirmation", MessageBoxButtons.YesNo);
                            if (result == DialogResult.Yes)
                            {
                                ClearById("UploadReturnWithOptedEVerification_retDtlsBean_aadhaarOtp");
                                continue;
                            }

                            LogoutIncomeTaxSite();

                            ExitPhanthom();

                            Environment.Exit(0);
                        }
                        catch { }

                        break;
                    }
                    break;

                case "UNUSEDEVC":
                    TypeById("bankEvc", evcNo);

                    ClickById("UpdateContactDtls_0");

                    break;

                case "ITRV":
                    ClickById("UpdateContactDtls_0");
                    break;

                default:
                    break;
            }


            // When no actionMessages element exists, the lookup throws and the method returns
            // normally.
            try
            {
                var ele = _browser.FindElementById("actionMessages");
                MessageBox.Show(ele.Text);

                ExitPhanthom();

                Environment.Exit(0);
            }
            catch
            {
            }

            return;
        }

        /// <summary>
        /// Completes e-verification of a filed return in the browser. With flagRequest set, it
        /// opens the e-verify list, opens the row that matches id and filingType, and generates an
        /// EVC or Aadhaar OTP. Then, for each method, it waits for the entry form, prompts for the
        /// code and submits. It loops while actionMessages can be read, and stops once reading it
        /// fails. pan is never read.
        /// </summary>
        private void EVerification(string id, string filingType, bool flagRequest, string verificationMethod, string pan)
        {
            if (flagRequest)
            {
                SetStatus("Requesting efiling OTP");

                var frmSessionId = GetFrmSessionId();
                Goto("https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/ESignReturnsHome.html?ID=" + frmSessionId);

                Thread.Sleep(1000);

                try
                {
                    // Only rows 2 to 9 are checked. A row matches when the first four characters
                    // of its second cell equal id, so id must be exactly those four characters.
                    // Any exception in the scan, such as Substring failing on a cell shorter than
                    // four characters, shows the message and exits. If no row matches, the loop
                    // ends without clicking.
                    for (int i = 2; i < 10; i++)
                    {
                        var ackNo = ReadByXpath("//*[@id='ESignReturnLink']/table[2]/tbody/tr[" + i + "]/td[2]").Trim().Substring(0, 4);
                        var filingTy = ReadByXpath("//*[@id='ESignReturnLink']/table[2]/tbody/tr[" + i + "]/td[5]").Trim();

                        if (ackNo == id && filingTy == filingType)
                        {
                            ClickByXpath("//*[@id='ESignReturnLink']/table[2]/tbody/tr[" + i + "]/td[8]/a");
                            break;
                        }
                    }
                }
                catch
                {
                    MessageBox.Show("No able to find Values in Verification Grid");
                    LogoutIncomeTaxSite();

                    ExitPhanthom();

                    Environment.Exit(0);
                }

                // Only "evc" and "aadhaar" can generate a code here; any other method with
                // flagRequest set, including "AadhaarVerify", reaches the else branch and exits.
                if (verificationMethod == "evc")
                    ClickById("generate_evc");
                else if (verificationMethod == "aadhaar")
                    ClickById("generate_aadhaar_otp");
                else
                {
                    MessageBox.Show("Invalid Verification Method");
                    LogoutIncomeTaxSite();

                    ExitPhanthom();

                    Environment.Exit(0);
                }

                Thread.Sleep(1000);
                SetStatus("Check OTP");
            }

            // One ten-second wait object is reused for every Until below. Each Until throws
            // WebDriverTimeoutException if its element does not appear in time.
            var waiting = new WebDriverWait(_browser, TimeSpan.FromSeconds(10));

            if (verificationMethod == "evc")
            {
                waiting.Until(d =>
                {
                    try
                    {
                        _browser.FindElementById("generate_evc");
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
                String uuu = "";
                ClickById("submit_evc");
                String Ackwarning="";
                // Each pass waits for the submit button, shows any acknowledgement warning
                // together with the prompt, types the EVC, and clicks the first displayed
                // UpdateContactDtls_0 among several with that id. If actionMessages is then
                // readable, it is shown and the user is asked again; if not, the loop ends.
                while (true)
                {
                  
                    waiting.Until(d =>
                    {
                        try
                        {
                            _browser.FindElementById("UpdateContactDtls_0");
                            return true;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    });
                    try
                    {
                      // When the paragraph is missing on a later pass, Ackwarning keeps its
                      // earlier text.
                      Ackwarning=  _browser.FindElementByXPath("//*[@id='SubmitGenEvcEverifyReturn']/p[2]").Text.Trim();
                    }
                    catch { }
                    
                    HideStatus();
                    // An empty or cancelled entry logs out and exits.
                    uuu = Microsoft.VisualBasic.Interaction.InputBox(Ackwarning + "\n\nPl provide the EVC", "Enter EVC", "", -1, -1);

                    if (String.IsNullOrEmpty(uuu))
                    {
                        LogoutIncomeTaxSite();

                        ExitPhanthom();

                        Environment.Exit(0);
                        break;
                    }

                    ShowStatus();
                    SetStatus("Processing EVC...");

                    TypeById("evc", uuu);

                    var bb = _browser.FindElements(By.Id("UpdateContactDtls_0")).FirstOrDefault(c => c.Displayed);

                    if (bb == null)
                    {
                        MessageBox.Show("Not able to find Evc SUbmit button");
                        LogoutIncomeTaxSite();

                        ExitPhanthom();

                        Environment.Exit(0);
                    }

                    bb.Click();

                    try
                    {
                        Thread.Sleep(1000);

                        var c = ReadById("actionMessages");
                        MessageBox.Show(c);
                    }
                    catch
                    {
                        break;
                    }
                }

            }
            else if (verificationMethod == "aadhaar")
            {
                waiting.Until(d =>
                {
                    try
                    {
                        _browser.FindElementById("generate_nsubmit_aadhaar_otp");
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
                String uuu = "";
                // After the OTP is generated, a displayed UpdateContactDtls_0 whose value contains
                // "Link" is taken to mean the Aadhaar is not linked, and the run ends.
                ClickById("generate_nsubmit_aadhaar_otp");
                Thread.Sleep(3000);
                if (_browser.FindElementsById("UpdateContactDtls_0").Count(c => c.Displayed && c.GetAttribute("value").Contains("Link")) > 0)
                {
                    MessageBox.Show("Aadhaar Card is not linked");
                    LogoutIncomeTaxSite();

                    ExitPhanthom();

                    Environment.Exit(0);
                }

                waiting.Until(d =>
                {
                    try
                    {
                        _browser.FindElementById("aadhaarOtp");
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });

                while (true)
                {
                    uuu = Microsoft.VisualBasic.Interaction.InputBox("Pl provide the Aadhaar OTP", "Enter Aadhar OTP", "", -1, -1);

                    if (String.IsNullOrEmpty(uuu)) {

                        LogoutIncomeTaxSite();

                        ExitPhanthom();

                        Environment.Exit(0);
                        break;
                    }
                    Thread.Sleep(2000);
                    // The confirmation box is clicked only when it is not yet selected, so a retry
                    // pass does not untick it.
                    if (!(_browser.FindElementById("SubmitAadhaarOtpEverifyReturn_userconfrmnFlag").Selected))
                        ClickById("SubmitAadhaarOtpEverifyReturn_userconfrmnFlag");
                    Thread.Sleep(2000);
                    TypeById("aadhaarOtp", uuu);
                    Thread.Sleep(1000);
                    // The submit input in row 7 is clicked, then clicked again inside a try; a
                    // failure of the second click is ignored.
                    ClickByXpath("//*[@id='SubmitAadhaarOtpEverifyReturn']/table/tbody/tr[7]/td/div[1]/input");
                    try
                    {
                        ClickByXpath("//*[@id='SubmitAadhaarOtpEverifyReturn']/table/tbody/tr[7]/td/div[1]/input");
                    }
                    catch{ }

                    Thread.Sleep(3000);
                    try
                    {
                        var c = ReadById("actionMessages");
                        MessageBox.Show(c);

                    }
                    catch
                    {
                        break;
                    }
                }

                // After the loop, a first paragraph that contains "is in progress" is shown with
                // the second paragraph, and the run ends. A missing paragraph is ignored.
                try
                {
                    var b = ReadByXpath("//*[@id='SubmitAadhaarOtpEverifyReturn']/div/div/p[1]");

                    if (b.Contains("is in progress"))
                    {
                        var c = ReadByXpath("//*[@id='SubmitAadhaarOtpEverifyReturn']/div/div/p[2]");

                        MessageBox.Show(b + Environment.NewLine + c);

                        LogoutIncomeTaxSite();

                        ExitPhanthom();

                        Environment.Exit(0);
                    }
                }
                catch { }
            }
            else if (verificationMethod == "AadhaarVerify")
            {
                // Generates the OTP on the current page and submits through the input in row 5.
                // Unlike the "aadhaar" branch, it has no sleeps or confirmation box, and the
                // generate step does not depend on flagRequest.
                String uuu = "";
                ClickById("generate_aadhaar_otp");
                waiting.Until(d =>
                {
                    try
                    {
                        _browser.FindElementById("aadhaarOtp");
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });

                while (true)
                {
                    uuu = Microsoft.VisualBasic.Interaction.InputBox("Pl provide the Aadhaar OTP", "Enter Aadhar OTP", "", -1, -1);

                    if (String.IsNullOrEmpty(uuu))
                    {
                        LogoutIncomeTaxSite();

                        ExitPhanthom();

                        Environment.Exit(0);
                        break;
                    }

                    TypeById("aadhaarOtp", uuu);

                    ClickByXpath("//*[@id='SubmitAadhaarOtpEverifyReturn']/table/tbody/tr[5]/td/div[1]/input");

                    try
                    {
                        var c = ReadById("actionMessages");
                        MessageBox.Show(c);

                    }
                    catch
                    {
                        break;
                    }
                }
            }
        }

        private string GetIdFromLogout()
        {
            return GetSessionId();
        }

        /// <summary>
        /// Opens the profile page, waits up to ten seconds for the PAN tab, clicks it, and writes
        /// rows 1 to 19 of the first table to filePath as key^value lines, replacing any existing
        /// file. Any exception inside the loop stops it silently, so the file keeps the rows read
        /// so far. The finally block always closes the writer.
        /// </summary>
        private void ReadMasterData(string filePath)
        {
            var frm = GetFrmSessionId();
            Goto("https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/myProfile.html?ID=" + frm);

            var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(10));
            wait.Until(d =>
            {
                try
                {
                    _browser.FindElementById("PanTab");
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });


            ClickById("PanTab");
            
            // The file is created only after the tab opens, so a wait timeout above leaves any
            // existing file untouched.
            StreamWriter sw = File.CreateText(filePath);
            try
            {
                for (int i = 1; i < 20; i++)
                {
                    var key = ReadByXpath("//*[@id='Pan']/table[1]/tbody/tr[" + i + "]/td[1]/div");
                    var v = ReadByXpath("//*[@id='Pan']/table[1]/tbody/tr[" + i + "]/td[2]");

                    sw.WriteLine(key + "^" + v);
                }
                
            }
            catch { }
            finally
            {
                sw.Close();
            }
            
        }

        /// <summary>
        /// Fills in the Aadhaar-linking form without submitting it. If the page already shows a
        /// message span, that text is shown, written to filePath, and the run ends. Otherwise it
        /// waits up to five seconds for the Aadhaar field, gets a 12-character number, and types it
        /// with the name. It ticks the year-of-birth box only when onlyYr is the string "true",
        /// then ticks the confirmation box.
        /// </summary>
        private void LinkAadhaarCard(String aadhaarNo, String name, String onlyYr, String filePath, bool gotoPage = false)
        {
            if (gotoPage)
            {
                var frm = GetFrmSessionId();
                Goto("https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/LinkAadhaar.html?ID=" + frm);

            }
            // The span read also works as a test: when reading it throws, the empty catch moves on
            // to the form.
            try
            {
                MessageBox.Show(ReadByXpath("//*[@id='LinkAadhaarHome']/div[1]/ul/li/span"));
                StreamWriter sr = File.CreateText(filePath);
                sr.WriteLine(ReadByXpath("//*[@id='LinkAadhaarHome']/div[1]/ul/li/span"));
                sr.Close();
                
                
                LogoutIncomeTaxSite();

                ExitPhanthom();

                Environment.Exit(0);
            }
            catch { }
            // A timeout here is caught and ignored, so typing is tried even if the field never
            // appeared.
            var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(5));
            try
            {
                wait.Until(d =>
                {
                    try
                    {
                        _browser.FindElementById("aadhaarNo");
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
            }
            catch { }

            String aadhaar;
            // aadhaarNo is used as given when it has exactly 12 characters; otherwise the user is
            // asked, again and again, until the entry has 12 characters. Only the length is
            // checked, so 1234-5678-90 would pass. An empty or cancelled entry logs out and exits.
            while (true)
            {
                aadhaar = ((aadhaarNo == "") || (aadhaarNo.Length != 12)) ? Microsoft.VisualBasic.Interaction.InputBox("Pl provide the Aadhaar Card Number", "Enter Aadhar No", "", -1, -1) : aadhaarNo;

                if (String.IsNullOrEmpty(aadhaar))
                {
                    LogoutIncomeTaxSite();

                    ExitPhanthom();

                    Environment.Exit(0);
                    return;
                }

                if (aadhaar.Length == 12)
                {
                    break;
                }
                else
                {
                    MessageBox.Show("Pl enter valid 12 digit aadhaar no");
                }
            }

            TypeById("aadhaarNo", aadhaar);
            TypeById("ValidateAadhaar_aadhaarPanLinking_nameAsOnAadhaarCard", name);

            if (onlyYr == "true")
                ClickByName("aadhaarPanLinking.yearOfBirthFlag");

            ClickById("ValidateAadhaar_aadhaarPanLinking_userconfrmnFlag");
        }

        /// <summary>
        /// Navigates to the logout URL with the ID from GetSessionId. Any failure, such as the
        /// pri_btn element missing from the current page, is ignored, so callers can always follow
        /// with ExitPhanthom and Environment.Exit.
        /// </summary>
        public void LogoutIncomeTaxSite()
        {
            SetStatus("Logging out ...");
            try
            {
                Goto("https://portal.incometaxindiaefiling.gov.in/e-Filing/Logout.html?ID=" + GetSessionId());
            }
            catch { }
        }
    }
}
