/*
 * Logs a user in to the income tax e-filing portal in one of two ways. Auth calls the portal's
 * JSON login endpoint directly through the inherited Chilkat http object, while NormalLogin fills
 * in the same login pages in a Chrome browser driven by Selenium. Auth posts the user ID first,
 * then posts the account details the portal echoed back along with the encoded password. If the
 * portal reports an already active session, Auth sends a third request that continues into it.
 * LogOutHttp reuses the same http object and cookies, so it is meaningful only after Auth.
 * GetItrErrList separately loads a caret-separated code-to-text table into _itrErrList. Many
 * failures show a message box and end the process.
 */
using System;
using System.Linq;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Data;
using System.Runtime.CompilerServices;
using System.Net.Sockets;

using OpenQA;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.IE;
using OpenQA.Selenium.Support.UI;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.Support.Events;
using Chilkat;
using Newtonsoft.Json;
using System.Xml.Serialization;
using DorriRex;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        private static FrmAutomationStatus _frmStatus;
        private System.Diagnostics.Stopwatch _watch;
        private Certificatelist _cert = null;

        /// <summary>
        /// Returns true once _itrErrList has been refilled from ItrErrList.txt in _folderLoc. It
        /// downloads and unpacks the file first when the file is absent or was written before a
        /// fixed cutoff. Any exception ends in false.
        /// </summary>
        private bool GetItrErrList()
        {
            try
            {
                string fileName = AutomationHelpers._folderLoc + "//ItrErrList.txt";

                // For a file that does not exist, FileInfo reports a very early placeholder write
                // time, so the delete branch also runs then. File.Delete does nothing when the
                // file is absent, so that case falls through to the download.
                var fileInfo = new System.IO.FileInfo(fileName);
                if (fileInfo.LastWriteTime.Date < new DateTime(2021, 08, 23))
                {
                    System.IO.File.Delete(fileName);
                }

                if (System.IO.File.Exists(fileName) == false)
                {
                    // The archive is expected at the same path with a .zip extension, e.g.
                    // <folder>//ItrErrList.zip. FrmDownload is shown modally, so the code below
                    // runs only after the dialog closes, whether or not the download succeeded.
                    string zipFile = Path.ChangeExtension(fileName, ".zip");
                    FrmDownload f = new FrmDownload("https://updates.example/updates/ItrErrList.zip", zipFile);
                    f.ShowDialog();

                    if (System.IO.File.Exists(zipFile))
                    {
                        Ionic.Zip.ReadOptions options = new Ionic.Zip.ReadOptions();
                        using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(zipFile, options))
                        {
                            // baseDir is made absolute and given a trailing separator so the
                            // prefix test below compares whole directory names. Without the
                            // separator, a folder such as C:\data would also match C:\data2.
                            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(AutomationHelpers._folderLoc) ? "." : AutomationHelpers._folderLoc);
                            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                baseDir += Path.DirectorySeparatorChar;
                            foreach (Ionic.Zip.ZipEntry entry in zip)
                            {
                                // Each entry name is resolved against the folder. Entries whose
                                // resolved path lands outside it, for example one named ..\x.txt,
                                // are skipped rather than extracted.
                                string target = Path.GetFullPath(Path.Combine(baseDir, entry.FileName));
                                if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                                    continue;
                                entry.Extract(AutomationHelpers._folderLoc, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                            }
                        }
                        // The archive is removed after extraction, so the next call sees only the
                        // text file.
                        System.IO.File.Delete(zipFile);
                    }
                }

                // This check covers a failed or cancelled download, and an archive that did not
                // contain ItrErrList.txt.
                if (System.IO.File.Exists(fileName) == false) return false;

                string[] txtArr = System.IO.File.ReadAllLines(fileName);
                // The list is cleared before parsing. If a later line throws, the method returns
                // false with the list only partly filled.
                _itrErrList.Clear();
                for (int i = 0; i < txtArr.Length; i++)
                {
                    // Each line must look like code^text. A line with no caret, including a blank
                    // line, makes items[1] throw, and the method then returns false.
                    var items = txtArr[i].Split(new char[] { '^' });
                    _itrErrList.Add(items[0], items[1]);
                }

                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Signs in over HTTP and, on success, stores the account's email, mobile number, client IP
        /// and role in inherited fields. Empty credentials and most portal refusals end the
        /// process. An unexpected exception only shows a message and returns, so the caller
        /// continues without a logged-in session.
        /// </summary>
        public void Auth(string username, string pwd)
        {
            string funcName = "";
            if (Extensions1.IsNull(username) || Extensions1.IsNull(pwd))
            {
                MessageBox.Show("Plz enter Userid and password of GST Portal");
                Environment.Exit(0);
            }
            // The portal expects the password Base64-encoded, e.g. "abc" becomes "YWJj". ASCII
            // encoding turns any non-ASCII character into '?' before encoding.
            pwd = Convert.ToBase64String(Encoding.ASCII.GetBytes(pwd));
            try
            {
                funcName = "Checking User";
                SetStatus("Authenticating...Initializing...");

                // This sets up the shared http object that every request below and LogOutHttp rely
                // on.
                SetChilkatStatic();
                if (http == null)
                {
                    MessageBox.Show("Automation tool error...");
                    Environment.Exit(0);
                }
                SetStatus("Authenticating...Checking User...");

                // The value "memory" keeps cookies in memory for the life of the http object,
                // which carries the session from one login step to the next and on to logout.
                http.CookieDir = "memory";
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.AcceptLanguage = "en-US,en;q=0.9";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");
                http.AutoAddHostHeader = true;

                // Step one sends only the user ID, cut to at most 15 characters, and the service
                // name. The reply describes the account and holds the request id needed by step
                // two.
                string jPost = "{" + string.Format("\"entity\":\"{0}\",\"serviceName\":\"{1}\"",
                    username.LimitLength(15), "loginService") + "}";

                // Retry trace: the first null response drops cnt to 1 and retries after a second.
                // The second drops it to 0 and asks the user. From then on, each further null
                // response asks again after one second, until a response arrives or the user
                // answers No.
                var cnt = 2;
                Chilkat.HttpResponse resp;
                while (true)
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/loginapi/login", jPost);
                    if (resp != null) break;
                    cnt--;
                    Thread.Sleep(1000);
                    if (cnt > 0) continue;
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    var yesno = MessageBox.Show("Try Again ???", "Confirmation", MessageBoxButtons.YesNo);
                    if (yesno != DialogResult.Yes)
                        Environment.Exit(0);
                }

                var l1 = JsonConvert.DeserializeObject<LoginStep1Class>(resp.BodyStr);
                // When the reply carries messages but none is INFO/OK, every message is shown and
                // the process ends. A reply with no messages list passes this check.
                if (l1 != null && l1.messages != null && l1.messages.Exists(c => c.type == "INFO" && c.desc == "OK") == false)
                {
                    var sb = new StringBuilder();
                    for (int ij = 0; ij < l1.messages.Count; ij++)
                    {
                        sb.AppendLine(l1.messages[ij].type + "-" + l1.messages[ij].desc);
                    }
                    MessageBox.Show(sb.ToString());
                    Environment.Exit(0);
                }
                // An account whose secondary login option is DSC cannot continue on this password
                // path.
                if (l1 != null && l1.secLoginOptions == "DSC")
                {
                    MessageBox.Show("Kindly register DSC first...");
                    Environment.Exit(0);
                }

                funcName = "Auth";

                SetStatus("Authenticating...");
                if (l1 == null)
                {
                    MessageBox.Show("Error in Authentication...Object NULL");
                    Environment.Exit(0);
                }
                // Step two echoes the step-one account fields back unchanged and adds the encoded
                // password. The OTP and contact fields are sent as explicit nulls.
                LoginStep2Class l2 = new LoginStep2Class
                {
                    errors = l1.errors,
                    reqId = l1.reqId,
                    entity = l1.entity,
                    entityType = l1.entityType,
                    role = l1.role,
                    uidValdtnFlg = l1.uidValdtnFlg,
                    aadhaarMobileValidated = l1.aadhaarMobileValidated,
                    secAccssMsg = l1.secAccssMsg,
                    imagePath = l1.imagePath,
                    secLoginOptions = l1.secLoginOptions,
                    aadhaarLinkedWithUserId = l1.aadhaarLinkedWithUserId,
                    exemptedPan = l1.exemptedPan,
                    userConsent = l1.userConsent,
                    imgByte = l1.imgByte,

                    pass = pwd,
                    passValdtnFlg = null,
                    otpGenerationFlag = null,
                    otp = null,
                    otpValdtnFlg = null,
                    otpSourceFlag = null,
                    contactPan = null,
                    contactMobile = null,
                    contactEmail = null,
                    email = null,
                    mobileNo = null,
                    forgnDirEmailId = null,
                    serviceName = "loginService"
                };
                // NullValueHandling.Include writes the null members as JSON nulls instead of
                // omitting them, so the body keeps every field of the class.
                jPost = JsonConvert.SerializeObject(l2, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include });

                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.8,en;q=0.6";

                while (true)
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/loginapi/login", jPost);
                    if (resp != null) break;
                    var yesno = MessageBox.Show("Error during authenticating...Try Again ???", "Confirmation", MessageBoxButtons.YesNo);
                    if (yesno != DialogResult.Yes)
                        Environment.Exit(0);
                }
                var body = resp.BodyStr;
                var l3 = JsonConvert.DeserializeObject<LoginStep1Class>(body);
                if (l3 == null)
                {
                    MessageBox.Show("Error after Authentication...Object NULL");
                    Environment.Exit(0);
                }
                // When the portal reports that the user already has an active session, a third
                // request answers it with the validation flags set to "true" and the remark
                // "Continue".
                if (l3.messages != null && l3.messages.Exists(c => c.desc == "Session already active"))
                {
                    SetStatus("Authenticating...Force Login old Session...");
                    ForceLoginClass l4 = new ForceLoginClass
                    {
                        aadhaarLinkedWithUserId = l3.aadhaarLinkedWithUserId,
                        aadhaarMobileValidated = l3.aadhaarMobileValidated,
                        clientIp = l3.clientIp,
                        email = l3.email,
                        entity = l3.entity,
                        entityType = l3.entityType,
                        errors = l3.errors,
                        exemptedPan = l3.exemptedPan,
                        imagePath = l3.imagePath,
                        imgByte = l3.imgByte,
                        lastLoginSuccessFlag = l3.lastLoginSuccessFlag,
                        mobileNo = l3.mobileNo,
                        otpGenerationFlag = "true",
                        otpValdtnFlg = "true",
                        pass = null,
                        passValdtnFlg = "true",
                        remark = "Continue",
                        reqId = l3.reqId,
                        role = l3.role,
                        secAccssMsg = l3.secAccssMsg,
                        secLoginOptions = l3.secLoginOptions,
                        serviceName = "loginService",
                        uidValdtnFlg = l3.uidValdtnFlg,
                        userConsent = l3.userConsent,
                    };
                    jPost = JsonConvert.SerializeObject(l4, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include });

                    http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                    http.UserAgent = _agent;
                    http.AcceptLanguage = "en-GB,en-US;q=0.8,en;q=0.6";
                    while (true)
                    {
                        resp = http.PostJson("https://eportal.incometax.gov.in/iec/loginapi/login", jPost);
                        if (resp != null) break;
                        var yesno = MessageBox.Show("Error During Force Login old Session...Try Again ???", "Confirmation", MessageBoxButtons.YesNo);
                        if (yesno != DialogResult.Yes)
                            Environment.Exit(0);
                    }
                    // If the force-login reply cannot be parsed into an object, the previous reply
                    // is kept so the success check below still has something to test.
                    l3 = JsonConvert.DeserializeObject<LoginStep1Class>(resp.BodyStr) ?? l3;
                }

                // Success is an INFO message reading OK. Email and mobile number arrive
                // Base64-encoded and are decoded as UTF-8 only when present.
                if (l3.messages != null && l3.messages.Exists(c => c.type == "INFO" && c.desc == "OK"))
                {
                    SetStatus("Authenticated...");
                    if (l3.email.IsNotNull()) _emailId = Encoding.UTF8.GetString(Convert.FromBase64String(l3.email));
                    if (l3.mobileNo.IsNotNull()) _mobNo = Encoding.UTF8.GetString(Convert.FromBase64String(l3.mobileNo));
                    _ipAddress = l3.clientIp;
                    _rolecode = l3.userType = l3.userType;
                    return;
                }
                // On a refusal, every message description is shown, one per line, before exit.
                if (l3.messages != null)
                {
                    string msg = "";
                    for (int ij = 0; ij < l3.messages.Count; ij++)
                    {
                        msg += l3.messages[ij].desc + System.Environment.NewLine;
                    }
                    MessageBox.Show(msg);
                    Environment.Exit(0);
                }
                else
                {
                    MessageBox.Show("Error in Logging IN...Try again...");
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in " + funcName + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the logout service request on the existing http session. The response is ignored
        /// and any exception is swallowed, so logout never interrupts the caller.
        /// </summary>
        public void LogOutHttp()
        {
            if (http != null)
            {
                try
                {
                    SetStatus("Logging out...Plz wait...");
                    string dataToPost = "{\"serviceName\":\"logoutService\"}";
                    Chilkat.HttpResponse resp = http.PostJson("https://eportal.incometax.gov.in/iec/loginapi/login", dataToPost);
                }
                catch { }
            }
        }

        /// <summary>
        /// Performs the same login through the browser page: user ID, Continue, password, Continue,
        /// then optional follow-up buttons. Any exception shows its message and ends the process.
        /// </summary>
        public void NormalLogin(string userName, string password, bool maximize = true, string folderLoc = "", bool callingDirectly = true)
        {
            try
            {
                InitStatusWindow();
                SetStatus("Opening Browser...");
                Init(Browser.Chrome, folderLoc, false);
                MaximizeBrowser();
                SetStatus("Loading IncomeTax Website...");
                Goto("https://eportal.incometax.gov.in/iec/foservices/#/login");
                SetStatus("Entering UserName...");
                // This single wait allows up to 100 seconds and is reused for both the user-ID
                // page and the password page.
                WebDriverWait w = new WebDriverWait(_browser, TimeSpan.FromSeconds(100.0));
                try
                {
                    w.Until(d =>
                    {
                        try
                        {
                            // FindElementByName throws while the field is missing. The lambda
                            // turns that into false, so the wait keeps polling instead of failing
                            // at once.
                            var t11 = _browser.FindElementByName("panAdhaarUserId");
                            return t11.Displayed;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    });
                }
                catch { throw new Exception("Error in loading login page..."); }
                TypeByName("panAdhaarUserId", userName, false);
                SetStatus("Clicking Continue...");
                _tryCount = 0;
                IWebElement s = null;
                // The Continue label is polled every 1.2 seconds for up to 30 tries, about 36
                // seconds, before the process exits.
                while (true)
                {
                    s = _browser.FindElementsByTagName("span").FirstOrDefault(c => c.Text == "Continue");
                    if (s == null)
                    {
                        Thread.Sleep(1200);
                        _tryCount++;
                        if (_tryCount >= 30)
                        {
                            MessageBox.Show("Continue button not available on login page..try again...");
                            Environment.Exit(0);
                        }
                        continue;
                    }
                    break;
                }
                s.Click();
                SetStatus("Waiting for Password Page...");
                try
                {
                    w.Until(d =>
                    {
                        try
                        {
                            var t11 = _browser.FindElementById("passwordCheckBox");
                            return t11.Displayed;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    });
                }
                catch { throw new Exception("Error in loading password page..."); }
                try
                {
                    // FindElementById throws when the element is absent, and that is caught below,
                    // so the login goes on. Only a visible element with this id stops it.
                    var temp = _browser.FindElementById("mat-radio-3");
                    if (temp != null && temp.Displayed)
                    {
                        MessageBox.Show("Aadhaar OTP option enabled. Kindly disable it if you want to run automation.");
                        ExitBrowser();
                        Environment.Exit(0);
                    }
                }
                catch { }
                SetStatus("Entering Password...");
                // The checkbox is clicked before the password is typed, matching the order the
                // page takes them in.
                ClickById("passwordCheckBox");
                TypeByName("loginPasswordField", password, true);
                // Unlike the first Continue, this one is looked up once, with no polling.
                s = _browser.FindElementsByTagName("span").FirstOrDefault(c => c.Text == "Continue");
                if (s == null)
                {
                    MessageBox.Show("Continue button not available on password page..try again...");
                    Environment.Exit(0);
                }

                s.Click();
                SetStatus("Logging IN...");
                try
                {
                    Thread.Sleep(1200);
                    // The Login Here and Skip buttons may not appear. Each is looked for once
                    // after a 1.2 second pause and clicked only if found; lookup errors are
                    // ignored.
                    s = _browser.FindElementsByTagName("button").FirstOrDefault(c => c.Text.Trim() == "Login Here");
                    if (s != null) s.Click();
                }
                catch { }

                try
                {
                    Thread.Sleep(1200);
                    s = _browser.FindElementsByTagName("button").FirstOrDefault(c => c.Text.Trim() == "Skip");
                    if (s != null) s.Click();
                }
                catch { }
                // When maximize is true, the status window is hidden and the browser is maximized
                // again at the end.
                if (maximize)
                {
                    HideStatus();
                    MaximizeBrowser();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error during logging IN...Try again..." + ex.Message);
                Environment.Exit(0);
            }
        }

    }
}
