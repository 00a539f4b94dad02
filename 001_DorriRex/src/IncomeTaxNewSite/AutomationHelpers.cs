/*
 * Wraps one Selenium ChromeDriver and one Chilkat Http client in static fields, with helpers for
 * cookies, captcha capture, PDF re-encryption, gzip strings and substring edits. Init must run
 * first: it compares the installed Chrome major version with _browserVer, fetches a matching
 * chromedriver<ver>.exe into the assembly folder if none is there, then builds _browser with one
 * of three option sets. Nearly every other method acts on that static _browser, so all instances
 * drive the same browser. GetCookies and SetCookies move cookies between the Chilkat session and
 * the browser. ExitBrowser or ExitPhanthom releases the driver and nulls the field so Init can
 * start a new one.
 */
using Chilkat;
using its = iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Support.UI;
using Ionic.Zip;
using System.Net;
using System.Diagnostics;

namespace DorriRex.IncomeTaxNewSite
{
    public class AutomationHelpers
    {
        /// <summary>
        /// Folder of the running assembly; the chromedriver executables, the cache.txt marker and
        /// the extracted driver files all resolve against it.
        /// </summary>
        public static readonly string _folderLoc = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Minimum Chrome major version Init accepts, and the number in the driver file name; Init
        /// overwrites it with the installed major, so a browser at major 98 leaves 98 here for
        /// later calls.
        /// </summary>
        static int _browserVer = 97;

        /// <summary>
        /// User-Agent header that DownloadFile sends along with the browser's cookies.
        /// </summary>
        public static string _agent = @"Mozilla/5.0 (Windows NT 6.1; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/91.0.4472.106 Safari/537.36";
        /// <summary>
        /// The single driver shared by every instance and static helper; null until Init succeeds,
        /// and null again after ExitBrowser or ExitPhanthom.
        /// </summary>
        public static RemoteWebDriver _browser;
        /// <summary>
        /// Backing field for http; stays null until SetChilkatStatic runs.
        /// </summary>
        static Chilkat.Http _http;
        public static Http http
        {
            get { return _http; }
            set { _http = value; }
        }

        static bool IsWinXP()
        {
            var os = Environment.OSVersion;
            // Major 5 with minor 1 or above matches OS versions 5.1 and 5.2; 5.0 is excluded.
            return (os.Version.Major == 5 && os.Version.Minor >= 1);
        }

        public static void SetChilkatStatic()
        {
            // Replaces any earlier client. A failed unlock only shows LastErrorText: the client is
            // still kept and configured.
            http = new Http();
            bool success = http.UnlockComponent(@"CHILKAT_UNLOCK_CODE");
            if (success != true)
            {
                MessageBox.Show(http.LastErrorText);
            }
            // Makes Chilkat requests follow the system Internet Explorer proxy settings.
            http.UseIEProxy = true;
        }

        /// <summary>
        /// Reads the Cookie header of the last request this Http sent (LastHeader), not the
        /// response. Only the first header line containing "Cookie:" is used. Pairs are split on
        /// ';' and then on the first '=' only, so "a=b=c" gives name "a" and value "b=c". Returns
        /// an empty dictionary when no such line exists; Dictionary.Add throws if a name repeats.
        /// </summary>
        public Dictionary<string, string> GetCookies(Http http)
        {
            var headers = http.LastHeader;
            var headerLines = headers.Split(new[] { "\r\n" }, StringSplitOptions.None).ToList();
            var hdrs = headerLines.FirstOrDefault(c => c.Contains("Cookie:"));
            if (hdrs == null)
                return new Dictionary<string, string>();
            var cookieText = hdrs.Replace("Cookie:", "").Trim();
            var pairs = cookieText.Split(';');
            Dictionary<string, string> setCookies = new Dictionary<string, string>();
            for (int j = 0; j < pairs.Length; j++)
            {
                var pair = pairs[j].Trim();
                var nameValue = pair.Split(new[] { '=' }, 2);
                setCookies.Add(nameValue[0].Trim(), nameValue[1].Trim());
            }

            return setCookies;
        }

