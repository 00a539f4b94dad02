/*
 * Drives a Selenium-controlled Chrome or Firefox session against the TDS CPC deductor portal to
 * request certificate and report downloads, check PANs, and fetch the resulting zip files, which
 * are then handed to external Java tools or an Excel macro for extraction. The constructor is the
 * entry point: it reads a one-value-per-line parameter file for the chosen task, calls Init to
 * start the browser, then LoginTdsCpc, which needs a captcha typed by the user, and then the
 * task's own steps; each task branch ends by terminating the process. Every browser helper works
 * on the static _browser driver and reports progress through the optional static _frmStatus form,
 * so Init must succeed before any of them is called. VerifyChallan uses no browser: it hashes
 * challan fields and looks for that hash in a CSI file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;
using iTextSharp.text.pdf;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Support.UI;
using Excel = Microsoft.Office.Interop.Excel;

namespace DorriRex
{
    /// <summary>
    /// One process-wide browser and status form are kept in static fields, so a second instance
    /// would share and replace the first instance's driver.
    /// </summary>
    public class TdsAutomation
    {
        /// <summary>
        /// Directory of the running assembly. Versioned chromedriver executables, the Justi_27.xls
        /// workbook, utlF16Pb.jar, javaPath.txt and javaShow.txt are resolved against it. The
        /// downloaded driver zip, log.txt and utl.jar/utl1.jar are looked up in the current working
        /// directory instead.
        /// </summary>
        private static string _folderLoc = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        public string[] FileHeader { get; set; }
        public string[] BatchHeader { get; set; }
        /// <summary>
        /// Null until Init creates a driver. ExitPhanthom and ExitBrowser dispose it and set it
        /// back to null, so helpers called after that fail with a null reference.
        /// </summary>
        private static RemoteWebDriver _browser = null;
        /// <summary>
        /// Created only for the RequestTds and DownloadTds tasks. SetStatus, HideStatus and
        /// ShowStatus do nothing while it is null.
        /// </summary>
        private static FrmAutomationStatus _frmStatus = null;
        /// <summary>
        /// Filled from the parameter file by the constructor. LoginTdsCpc reads UserName, Password
        /// and Tan from it, and DownloadZipFile reads ReqNo from it when retrying, so it must be
        /// set before either is called.
        /// </summary>
        private ValidationParam _validationParamObj;
        /// <summary>
        /// Major Chrome version used to name the driver file. It starts at 97 and is overwritten by
        /// the version that Init detects, so a failed detection falls back to the last known value.
        /// </summary>
        private static int _browserVer = 97;
        private static string _agent = "Mozilla/5.0 (Windows NT 10.0; WOW64; rv:53.0) Gecko/20100101 Firefox/53.0";
        #region VerifyChallan
        /// <summary>
        /// Returns true when the MD5 of the combined challan fields appears as a whole line in the
        /// CSI file. A missing or unreadable file is reported to the console and yields false. The
        /// result is written as "True" or "False" to outputFilePath unless that path fails
        /// IsNotNull.
        /// </summary>
        public static bool VerifyChallan(string tanDeductor, string csiFilePath, string bankBranchCode, string dateOfChallanNo, int bankChallanNo, double depositAmountAsPerChallan, string outputFilePath)
        {
            bool flag = false;
            try
            {
                //Combine BSR code of bank branch, date of deposit, challan serial number, TAN of the deductor and amount
                string value = $"{depositAmountAsPerChallan:0.00}";
                // Field order and the fixed text at both ends must be exactly as written, because
                // the comparison is between hashes and not fields. The int challan number is
                // appended without padding, so 42 gives "42".
                string input = "1qi5b63p" + bankBranchCode + dateOfChallanNo + bankChallanNo + tanDeductor + value + "9rtio7lb";

                //Compare its MD5 hash against the entries of the CSI file
                StreamReader sr = new StreamReader(csiFilePath);
                // The first line of the CSI file is discarded unread and is never compared against
                // the hash.
                sr.ReadLine();
                string md5Value = GetMd5Hash(MD5.Create(), input);
                // Peek returns -1 only at end of stream, so every remaining line is checked until
                // one matches.
                while (!sr.Peek().Equals(-1))
                {
                    string line = sr.ReadLine();
                    // The comparison is exact and case-sensitive. GetMd5Hash produces lowercase
                    // hex, so file lines in uppercase or with trailing spaces never match.
                    if (line == md5Value)
                    {
                        flag = true;
                        break;
                    }
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error:" + ex.Message);
            }
            if (outputFilePath.IsNotNull()) System.IO.File.WriteAllText(outputFilePath, flag.ToString());
            return flag;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the input. The 16-byte digest becomes a 32-character lowercase
        /// hex string, which is the form VerifyChallan compares against the file.
        /// </summary>
        public static string GetMd5Hash(MD5 md5Hash, string input)
        {

            // Convert the input string to a byte array and compute the hash
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" keeps leading zeros, so byte 0x0A gives "0a" rather than "a" and every
                // digest has exactly 32 characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string
            return sBuilder.ToString();
        }
        #endregion
        #region CommonFunctions
        /// <summary>
        /// Runs in two phases. First it reads the installed Chrome major version through
        /// BrowserHelper, forces an update and exits below 85, and makes sure
        /// chromedriver&lt;major&gt;.exe exists. Then it builds the driver for the requested
        /// Browser value. Exceptions from building the driver are only shown in a message box,
        /// which leaves _browser unchanged (null on a first call).
        /// </summary>
        public void Init(Browser browser, string folderName = "")
        {

            // Named from the current _browserVer so that, if detection throws, the second phase
            // still looks for a driver under the fallback version, for example chromedriver97.exe.
            string driverFile = "chromedriver" + _browserVer + ".exe";
            try
            {
                BrowserHelper browserHelper = BrowserHelper.GetBrowsers().Find(c => c.Name.ToUpper().Contains("CHROME"));
                if (browserHelper != null)
                {
                    // A version such as "96.0.4664.110" splits on '.' to 96. Anything below 85
                    // opens the update help page in Chrome and terminates the process.
                    if (Convert.ToInt32(browserHelper.Version.Split('.')[0]) < 85)
                    {
                        MessageBox.Show("Kindly update your chrome browser. A help file would open on how to update chrome...", "Important Information!!!");
                        System.Diagnostics.Process.Start("chrome.exe", "http://vendor.example/chrome/chromeupdate.html");
                        Environment.Exit(0);
                    }
                    // For "110.0.5481.78" this sets _browserVer to 110 and driverFile to
                    // chromedriver110.exe. CheckAndDownloadChromeDriver downloads that file only
                    // if it is missing.
                    _browserVer = Convert.ToInt32(browserHelper.Version.Split('.')[0]);
                    driverFile = "chromedriver" + _browserVer + ".exe";
                    CheckAndDownloadChromeDriver(_browserVer);
                }
                else MessageBox.Show("Please make sure Google Chrome is installed in your machine.");
            }
            catch(Exception exx)
            {
                // Reached when version detection itself failed. Without a driver for the fallback
                // version, it attempts a download and then still asks for a Chrome update and
                // exits.
                if (!File.Exists(_folderLoc + "\\chromedriver" + _browserVer + ".exe"))
                {
                    CheckAndDownloadChromeDriver(_browserVer);
                    MessageBox.Show("Kindly update your chrome browser. A help file would open on how to update chrome...", "Important Information!!!");
                    System.Diagnostics.Process.Start("chrome.exe", "http://vendor.example/chrome/chromeupdate.html");
                    Environment.Exit(0);
                }
                
            }
            try
            {
                if (browser == Browser.Chrome)
                {
                    try
                    {
                        BrowserHelper browserHelper = BrowserHelper.GetBrowsers().Find(c => c.Name.ToUpper().Contains("CHROME"));
                        if (browserHelper != null)
                        {
                            if (Convert.ToInt32(browserHelper.Version.Split('.')[0]) < 40)
                                MessageBox.Show("Please update Google Chrome browser.");
                        }
                        else MessageBox.Show("Please make sure Google Chrome is installed in your machine.");
                    }
                    catch
                    {
                    }
                    // A visible Chrome window. Disabling lazy frame and image loading keeps page
                    // parts loaded before they scroll into view, so later FindElement calls can
                    // locate them. The credentials preference turns off Chrome's offer to save the
                    // typed password.
                    ChromeOptions options = new ChromeOptions();
                    options.AddArguments("--disable-extensions");
                    options.AddArguments("--disable-popup-blocking");
                    options.AddArguments("--disable-infobars");
                    options.AddArguments("--disable-lazy-frame-loading");
                    options.AddArguments("--disable-lazy-image-loading");
                    options.AddArguments("--disable-webassembly-lazy-compilation");
                    options.AddArguments("--disable-backgrounding-occluded-windows");
                    options.AddUserProfilePreference("credentials_enable_service", false);
                    // The driver executable is taken from the assembly directory under its
                    // versioned name. Hiding the command prompt keeps the chromedriver console
                    // window from appearing.
                    ChromeDriverService service1 = ChromeDriverService.CreateDefaultService(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), driverFile);
                    service1.HideCommandPromptWindow = true;
                    _browser = new ChromeDriver(service1, options);
                }
                else if (browser == Browser.ChromeI || browser == Browser.Phantom)
                {
                    try
                    {
                        BrowserHelper browserHelper = BrowserHelper.GetBrowsers().Find(c => c.Name.ToUpper().Contains("CHROME"));
                        if (browserHelper != null)
                        {
                            if (Convert.ToInt32(browserHelper.Version.Split('.')[0]) < 40)
                                MessageBox.Show("Please update Google Chrome browser.");
                        }
                        else MessageBox.Show("Please make sure Google Chrome is installed in your machine.");
                    }
                    catch
                    {
                    }
                    ChromeOptions options = new ChromeOptions();
                    options.AddArguments("--disable-popup-blocking","--disable-extensions","--disable-infobars", "--disable-lazy-frame-loading", "--disable-lazy-image-loading", "--disable-webassembly-lazy-compilation", "--disable-backgrounding-occluded-windows");
                    options.AddUserProfilePreference("credentials_enable_service", false);
                    options.AddArgument("--window-position=-32000,-32000");
                    // An empty folderName leaves Chrome's own download directory in place. The
                    // constructor calls Init without this argument.
                    if (folderName != "")
                        options.AddUserProfilePreference("download.default_directory", folderName);
                    ChromeDriverService service1 = ChromeDriverService.CreateDefaultService(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), driverFile);
                    service1.HideCommandPromptWindow = true;
                    _browser = new ChromeDriver(service1, options);
                }
                else if (browser == Browser.Chromexp)
                {
                    try
                    {
                        BrowserHelper browserHelper = BrowserHelper.GetBrowsers().Find(c => c.Name.ToUpper().Contains("CHROME"));
                        if (browserHelper != null)
                        {
                            if (Convert.ToInt32(browserHelper.Version.Split('.')[0]) < 40)
                                MessageBox.Show("Please update Google Chrome browser.");
                        }
                        else MessageBox.Show("Please make sure Google Chrome is installed in your machine.");
                    }
                    catch
                    {
                    }
                    ChromeOptions options = new ChromeOptions();
                    options.AddArguments("test-type");
                    options.AddArguments("--disable-extensions");
                    options.AddArguments("--disable-popup-blocking");
                    options.AddArguments("--ignore-certificate-errors");
                    options.AddUserProfilePreference("credentials_enable_service", false);
                    ChromeDriverService service1 = ChromeDriverService.CreateDefaultService(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "chromedriverxp.exe");
                    service1.HideCommandPromptWindow = true;
                    _browser = new ChromeDriver(service1, options);
                }
                else if (browser == Browser.ChromeIxp)
                {
                    try
                    {
                        BrowserHelper browserHelper = BrowserHelper.GetBrowsers().Find(c => c.Name.ToUpper().Contains("CHROME"));
                        if (browserHelper != null)
                        {
                            if (Convert.ToInt32(browserHelper.Version.Split('.')[0]) < 40)
                                MessageBox.Show("Please update Google Chrome browser.");
                        }
                        else MessageBox.Show("Please make sure Google Chrome is installed in your machine.");
                    }
                    catch
                    {
                    }
                    ChromeOptions options = new ChromeOptions();
                    options.AddArguments("test-type");
                    options.AddArguments("--disable-popup-blocking");
                    options.AddArguments("--disable-extensions");
                    options.AddUserProfilePreference("credentials_enable_service", false);
                    options.AddArgument("--window-position=-32000,-32000");
                    if (folderName != "")
                        options.AddUserProfilePreference("download.default_directory", folderName);
                    ChromeDriverService service1 = ChromeDriverService.CreateDefaultService(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "chromedriverxp.exe");
                    service1.HideCommandPromptWindow = true;
                    _browser = new ChromeDriver(service1, options);
                }
                else if (browser == Browser.Firefox)
                {
                    // Firefox is started from a fixed 32-bit install path and its driver is found
                    // by Selenium's default lookup. The Chrome version checks above still ran
                    // first.
                    FirefoxDriverService service = FirefoxDriverService.CreateDefaultService();
                    service.FirefoxBinaryPath = @"C:\Program Files (x86)\Mozilla Firefox\firefox.exe";
                    _browser = new FirefoxDriver(service);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Init:"+ex.Message);
            }
        }
        /// <summary>
        /// Returns at once when chromedriver&lt;ver&gt;.exe already exists in _folderLoc. Otherwise
        /// it downloads chromedriver&lt;ver&gt;.zip through FrmDownload into the current directory,
        /// extracts it into _folderLoc, marks the result executable and deletes the zip. Any
        /// failure is only shown to the user, so Init goes on and fails later when it starts the
        /// driver.
        /// </summary>
        void CheckAndDownloadChromeDriver(int ver)
        {
            if (!File.Exists(_folderLoc + "\\chromedriver" + ver + ".exe"))
            {
                try
                {
                    string temp = "vendor";
                    // An even current second picks the mirror host and an odd second picks the
                    // main host, which spreads downloads across both.
                    if (DateTime.Now.Second % 2 == 0)
                        temp = "vendor-mirror";
                    MessageBox.Show("Downloading new Chrome automation tool, Kindly wait...");
                    FrmDownload frmDownload = new FrmDownload("https://www." + temp + ".example/updates/chromedriver" + ver + ".zip", "chromedriver" + ver + ".zip");
                    // ShowDialog blocks until the download form closes. Its outcome is not
                    // returned, so the code checks for the zip file afterwards instead.
                    frmDownload.ShowDialog();
                    try
                    {
                        // Every process named chromedriver is killed, not only ones started here,
                        // so an older driver holding the file cannot block the silent overwrite
                        // during extraction.
                        var processes = System.Diagnostics.Process.GetProcessesByName("chromedriver");
                        foreach (var process in processes)
                            process.Kill();
                    }
                    catch { }
                    // The one-second pause gives killed processes time to release their file
                    // handles before extraction.
                    Thread.Sleep(1000);
                    if (File.Exists("chromedriver" + ver + ".zip"))
                    {
                        ReadOptions options = new ReadOptions();
                        using (var zip = ZipFile.Read("chromedriver" + ver + ".zip", options))
                        {
                            zip.ExtractAll(_folderLoc, ExtractExistingFileAction.OverwriteSilently);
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
        void SetStatus(string p)
        {
            if (_frmStatus != null)
            {
                // Refresh forces an immediate repaint. The calling thread is blocked in Selenium
                // calls and Thread.Sleep, so the label would not otherwise update between steps.
                _frmStatus.lblStatus.Text = "Status: " + p;
                _frmStatus.Refresh();
            }
        }
        void HideStatus()
        {
            if (_frmStatus != null)
            {
                _frmStatus.Hide();
            }
        }
        void ShowStatus()
        {
            if (_frmStatus != null)
            {
                _frmStatus.Show();
            }
        }
        /// <summary>
        /// Disposes the driver, which closes the browser and its driver process, and closes the
        /// status form. Both fields are reset to null, so a second call does nothing.
        /// </summary>
        public static void ExitPhanthom()
        {
            if(_browser != null)
            {
                _browser.Dispose();
                _browser = null;
            }
            if (_frmStatus != null)
            {
                _frmStatus.Close();
                _frmStatus.Dispose();
                _frmStatus = null;
            }
        }
        /// <summary>
        /// Unlike ExitPhanthom, this leaves the status form open.
        /// </summary>
        public static void ExitBrowser()
        {
            if (_browser != null)
            {
                _browser.Dispose();
                _browser = null;
            }
        }
        /// <summary>
        /// Decrypt PDF file
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <param name="password">Password</param>
        /// <param name="filePath">File path</param>
        public void DecryptPdf(string fileName, string password, string filePath)
        {
            FileStream outStream = null;
            try
            {
                PdfReader pdfReader = new PdfReader(fileName, Encoding.ASCII.GetBytes(password));
                outStream = new FileStream(filePath, FileMode.Create);
                PdfStamper pdfStamper = new PdfStamper(pdfReader, outStream);
                pdfStamper.SetEncryption(null, Encoding.ASCII.GetBytes(password), PdfWriter.ALLOW_PRINTING | PdfWriter.ALLOW_COPY, PdfWriter.ENCRYPTION_AES_128 | PdfWriter.DO_NOT_ENCRYPT_METADATA);
                pdfStamper.Close();
                pdfReader.Close();
            }
            catch (Exception)
            {
                // The partly written output stream is disposed first so that File.Copy can
                // overwrite filePath.
                if (outStream != null) outStream.Dispose();
                System.IO.File.Copy(fileName, filePath, true);
            }
        }
        public void Goto(string url)
        {
            // Selenium's GoToUrl waits for the page load to finish before returning.
            _browser.Navigate().GoToUrl(url);
        }
        void ClickById(string cntrlId)
        {
            // The element helpers below locate elements with FindElement, which throws when
            // nothing matches. Callers such as SetKycForm and SetForm16AParams use that exception
            // as the sign that an element is absent.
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

        /// <summary>
        /// A disabled element is skipped silently and no exception is raised for it.
        /// </summary>
        void ClickByIdIfEnabled(string cntrlId)
        {

            var element = _browser.FindElement(By.Id(cntrlId));
            if (element.Enabled) element.Click();

        }

        void ClearById(string cntrlId)
        {
            _browser.FindElement(By.Id(cntrlId)).Clear();
        }
        void TypeById(string cntrlId, string data)
        {
            _browser.FindElement(By.Id(cntrlId)).SendKeys(data);
        }
        /// <summary>
        /// Types only when the field is enabled and its readonly attribute is not "true". With
        /// clear set, the field is located again and emptied before typing.
        /// </summary>
        void TypeByIdIfEnabled(string cntrlId, string data, bool clear = false)
        {

            var element = _browser.FindElement(By.Id(cntrlId));
            if (element.Enabled && element.GetAttribute("readonly") != "true")
            {
                if (clear) ClearById(cntrlId);
                element.SendKeys(data);
            }

        }

        /// <summary>
        /// Without clear, SendKeys appends to whatever text the field already holds.
        /// </summary>
        void TypeByName(string cntrlId, string data, bool clear = false)
        {
            if (clear) _browser.FindElement(By.Name(cntrlId)).Clear();
            _browser.FindElement(By.Name(cntrlId)).SendKeys(data);

        }

        string ReadById(string cntrlId)
        {
            if (_browser.FindElement(By.Id(cntrlId)) != null) return _browser.FindElement(By.Id(cntrlId)).Text;
            return "";
        }

        string ReadValueByName(string cntrlName)
        {
            return _browser.FindElement(By.Name(cntrlName)) != null ? _browser.FindElement(By.Name(cntrlName)).GetAttribute("value") : "";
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
            if (_browser.FindElement(By.XPath(cntrlId)) != null) return _browser.FindElement(By.XPath(cntrlId)).Text;
            return "";
        }

        string GetXpathValue(string xpath)
        {
            return _browser.FindElement(By.XPath(xpath)).Text.Trim();
        }

        /// <summary>
        /// Every error is swallowed here, so a missing select element or a value that is not among
        /// its options leaves the selection unchanged. DropDownByName and DropDownByXpath let the
        /// same errors propagate.
        /// </summary>
        static void DropDownById(string cntrlId, string value)
        {
	        try
	        {
                SelectElement dd = new SelectElement(_browser.FindElement(By.Id(cntrlId)));
                dd.SelectByValue(value);
            }
	        catch
	        { 
                
            }
        }

        static void DropDownByName(string cntrlId, string value)
        {
            SelectElement dd = new SelectElement(_browser.FindElement(By.Name(cntrlId)));
            dd.SelectByValue(value);
        }

        static void DropDownByXpath(string cntrlId, string value)
        {
            SelectElement dd = new SelectElement(_browser.FindElement(By.XPath(cntrlId)));
            dd.SelectByValue(value);
        }
        public void SetAttribute(IWebElement element, string attName, string attValue)
        {
            // Sets the attribute through page JavaScript, with the element and both strings passed
            // as script arguments rather than concatenated into the script text.
            _browser.ExecuteScript("arguments[0].setAttribute(arguments[1], arguments[2]);", element, attName, attValue);
        }
        #endregion
        /// <summary>
        /// Init treats Phantom and ChromeI identically, and both xp values use the fixed
        /// chromedriverxp.exe.
        /// </summary>
        public enum Browser
        {
            Phantom,
            Chrome,
            ChromeI,
            Chromexp,
            ChromeIxp,
            Firefox
        }
        /// <summary>
        /// Extra command-line text for the external certificate tools, built from the FrmCert
        /// choice in DownloadTds. It stays empty when no signature is selected.
        /// </summary>
        public string _frmArg = "";
        /// <summary>
        /// p must equal a fixed value or the process exits with no message. task selects the branch
        /// and browser names a Browser value. An unrecognised browser string starts no browser, so
        /// the later login fails. paramFilePath holds one value per line in an order specific to
        /// each task.
        /// </summary>
        public TdsAutomation(string p, string task, string browser, string paramFilePath)
        {
            if (!p.Equals("Hello.123")) Environment.Exit(0);
            // Only these two tasks show the status window. The other tasks run with SetStatus
            // doing nothing.
            var allowedTasks = new List<string>() { "RequestTds", "DownloadTds" };
            if (allowedTasks.Contains(task))
            {
                _frmStatus = new FrmAutomationStatus();
                _frmStatus.Show();
            }

            SetStatus("Initializing...");

            switch (browser)
            {
                case "Chrome":
                    Init(Browser.Chrome);
                    break;
                case "ChromeI":
                    Init(Browser.ChromeI);
                    break;
                case "Chromexp":
                    Init(Browser.Chromexp);
                    break;
                case "ChromeIxp":
                    Init(Browser.ChromeIxp);
                    break;
                case "Phantom":
                    Init(Browser.Phantom);
                    break;
                case "Firefox":
                    Init(Browser.Firefox);
                    break;
                default:
                    break;
            }
            SetStatus("Processing Automation...");
            // Parameter lines in order: form name, user id, password, output file for the request
            // number, deductor name, TAN, KYC type, financial year, quarter, form number. NONDSC
            // adds challan serial, challan amount, BSR code, deposit date and token, followed by
            // up to three PAN and amount pairs.
            if (task == "RequestTds")
            {
                StreamReader sr = File.OpenText(paramFilePath);
                _validationParamObj = new ValidationParam();
                try
                {

                    string formName = sr.ReadLine();
                    _validationParamObj.UserName = sr.ReadLine();
                    _validationParamObj.Password = sr.ReadLine();
                    string requestNumberFile = sr.ReadLine();
                    _validationParamObj.DeductorName = sr.ReadLine();
                    _validationParamObj.Tan = sr.ReadLine();
                    _validationParamObj.KycType = sr.ReadLine();
                    _validationParamObj.FinYr = sr.ReadLine();
                    _validationParamObj.Qtr = sr.ReadLine();
                    _validationParamObj.FrmNo = sr.ReadLine();
                    // Only the exact uppercase values are accepted. Anything else goes to the
                    // catch below, which shows the message and ends the process.
                    if (_validationParamObj.KycType != "DSC" && _validationParamObj.KycType != "NONDSC")
                    {
                        throw new Exception("Invalid KYC Type");
                    }
                    if (_validationParamObj.KycType == "NONDSC")
                    {
                        _validationParamObj.BulkPan = true;
                        _validationParamObj.ChallanSerialNo = sr.ReadLine();
                        _validationParamObj.ChallanAmt = sr.ReadLine();
                        _validationParamObj.BsrCode = sr.ReadLine();
                        _validationParamObj.TaxDepositedDt = sr.ReadLine();
                        _validationParamObj.TokenNo = sr.ReadLine();
                        // Returning here still runs the finally block, which closes the reader and
                        // terminates the process.
                        if (string.IsNullOrEmpty(_validationParamObj.TokenNo))
                        {
                            MessageBox.Show("Pl enter token no.");
                            return;
                        }
                        _validationParamObj.PanNo1 = sr.ReadLine();
                        _validationParamObj.PanAmt1 = sr.ReadLine();
                        _validationParamObj.PanNo2 = sr.ReadLine();
                        _validationParamObj.PanAmt2 = sr.ReadLine();
                        _validationParamObj.PanNo3 = sr.ReadLine();
                        _validationParamObj.PanAmt3 = sr.ReadLine();
                    }
                    _validationParamObj.AutomationDt = DateTime.Now.ToString("dd/MM/yyyy");
                    // The PAN list is always empty here, so every Set*Params call takes its bulk
                    // path.
                    _validationParamObj.PanList = new string[0];
                    SetStatus("Loading Website...");
                    LoginTdsCpc();
                    SetStatus("Logged in...");

                    bool isNavigated = true;
                    // The form name selects the portal page and the matching setter. Each setter
                    // returns false after showing an error, and false skips the KYC step.
                    if (formName == "Form16")
                    {
                        Goto("https://www.tdscpc.gov.in/app/ded/download16.xhtml");
                        isNavigated = SetForm16Params(_validationParamObj.FinYr, _validationParamObj.PanList);
                    }
                    else if (formName == "Form16a")
                    {
                        Goto("https://www.tdscpc.gov.in/app/ded/download16a.xhtml");
                        isNavigated = SetForm16AParams(_validationParamObj.FinYr, _validationParamObj.Qtr, _validationParamObj.FrmNo, _validationParamObj.PanList);
                    }
                    else if (formName == "Form27d")
                    {
                        Goto("https://www.tdscpc.gov.in/app/ded/download27d.xhtml");
                        isNavigated = SetForm27DParams(_validationParamObj.FinYr, _validationParamObj.Qtr, _validationParamObj.FrmNo, _validationParamObj.PanList);
                    }
                    else if (formName == "Conso")
                    {
                        Goto("https://www.tdscpc.gov.in/app/ded/nsdlconsofile.xhtml");
                        isNavigated = SetConsoParams(_validationParamObj.FinYr, _validationParamObj.Qtr, _validationParamObj.FrmNo);
                    }
                    else if (formName == "Justi")
                    {
                        Goto("https://www.tdscpc.gov.in/app/ded/justrepdwnld.xhtml");
                        isNavigated = SetJustificationParams(_validationParamObj.FinYr, _validationParamObj.Qtr, _validationParamObj.FrmNo);
                    }
                    else
                    {
                        throw new Exception("Invalid Form Name");
                    }
                    if (isNavigated)
                    {
                        Thread.Sleep(2000);
                        SetStatus("Filling KYC Form...");
                        try
                        {
                            // The request number is written to requestNumberFile for the calling
                            // program. An empty number ends the process right after the empty file
                            // has been written.
                            _validationParamObj.ReqNo = SetKycForm(_validationParamObj);
                            File.WriteAllText(requestNumberFile, _validationParamObj.ReqNo);
                            if (_validationParamObj.ReqNo.NullSafe() == "") Environment.Exit(0);
                            File.WriteAllText(requestNumberFile, _validationParamObj.ReqNo);
                        }
                        catch (Exception kex)
                        {
                            MessageBox.Show("Try again... " + kex.Message);
                        }
                    }


                    // Closes the browser before the finally block ends the process, so the process
                    // always exits after this task.
                    ExitPhanthom();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: " + ex.Message);

                    Environment.Exit(0);
                }
                finally
                {
                    sr.Close();
                    Environment.Exit(0);
                }
            }
            else if (task == "DownloadTds")
            {
                // Parameter lines in order: form name, user id, password, TAN, financial year,
                // quarter, form number, request number, destination folder. The TAN becomes the
                // zip password for the certificate forms.
                StreamReader sr = File.OpenText(paramFilePath);
                _validationParamObj = new ValidationParam();
                try
                {

                    string formName = sr.ReadLine();
                    _validationParamObj.UserName = sr.ReadLine();

                    _validationParamObj.Password = sr.ReadLine();

                    _validationParamObj.Tan = sr.ReadLine();
                    _validationParamObj.FinYr = sr.ReadLine();
                    _validationParamObj.Qtr = sr.ReadLine();
                    _validationParamObj.FrmNo = sr.ReadLine();
                    _validationParamObj.ReqNo = sr.ReadLine();
                    string filePath = sr.ReadLine();
                    string filePathName = "";
                    // The user picks a signing certificate. A soft token adds its quoted path and
                    // password. Otherwise " ABC" is followed by the quoted uppercase subject and
                    // the serial with leading zeros removed, so serial "00a1b2" becomes "A1B2".
                    // The leading space is needed because ProcessZipFile appends this text
                    // directly after a closing quote.
                    if (formName == "Form16")
                    {

                        FrmCert frmCert = new FrmCert();
                        DialogResult dialogResult = frmCert.ShowDialog();
                        if (frmCert.SignSelected)
                        {
                            if (frmCert.SignType.Equals("Soft Token"))
                            {
                                _frmArg = " \"" + frmCert.SoftSignPath + "\" \"" + frmCert.SoftSignPass + "\"";
                            }
                            else
                            {
                                _frmArg = " ABC \"" + frmCert.HardSignSubject.ToUpper() + "\" " + frmCert.HardSignserial.TrimStart('0').ToUpper();
                            }
                        }

                        filePathName = _validationParamObj.Tan;
                    }
                    else if (formName == "Form16a")
                    {

                        FrmCert frmCert = new FrmCert();
                        DialogResult dialogResult = frmCert.ShowDialog();
                        if (frmCert.SignSelected)
                        {
                            if (frmCert.SignType.Equals("Soft Token"))
                            {
                                _frmArg = " \"" + frmCert.SoftSignPath + "\" \"" + frmCert.SoftSignPass + "\"";
                            }
                            else
                            {
                                _frmArg = " ABC \"" + frmCert.HardSignSubject.ToUpper() + "\" " + frmCert.HardSignserial.TrimStart('0').ToUpper();
                            }
                        }
                        filePathName = _validationParamObj.Tan;
                    }
                    else if (formName.Equals("Form16partb", StringComparison.CurrentCultureIgnoreCase))
                    {

                        FrmCert frmCert = new FrmCert();
                        DialogResult dialogResult = frmCert.ShowDialog();
                        if (frmCert.SignSelected)
                        {
                            // Here the subject also loses quotes, apostrophes and spaces, and the
                            // text has no leading space, because ProcessForm16PartBFile already
                            // puts a space before the argument.
                            _frmArg = "ABC \"" + frmCert.HardSignSubject.Replace("'", "").Replace("\"", "").Replace(" ", "").ToUpper() +
                                      "\" " + frmCert.HardSignserial.TrimStart('0').ToUpper();
                        }
                        filePathName = _validationParamObj.Tan;
                    }
                    else if (formName == "Form27d")
                    {

                        FrmCert frmCert = new FrmCert();
                        DialogResult dialogResult = frmCert.ShowDialog();
                        if (frmCert.SignSelected)
                        {
                            if (frmCert.SignType.Equals("Soft Token"))
                            {
                                _frmArg = " \"" + frmCert.SoftSignPath + "\" \"" + frmCert.SoftSignPass + "\"";
                            }
                            else
                            {
                                _frmArg = " ABC \"" + frmCert.HardSignSubject.ToUpper() + "\" " + frmCert.HardSignserial.TrimStart('0').ToUpper();
                            }
                        }
                        filePathName = _validationParamObj.Tan;
                    }
                    else if (formName == "Conso")
                    {
                        // The consolidated file's zip password is the TAN and the request number
                        // joined by an underscore.
                        filePathName = _validationParamObj.Tan + "_" + _validationParamObj.ReqNo;
                    }
                    else if (formName == "Justi")
                    {
                        // FinYr needs at least six characters. "202324" gives the suffix
                        // "2023-24", so a 26Q Q1 request yields "JR_<TAN>_26Q_Q1_2023-24". A
                        // shorter value throws and reaches the outer catch.
                        filePathName = "JR_" + _validationParamObj.Tan + "_" + _validationParamObj.FrmNo + "_" +
                                       _validationParamObj.Qtr + "_" + _validationParamObj.FinYr.Substring(0, 4) + "-" +
                                       _validationParamObj.FinYr.Substring(4, 2);
                    }
                    else
                    {
                        throw new Exception("Invalid Form Name " + formName);
                    }
                    SetStatus("Loading Website...");
                    LoginTdsCpc();
                    SetStatus("Logged in...");
                    Thread.Sleep(2000);
                    SetStatus("Rechecking File status...");
                    // CheckFileStatus returns "status,remark". For "Available," the status is
                    // "Available" and the empty remark is shown as "Null". Only the text before
                    // the first and second commas is used.
                    string fileStatus = CheckFileStatus(_validationParamObj.ReqNo);
                    var text = fileStatus.Split(',')[0];
                    var remark = fileStatus.Split(',')[1].Trim() == "" ? "Null" : fileStatus.Split(',')[1].Trim();
                    if (text.Equals("Available", StringComparison.OrdinalIgnoreCase))
                    {
                        SetStatus("File is available,Downloading File");
                        bool flagMultiple = false;
                        Thread.Sleep(2000);
                        if (DownloadZipFile(formName, _validationParamObj.ReqNo, filePath, out flagMultiple))
                        {
                            try
                            {
                                bool flagProcessed = false;
                                SetStatus("File Downloaded,Processing further");
                                if (flagMultiple)
                                {
                                    // Multiple files are saved as <form>_<reqNo>_<index>.zip. Any
                                    // zip in the folder whose name contains the request number is
                                    // processed, and flagProcessed keeps only the last file's
                                    // result.
                                    var files = Directory.GetFiles(filePath).Where(x => x.Contains(".zip") && x.Contains(_validationParamObj.ReqNo)).ToList();
                                    for (int i = 0; i < files.Count; i++)
                                    {
                                        SetStatus("Multiple Files Downloaded,Processing File " + (i + 1));
                                        flagProcessed = ProcessZipFile(filePath, Path.GetFileName(files[i]), formName + "_" + _validationParamObj.ReqNo, filePathName, formName.ToUpper(), _frmArg);
                                    }
                                }
                                else
                                {
                                    if (formName.Equals("Form16partb", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        // The error log name is the machine name with every
                                        // character invalid in file names or paths removed,
                                        // followed by "_err.txt".
                                        string name = System.Environment.MachineName.ToString();
                                        string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                                        Regex removeInvalidChars = new Regex(string.Format("[{0}]", Regex.Escape(invalidChars)));
                                        name = removeInvalidChars.Replace(name, "") + "_err.txt";
                                        flagProcessed = ProcessForm16PartBFile("Form16partb", name, filePath + "\\" + formName + "_" + _validationParamObj.ReqNo + ".zip", filePathName, filePath, _frmArg);
                                    }
                                    else
                                    {
                                        flagProcessed = ProcessZipFile(filePath, formName + "_" + _validationParamObj.ReqNo + ".zip", formName + "_" + _validationParamObj.ReqNo, filePathName, formName.ToUpper(), _frmArg);
                                    }
                                }
                                if (flagProcessed)
                                {
                                    SetStatus("File Processed...");
                                }
                            }
                            catch (Exception exx)
                            {

                                // Only the single-file zip is deleted after a processing error.
                                // Zips from a multi-file download stay in the folder.
                                if (File.Exists(filePath + "\\" + formName + "_" + _validationParamObj.ReqNo + ".zip"))
                                {
                                    File.Delete(filePath + "\\" + formName + "_" + _validationParamObj.ReqNo + ".zip");
                                }
                                MessageBox.Show("Error:" + exx.Message);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Error in downloading file...");
                        }
                    }
                    else
                    {
                        MessageBox.Show("File Status is " + text + ",Remark is " + remark);
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: " + ex.Message);
                }
                finally
                {
                    sr.Close();
                    ExitPhanthom();
                    Environment.Exit(0);
                }
            }
            else if (task == "UploadNilTds")
            {
                StreamReader sr = File.OpenText(paramFilePath);
                _validationParamObj = new ValidationParam();
                try
                {

                    _validationParamObj.UserName = sr.ReadLine();
                    _validationParamObj.Password = sr.ReadLine();
                    _validationParamObj.Tan = sr.ReadLine();
                    SetStatus("Loading Website...");
                    LoginTdsCpc();
                    SetStatus("Logged in...");
                    Thread.Sleep(2000);

                    Goto("https://www.tdscpc.gov.in/app/ded/dclrtnaddnonfiling.xhtml");

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: " + ex.Message);

                }
                finally
                {
                    sr.Close();
                    Environment.Exit(0);
                }
            }
            else if (task == "VerifyPan")
            {
                StreamReader sr = File.OpenText(paramFilePath);
                _validationParamObj = new ValidationParam();
                try
                {

                    _validationParamObj.UserName = sr.ReadLine();
                    _validationParamObj.Password = sr.ReadLine();
                    _validationParamObj.Tan = sr.ReadLine();
                    string panFile = sr.ReadLine();
                    // The reader variable is reused for the PAN file, so the finally block closes
                    // whichever reader is open at that point.
                    sr.Close();
                    SetStatus("Starting PAN Validation...");
                    sr = File.OpenText(panFile);
                    var t = new Dictionary<string, string>();
                    while (!sr.EndOfStream)
                    {
                        var tt = sr.ReadLine();
                        if (!string.IsNullOrEmpty(tt) && !t.ContainsKey(tt)) t.Add(tt, "");
                    }
                    sr.Close();
                    SetStatus("Loading Website...");
                    LoginTdsCpc();
                    SetStatus("Logged in...");
                    Thread.Sleep(2000);

                    Goto("https://www.tdscpc.gov.in/app/ded/panverify.xhtml");
                    if (_browser.Url.Contains("panverify"))
                    {
                        IWebElement element = _browser.FindElement(By.Id("frmType1"));
                        element.SendKeys("26Q");
                    }
                    // Any text in the portal's error summary after opening the page is treated as
                    // a failed login and ends the branch through the catch.
                    var errCode = _browser.FindElement(By.Id("err_Summary")).Text;

                    if (errCode != "")
                    {
                        throw new Exception("Login Failed: " + _browser.FindElement(By.Id("err_Summary")).Text);
                    }
                    SetStatus("Starting PAN Validation...");
                    StringBuilder sb = new StringBuilder();

                    for (int k = 0; k < t.Count; k++)
                    {
                        var pan = t.ElementAt(k).Key;
                        SetStatus("Processing PAN " + pan + " (" + (k + 1) + "/" + t.Count + ")");
                        // Accepts five letters, four digits and an optional final letter. Entries
                        // that fail are left out of the output file entirely.
                        if (Regex.Match(pan, "^([a-zA-Z]){5}([0-9]){4}([a-zA-Z]){1}?$").Success)
                        {
                            string status = "";
                            string name = CheckPanOnline(pan, out status);
                            sb.AppendLine(pan + "," + name + "," + status);
                        }

                    }
                    if (System.IO.File.Exists(panFile)) System.IO.File.Delete(panFile);
                    System.IO.File.WriteAllText(panFile, sb.ToString());
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: " + ex.Message);

                }
                finally
                {
                    ExitPhanthom();
                    sr.Close();
                    Environment.Exit(0);
                }
            }
            else if (task == "RegisterTdsDsc")
            {
                StreamReader sr = File.OpenText(paramFilePath);
                _validationParamObj = new ValidationParam();
                try
                {
                    _validationParamObj.UserName = sr.ReadLine();
                    _validationParamObj.Password = sr.ReadLine();
                    _validationParamObj.DeductorName = sr.ReadLine();
                    _validationParamObj.Tan = sr.ReadLine();
                    SetStatus("Loading Website...");
                    LoginTdsCpc();
                    SetStatus("Logged in...");
                    // WebDriverWait throws after 10 seconds without a Logout link. The catch below
                    // shows that message and exits.
                    var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(10));
                    wait.Until(d =>
                    {
                        try
                        {
                            var element = _browser.FindElementsByTagName("a").FirstOrDefault(c => c.Text.Equals("Logout"));
                            return element != null;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    });
                    Thread.Sleep(1200);
                    Goto("https://www.tdscpc.gov.in/app/ded/kyc3formdsc.xhtml");
                    Thread.Sleep(2000);
                    try
                    {
                        ClickById("search2");
                        ClickById("normalkyc");
                    }
                    catch { }
                    _browser.Manage().Window.Maximize();
                }
                catch(Exception ex)
                {
                    MessageBox.Show("Error: "+ex.Message);
                    Environment.Exit(0);
                }
                finally
                {
                    sr.Close();
                    Environment.Exit(0);
                }
            }
        }
        /// <summary>
        /// Types the PAN, clicks Go and reads the status and name fields. A blank name is retried:
        /// count goes 1 and 2 with another attempt each time, and on the third blank result the
        /// method returns "". "Not Available" is also mapped to "", and status holds the last
        /// attempt's text.
        /// </summary>
        public static string CheckPanOnline(string pan, out string status)
        {
            status = "";
            int count = 0;
            while (true)
            {
                var element = _browser.FindElement(By.Id("pannumber"));

                element.Clear();
                element.SendKeys(pan.Trim());
                var btn = _browser.FindElement(By.Id("clickGo1"));
                btn.Click();
                status = _browser.FindElement(By.Id("status")).Text;
                var name = _browser.FindElement(By.Id("name")).Text;
                if (name == "")
                {
                    count++;
                    if (count < 3)
                    {
                        continue;
                    }
                }
                if (name == "Not Available") return "";
                return name;

            }
        }
        public static Image GetCaptchaById(string id)
        {
            try
            {
                var path = @"C://zoom.txt";
                if (File.Exists(path))
                {
                    var zm = File.ReadAllText(path);
                    string script = "document.body.style.zoom = '" + zm + "%';";
                    IJavaScriptExecutor js = _browser;
                    js.ExecuteScript(script);
                }
            }
            catch { }
            // Element coordinates are used directly as screenshot pixels, so the crop only matches
            // the captcha while page and screenshot share the same scale.
            var screenshot = _browser.GetScreenshot().AsByteArray;//Taking the snap
            using (MemoryStream memory = new MemoryStream(screenshot))
            {
                using (Bitmap bitmap = new Bitmap(memory))
                {
                    //storing the snap into memory
                    IWebElement element = _browser.FindElement(By.Id(id));
                    //Now find the specific element
                    Rectangle rec = new Rectangle(element.Location, element.Size);
                    //Get its location and size
                    return bitmap.Clone(rec, bitmap.PixelFormat);
                    //Return the extacted image
                }

            }
        }

        /// <summary>
        /// Fills the login fields, then shows the captcha to the user, repeating with a fresh image
        /// for as long as the user asks for one. An empty answer ends the process. After
        /// submitting, it waits up to 15 seconds: any error summary text is shown and ends the
        /// process, and a "Logout" link in the top menu counts as success. A timeout is only shown,
        /// and the caller continues.
        /// </summary>
        void LoginTdsCpc()
        {
            Goto("https://www.tdscpc.gov.in/app/login.xhtml");
            TypeById("userId", _validationParamObj.UserName);
            TypeById("psw", _validationParamObj.Password);
            TypeById("tanpan", _validationParamObj.Tan);
            Thread.Sleep(2000);
            FrmGetCaptcha frmGetCaptcha = null;
            while (true)
            {
                Image captchaImg = GetCaptchaById("captchaImg");

                frmGetCaptcha = new FrmGetCaptcha(captchaImg, true);

                frmGetCaptcha.ShowDialog();
                captchaImg.Dispose();
                // flagRefresh is set by the captcha dialog when the user wants a new image. The
                // page's refresh link is clicked and the loop captures again after two seconds.
                if (!frmGetCaptcha.flagRefresh)
                {
                    break;
                }
                else
                {
                    var element = _browser.FindElement(By.XPath("//*[@id='captchaDiv']/div[1]/p[2]/a"));
                    element.Click();
                    Thread.Sleep(2000);
                }
            }
            string code = frmGetCaptcha.Captcha;
            if (string.IsNullOrEmpty(code))
            {
                ExitPhanthom();
                Environment.Exit(0);
            }

            TypeById("captcha", code);
            // Resets any zoom applied by GetCaptchaById so that later element positions and clicks
            // use the normal page scale.
            string script = "document.body.style.zoom = '100%';";
            IJavaScriptExecutor js = _browser;
            js.ExecuteScript(script);
            Thread.Sleep(2000);
            ClickById("clickLogin");
            Thread.Sleep(1000);
            try
            {
                WebDriverWait wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(15));
                wait.Until(d =>
                {
                    try
                    {
                        var dd = ReadById("err_Summary");
                        if (dd != "")
                        {
                            MessageBox.Show(dd);
                            ExitBrowser();
                            Environment.Exit(0);
                        }
                        // Success is read from the eleventh item of the top menu. If the menu
                        // layout changes, this never reads "Logout" and the wait runs out after 15
                        // seconds.
                        return ReadByXpath("//*[@id='top_left']/li[11]/a").Trim() == "Logout";
                    }
                    catch (Exception)
                    {
                        return false;
                    }

                });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Types the three values into their fields and clicks download. True only means the click
        /// was issued. Any step that throws shows the portal's error summary and returns false.
        /// </summary>
        internal bool SetConsoParams(string finYr, string qrtr, string frmType)
        {
            try
            {

                TypeById("finYr", finYr);
                TypeById("qrtr", qrtr);
                TypeById("frmType", frmType);
                ClickById("download_conso");
                return true;
            }
            catch
            {
                MessageBox.Show("Error occured..." + _browser.FindElement(By.Id("err_Summary")).Text);
                return false;
            }
        }
        internal bool SetJustificationParams(string finYr, string qrtr, string frmType)
        {
            try
            {

                TypeById("finYr", finYr);
                TypeById("qrtr", qrtr);
                TypeById("frmType", frmType);
                ClickById("download_justReport");
                return true;
            }
            catch
            {
                MessageBox.Show("Error occured..." + _browser.FindElement(By.Id("err_Summary")).Text);
                return false;
            }
        }
        /// <summary>
        /// With an empty PAN list it fills the bulk year and clicks bulk Go. Otherwise each PAN is
        /// typed and added one at a time before Go. Both paths finish by clicking a confirmation
        /// control with a fixed id, and any exception shows the first error span and returns false.
        /// </summary>
        internal bool SetForm16Params(string bulkfinYr, string[] panlist)
        {
            try
            {

                if (panlist.Length == 0)
                {
                    TypeById("bulkfinYr", bulkfinYr);
                    ClickById("bulkGo");
                    ClickById("j_id1972728517_7cc7de5f");
                    return true;
                }

                TypeById("finYr", bulkfinYr);
                foreach (var pan in panlist)
                {
                    TypeById("panNumber", pan);
                    ClickById("addPan");
                }

                ClickById("clickGo");
                ClickById("j_id1972728517_7cc7de5f");
                return true;
            }
            catch
            {
                MessageBox.Show(_browser.FindElement(By.XPath("//*[@id='err_Summary']/li/span")).Text);
                return false;
            }
        }


        /// <summary>
        /// On the bulk path, a missing authName element after Go is taken to mean the portal
        /// reported defaults. The user is then asked to confirm: Yes resubmits through clickGo and
        /// No returns false without confirming. The PAN path also fills quarter and form type
        /// before adding PANs.
        /// </summary>
        internal bool SetForm16AParams(string bulkfinYr, string bulkquarter, string bulkformType, string[] panlist)
        {
            try
            {

                if (panlist.Length == 0)
                {
                    Thread.Sleep(1000);
                    TypeById("bulkfinYr", bulkfinYr);
                    TypeById("bulkquarter", bulkquarter);
                    TypeById("bulkformType", bulkformType);
                    ClickById("bulkGo");
                    try
                    {
                        ReadById("authName");
                    }
                    catch
                    {
                        DialogResult resp = MessageBox.Show("There appears to be some defaults in your return.Please cross-check with the justification report. You can submit the request for download of TDS Certificate(s) but tax deposited amount in the certificate will be reflected on actual basis.", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (resp == DialogResult.Yes)
                        {
                            ClickById("clickGo");
                        }
                        else
                        {
                            return false;
                        }
                    }
                    ClickById("j_id1972728517_7cc7de5f");
                    return true;
                }

                TypeById("finYr", bulkfinYr);
                TypeById("quarter", bulkquarter);
                TypeById("formType", bulkformType);
                for (int i = 0; i < panlist.Length; i++)
                {
                    TypeById("panNumber", panlist[i]);
                    ClickById("clickAdd");
                }
                ClickById("clickGo");
                ClickById("j_id1972728517_7cc7de5f");
                return true;
            }
            catch
            {
                MessageBox.Show("Error occured..." + _browser.FindElement(By.Id("err_Summary")).Text);
                return false;
            }
        }

        /// <summary>
        /// The bulk path fills only year and quarter and confirms through a different fixed id than
        /// the PAN path, which shares its confirmation id with SetForm16Params.
        /// </summary>
        internal bool SetForm27DParams(string bulkfinYr, string bulkquarter, string bulkformType, string[] panlist)
        {
            try
            {

                if (panlist.Length == 0)
                {
                    TypeById("bulkfinYr", bulkfinYr);
                    TypeById("bulkquarter", bulkquarter);
                    ClickById("bulkGo");
                    ClickById("j_id2143335333_643da170");
                    return true;
                }
                TypeById("finYr", bulkfinYr);
                TypeById("quarter", bulkquarter);
                for (int i = 0; i < panlist.Length; i++)
                {
                    TypeById("panNumber", panlist[i]);
                    ClickById("clickAdd");
                }
                ClickById("clickGo");
                ClickById("j_id1972728517_7cc7de5f");
                return true;
            }
            catch
            {
                MessageBox.Show("Error occured..." + _browser.FindElement(By.Id("err_Summary")).Text);
                return false;
            }
        }

        /// <summary>
        /// Places the KYC step of a download request and returns the request number parsed from the
        /// result page, or "" when no result text is found. Before anything else, an
        /// unmatched-challan message on the page is shown and aborts the request. Any other failure
        /// shows the portal's error summary and is rethrown to the constructor.
        /// </summary>
        internal string SetKycForm(ValidationParam kycParamObj)
        {
            try
            {
                try
                {
                    var umchCase = ReadById("umchcase");
                    if (umchCase != "")
                    {
                        MessageBox.Show(umchCase);
                        throw new Exception("UnMatched Challan Error");
                    }
                }
                catch (Exception ex)
                {
                    // Only the unmatched-challan exception escapes. A missing umchcase element
                    // just means there is no such message.
                    if (ex.Message == "UnMatched Challan Error") throw ex;
                }

                if (kycParamObj.KycType == "NONDSC")
                {
                    try
                    {
                        ClickById("search2");
                        ClickById("normalkyc");
                    }
                    catch { }
                    Thread.Sleep(2000);
                    TypeById("token", kycParamObj.TokenNo);
                    // ChallanAmt must parse as a number. "0" ticks cinbinCheck instead of entering
                    // challan details, while "1500" types BSR, date, serial and amount. An empty
                    // challan serial also ticks bkEntryCheck.
                    if (Convert.ToDouble(kycParamObj.ChallanAmt) > 0)
                    {
                        TypeById("bsr", kycParamObj.BsrCode);
                        TypeById("dtoftaxdep", kycParamObj.TaxDepositedDt);
                        TypeById("csn", kycParamObj.ChallanSerialNo);
                        TypeById("chlnamt", kycParamObj.ChallanAmt);
                    }
                    else
                    {
                        ClickById("cinbinCheck");
                    }
                    if (kycParamObj.ChallanSerialNo == "")
                    {
                        ClickById("bkEntryCheck");
                    }
                    if (!string.IsNullOrEmpty(kycParamObj.PanNo1))
                    {
                        TypeById("pan1", kycParamObj.PanNo1);
                        TypeById("amt1", kycParamObj.PanAmt1);
                    }
                    if (!string.IsNullOrEmpty(kycParamObj.PanNo2))
                    {
                        TypeById("pan2", kycParamObj.PanNo2);
                        TypeById("amt2", kycParamObj.PanAmt2);
                    }
                    if (!string.IsNullOrEmpty(kycParamObj.PanNo3))
                    {
                        TypeById("pan3", kycParamObj.PanNo3);
                        TypeById("amt3", kycParamObj.PanAmt3);
                    }
                    // Replaces window.confirm so that any confirmation dialog opened by the KYC
                    // submission is accepted without user input.
                    _browser.ExecuteScript("window.confirm = function(){return true;}");
                    ClickById("clickKYC");
                    Thread.Sleep(2000);
                    ClickById("redirect");
                    Thread.Sleep(2000);
                }
                else if (kycParamObj.KycType == "DSC")
                {
                    try
                    {
                        ClickById("search1");
                        ClickById("dsckyc");
                        // The DSC path waits up to 500 seconds for the user to complete signing,
                        // until the URL contains "dwnld". A timeout is swallowed, and the result
                        // lookup below then runs on whatever page is showing.
                        WebDriverWait wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(500));
                        wait.Until(d =>
                        {
                            try
                            {

                                return _browser.Url.Contains("dwnld");


                            }
                            catch (Exception)
                            {
                                return false;
                            }

                        });
                    }
                    catch { }
                }
                else
                {
                    throw new Exception("Invalid KYC TYPE");
                }
                // Tries the Form16 block, then the Form16a block, then the content heading, and
                // finally the current URL, keeping the first non-empty text.
                string res = "";
                try
                {
                    try
                    {
                        res = _browser.FindElement(By.XPath("//*[@id='Form16']")).Text;
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (res == "")
                            res = _browser.FindElement(By.XPath("//*[@id='Form16a']")).Text;
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        if (res == "")
                            res = _browser.FindElement(By.XPath("//*[@id='content']/div[2]/h5")).Text;
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        if (res == "")
                            res = _browser.Url;
                    }
                    catch (Exception)
                    {

                    }

                }
                catch
                {
                }
                if (res == "")
                    return res;

                var reqNo = GetReqNo(res);
                return reqNo;



            }
            catch (Exception ex)
            {
                MessageBox.Show("Error occured..." + _browser.FindElement(By.Id("err_Summary")).Text);
                throw ex;
            }

        }

        /// <summary>
        /// Uppercases the text and removes spaces. When it contains "DWNLDREQID", every character
        /// after that marker up to the next '&amp;' is returned. Otherwise the characters after
        /// "REQUESTNUMBERIS" up to the next '.' are returned, so "Your request number is 12345678."
        /// yields "12345678". A missing terminator throws an index error, which is shown and
        /// rethrown.
        /// </summary>
        public static string GetReqNo(string str)
        {
            try
            {
                string text = str.ToUpper().Replace(" ", "");
                StringBuilder reqNo = new StringBuilder();
                if (text.Contains("DWNLDREQID"))
                {
                    int i = text.IndexOf("DWNLDREQID", StringComparison.Ordinal) + 10;
                    while (text[i] != '&')
                    {
                        reqNo.Append(text[i++]);
                    }
                    return reqNo.ToString();
                }
                if (!text.Contains("REQUESTNUMBERIS"))
                {
                    throw new Exception("Request Placed,Error in fetching Request No: " + str);
                }
                int j = text.IndexOf("REQUESTNUMBERIS", StringComparison.Ordinal) + 15;
                while (text[j] != '.')
                {
                    reqNo.Append(text[j++]);
                }
                return reqNo.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Looks up the request on the download page, waits three seconds for the result table, and
        /// returns the seventh and eighth cells of row id '1' joined by a comma. A missing row
        /// becomes the "Not able to find reference no." exception.
        /// </summary>
        internal string CheckFileStatus(string reqNo)
        {
            _browser.Navigate().GoToUrl("https://www.tdscpc.gov.in/app/ded/filedownload.xhtml");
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

        public bool DownloadZipFile(string fileType, string reqNo, string folderPath, out bool flagMultiple)
        {
            int i = 0;

            try
            {
                string agent;
                Chilkat.Http http;
                while (true)
                {
                    agent = (string)_browser.ExecuteScript("return navigator.userAgent;");
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    http = new Chilkat.Http();
                    // An unlock failure is only shown, and the downloads below are still
                    // attempted.
                    bool success = http.UnlockComponent("CHILKAT_UNLOCK_CODE");
                    if (!success) MessageBox.Show(http.LastErrorText);
                    // These ServicePointManager settings apply to every later HTTP request in the
                    // process: TLS 1.2, Expect: 100-continue, and a connection limit of 9999.
                    System.Net.ServicePointManager.Expect100Continue = true;
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                    System.Net.ServicePointManager.DefaultConnectionLimit = 9999;
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.tdscpc.gov.in/app/srv/DownloadServlet");
                    request.Method = "POST";
                    request.Host = "www.tdscpc.gov.in";
                    request.Accept = "*/*";
                    request.Headers.Add("Origin", "https://www.tdscpc.gov.in");
                    request.UserAgent = agent;
                    request.Headers.Add("X-Requested-With", "XMLHttpRequest");
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.Referer = "https://www.tdscpc.gov.in/app/ded/filedownload.xhtml";
                    request.Headers[HttpRequestHeader.AcceptEncoding] = "gzip, deflate, br";
                    request.Headers[HttpRequestHeader.AcceptLanguage] = "en-US,en;q=0.9";
                    request.Headers[HttpRequestHeader.Cookie] = CookieString(_browser);
                    StreamWriter streamOut = new StreamWriter(request.GetRequestStream());
                    streamOut.Write("reqNo=" + reqNo);
                    streamOut.Close();
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    var resp = StreamToString(response.GetResponseStream());
                    var result = resp.Replace("[{", "").Replace("}]", "").Replace("\"", "").Split(':');
                    if (result.Length == 2)
                    {
                        int count = Convert.ToInt32(result[1]);
                        string newUrl2 = "https://www.tdscpc.gov.in/app/ded/downloadmultiple.xhtml?reqNo=" + reqNo;
                        request = (HttpWebRequest)WebRequest.Create(newUrl2);
                        request.Method = "GET";
                        request.Host = "www.tdscpc.gov.in";
                        request.UserAgent = agent;
                        request.Referer = "https://www.tdscpc.gov.in/app/ded/filedownload.xhtml";
                        request.Accept = "*/*";
                        request.ContentType = "application/x-www-form-urlencoded";
                        request.Headers.Add("AcceptEncoding", "gzip, deflate, br");
                        request.Headers.Add("AcceptLanguage", "en-GB,en-US;q=0.8,en;q=0.6");
                        request.Headers[HttpRequestHeader.Cookie] = CookieString(_browser);
                        response = (HttpWebResponse)request.GetResponse();
                        var result2 = StreamToString(response.GetResponseStream());
                        // The multi-download page is fetched only to read the userid value that
                        // each file URL below needs.
                        var userId = GetUserIdFromLink(result2).Replace("\r", "").Replace("\n", "");
                        http.AddQuickHeader(HttpRequestHeader.Cookie.ToString(), CookieString(_browser));
                        for (var j = 0; j < count; j++)
                        {
                            string newUrl = "https://www.tdscpc.gov.in/app/srv/DownloadServlet?reqNo=" + reqNo + "&fileId=" + j + "&userid=" + userId;
                            success = http.Download(newUrl, folderPath + "/" + fileType + "_" + reqNo + "_" + j + ".zip");

                            // A failed file is reported, but the method still returns true with
                            // flagMultiple set.
                            if (!success) MessageBox.Show(http.LastErrorText);
                        }
                        flagMultiple = true;
                        return true;
                    }
                    else
                    {
                        flagMultiple = false;
                        string newUrl = result[1] + ":" + result[2];
                        SetStatus("Downloading File. . .");
                        string filePath = folderPath + "\\" + fileType + "_" + reqNo + ".zip";
                        success = http.Download(newUrl, filePath);
                        if (!success)
                        {
                            // i counts retries across loop passes. Values 0 to 4 allow five more
                            // attempts, six in total, before the redirect details and error are
                            // shown and false is returned.
                            if (i < 5)
                            {
                                SetStatus("error in downloading file, trying again . . .");
                                CheckFileStatus(_validationParamObj.ReqNo);
                                i++;
                                continue;
                            }
                            MessageBox.Show(http.WasRedirected.ToString());
                            MessageBox.Show(http.FinalRedirectUrl);
                            MessageBox.Show(http.LastErrorText);
                            return false;
                        }
                        return true;
                    }
                }

            }


            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                flagMultiple = false;
                return false;
            }
        }
        private void SaveFileStream(string path, Stream stream)
        {
            FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
            stream.CopyTo(fileStream);
            fileStream.Dispose();
        }
        static string CookieString(IWebDriver driver)
        {
            // Joins the cookies the driver can see for the current page as "name=value;
            // name=value", the form an HTTP Cookie header expects.
            var cookies = driver.Manage().Cookies.AllCookies;
            var cookieString = string.Join("; ", cookies.Select(c => string.Format("{0}={1}", c.Name, c.Value)));
            return cookieString;
        }

        /// <summary>
        /// Removes spaces, finds the lowercase "userid=" and returns everything up to the next
        /// double quote, so href="...&amp;userid=AB12" yields "AB12". Missing text throws with the
        /// whole input in the message.
        /// </summary>
        public static string GetUserIdFromLink(string str)
        {
            try
            {
                string text = str.Replace(" ", "");
                StringBuilder userId = new StringBuilder();
                if (!text.Contains("userid="))
                {
                    throw new Exception("Error in fetching Userid: " + str);
                }
                int i = text.IndexOf("userid=", StringComparison.Ordinal) + 7;
                while (text[i] != '"')
                {
                    userId.Append(text[i++]);
                }
                return userId.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private static string StreamToString(Stream stream)
        {
            // Disposing the reader also closes the response stream it wraps.
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
        /// <summary>
        /// fileType is the uppercased form name. "CONSO" and "JUSTI" contain neither "16" nor "27",
        /// so their zip is extracted here with pass as the password, and for JUSTI the first .txt
        /// file is also run through the Excel macro. "FORM16A" or "FORM27D" go to an external tool
        /// instead. For those, the return value only says whether the tool process started.
        /// </summary>
        public static bool ProcessZipFile(string folderPath, string filePath, string folderName, string pass, string fileType, string arg = "")
        {
            try
            {

                if (!File.Exists(folderPath + "\\" + filePath))
                {
                    throw new Exception("File does not exists");
                }

                try
                {
                    if (!fileType.Contains("16") && !fileType.Contains("27"))
                    {
                        ReadOptions options = new ReadOptions();
                        using (var zip = ZipFile.Read(folderPath + "\\" + filePath, options))
                        {
                            zip.Password = pass;
                            zip.ExtractAll(folderPath + "\\" + folderName, ExtractExistingFileAction.OverwriteSilently);

                        }
                        // The downloaded zip is removed once extraction succeeds. A failed
                        // extraction throws first and leaves it in place.
                        File.Delete(folderPath + "\\" + filePath);
                        if (fileType.Contains("JUSTI"))
                        {
                            var fl = Directory.GetFiles(folderPath + "\\" + folderName).FirstOrDefault(x => x.Contains(".txt"));

                            if (fl != null)
                            {
                                // The extracted text file is deleted only when the macro reports
                                // success. Otherwise it stays in the output folder and false is
                                // returned.
                                if (ProcessJustificationFile("CallFromOutSide", fl, folderPath + "\\" + folderName + "\\"))
                                {
                                    File.Delete(fl);
                                    return true;
                                }
                                return false;
                            }
                        }
                        return true;
                    }
                    else
                    {
                        bool isSelected = false;
                        bool res = false;
                        while (true)
                        {
                            string str = "";
                            // Deleting log.txt before each run means only the current run's log is
                            // read afterwards.
                            File.Delete("log.txt");
                            System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
                            ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
                            myProcessStartInfo.UseShellExecute = false;
                            myProcessStartInfo.WindowStyle = ProcessWindowStyle.Normal;
                            if (fileType.Contains("16"))
                            {
                                // The native .smart tool is the default. If a matching jar exists
                                // in the current directory, Java runs it instead, using the path
                                // in javaPath.txt when present and the detected Java installation
                                // otherwise.
                                myProcessStartInfo.FileName = "utl.smart";

                                if (File.Exists("utl.jar"))
                                {
                                    myProcessStartInfo.FileName = "utl.jar";
                                    if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\javaPath.txt"))
                                    {
                                        myProcessStartInfo.FileName = Path.GetFullPath(File.ReadAllText(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\javaPath.txt"));
                                    }
                                    else myProcessStartInfo.FileName = GetJavaInstallationPath().Replace("\\bin", "") +
                                                                       "\\bin\\java.exe";

                                    str = "-jar utl.jar ";
                                }
                            }
                            else if (fileType.Contains("27"))
                            {
                                myProcessStartInfo.FileName = "utl1.smart";

                                if (File.Exists("utl1.jar"))
                                {
                                    myProcessStartInfo.FileName = "utl1.jar";
                                    if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\javaPath.txt"))
                                    {
                                        myProcessStartInfo.FileName = Path.GetFullPath(File.ReadAllText(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\javaPath.txt"));
                                    }
                                    else myProcessStartInfo.FileName = GetJavaInstallationPath().Replace("\\bin", "") +
                                                                       "\\bin\\java.exe";
                                    str = "-jar utl1.jar ";
                                }
                            }
                            // Tool arguments: log file, quoted zip path, password, quoted output
                            // folder, then the signing text from _frmArg appended directly after
                            // the closing quote.
                            myProcessStartInfo.Arguments = str + "log.txt \"" + folderPath + "\\" + filePath + "\" " + pass + " \"" + folderPath + "\\" + folderName + "\"" + arg;
                            // The tool window stays hidden unless a javaShow.txt file sits beside
                            // the assembly.
                            myProcessStartInfo.CreateNoWindow = !File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\javaShow.txt");
                            myProcess.StartInfo = myProcessStartInfo;
                            myProcess.Exited += myProcess_Exited;
                            res = myProcess.Start();
                            // Polls once per second until the tool exits, holding the calling
                            // thread the whole time.
                            while (true)
                            {
                                if (myProcess.HasExited)
                                {
                                    break;
                                }
                                Thread.Sleep(1000);
                            }
                            Thread.Sleep(2000);
                            if (!File.Exists("log.txt")) break;
                            var log = File.ReadAllText("log.txt");
                            if (isSelected)
                                break;
                            // A log containing "SELECTSTORECERT" triggers exactly one rerun.
                            // Otherwise, or on a second pass, the loop ends.
                            if (!log.Contains("SELECTSTORECERT"))
                            {
                                break;
                            }

                            // Strips leading zeros from the last space-separated token of the
                            // signing text, so a final "00A1" becomes "A1" for the rerun.
                            var argArray = arg.Split(' ');
                            argArray[argArray.Length - 1] = argArray[argArray.Length - 1].TrimStart('0');
                            arg = "";
                            for (int i = 0; i < argArray.Length; i++)
                            {
                                arg = arg + argArray[i] + " ";
                            }
                            arg = arg.Trim();
                            isSelected = true;
                        }
                        File.Delete("log.txt");
                        return res;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Clears the temp folder and log file, locates java.exe, and runs utlF16Pb.jar for
        /// Form16partb (or utlF16Pa.smart for form16PartA) with log, zip, password, output folder
        /// and signing text. It waits for the tool to exit and then deletes the temp and Resources
        /// folders it leaves behind. The return value only says whether the process started.
        /// </summary>
        static bool ProcessForm16PartBFile(string autoType, string logFilePath, string filePath, string pass, string folderPath, string arg = "")
        {
            if (!File.Exists(filePath))
            {
                throw new Exception("File does not exists");
            }

            try
            {
                if (Directory.Exists(folderPath + "\\temp"))
                    Directory.Delete(folderPath + "\\temp", true);
                File.Delete(logFilePath);
                string str = "";
                if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\javaPath.txt"))
                {
                    str = Path.GetFullPath(File.ReadAllText(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\javaPath.txt"));
                }
                else
                {
                    var path = GetJavaInstallationPath();
                    str = path.Replace("\\bin", "") + "\\bin\\java.exe";
                }
                if (str == "")
                {
                    MessageBox.Show("java path is not set");
                }
                System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
                ProcessStartInfo myProcessStartInfo = new ProcessStartInfo();
                myProcessStartInfo.UseShellExecute = false;
                myProcessStartInfo.CreateNoWindow = true;
                myProcessStartInfo.WindowStyle = ProcessWindowStyle.Normal;
                string _file = "";
                if (autoType.Equals("Form16partb", StringComparison.CurrentCultureIgnoreCase))
                    _file = Path.Combine(_folderLoc, "utlF16Pb.jar");
                else if (autoType.Equals("form16PartA", StringComparison.CurrentCultureIgnoreCase))
                    _file = _folderLoc + "\\utlF16Pa.smart";
                myProcessStartInfo.FileName = str;
                // The log path is relative to the current directory, while the tool file is
                // absolute in _folderLoc.
                myProcessStartInfo.Arguments = "-jar \"" + _file + "\" " + logFilePath + " \"" + filePath + "\" " + pass + " \"" + folderPath + "\" " + arg;
                if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\javaShow.txt"))
                {
                    myProcessStartInfo.CreateNoWindow = false;
                }
                myProcess.StartInfo = myProcessStartInfo;
                myProcess.Exited += myProcess_Exited;
                bool res = myProcess.Start();
                while (true)
                {
                    if (myProcess.HasExited)
                    {
                        break;
                    }
                    Thread.Sleep(1000);
                }
                Thread.Sleep(1000);
                if (Directory.Exists(folderPath + "\\temp"))
                    Directory.Delete(folderPath + "\\temp", true);
                if (Directory.Exists(folderPath + "\\Resources"))
                    Directory.Delete(folderPath + "\\Resources", true);
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the JRE CurrentVersion and then that version's JavaHome from the 64-bit HKLM view.
        /// Any failure, including a missing key, falls back to the JAVA_HOME environment variable.
        /// An empty result warns the user and is returned as it is. Callers remove "\bin" and
        /// append "\bin\java.exe", so both "C:\J\jre" and "C:\J\jre\bin" lead to
        /// "C:\J\jre\bin\java.exe".
        /// </summary>
        static string GetJavaInstallationPath()
        {
            string javaKey = "SOFTWARE\\JavaSoft\\Java Runtime Environment";
            string str = "";
            try
            {
                using (Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(javaKey))
                {
                    string currentVersion = baseKey.GetValue("CurrentVersion").ToString();
                    using (Microsoft.Win32.RegistryKey homeKey = baseKey.OpenSubKey(currentVersion))
                    {
                        str = homeKey.GetValue("JavaHome").ToString();
                    }
                }
            }
            catch
            {
                str = Environment.GetEnvironmentVariable("JAVA_HOME");
            }
            if (string.IsNullOrEmpty(str))
            {
                MessageBox.Show("Not able to find java.exe, Kindly set Java Path in JavaPath.txt file");
            }
            return str;
        }
        /// <summary>
        /// Starts Excel through COM, opens Justi_27.xls from the assembly folder and runs the macro
        /// named methodName with the source file and destination folder. The finally block closes
        /// the workbook without saving and quits Excel even when the macro throws. Only a macro
        /// result equal to "Yes" returns true, and errors are shown and return false.
        /// </summary>
        public static bool ProcessJustificationFile(string methodName, string sourceFile, string destPath)
        {
            try
            {
                // Create an Excel app instance
                Excel.Application excelApp = (Excel.Application)Activator.CreateInstance(typeof(Excel.ApplicationClass));
                Excel.Workbook wb = null;
                dynamic ss;
                try
                {
                    // Open the macro workbook
                    wb = excelApp.Workbooks.Open(_folderLoc + "\\Justi_27.xls");

                    ss = excelApp.Run(methodName, sourceFile, destPath);
                }
                finally
                {
                    if (wb != null) wb.Close(false);
                    excelApp.Quit();
                }
                if (ss.Equals("Yes"))
                    return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return false;
        }

        // The process exit event handler.
        static void myProcess_Exited(object sender, EventArgs e)
        {
            // Runs on a thread-pool thread when a started tool raises Exited, so the message box
            // can appear while the caller is still polling.
            MessageBox.Show("Process completed...");
        }

    }
}
