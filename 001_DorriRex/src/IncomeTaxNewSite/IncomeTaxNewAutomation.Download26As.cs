/*
 * Form 26AS from TRACES in one run: the login and the request of RequestForm26As (Text view for
 * the assessment year), then the status check and download of DownloadForm26AsRequest for the
 * request number the portal gives, so the requested file lands at outFile. Download26As shows the
 * browser it is given; Download26AsTxt takes no browser and runs the same steps in a headless one.
 * Both end the process.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation
    {
        public void Download26As(AutomationHelpers.Browser browser, string userName, string password, string pan, string assttYr, string outFile)
        {
            Init(browser, "", false);
            InitStatusWindow();

            // The output file is deleted up front, so a failed run leaves no old statement behind.
            if (File.Exists(outFile)) File.Delete(outFile);

            LoginTraces(userName, password, pan);

            var wait = new WebDriverWait(AutomationHelpers._browser, TimeSpan.FromSeconds(10));

            SetStatus("Loading Form26AS Page...");
            Goto("https://www.tdscpc.gov.in/app/tap/view26AS.xhtml");
            wait.Until(d => d.FindElements(By.Id("AssessmentYearDropDown")).Count > 0);

            SetStatus("Loading Form26AS Page...Selecting FY");
            AutomationHelpers.DropDownById("AssessmentYearDropDown", assttYr);
            SetStatus("Loading Form26AS Page...Selecting Type");
            AutomationHelpers.DropDownById("viewType", "Text");

            SetStatus("Loading Form26AS Page...Submitting Req");
            ClickById("btnSubmit");

            // Until the dialog with the request number shows, a "Proceed" button is pressed when
            // one is there. The page is being replaced meanwhile, so an element that is gone by the
            // time it is read only means another look.
            wait.Until(d =>
            {
                try
                {
                    if (d.FindElements(By.Id("ui-id-4")).Count > 0)
                        return true;
                    var btnLst = d.FindElements(By.TagName("button")).Where(c => c.Text.Trim().Equals("Proceed")).ToList();
                    if (btnLst.Count > 0)
                        btnLst[0].Click();
                }
                catch (WebDriverException)
                {
                }
                return false;
            });

            SetStatus("Form26AS Page...Fetching Req Info");
            string msgResp = ReadById("ui-id-4");
            string reqNo = GetStringBetween(msgResp, "Request Number is ", ".");
            if (string.IsNullOrEmpty(reqNo))
            {
                // The portal refused the request; its text says why.
                MessageBox.Show(msgResp);
                AutomationHelpers.ExitBrowser();
                Environment.Exit(0);
            }

            SetStatus("Checking File Status...");
            string retResult = CheckFileStatus(reqNo);
            string fileStatus = retResult.Split(',')[0];
            string fileRemarkStatus = retResult.Split(',')[1].Trim() != "" ? retResult.Split(',')[1].Trim() : "Null";

            if (fileStatus == "Available")
            {
                SetStatus("Downloading File...");
                DownloadF26AsZipFile(reqNo, outFile);
            }
            else
            {
                // Not ready yet: the request number is given, so DownloadForm26AsRequest can fetch
                // the file later.
                MessageBox.Show("File Status is " + fileStatus + ",Remark is " + fileRemarkStatus + Environment.NewLine + "Request Number is " + reqNo);
            }

            SetStatus("Exiting Browser...");
            AutomationHelpers.ExitBrowser();
            Environment.Exit(0);
        }

        public void Download26AsTxt(string userName, string password, string pan, string assttYr, string outFile)
        {
            Download26As(AutomationHelpers.Browser.ChromeHeadless, userName, password, pan, assttYr, outFile);
        }

        /// <summary>
        /// The TRACES taxpayer login of RequestForm26As: user type, id, password and PAN, the captcha
        /// read by the user, then a wait of 10 seconds for the Logout link. An empty captcha ends
        /// the process.
        /// </summary>
        private void LoginTraces(string userName, string pwd, string pan)
        {
            SetStatus("Loading Login Page...");
            Goto("https://www.tdscpc.gov.in/app/login.xhtml");

            SetStatus("Entering Login Details...");
            ClickById("tpao");
            Thread.Sleep(500);
            TypeById("userId", userName);
            TypeById("psw", pwd);
            TypeById("tanpan", pan);

            SetStatus("Enter Captcha...");
            var img = AutomationHelpers.GetCaptchaById("captchaImg");
            var frm = new FrmGetCaptcha(img, false);
            frm.ShowDialog();
            string captchaValue = frm.Captcha;
            if (string.IsNullOrEmpty(captchaValue))
            {
                AutomationHelpers.ExitBrowser();
                Environment.Exit(0);
            }
            TypeById("captcha", captchaValue);

            SetStatus("Authenticating User...");
            ClickById("clickLogin");

            var wait = new WebDriverWait(AutomationHelpers._browser, TimeSpan.FromSeconds(10));
            wait.Until(delegate (IWebDriver d)
            {
                try
                {
                    return ReadByXpath("//*[@id='top_left']/li[11]/a").Trim() == "Logout";
                }
                catch (Exception)
                {
                }
                return false;
            });
        }
    }
}