        /// <summary>
        /// Collects every Set-Cookie line of a response. For each, only the segment before the
        /// first ';' is taken as name=value, so attributes such as Path or Expires are dropped;
        /// "Set-Cookie: sid=ab=1; Path=/" gives sid -&gt; "ab=1". The indexer assignment lets a
        /// later line for the same name overwrite an earlier one.
        /// </summary>
        public Dictionary<string, string> GetCookies(HttpResponse res)
        {
            var headers = res.Header;
            var cookies = headers.Split(new[] { "\r\n" }, StringSplitOptions.None).ToList();
            var hdrs = cookies.Where(c => c.Contains("Set-Cookie")).ToList();
            var cookieValues = new Dictionary<string, string>();
            for (int j = 0; j < hdrs.Count; j++)
            {
                var header = hdrs[j];
                var c1 = header.Replace("Set-Cookie:", "").Trim();
                var src = c1.Split(';');
                for (int m = 0; m < src.Length; m++)
                {
                    var d = src[m];
                    // Segment 0 is the name=value pair; every later segment is an attribute and is
                    // ignored.
                    if (m == 0)
                    {
                        var nameValue = d.Split(new[] { '=' }, 2);
                        cookieValues[nameValue[0].Trim()] = nameValue[1].Trim();
                    }
                }
            }
            return cookieValues;
        }

        /// <summary>
        /// Cookies attach to the domain of the page currently open in _browser, so a page from the
        /// target site must be loaded first. By default the browser's existing cookies are wiped,
        /// so only the given set remains.
        /// </summary>
        internal void SetCookies(Dictionary<string, string> coke, bool deleteOldCookies = true)
        {
            if (deleteOldCookies)
                _browser.Manage().Cookies.DeleteAllCookies();
            for (int i = 0; i < coke.Count; i++)
            {
                _browser.Manage().Cookies.AddCookie(new OpenQA.Selenium.Cookie(coke.ElementAt(i).Key, coke.ElementAt(i).Value));
            }
        }

        /// <summary>
        /// Chrome is a visible window; ChromeHeadless has no window; ChromeI is visible but placed
        /// off-screen and can force PDFs to download instead of opening.
        /// </summary>
        public enum Browser
        {
            Chrome, ChromeHeadless, ChromeI
        }

