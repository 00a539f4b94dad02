/*
 * Starts and configures the Selenium browser held in the shared static _browser, and provides the
 * small element helpers and e-filing registration steps that drive it. Init runs first. It checks
 * the installed Chrome major version against _browserVer, makes sure a matching chromedriver
 * executable is in _folderLoc, and then builds the options for the requested Browser value. Every
 * later helper works on _browser, so it must not be null. ExitBrowser and ExitPhanthom dispose it
 * and reset it to null. The captcha is either downloaded over HTTP with the browser's cookies or
 * cropped from a screenshot, and DecryptPdf rewrites a password-protected PDF.
 */
using iTextSharp.text.pdf;
using Microsoft.Win32;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Support.UI;
using OpenQA.Selenium.Support.Extensions;
using System;
using System.Reflection;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
namespace DorriRex
{
    partial class Automation
    {
        /// <summary>
        /// folderName becomes the download directory only when it is non-empty, and downloadDirect
        /// is read only by the ChromeI branch. Errors in the second try block are shown as a
        /// message and swallowed, which leaves _browser as it was.
        /// </summary>
        public void Init(Browser browser, string folderName = "", bool downloadDirect = false)
        {
            // The assembly's folder is given to the driver service as its directory, while the
            // second argument carries the driver's full path under _folderLoc.
            string chromeFilePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The name starts from the current _browserVer, so the catch block below and the later
            // branches still have a file name if detection fails.
            string chromeDriverName = "chromedriver" + _browserVer + ".exe";
            try
            {
                // Takes the first detected browser whose upper-cased name contains CHROME.
                BrowserHelper chrome = BrowserHelper.GetBrowsers().Find(c => c.Name.ToUpper().Contains("CHROME"));
                if (chrome != null)
                {
                    // The major version is the text before the first dot, e.g. 96.0.4664.45 gives
                    // 96. If it is below _browserVer, the user sees a prompt, a help page opens in
                    // Chrome and the process ends. Non-numeric text makes Convert throw, which is
                    // handled by the catch below.
                    if (Convert.ToInt32(chrome.Version.Split('.')[0]) < _browserVer)
                    {
                        MessageBox.Show("Kindly update your chrome browser. A help file would open on how to update chrome...", "Important Information!!!");
                        Process.Start("chrome.exe", "http://vendor-portal.example/chrome/chromeupdate.html");
                        Environment.Exit(0);
                    }
                    // Otherwise _browserVer follows the installed browser. For example, with
                    // _browserVer 96 and Chrome 98 installed, the driver name becomes
                    // chromedriver98.exe and that version is downloaded if it is missing.
                    _browserVer = Convert.ToInt32(chrome.Version.Split('.')[0]);
                    chromeDriverName = "chromedriver" + _browserVer + ".exe";
                    CheckAndDownloadChromeDriver(_browserVer);
                }
                else
                    MessageBox.Show("Please make sure Google Chrome is installed in your machine.");
            }
            catch (Exception ex)
            {
                // After any detection error, if the driver for the current _browserVer is absent,
                // a download is attempted and then the process exits after the update prompt. If
                // the driver is present, Init goes on with it.
                MessageBox.Show("error: " + ex.Message);
                if(!System.IO.File.Exists(_folderLoc+"\\chromedriver"+_browserVer+".exe"))
                { 
                    CheckAndDownloadChromeDriver(_browserVer);
                    MessageBox.Show("Kindly update your chrome browser. A help file would open on how to update chrome...", "Important Information!!!");
                    Process.Start("chrome.exe", "http://vendor-portal.example/chrome/chromeupdate.html");
                    Environment.Exit(0);
                }
             }

            try
            {
                // A phantom.txt file in _folderLoc stops the launch with a message. Without that
                // file, a headless Chrome is started with the versioned driver.
                if (browser == DorriRex.Automation.Browser.Phantom)
                {
                    if (System.IO.File.Exists(_folderLoc + "\\phantom.txt"))
                        MessageBox.Show("Phantom Error!!!");
                    else
                    {
                        ChromeOptions cOption = new ChromeOptions();
                        cOption.AddArgument("--headless");
                        var driverService = ChromeDriverService.CreateDefaultService(chromeFilePath, _folderLoc + "\\" + chromeDriverName);
                        driverService.HideCommandPromptWindow = true;
                        _browser = new ChromeDriver(driverService, cOption);
                    }
                }
                // The values tested from here on differ from Phantom, so at most one branch
                // creates a driver.
                if (browser == DorriRex.Automation.Browser.ChromeHeadless)
                {
                    ChromeOptions cOption = new ChromeOptions();
                    cOption.AddArgument("--headless");
                    cOption.AddArguments("--disable-lazy-frame-loading");
                    cOption.AddArguments("--disable-lazy-image-loading");
                    cOption.AddArguments("--disable-webassembly-lazy-compilation");
                    cOption.AddArguments("--disable-backgrounding-occluded-windows");
                    var driverService = ChromeDriverService.CreateDefaultService(chromeFilePath, _folderLoc + "\\" + chromeDriverName);
                    driverService.HideCommandPromptWindow = true;
                    _browser = new ChromeDriver(driverService, cOption);
                }
                else if (browser == DorriRex.Automation.Browser.Chrome)
                {
                    ChromeOptions cOption = new ChromeOptions();
                    cOption.AddArguments("--disable-extensions");
                    cOption.AddArguments("--disable-popup-blocking");
                    cOption.AddArguments("--disable-infobars");
                    cOption.AddArguments("--disable-dev-shm-usage");
                    cOption.AddArguments("--ignore-certificate-errors");
                    cOption.AddArguments("--disable-lazy-frame-loading");
                    cOption.AddArguments("--disable-lazy-image-loading");
                    cOption.AddArguments("--disable-webassembly-lazy-compilation");
                    cOption.AddArguments("--disable-backgrounding-occluded-windows");
                    ChromeDriverService driverService;

                    // These three settings drop the automation extension and the enable-automation
                    // switch, and turn off Chrome's offer to save passwords.
                    cOption.AddAdditionalCapability("useAutomationExtension", false);
                    cOption.AddUserProfilePreference("credentials_enable_service", false);
                    cOption.AddExcludedArgument("enable-automation");
                    driverService = ChromeDriverService.CreateDefaultService(chromeFilePath, _folderLoc + "\\" + chromeDriverName);
                    driverService.HideCommandPromptWindow = true;
                    // With an empty folderName, Chrome keeps its own default download folder.
                    if (folderName != "")
                        cOption.AddUserProfilePreference("download.default_directory", folderName);
                    _browser = new ChromeDriver(driverService, cOption);
                }
                else if (browser == DorriRex.Automation.Browser.ChromeI)
                {
                    ChromeOptions cOption = new ChromeOptions();
                    cOption.AddArguments("--disable-popup-blocking");
                    cOption.AddArguments("--disable-extensions");
                    cOption.AddArguments("--disable-infobars");
                    cOption.AddArguments("--disable-dev-shm-usage");
                    cOption.AddArguments("--ignore-certificate-errors");
                    cOption.AddArguments("--disable-lazy-frame-loading");
                    cOption.AddArguments("--disable-lazy-image-loading");
                    cOption.AddArguments("--disable-webassembly-lazy-compilation");
                    cOption.AddArguments("--disable-backgrounding-occluded-windows");
                    cOption.AddAdditionalCapability("useAutomationExtension", false);
                    cOption.AddUserProfilePreference("credentials_enable_service", false);
                    cOption.AddExcludedArgument("enable-automation");
                    // Puts the window far off screen, so a normal, non-headless browser runs out
                    // of the user's sight.
                    cOption.AddArgument("--window-position=-32000,-32000");
                    if (folderName != "")
                        cOption.AddUserProfilePreference("download.default_directory", folderName);
                    // Makes Chrome save PDFs to disk instead of showing them in its built-in
                    // viewer, so they land in the download folder.
                    if(downloadDirect)
                        cOption.AddUserProfilePreference("plugins.always_open_pdf_externally", true);
                    var driverService = ChromeDriverService.CreateDefaultService(chromeFilePath, _folderLoc + "\\" + chromeDriverName);
                    driverService.HideCommandPromptWindow = true;
                    _browser = new ChromeDriver(driverService, cOption);
                }
                else if (browser == Browser.Chromexp)
                {
                    try
                    {

                        BrowserHelper chrome = BrowserHelper.GetBrowsers().Find(c => c.Name.ToUpper().Contains("CHROME"));
                        if (chrome != null)
                        {
                            // In this branch an old version only gives a warning, and detection
                            // errors are ignored. The branch also uses the fixed
                            // chromedriverxp.exe instead of the versioned driver.
                            if (Convert.ToInt32(chrome.Version.Split('.')[0]) < 40)
                                MessageBox.Show("Please update Google Chrome browser.");
                        }
                        else
                            MessageBox.Show("Please make sure Google Chrome is installed in your machine.");
                    }
                    catch
                    {
                    }
                    ChromeOptions cOption = new ChromeOptions();
                    cOption.AddArguments("test-type");
                    cOption.AddArguments("--disable-extensions");
                    cOption.AddArguments("--disable-popup-blocking");
                  
                    // The driver name here has no _folderLoc prefix.
                    var driverService = ChromeDriverService.CreateDefaultService(chromeFilePath, "chromedriverxp.exe");
                    driverService.HideCommandPromptWindow = true;
                    _browser = new ChromeDriver(driverService, cOption);
                }
                else if (browser == Browser.ChromeIxp)
                {
                    try
                    {

                        BrowserHelper chrome = BrowserHelper.GetBrowsers().Find(c => c.Name.ToUpper().Contains("CHROME"));
                        if (chrome != null)
                        {
                            if (Convert.ToInt32(chrome.Version.Split('.')[0]) < 40)
                                MessageBox.Show("Please update Google Chrome browser.");
                        }
                        else
                            MessageBox.Show("Please make sure Google Chrome is installed in your machine.");
                    }
                    catch
                    {
                    }
                    ChromeOptions cOption = new ChromeOptions();
                    cOption.AddArguments("test-type");
                    cOption.AddArguments("--disable-popup-blocking");
                    cOption.AddArguments("--disable-extensions");
                    // Same off-screen placement as ChromeI, with the download folder set when
                    // folderName is given.
                    cOption.AddArgument("--window-position=-32000,-32000");
                    if(folderName !="")
                        cOption.AddUserProfilePreference("download.default_directory", folderName);
                    var driverService = ChromeDriverService.CreateDefaultService(chromeFilePath, "chromedriverxp.exe");
                    driverService.HideCommandPromptWindow = true;
                    _browser = new ChromeDriver(driverService, cOption);
                }
                else if (browser == Browser.Firefox)
                {
                    FirefoxOptions options = new FirefoxOptions();
                    string firefoxPath = "";
                    // Looks in the two standard Program Files locations first, then reads a path
                    // from firefox.txt. If that file is missing, ReadAllText throws and the outer
                    // catch shows the error, so no driver is created.
                    if (System.IO.File.Exists( "C:\\Program Files\\Mozilla Firefox\\firefox.exe"))
                        firefoxPath = "C:\\Program Files\\Mozilla Firefox\\firefox.exe";
                    else if (System.IO.File.Exists( "C:\\Program Files (x86)\\Mozilla Firefox\\firefox.exe"))
                        firefoxPath = "C:\\Program Files (x86)\\Mozilla Firefox\\firefox.exe";
                    else
                        firefoxPath = System.IO.File.ReadAllText(_folderLoc + "//firefox.txt");
                    // A path read from firefox.txt that names no existing file ends the process
                    // after telling the user where to put the path.
                    if (!System.IO.File.Exists(firefoxPath))
                    {
                        MessageBox.Show("Specify firefox browser location in " + _folderLoc + "\\firefox.txt");
                        Environment.Exit(0);
                    }
                    options.BrowserExecutableLocation = firefoxPath;
                    if (folderName != "")
                    {
                        options.SetPreference("browser.download.folderList", 2); //set the firefox setting to specify a custom download directory.
                        options.SetPreference("browser.download.dir", folderName);  // Set the custom download directory     
                        options.SetPreference("browser.download.manager.showWhenStarting", false);  // doesn't display the download dialog download manager  
                        options.SetPreference("browser.helperApps.neverAsk.saveToDisk", "application/pdf"); //have Firefox make use of the specified application and not ask us what to do 
                        // Turning off the built-in PDF viewer, together with the never-ask
                        // settings, makes PDFs save straight into folderName.
                        options.SetPreference("pdfjs.disabled", true);
                        options.SetPreference("pdfjs.enabledCache.state", false);
                        options.SetPreference("browser.helperApps.neverAsk.openFile", "application/pdf");
                    }
                    FirefoxDriverService driverService = null;
                    // The Firefox driver executable is looked up in _folderLoc.
                    driverService = FirefoxDriverService.CreateDefaultService(_folderLoc);
                    driverService.HideCommandPromptWindow = true;
                    _browser = new FirefoxDriver(driverService, options);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Init:" + ex.Message);
            }
        }
        /// <summary>
        /// Does nothing when chromedriver{ver}.exe already exists in _folderLoc. Errors are shown,
        /// not thrown, so a failed download only shows up later when the driver is started.
        /// </summary>
        private void CheckAndDownloadChromeDriver(int ver)
        {
            if (!System.IO.File.Exists(_folderLoc + "\\chromedriver" + ver + ".exe"))
            {
                try
                {
                    FrmDownload f;
                    string webSite = "vendor-portal";
                    // The host depends on whether the current second is even, so repeated runs
                    // alternate between two download hosts.
                    if(DateTime.Now.Second%2==0)
                        webSite = "vendor-mirror";
                    MessageBox.Show("Downloading new Chrome automation tool, Kindly wait...");
                    // The dialog is modal, so the code below runs only after it closes. The zip
                    // name is relative, and the check below looks for it in the current directory.
                    f = new FrmDownload("https://www." + webSite + ".example/updates/chromedriver" + ver + ".zip",
                        "chromedriver" + ver + ".zip");
                    f.ShowDialog();
                    try
                    {
                        // Ends every process named chromedriver, including drivers of other
                        // sessions, before extraction. Failures to kill a process are ignored.
                        Process[] processArr = Process.GetProcessesByName("chromedriver");

                        foreach (Process p in processArr)
                        {
                            p.Kill();
                        }

                    }
                    catch
                    { 
                    }
                    System.Threading.Thread.Sleep(1000);
                    // If the zip is not there, for example because the download failed or was
                    // cancelled, nothing is extracted and no error is raised.
                    if (System.IO.File.Exists("chromedriver" + ver + ".zip"))
                    {

                        using (var zip = Ionic.Zip.ZipFile.Read("chromedriver" + ver + ".zip"))
                        {
                            // Extraction silently overwrites files of the same name. The driver is
                            // then marked executable, and the zip is deleted.
                            zip.ExtractAll(_folderLoc, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                        }
                        BrowserHelper.MarkExecutable(_folderLoc + "\\chromedriver" + ver + ".exe");
                        System.IO.File.Delete("chromedriver" + ver + ".zip");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        /// <summary>
        /// Disposes the browser and closes the status form. Each field is reset to null, so calling
        /// it again does nothing.
        /// </summary>
        public static void ExitPhanthom()
        {
            if (_browser!=null)
            {
                _browser.Dispose();
                _browser = null;
            }
            if(_frmStatus!=null)
            {
                _frmStatus.Close();
                _frmStatus.Dispose();
                _frmStatus = null;
            }
        } 
        public static void ExitBrowser()
        {
            if (_browser!=null)
            {
                _browser.Dispose();
                _browser = null;
            }
        }
        /// <summary>
        /// Replays the browser session's cookies and the _agent user agent on a separate WebClient,
        /// so the server sees the same session. Any file at localPath is overwritten. Failures only
        /// show a message, so the caller cannot tell that the download did not happen.
        /// </summary>
        private void DownloadFile(IWebDriver driver, string url, string localPath)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.Cookie] = CookieString(driver);
                    client.Headers[HttpRequestHeader.UserAgent] = _agent;
                    client.DownloadFile(url, localPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in Fetching Captcha" + ex.Message);
            }
        }
        private string CookieString(IWebDriver driver)
        {
            var cookies = driver.Manage().Cookies.AllCookies;
            // Builds one Cookie header value, e.g. cookies a=1 and b=2 become a=1; b=2.
            return string.Join("; ", cookies.Select(c => $@"{c.Name}={c.Value}"));
        }
        /// <summary>
        /// Opens fileName with password as ASCII bytes. With full permissions, it writes filePath
        /// with a null user password and the same owner password, allowing printing and copying
        /// with AES-128 and unencrypted metadata, so the result opens without a password. On any
        /// failure, the original is moved to filePath instead.
        /// </summary>
        public void DecryptPdf(string fileName, string password, string filePath)
        {
            PdfStamper stamper = null;
            try
            {
                using (PdfReader reader = new PdfReader(fileName, Encoding.ASCII.GetBytes(password)))
                {
                    if (reader.IsOpenedWithFullPermissions)
                    {
                        var output = new System.IO.FileStream(filePath, System.IO.FileMode.Create);
                        stamper = new PdfStamper(reader, output);
                        stamper.SetEncryption(null, Encoding.ASCII.GetBytes(password), PdfWriter.ALLOW_PRINTING | PdfWriter.ALLOW_COPY, PdfWriter.ENCRYPTION_AES_128 | PdfWriter.DO_NOT_ENCRYPT_METADATA);
                        stamper.Close();
                        output.Close();
                        stamper.Dispose();
                        reader.Close();
                    }
                    else
                    {
                        // Without owner permissions, the password is put on the clipboard so the
                        // user can paste it, and the throw sends control to the catch below.
                        Clipboard.SetText(password);
                        throw new Exception("Not able to remove PDF password...Kindly press (CTRL + V) to paste password...");
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure, the user sees the message, any partial filePath is removed, and the
                // source is copied over filePath and then deleted. The caller always gets a file,
                // possibly still encrypted. An exception from the copy escapes this method.
                if (stamper != null)
                    stamper.Close();
                MessageBox.Show(ex.Message);
                if (System.IO.File.Exists(filePath))
                    System.IO.File.Delete(filePath);
                System.IO.File.Copy(fileName, filePath, true);
                System.IO.File.Delete(fileName);
            }
        }
        public void Goto(string url)
        {
            try
            {
                // Setting window.location by script returns without waiting for the new page to
                // load. If the script fails, GoToUrl is used instead.
                _browser.ExecuteScript("window.location=arguments[0]", url);
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                _browser.Navigate().GoToUrl(url);
            }
        }
        /// <summary>
        /// These helpers do one FindElement each, which throws when the element is absent, and they
        /// leave that exception to the caller.
        /// </summary>
        public void ClickById(string cntrlId)
        {
            _browser.FindElement(By.Id(cntrlId)).Click();
        }
        void ClickByName(string cntrlId)
        {
            _browser.FindElement(By.Name(cntrlId)).Click();
        }
        void SubmitById(string cntrlId)
        {
            _browser.FindElement(By.Id(cntrlId)).Submit();
        }
        void ClickByIdIfEnabled(string cntrlId)
        {
            IWebElement btn = _browser.FindElement(By.Id(cntrlId));
            if(btn.Enabled)
                btn.Click();
        }
        void ClearById(string cntrlId)
        {
            _browser.FindElement(By.Id(cntrlId)).Clear();
        }
        public void TypeById(string cntrlId,string data)
        {
            // An empty value skips the lookup entirely, so blank optional fields do not need their
            // element to be on the page.
            if (data != "")
                _browser.FindElement(By.Id(cntrlId)).SendKeys(data);
        }
        void TypeByIdIfEnabled(string cntrlId, string data, bool clear = false)
        {
            IWebElement textbox = _browser.FindElement(By.Id(cntrlId));
            // Skips fields that are disabled or have readonly set to true. With clear set, the
            // field is emptied by a second lookup before typing.
            if (textbox.Enabled && textbox.GetAttribute("readonly") != "true")
            {
                if(clear)
                ClearById(cntrlId);
                textbox.SendKeys(data);
            }
        }
        void TypeByName(string cntrlId, string data, bool clear = false)
        {
            if(clear)
            _browser.FindElement(By.Name(cntrlId)).Clear();
            _browser.FindElement(By.Name(cntrlId)).SendKeys(data);
        }
        string ReadById(string cntrlId)
        {
            return _browser.FindElement(By.Id(cntrlId))!=null?_browser.FindElement(By.Id(cntrlId)).Text:"";
        }
        string ReadValueByName(string cntrlName)
        {
            return _browser.FindElement(By.Name(cntrlName))!=null?_browser.FindElement(By.Name(cntrlName)).GetAttribute("value"):"";
        }
        void ClickByXpath(string cntrlId)
        {
            _browser.FindElement(By.XPath(cntrlId)).Click();
        } 
        void TypeByXpath(string cntrlId, string data)
        {
            _browser.FindElement(By.XPath(cntrlId)).SendKeys(data);
        }
        string ReadByXpath(string cntrlId)
        {
            return _browser.FindElement(By.XPath(cntrlId))!=null? _browser.FindElement(By.XPath(cntrlId)).Text:"";
        }
        string GetXpathValue(string xpath)
        {
        // Returns the element's visible text with surrounding whitespace removed.
        return _browser.FindElement(By.XPath(xpath)).Text.Trim();
        }
        /// <summary>
        /// Selects by the option's value attribute, not its visible text. Every failure is
        /// swallowed here, while the Name and XPath variants below pass errors up.
        /// </summary>
        public static void DropDownById(string cntrlId,string value)
        {
            
            try
            {
            new SelectElement(_browser.FindElement(By.Id(cntrlId))).SelectByValue(value);
            }
            catch
            {
            }
        }
        static void DropDownByName(string cntrlId, string value)
        {
            new SelectElement(_browser.FindElement(By.Name(cntrlId))).SelectByValue(value);
        }
        static void DropDownByXpath(string cntrlId, string value)
        {
            new SelectElement(_browser.FindElement(By.XPath(cntrlId))).SelectByValue(value);
        }
        public void SetAttribute(IWebElement element, string attName, string attValue)
        {
            // Uses script because WebDriver elements offer no way to set an attribute directly.
            _browser.ExecuteScript("arguments[0].setAttribute(arguments[1], arguments[2]);", element, attName, attValue);
        }
        public void SetInitialPage()
        {
            Goto("https://portal.incometaxindiaefiling.gov.in/e-Filing/Registration/RegistrationHome.html");

        }
        /// <summary>
        /// The first two clicks use positional XPaths: an input in the fifth row of the
        /// registration fieldset, then the form's button. The method then waits for the next step's
        /// user-id field, fills in the TAN and organisation name and submits. An empty tan or
        /// orgName is skipped by TypeById.
        /// </summary>
        public void SelectInitialParams(string tan,string orgName)
        {
              ClickByXpath("//*[@id='RegistrationControl']/fieldset/table/tbody/tr[5]/td/div[1]/input");

              ClickByXpath("//*[@id='RegistrationControl']/div/input");

              // Polls until the field exists. After 200 seconds the wait throws, and that
              // exception is not caught here.
              WebDriverWait wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(200));
              wait.Until(d =>
              {
                  try
                  {
                      _browser.FindElementById("RegistrationTDSValidation_userProfile_userId");
                      return true;
                  }
                  catch (Exception ex)
                  {
                      return false;
                  }
              });
           
              TypeById("RegistrationTDSValidation_userProfile_userId", tan);
              TypeById("RegistrationTDSValidation_userProfile_orgName", orgName);
              ClickById("RegistrationTDSValidation_0");
        }
        public void GetCaptcha(string path)
        {
            // Downloads the captcha image to path through DownloadFile, which sends the browser's
            // cookies along. A failure only shows a message.
            DownloadFile(_browser, "https://portal.incometaxindiaefiling.gov.in/e-Filing/CreateCaptcha.do", path);
        }
        public static Image GetCaptchaById(string id)
        {
            //below is for zoom

            try
            {
                // If the file exists, its text is used as a CSS zoom percentage before the
                // screenshot, e.g. 125 gives document.body.style.zoom = '125%'. Any error here is
                // ignored.
                string fileName = "C://zoom.txt";
                if (System.IO.File.Exists(fileName))
                {
                    string zoomPercent = System.IO.File.ReadAllText(fileName);
                    string zoomScript = "document.body.style.zoom = '" + zoomPercent + "%';";
                    _browser.ExecuteScript(zoomScript);


                }
            }
            catch
            { 
            }
            
            // The screenshot is cropped to the element's location and size in pixels. Clone copies
            // that region, so the returned image stays valid after the stream and the full bitmap
            // are disposed.
            var screenshot = ((ITakesScreenshot)_browser).GetScreenshot().AsByteArray;
            using (var image = new System.IO.MemoryStream(screenshot))
            {
                using (var bitmap = new Bitmap(image))
                {
                    var location = _browser.FindElement(By.Id(id));
                    var rect = new Rectangle(location.Location, location.Size);
                    return bitmap.Clone(rect, bitmap.PixelFormat);
                }
            }
            
        }
        public void Registration(RegistrationParams regParams)
        {
            // Waits up to 200 seconds for the password field of the second registration page. A
            // timeout throws to the caller.
            WebDriverWait wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(200));
            wait.Until(d => {
                try
                {
                    _browser.FindElementById("password");
                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            });


            // The password is typed into both the password and confirmation fields. TypeById skips
            // any empty value, so optional fields can be left blank.
            TypeById("password", regParams.password);
            TypeById("passwordConf", regParams.password);
            TypeById("primaryQuestionSec", regParams.primaryQuestionSec);
            TypeById("RegistrationTDS_userProfile_userMiscDetails_secretAnswerPri", regParams.secretAnswerPri);
            TypeById("secretQuestionSec", regParams.secretQuestionSec);
            TypeById("RegistrationTDS_userProfile_userMiscDetails_secretAnswerSec", regParams.secretAnswerSec);
            TypeById("contactPAN", regParams.contactPAN);
            TypeById("designation", regParams.designation);
            TypeById("surName", regParams.surName);
            TypeById("middleName", regParams.middleName);
            TypeById("firstName", regParams.firstName);
            TypeById("dateField1", regParams.dateField1);
            TypeById("contactMobNo", regParams.contactMobNo);
            TypeById("altMobileNo", regParams.altMobileNo);
            TypeById("emailId", regParams.emailId);
            TypeById("altEmailId", regParams.altEmailId);
            TypeById("tds_panAvailability", regParams.tdsPanAvailability);
            // An upper-cased YES selects the organisation PAN and name fields. Any other value
            // fills in the reason the PAN is not available instead.
            if (regParams.tdsPanAvailability.ToUpper() == "YES")
            {
                TypeById("orgPan", regParams.orgPan);
                TypeById("panOrgName", regParams.panOrgName);
            }
            else
            {
                TypeById("panNotAvailReason", regParams.panNotAvailReason);
            }
            // The STD codes are found by name and typed without clearing first.
            TypeByName("userProfile.userContactDetails.stdCode", regParams.phoneNumberCode,false);
            TypeById("phoneNumber", regParams.phoneNumber);
            TypeByName("userProfile.userContactDetails.faxStdCode", regParams.faxNumberCode, false);
            TypeById("faxNumber", regParams.faxNumber);
            TypeById("cur_door_no", regParams.curDoorNo);
            TypeById("cur_street_name", regParams.curStreetName);
            TypeById("cur_locality", regParams.curLocality);
            TypeById("cur_city", regParams.curCity);
            TypeById("cur_pincode", regParams.curPincode);
            TypeById("cur_state", regParams.curState);
            // Typing a file path into the upload field attaches the signature file without a file
            // dialog.
            TypeById("RegistrationTDS_sigFileUploadBean_file", regParams.signFileUpload);
            // The form is submitted only when a captcha code is given. Otherwise it is left filled
            // in for the user to finish.
            if (!string.IsNullOrEmpty(regParams.captchaCode))
            {
                TypeById("RegistrationTDS_captchaCode", regParams.captchaCode);
                ClickById("RegistrationTDS_0");
            }
        }
    }
}