        /// <summary>
        /// Runs in two phases: version check and driver download, then driver construction. A
        /// Chrome major below _browserVer sends the user to a help page and ends the process.
        /// Construction errors other than a locked profile are only shown, so _browser can remain
        /// null or keep its previous value afterwards.
        /// </summary>
        public void Init(Browser browser, string folderName = "", bool downloadDirect = false)
        {
            string chromeDriverVer = "chromedriver" + _browserVer + ".exe";
            try
            {
                // Takes the first browser entry whose name contains "CHROME" in any case.
                BrowserHelper chromeNew = BrowserHelper.GetBrowsers().Find(c => c.Name.ToUpper().Contains("CHROME"));
                if (chromeNew != null)
                {
                    // The major version is the text before the first dot; a major of 96 is below
                    // 97, so the app exits here.
                    if (Convert.ToInt32(chromeNew.Version.Split('.')[0]) < _browserVer)
                    {
                        MessageBox.Show("Kindly update your chrome browser. A help file would open on how to update chrome...", "Important Information!!!");
                        Process.Start("chrome.exe", "http://vendor-site.example/chrome/chromeupdate.html");
                        Environment.Exit(0);
                    }
                    // A newer Chrome raises _browserVer so the driver file name matches the
                    // installed major.
                    _browserVer = Convert.ToInt32(chromeNew.Version.Split('.')[0]);
                    chromeDriverVer = "chromedriver" + _browserVer + ".exe";
                    CheckAndDownloadChromeDriver(_browserVer);
                }
                else MessageBox.Show("Please make sure Google Chrome is installed in your machine.");
            }
            catch (Exception ex)
            {
                // Any failure while detecting the version lands here, such as a version that is
                // not numeric. If no driver for the current _browserVer exists, it tries a
                // download, then prompts and exits whatever the download result.
                MessageBox.Show("error: " + ex.Message);
                if (!File.Exists(_folderLoc + "\\chromedriver" + _browserVer + ".exe"))
                {
                    CheckAndDownloadChromeDriver(_browserVer);
                    MessageBox.Show("Kindly update your chrome browser. A help file would open on how to update chrome...", "Important Information!!!");
                    Process.Start("chrome.exe", "http://vendor-site.example/chrome/chromeupdate.html");
                    Environment.Exit(0);
                }
            }
            try
            {
                if (browser == Browser.ChromeHeadless)
                {
                    ChromeOptions chromeOptions = new ChromeOptions();
                    chromeOptions.AddArgument("--headless");
                    chromeOptions.AddArguments("--disable-popup-blocking");
                    chromeOptions.AddArguments("--disable-extensions");
                    chromeOptions.AddArguments("--disable-infobars");
                    chromeOptions.AddArguments("--disable-dev-shm-usage");
                    chromeOptions.AddArguments("--disable-lazy-frame-loading");
                    chromeOptions.AddArguments("--disable-lazy-image-loading");
                    chromeOptions.AddArguments("--disable-webassembly-lazy-compilation");
                    chromeOptions.AddArguments("--disable-backgrounding-occluded-windows");
                    // These three settings turn off Chrome's automation extension, the
                    // password-save offer and the "controlled by automated software" banner.
                    chromeOptions.AddAdditionalCapability("useAutomationExtension", false);
                    chromeOptions.AddUserProfilePreference("credentials_enable_service", false);
                    chromeOptions.AddExcludedArgument("enable-automation");
                    // A download folder is set only when one is given; an empty name leaves
                    // Chrome's default folder.
                    if (folderName != "")
                        chromeOptions.AddUserProfilePreference("download.default_directory", folderName);
                    // The service starts the versioned driver executable from the assembly folder;
                    // HideCommandPromptWindow keeps its console window from appearing.
                    var chromeDriverService = ChromeDriverService.CreateDefaultService(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), _folderLoc + "\\" + chromeDriverVer);
                    chromeDriverService.HideCommandPromptWindow = true;
                    _browser = new ChromeDriver(chromeDriverService, chromeOptions);
                }
                else if (browser == Browser.Chrome)
                {
                    ChromeOptions chromeOptions = new ChromeOptions();
                    chromeOptions.AddArguments("--disable-extensions");
                    chromeOptions.AddArguments("--disable-popup-blocking");
                    chromeOptions.AddArguments("--disable-infobars");
                    chromeOptions.AddArguments("--disable-dev-shm-usage");
                    chromeOptions.AddArguments("--disable-lazy-frame-loading");
                    chromeOptions.AddArguments("--disable-lazy-image-loading");
                    chromeOptions.AddArguments("--disable-webassembly-lazy-compilation");
                    chromeOptions.AddArguments("--disable-backgrounding-occluded-windows");
                    // The presence of cache.txt switches on a persistent profile so logins survive
                    // restarts. The path is the parent of roaming AppData plus
                    // Local\Google\Chrome\AutoProfile. Only one Chrome can use that folder at a
                    // time, which the catch below handles.
                    if (File.Exists(AutomationHelpers._folderLoc + "\\cache.txt"))
                    {
                        var userPath = Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                        userPath += @"\Local\Google\Chrome\AutoProfile";
                        chromeOptions.AddArgument("--user-data-dir=" + userPath);
                    }
                    chromeOptions.AddAdditionalCapability("useAutomationExtension", false);
                    chromeOptions.AddUserProfilePreference("credentials_enable_service", false);
                    chromeOptions.AddExcludedArgument("enable-automation");
                    var chromeDriverService = ChromeDriverService.CreateDefaultService(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), _folderLoc + "\\" + chromeDriverVer);
                    chromeDriverService.HideCommandPromptWindow = true;
                    if (folderName != "")
                        chromeOptions.AddUserProfilePreference("download.default_directory", folderName);
                    _browser = new ChromeDriver(chromeDriverService, chromeOptions);
                }
                else if (browser == Browser.ChromeI)
                {
                    ChromeOptions chromeOptions = new ChromeOptions();
                    chromeOptions.AddArguments("--disable-popup-blocking");
                    chromeOptions.AddArguments("--disable-extensions");
                    chromeOptions.AddArguments("--disable-infobars");
                    chromeOptions.AddArguments("--disable-dev-shm-usage");
                    chromeOptions.AddArguments("--disable-lazy-frame-loading");
                    chromeOptions.AddArguments("--disable-lazy-image-loading");
                    chromeOptions.AddArguments("--disable-webassembly-lazy-compilation");
                    chromeOptions.AddArguments("--disable-backgrounding-occluded-windows");
                    chromeOptions.AddAdditionalCapability("useAutomationExtension", false);
                    chromeOptions.AddUserProfilePreference("credentials_enable_service", false);
                    chromeOptions.AddExcludedArgument("enable-automation");
                    if (File.Exists(AutomationHelpers._folderLoc + "\\cache.txt"))
                    {
                        var userPath = Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                        userPath += @"\Local\Google\Chrome\AutoProfile";
                        chromeOptions.AddArgument("--user-data-dir=" + userPath);
                    }
                    // Moves the window far off-screen, so it runs unseen but is not headless.
                    chromeOptions.AddArgument("--window-position=-32000,-32000");
                    if (folderName != "")
                        chromeOptions.AddUserProfilePreference("download.default_directory", folderName);
                    // Makes Chrome save PDFs to the download folder instead of showing them in its
                    // viewer.
                    if (downloadDirect)
                        chromeOptions.AddUserProfilePreference("plugins.always_open_pdf_externally", true);
                    var chromeDriverService = ChromeDriverService.CreateDefaultService(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), _folderLoc + "\\" + chromeDriverVer);
                    chromeDriverService.HideCommandPromptWindow = true;
                    _browser = new ChromeDriver(chromeDriverService, chromeOptions);
                }
            }
            catch (Exception ex)
            {
                // A second launch on the same profile folder fails with this message; the app
                // exits rather than carry on without a browser.
                if (ex.Message.Contains("user data directory is already in use"))
                {
                    MessageBox.Show("Kindly close existing chrome automation windows and try again...");
                    Environment.Exit(0);
                }
                MessageBox.Show("Init:" + ex.Message);
            }
        }

        /// <summary>
        /// Does nothing when chromedriver&lt;ver&gt;.exe already exists. The zip is named after the
        /// version, e.g. chromedriver98.zip, and its host alternates between two names depending on
        /// whether the current second is even.
        /// </summary>
        void CheckAndDownloadChromeDriver(int ver)
        {
            if (!File.Exists(_folderLoc + "\\chromedriver" + ver + ".exe"))
            {
                try
                {
                    var page = "vendor-site";
                    if (DateTime.Now.Second % 2 == 0)
                        page = "vendor-mirror";
                    MessageBox.Show("Downloading new Chrome automation tool, Kindly wait...");
                    FrmDownload frm = new FrmDownload("https://www." + page + ".example/updates/chromedriver" + ver + ".zip", "chromedriver" + ver + ".zip");
                    frm.ShowDialog();
                    try
                    {
                        // Kills every running chromedriver process so extraction can overwrite the
                        // driver files; any failure here is ignored.
                        var conm = Process.GetProcessesByName("chromedriver");
                        foreach (var proc in conm)
                        {
                            proc.Kill();
                        }
                    }
                    catch { }
                    // Short pause after the kills before the zip is opened.
                    System.Threading.Thread.Sleep(1000);
                    // The zip is looked for under the current working directory, but it is
                    // extracted into _folderLoc and then deleted.
                    if (File.Exists("chromedriver" + ver + ".zip"))
                    {
                        ReadOptions options = new ReadOptions();
                        using (var zipper = ZipFile.Read("chromedriver" + ver + ".zip", options))
                        {
                            zipper.ExtractAll(_folderLoc, ExtractExistingFileAction.OverwriteSilently);
                        }
                        BrowserHelper.MarkExecutable(_folderLoc + "\\chromedriver" + ver + ".exe");
                        File.Delete("chromedriver" + ver + ".zip");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Codes must be two digits with zero padding: "09" returns Delhi, while "9" or any unknown
        /// code returns an empty string.
        /// </summary>
        public string GetStateName(string code)
        {
            Dictionary<string, string> stateDict = new Dictionary<string, string>() { { "01", "Andaman and Nicobar islands" }, { "02", "Andhra Pradesh" }, { "03", "Arunachal Pradesh" }, { "04", "Assam" }, { "05", "Bihar" }, { "06", "Chandigarh" }, { "07", "Dadra Nagar and Haveli" }, { "08", "Daman and Diu" }, { "09", "Delhi" }, { "10", "Goa" }, { "11", "Gujarat" }, { "12", "Haryana" }, { "13", "Himachal Pradesh" }, { "14", "Jammu and Kashmir" }, { "15", "Karnataka" }, { "16", "Kerala" }, { "17", "Lakshadweep" }, { "18", "Madhya Pradesh" }, { "19", "Maharashtra" }, { "20", "Manipur" }, { "21", "Meghalaya" }, { "22", "Mizoram" }, { "23", "Nagaland" }, { "24", "Orissa" }, { "25", "Pondicherry" }, { "26", "Punjab" }, { "27", "Rajasthan" }, { "28", "Sikkim" }, { "29", "Tamil Nadu" }, { "30", "Tripura" }, { "31", "Uttar Pradesh" }, { "32", "West Bengal" }, { "33", "Chhattisgarh" }, { "34", "Uttarakhand" }, { "35", "Jharkhand" }, { "36", "Telangana" }, { "37", "Ladakh" } };
            if (stateDict.ContainsKey(code))
                return stateDict[code];
            else
                return "";
        }


        public static Image GetCaptchaById(string id)
        {
            try
            {
                string captchaLoc = @"C://zoom.txt";
                if (File.Exists(captchaLoc))
                {
                    string capSize = File.ReadAllText(captchaLoc);
                    string scriptArg = "document.body.style.zoom = '" + capSize + "%';";
                    IJavaScriptExecutor executor = _browser;
                    executor.ExecuteScript(scriptArg);
                }
            }
            catch { }
            byte[] byteArray = ((ITakesScreenshot)_browser).GetScreenshot().AsByteArray;
            using (var ms = new MemoryStream(byteArray))
            using (var screen = new Bitmap(ms))
            {
                var ctpt = _browser.FindElement(By.Id(id));
                var cropArea = new Rectangle(ctpt.Location, ctpt.Size);
                return screen.Clone(cropArea, screen.PixelFormat);
            }
        }

        /// <summary>
        /// Same steps as GetCaptchaById, but finds the element by XPath and clones with
        /// PixelFormat.Undefined.
        /// </summary>
        public static Image GetCaptchaByXpath(string xpath)
        {
            try
            {
                string captchaLoc = @"C://zoom.txt";
                if (File.Exists(captchaLoc))
                {
                    string capSize = File.ReadAllText(captchaLoc);
                    string scriptArg = "document.body.style.zoom = '" + capSize + "%';";
                    IJavaScriptExecutor executor = _browser;
                    executor.ExecuteScript(scriptArg);
                }
            }
            catch { }
            byte[] byteArray = ((ITakesScreenshot)_browser).GetScreenshot().AsByteArray;
            using (var ms = new MemoryStream(byteArray))
            using (var screen = new Bitmap(ms))
            {
                var ctpt = _browser.FindElement(By.XPath(xpath));
                var cropArea = new Rectangle(ctpt.Location, ctpt.Size);
                return screen.Clone(cropArea, System.Drawing.Imaging.PixelFormat.Undefined);
            }
        }

        /// <summary>
        /// Downloads with WebClient, sending the browser's cookies and _agent so the request shares
        /// the browser session. Errors only show a message box, and the caller gets no signal of
        /// failure.
        /// </summary>
        private void DownloadFile(IWebDriver driver, string url, string localPath)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.Cookie] = CookieString(driver);
                    client.Headers[HttpRequestHeader.UserAgent] = _agent;

                    //download the file
                    client.DownloadFile(url, localPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in Fetching Captcha" + ex.Message);
            }
        }

        /// <summary>
        /// Cookies sid=1 and lang=en give "sid=1; lang=en"; with no cookies the result is an empty
        /// string.
        /// </summary>
        public string CookieString(IWebDriver driver)
        {
            var cookies = driver.Manage().Cookies.AllCookies;
            return string.Join("; ", cookies.Select(c => string.Format("{0}={1}", c.Name, c.Value)));
        }

        /// <summary>
        /// Like ExitBrowser, but disposes the driver instead of calling Quit; both null the field
        /// so Init can create a new driver.
        /// </summary>
        public static void ExitPhanthom()
        {
            if (_browser != null)
            {
                _browser.Dispose();
                _browser = null;
            }
        }

        public static void ExitBrowser()
        {
            if (_browser != null)
            {
                _browser.Quit();
                _browser = null;
            }
        }

        /// <summary>
        /// Opens fileName with the password as ASCII bytes and writes a copy to filePath with no
        /// user password, the same owner password, printing and copying allowed, AES-128 and
        /// unencrypted metadata. On any failure, such as a wrong password, the original is copied
        /// unchanged over filePath.
        /// </summary>
        public void DecryptPdf(string fileName, string password, string filePath)
        {
            try
            {
                its.PdfReader pdfrd;
                pdfrd = new its.PdfReader(fileName, Encoding.ASCII.GetBytes(password));
                try
                {
                    if (File.Exists(filePath))
                        File.Delete(filePath);
                    using (var fs = new FileStream(filePath, FileMode.Create))
                    {
                        its.PdfStamper ps = new its.PdfStamper(pdfrd, fs);
                        ps.SetEncryption(null, Encoding.ASCII.GetBytes(password), its.PdfWriter.ALLOW_PRINTING | its.PdfWriter.ALLOW_COPY, its.PdfWriter.ENCRYPTION_AES_128 | its.PdfWriter.DO_NOT_ENCRYPT_METADATA);
                        ps.Close();
                    }
                }
                finally
                {
                    // The reader is closed even when stamping fails; the outer catch then makes
                    // the plain copy.
                    pdfrd.Close();
                }
            }
            catch
            {
                File.Copy(fileName, filePath, true);
            }
        }

        /// <summary>
        /// Navigates by assigning window.location through script, with url placed inside a
        /// single-quoted JavaScript string. Any exception is caught and dropped, so the caller
        /// cannot tell whether navigation happened.
        /// </summary>
        public void Goto(string url)
        {
            try
            {
                IJavaScriptExecutor jsExec = _browser;
                string edge = "window.location='" + url + "'";
                jsExec.ExecuteScript(edge);
            }
            catch (Exception ex)
            {
                string ss = ex.Message;
            }
        }

        /// <summary>
        /// Same navigation through location.href, but exceptions reach the caller.
        /// </summary>
        public void GotoUsingJs(string url)
        {
            IJavaScriptExecutor jsExec = _browser;
            jsExec.ExecuteScript("window.location.href='" + url + "'");
        }

        /// <summary>
        /// Runs any script on the current page and discards its return value.
        /// </summary>
        public void ExecuteJsScript(string script)
        {
            IJavaScriptExecutor jsExec = _browser;
            jsExec.ExecuteScript(script);
        }

        public void ClickById(string cntrlId)
        {
            _browser.FindElement(By.Id(cntrlId)).Click();
        }

        public void ClickByName(string cntrlId)
        {
            _browser.FindElement(By.Name(cntrlId)).Click();
        }

        public void SubmitById(string cntrlId)
        {
            _browser.FindElement(By.Id(cntrlId)).Submit();
        }

        /// <summary>
        /// A disabled element is found but left alone; a missing one still throws.
        /// </summary>
        public void ClickByIdIfEnabled(string cntrlId)
        {
            var element = _browser.FindElement(By.Id(cntrlId));
            if (element.Enabled)
                element.Click();
        }

        public void ClearById(string cntrlId)
        {
            _browser.FindElement(By.Id(cntrlId)).Clear();
            // Fixed one-second pause after every clear, which also applies when TypeByIdIfEnabled
            // clears first.
            Thread.Sleep(1000);
        }

        public void ClearByXpath(string cntrlId)
        {
            _browser.FindElementByXPath(cntrlId).Clear();
            Thread.Sleep(1000);
        }

        public void TypeById(string cntrlId, string data)
        {
            // With empty data the element is never looked up, so a missing id does not throw.
            if (data != "")
                _browser.FindElement(By.Id(cntrlId)).SendKeys(data);
        }

        public void TypeByIdIfEnabled(string cntrlId, string data, bool clear = false)
        {
            var element = _browser.FindElement(By.Id(cntrlId));
            // Skips the element when it is disabled or its readonly attribute reads "true";
            // nothing is typed then.
            if(element.Enabled && element.GetAttribute("readonly") != "true")
            {
                // Clearing goes through ClearById, which looks the element up again and adds the
                // one-second pause.
                if (clear)
                    ClearById(cntrlId);
                element.SendKeys(data);
            }
        }

        /// <summary>
        /// Looks the element up again for each action; with clear set, the field is emptied before
        /// the keys are sent.
        /// </summary>
        public void TypeByName(string cntrlId, string data, bool clear = false)
        {
            if (clear)
                _browser.FindElement(By.Name(cntrlId)).Clear();
            _browser.FindElement(By.Name(cntrlId)).SendKeys(data);
        }

        public string ReadById(string cntrlId)
        {
            // FindElement runs twice; when nothing matches, the first call throws
            // NoSuchElementException.
            return _browser.FindElement(By.Id(cntrlId)) != null ? _browser.FindElement(By.Id(cntrlId)).Text : "";
        }

        public string ReadValueByName(string cntrlName)
        {
            // Returns the value attribute rather than the visible text, which suits input fields.
            return _browser.FindElement(By.Name(cntrlName)) != null ? _browser.FindElement(By.Name(cntrlName)).GetAttribute("value") : "";
        }

        public void ClickByXpath(string cntrlId)
        {
            _browser.FindElement(By.XPath(cntrlId)).Click();
        }

        public void TypeByXpath(string cntrlId, string data, bool clear = false)
        {
            if (clear)
                _browser.FindElement(By.XPath(cntrlId)).Clear();
            _browser.FindElement(By.XPath(cntrlId)).SendKeys(data);
        }

        public string ReadByXpath(string cntrlId)
        {
            return _browser.FindElement(By.XPath(cntrlId)) != null ? _browser.FindElement(By.XPath(cntrlId)).Text : "";
        }

        /// <summary>
        /// Unlike ReadByXpath, the text is trimmed, and a missing element throws.
        /// </summary>
        public string GetXpathValue(string xpath)
        {
            return _browser.FindElement(By.XPath(xpath)).Text.Trim();
        }

        /// <summary>
        /// Selects by the option's value attribute, not its visible text. This variant swallows
        /// every error, such as a missing element or value; the Name and XPath variants let errors
        /// reach the caller.
        /// </summary>
        public static void DropDownById(string cntrlId, string value)
        {
            try
            {
                SelectElement demo = new SelectElement(_browser.FindElement(By.Id(cntrlId)));
                demo.SelectByValue(value);
            }
            catch
            {
            }
        }

        public static void DropDownByName(string cntrlId, string value)
        {
            SelectElement demo = new SelectElement(_browser.FindElement(By.Name(cntrlId)));
            demo.SelectByValue(value);
        }

        public static void DropDownByXpath(string cntrlId, string value)
        {
            SelectElement demo = new SelectElement(_browser.FindElement(By.XPath(cntrlId)));
            demo.SelectByValue(value);
        }

        public void SetAttribute(IWebElement element, string attName, string attValue)
        {
            // Sets any attribute through script, passing element, name and value as script
            // arguments.
            _browser.ExecuteScript("arguments[0].setAttribute(arguments[1], arguments[2]);", element, attName, attValue);
        }

        internal void MaximizeBrowser()
        {
            _browser.Manage().Window.Maximize();
        }

        internal void MinimizeBrowser()
        {
            _browser.Manage().Window.Minimize();
        }

        /// <summary>
        /// Gzips a string whose characters are taken as single bytes. Casting each char to byte
        /// keeps only its low 8 bits, so the text returns intact from UnZip only when every
        /// character is at most U+00FF. The compressed bytes are packed one per char, which UnZip
        /// reverses.
        /// </summary>
        public static string Zip(string value)
        {
            //Transform string into byte[]  
            byte[] byteArray = new byte[value.Length];
            int indexBA = 0;
            foreach (char item in value.ToCharArray())
            {
                byteArray[indexBA++] = (byte)item;
            }

            //Prepare for compress
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.Compression.GZipStream sw = new System.IO.Compression.GZipStream(ms,
                System.IO.Compression.CompressionMode.Compress);

            //Compress
            sw.Write(byteArray, 0, byteArray.Length);
            // Closing flushes the last block and the gzip trailer; reading ms before this gives
            // incomplete data.
            sw.Close();

            //Transform byte[] zip data to string
            byteArray = ms.ToArray();
            System.Text.StringBuilder sB = new System.Text.StringBuilder(byteArray.Length);
            foreach (byte item in byteArray)
            {
                sB.Append((char)item);
            }
            ms.Close();
            sw.Dispose();
            ms.Dispose();
            return sB.ToString();
        }

        /// <summary>
        /// Reverses Zip: each char becomes one byte, the bytes are gunzipped, and each output byte
        /// becomes a char in the range 0 to 255.
        /// </summary>
        public static string UnZip(string value)
        {
            //Transform string into byte[]
            byte[] byteArray = new byte[value.Length];
            int indexBA = 0;
            foreach (char item in value.ToCharArray())
            {
                byteArray[indexBA++] = (byte)item;
            }

            //Prepare for decompress
            System.IO.MemoryStream ms = new System.IO.MemoryStream(byteArray);
            System.IO.Compression.GZipStream sr = new System.IO.Compression.GZipStream(ms,
                System.IO.Compression.CompressionMode.Decompress);

            //Decompress until the end of the stream
            System.IO.MemoryStream result = new System.IO.MemoryStream();
            byte[] buffer = new byte[4096];
            int read;
            // Reads 4096-byte chunks until Read returns 0; an empty input skips reading entirely
            // and yields an empty string.
            while (byteArray.Length > 0 && (read = sr.Read(buffer, 0, buffer.Length)) > 0)
                result.Write(buffer, 0, read);
            byteArray = result.ToArray();
            int rByte = byteArray.Length;

            //Transform byte[] unzip data to string
            System.Text.StringBuilder sB = new System.Text.StringBuilder(rByte);
            for (int i = 0; i < rByte; i++)
            {
                sB.Append((char)byteArray[i]);
            }
            sr.Close();
            ms.Close();
            sr.Dispose();
            ms.Dispose();
            result.Dispose();
            return sB.ToString();
        }

        /// <summary>
        /// With str "a[x]b", p1 "[" and p2 "]": start 1, l1 2, l2 3, so the result is "x". It
        /// returns empty when p1 is missing, when p2 is not found after p1, or when an empty p1 at
        /// position 0 makes l1 zero.
        /// </summary>
        public string GetStringBetween(string str, string p1, string p2)
        {
            int start = str.IndexOf(p1);
            if (start < 0)
                return "";
            int l1 = (start + p1.Length);
            int l2 = (str.IndexOf(p2, l1));
            if (l1 > 0 && l2 > 0)
                return str.Substring(l1, l2 - l1);
            else return "";
        }

        /// <summary>
        /// Replaces every occurrence of p1+old+p2, not only the first. When the markers are not
        /// found, the old text is "" and only adjacent pairs such as "[]" change, e.g. to "[new]".
        /// </summary>
        public string SetStringBetween(string mainStr, string p1, string p2, string newStr)
        {
            string c = GetStringBetween(mainStr, p1, p2);
            var newString = mainStr.Replace(p1 + c + p2, p1 + newStr + p2);
            return newString;
        }
    }
}
