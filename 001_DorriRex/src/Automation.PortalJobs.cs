/*
 * Drives a browser session through a tax e-filing portal, and one of the two login methods must
 * run first, because every later step builds its service URL from the session ID that
 * GetFrmSessionId reads. LoginAndGetCaptcha loops until the user's captcha and the credentials are
 * accepted. LoginAndWaitForCaptcha leaves the captcha to the person at the browser and waits for
 * the page to change. Both then click past optional prompts. The upload methods choose form
 * parameters and pass file paths to the page's inputs, and UploadTds also saves the token and
 * downloads receipts. Fatal outcomes end the whole process through Environment.Exit instead of
 * returning to the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Support.UI;
using System.Security.Cryptography.X509Certificates;
using OpenQA.Selenium.Interactions.Internal;

namespace DorriRex
{
    partial class Automation
    {
        /// <summary>
        /// Directory of the running assembly, computed once when the type loads.
        /// </summary>
        private static readonly String _folderLoc = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Static, so one reference is shared by every Automation instance; it starts null.
        /// </summary>
        private static FrmAutomationStatus _frmStatus = null;
        internal static RemoteWebDriver _browser = null;

        public Automation()
        {
        }

        private static int _browserVer = 97;
        public enum Browser
        {
            Phantom,
            Chrome,
            ChromeHeadless,
            ChromeI,
            Chromexp,
            ChromeIxp,
            Firefox,
            HtmlUnit
        }
        
        private static readonly string _itrLoginUrl = "https://portal.incometaxindiaefiling.gov.in/e-Filing/UserLogin/LoginHome.html?lang=eng";

        /// <summary>
        /// Sent as the User-Agent on the direct HTTP receipt download in UploadTds, which goes
        /// around the browser and so does not carry the browser's own agent.
        /// </summary>
        private static readonly string _agent =
            "Mozilla/5.0 (Windows NT 10.0; WOW64; rv:53.0) Gecko/20100101 Firefox/53.0";

        /// <summary>
        /// Logs in through the portal form and repeats until the login is accepted. Each pass fills
        /// the user ID, the password and the optional date of birth and PAN, then shows the captcha
        /// image in FrmGetCaptcha for the user to read, and submits. A wrong captcha restarts the
        /// pass. A bad password, a field error or an empty captcha ends the process. After login it
        /// tries each optional prompt in turn. When profileUpd is true, the address-update pages
        /// are left in place instead of being skipped.
        /// </summary>
        public void LoginAndGetCaptcha(string userid, string password, string dob = "", string pan = "",
            bool profileUpd = false)
        {
            // One 20-second wait is reused for both element waits. These waits sit outside any
            // try, so if the element never appears the timeout exception leaves the method.
            var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(20));
            while (true)
            {
                // Lookup errors are turned into false so the wait keeps polling while the page
                // loads, instead of failing on the first miss.
                wait.Until(d =>
                {
                    try
                    {
                        return _browser.FindElementById("Login_userName").Displayed;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
                
                TypeById("Login_userName", userid);
                Thread.Sleep(1000);
                ClickById("Login_password");
                TypeById("Login_password", password);
                
                try
                {
                    // The date field may be absent, so a failure here is ignored. The PAN step
                    // below has no such guard, and an exception there leaves the method.
                    if (dob != "")
                        TypeById("dateField1", dob);
                }
                catch
                {
                    // ignored
                }

                if (pan != "")
                    TypeById("userPanFiled", pan);

                wait.Until(d =>
                {
                    try
                    {
                        return _browser.FindElementById("captchaImg").Displayed;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
                try
                {
                    // Lets the user ask for new captcha images as often as needed: flagRefresh
                    // clicks the refresh link, pauses a second for the new image and shows the
                    // dialog again.
                    while (true)
                    {
                        var img = GetCaptchaById("captchaImg");
                        var frmCaptcha = new FrmGetCaptcha(img, true);
                        frmCaptcha.ShowDialog();
                        if (frmCaptcha.flagRefresh)
                        {
                            ClickByXpath("//*[@id='Login']/table/tbody/tr[10]/td/div[2]/a[1]");
                            Thread.Sleep(1000);
                            continue;
                        }
                        var captchacode = frmCaptcha.Captcha;

                        // An empty or cancelled captcha counts as the user giving up, so the
                        // browser is shut through ExitPhanthom and the process ends.
                        if (string.IsNullOrEmpty(captchacode))
                        {
                            ExitPhanthom();
                            Environment.Exit(0);
                        }

                        TypeById("Login_captchaCode", captchacode);

                        Thread.Sleep(1000);
                        break;
                    }
                }
                catch (Exception e1)
                {
                    // Errors while fetching or typing the captcha are only shown, and the form is
                    // still submitted below.
                    MessageBox.Show(e1.Message);
                }

                _browser.FindElementById("Login").Submit();

                Thread.Sleep(1000);

                // If ReadById throws, message stays empty. Any non-empty actionMessages text is
                // taken as a wrong user ID or password and ends the process.
                var message = "";
                try
                {
                    try
                    {
                        message = ReadById("actionMessages");
                    }
                    catch
                    {
                        // ignored
                    }
                    if (!string.IsNullOrEmpty(message))
                    {
                        
                        ClearById("Login_userName");
                        ClearById("Login_password");

                        MessageBox.Show("Invalid userid/password");
                        ExitPhanthom();
                        Environment.Exit(0);
                    }
                    // If this row is missing, FindElement throws and the empty catch skips the
                    // field-error check below.
                    var errorel = _browser.FindElement(By.XPath("//*[@id='Login']/table/tbody/tr[6]/td/div[1]"));
                    // A field error is recognised only when the class attribute is exactly
                    // "error".
                    if (errorel.GetAttribute("class") == "error")
                    {
                        MessageBox.Show(errorel.Text);
                        ClearById("Login_userName");
                        ClearById("Login_password");
                        ExitPhanthom();
                        Environment.Exit(0);
                    }
                }
                catch
                {
                }
                try
                {
                    // "Invalid Code" under the captcha row clears the credentials and continues
                    // the outer loop. That loop waits for the user name field again and retypes
                    // everything for a fresh attempt.
                    var msg = ReadByXpath("//*[@id='Login']/table/tbody/tr[12]/td/div[1]");
                    if (msg.Contains("Invalid Code"))
                    {
                        ClearById("Login_userName");
                        ClearById("Login_password");

                        MessageBox.Show("Invalid Captcha: " + msg);
                        continue;
                    }
                }
                catch
                {
                }

                SetStatus("Logged in...");

                Thread.Sleep(1000);
                
                try
                {
                    // Any readable text at this position after login is treated as a blocking
                    // notice: Yes reloads the login page through GotoLoginUrl and retries, and No
                    // ends the process. When the element is absent the read throws, the catch
                    // swallows it, and the break below leaves the loop.
                    var msg = ReadByXpath("/html/body/div/div/table/tbody/tr[1]/td[2]/strong");
                    var dr = MessageBox.Show(msg + "   Try again...", "", MessageBoxButtons.YesNo);

                    if (dr == DialogResult.Yes)
                    {
                        GotoLoginUrl();
                        continue;
                    }
                    ExitPhanthom();
                    Environment.Exit(0);
                }
                catch
                {
                }
                break;
            }

            try
            {
                // From here on every prompt is optional and sits in its own try, so an absent
                // element just skips that step.
                ClickByXpath("//*[@id='ForcedLogin']/table[2]/tbody/tr/td[1]/input");
            }
            catch
            {
            }
            Thread.Sleep(1000);

            try
            {
                // The same Aadhaar-dialog button is clicked up to three times, a second apart.
                // Once it is gone, the exception ends the sequence early.
                _browser.FindElementByXPath("//*[@id='ValidateAadhaarDialog']/table/tbody/tr[13]/td/div[2]/input")
                    .Click();
                Thread.Sleep(1000);
                _browser.FindElementByXPath("//*[@id='ValidateAadhaarDialog']/table/tbody/tr[13]/td/div[2]/input")
                    .Click();
                Thread.Sleep(1000);
                _browser.FindElementByXPath("//*[@id='ValidateAadhaarDialog']/table/tbody/tr[13]/td/div[2]/input")
                    .Click();
                Thread.Sleep(1000);
            }
            catch
            {
            }
            try
            {
                _browser.FindElementById("LoadTDSDetails_2").Click();
            }
            catch
            {
            }

            try
            {
                // The address and post-office prompts are skipped by requesting SkipAddressUpdate
                // with the request ID from the page's field. It then returns to the account home
                // with a freshly read session ID.
                if (!profileUpd && _browser.Url.Contains("AuthUpdateAddressDtlsLink"))
                {
                    var reqId = _browser.FindElementById("AuthUpdateAddressDetailsAction_requestId")
                        .GetAttribute("value");
                    Goto(
                        "https://portal.incometaxindiaefiling.gov.in/e-Filing/Services/SkipAddressUpdate.html?ID=" +
                        reqId);
                    Thread.Sleep(1000);
                    var sesId = GetFrmSessionId();
                    Goto("https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/MyAccountHome.html?ID=" +
                         sesId);
                }
            
                if (!profileUpd &&_browser.Url.Contains("AuthUpdatePostOfficeDtlsLink"))
                {
                    var reqId = _browser.FindElementById("AuthUpdatePostOfficeAction_requestId")
                        .GetAttribute("value");
                    Goto(
                        "https://portal.incometaxindiaefiling.gov.in/e-Filing/Services/SkipAddressUpdate.html?ID=" +
                        reqId);
                    Thread.Sleep(1000);
                    var sesId = GetFrmSessionId();
                    Goto("https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/MyAccountHome.html?ID=" +
                         sesId);
                }
            }
            catch
            {
                // If reading the request ID or navigating fails, it falls back to clicking
                // UpdateContactDtls_2.
                try
                {
                    ClickById("UpdateContactDtls_2");
                }
                catch
                {
                }
            }
            try
            {
                // Runs only when a LoginAs element exists. It scans table rows 2 to 9, and for a
                // row whose fifth column equals userid it selects radio i-2 (row 2 maps to
                // LoginAs_select0) and clicks LoginCP. The first missing row throws and ends the
                // scan.
                _browser.FindElementById("LoginAs");
                for (int i = 2; i < 10; i++)
                {

                    var x = ReadByXpath("//*[@id='dataTable']/tbody/tr[" + i + "]/td[5]");
                    if (x == userid)
                    {
                        ClickById("LoginAs_select" + (i - 2));
                        ClickById("LoginCP");
                    }
                }
            }
            catch
            {
            }
        }

        

        /// <summary>
        /// Fills the user ID, the password and the optional date of birth, but leaves the captcha
        /// and the submit to the person at the browser. It waits up to 200 seconds for the URL to
        /// stop containing /LoginHome., and a timeout throws out of the method. It then dismisses
        /// the same prompts as LoginAndGetCaptcha, but it always skips the address updates and has
        /// no LoginAs step.
        /// </summary>
        public void LoginAndWaitForCaptcha(string userId, string password, string dob = "")
        {
            TypeById("Login_userName", userId);
            TypeById("Login_password", password);
            try
            {
                if (dob != "")
                    TypeById("dateField1", dob);
            }
            catch
            {
                // ignored
            }
            var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(200));
            wait.Until(d =>
            {
                try
                {
                    return !_browser.Url.Contains("/LoginHome.");
                }
                catch (Exception)
                {
                    return false;
                }
            });

            // Two seconds let the landing page settle before looking for the forced-login option.
            Thread.Sleep(2000);
            try
            {
                ClickByXpath("//*[@id='ForcedLogin']/table[2]/tbody/tr/td[1]/input");
            }
            catch
            {
            }
            Thread.Sleep(1000);

            try
            {
                _browser.FindElementByXPath("//*[@id='ValidateAadhaarDialog']/table/tbody/tr[13]/td/div[2]/input")
                    .Click();
                Thread.Sleep(1000);
                _browser.FindElementByXPath("//*[@id='ValidateAadhaarDialog']/table/tbody/tr[13]/td/div[2]/input")
                    .Click();
                Thread.Sleep(1000);
                _browser.FindElementByXPath("//*[@id='ValidateAadhaarDialog']/table/tbody/tr[13]/td/div[2]/input")
                    .Click();
                Thread.Sleep(1000);
            }
            catch
            {
            }
            try
            {
                _browser.FindElementById("LoadTDSDetails_2").Click();
            }
            catch
            {
            }

            // There is no profileUpd flag here, so the address and post-office prompts are always
            // skipped when they appear.
            try
            {
                if (_browser.Url.Contains("AuthUpdateAddressDtlsLink"))
                {
                    var reqId = _browser.FindElementById("AuthUpdateAddressDetailsAction_requestId")
                        .GetAttribute("value");
                    Goto(
                        "https://portal.incometaxindiaefiling.gov.in/e-Filing/Services/SkipAddressUpdate.html?ID=" +
                        reqId);
                    Thread.Sleep(1000);
                    var sesId = GetFrmSessionId();
                    Goto("https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/MyAccountHome.html?ID=" +
                         sesId);
                }
            
                if (_browser.Url.Contains("AuthUpdatePostOfficeDtlsLink"))
                {
                    var reqId = _browser.FindElementById("AuthUpdatePostOfficeAction_requestId")
                        .GetAttribute("value");
                    Goto(
                        "https://portal.incometaxindiaefiling.gov.in/e-Filing/Services/SkipAddressUpdate.html?ID=" +
                        reqId);
                    Thread.Sleep(1000);
                    var sesId = GetFrmSessionId();
                    Goto("https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/MyAccountHome.html?ID=" +
                         sesId);
                }
            }
            catch
            {
                try
                {
                    ClickById("UpdateContactDtls_2");
                }
                catch
                {
                }
            }
        }
      
        /// <summary>
        /// Opens the Form 15G/H page with the current session ID, passes each choice to
        /// DropDownById, and clicks UpdateContactDtls_0 to reach the upload step. It waits up to
        /// 200 seconds for the file input to exist, then hands the zip and signature paths to
        /// TypeById. Nothing is submitted here, and a timeout throws out of the method.
        /// </summary>
        public void FillForm15Gh(string formName, string finYr, string qtr, string filingType, string zipPath, string signPath)
        {
            var url = "https://portal.incometaxindiaefiling.gov.in/e-Filing/MyServices/SubmitForm15GHLink.html?ID=" + GetFrmSessionId();
            Goto(url);
            DropDownById("formName", formName);
            DropDownById("financialYear", finYr);
            DropDownById("quarter", qtr);
            DropDownById("uploadType", filingType);
            ClickById("UpdateContactDtls_0");
            var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(200));
            wait.Until(d =>
            {
                try
                {
                    _browser.FindElementById("SubmitForm15GH_fileUploadBean_file");
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
            TypeById("SubmitForm15GH_fileUploadBean_file", zipPath);
            TypeById("SubmitForm15GH_sigFileUploadBean_file", signPath);
        }

        internal void RegisterSignature(string signPath)
        {
            var sesId = GetFrmSessionId();
            // Nothing is clicked after the signature path is given to the fileUpload input.
            Goto("https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/UpdateDscDetailsLink.html?ID=" + sesId);
            
            TypeById("fileUpload", signPath);
        }

        /// <summary>
        /// Sets the TDS upload parameters and waits for the return-upload page. It attaches the zip
        /// and then either a signature file or Aadhaar OTP verification, and writes the token
        /// number shown on success to tokenNoFilePath. After a signature upload it also opens the
        /// filed-returns view, writes rows to an _All.txt file beside the token file and downloads
        /// each receipt. Every route ends the process.
        /// </summary>
        internal void UploadTds(string userid, string fvuVer, string finYr, string frmName, string qtr, string uploadType,
            string zipPath, string signPath, string tokenNoFilePath, string originalRRR, string previousRRR)
        {
            var url = "https://portal.incometaxindiaefiling.gov.in/e-Filing/Services/UploadTdsLink.html?ID=" +
                      GetFrmSessionId();
            Goto(url);
            DropDownById("UploadTdsParamValidate_stmtParamater_fvuVersion", fvuVer);
            DropDownById("UploadTdsParamValidate_stmtParamater_finYr", finYr);

            // The form name is trimmed for the dropdown, but it is passed untrimmed to the search
            // field later.
            DropDownById("UploadTdsParamValidate_stmtParamater_formName", frmName.Trim());
            DropDownById("UploadTdsParamValidate_stmtParamater_period", qtr);
            DropDownById("uploadType", uploadType);
            // Upload type "C" also needs the original and previous RRR numbers. The one-second
            // pause gives those fields time to appear after the dropdown changes.
            if (uploadType == "C")
            {
                Thread.Sleep(1000);
                TypeById("orgRRR", originalRRR);
                TypeById("prevRRR", previousRRR);
            }

            ClickById("UploadTdsParamValidate_0");

            // Allows up to 600 seconds for validation to reach a URL containing TdsParamValidate.
            // The same wait is reused for the later upload waits.
            var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(600));
            wait.Until(d =>
            {
                try
                {
                    return _browser.Url.Contains("TdsParamValidate");
                }
                catch (Exception)
                {
                    return false;
                }
            });
            // Any actionMessages element here ends the process. The upload continues only when the
            // lookup throws because the element is absent.
            try
            {
                var msg = _browser.FindElementById("actionMessages").Text;
                ExitPhanthom();
                Environment.Exit(0);
            }
            catch
            {
            }
            wait.Until(d =>
            {
                try
                {
                    _browser.FindElementById("UploadTdsReturn_fileUploadBean_file");
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });


            // The loop repeats only on the OTP route, when the user chooses to re-enter after a
            // rejected OTP. The signature route always leaves after one pass.
            while (true)
            {
                TypeById("UploadTdsReturn_fileUploadBean_file", zipPath);
                if (signPath != "")
                {
                    // The path goes on the clipboard first, so that if the input rejects it the
                    // user can paste it into the file dialog opened by the fallback click.
                    Clipboard.SetText(signPath);
                    try
                    {
                        TypeById("UploadTdsReturn_sigFileUploadBean_file", signPath);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(
                            "Error in selecting Signature file. Kindly press ctrl+v to paste the path in file selection window.");
                        try
                        {
                            ClickById("UploadTdsReturn_sigFileUploadBean_file");
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                    break;
                }
                else
                {
                    // With no signature path, it uses Aadhaar OTP: generate the OTP, ask the user
                    // for it in an input box, tick the confirmation and submit. An empty or
                    // cancelled box logs out and ends the process.
                    ClickById("displayEverifyDtls");
                    Thread.Sleep(2000);
                    ClickById("generate_aadhaar_otp_forms");
                    Thread.Sleep(2000);
                    ClickById("generate_nsubmit_aadhaar_otp_forms");
                    var evc = Microsoft.VisualBasic.Interaction.InputBox("Pl provide the Aadhaar OTP received on phone???", "Enter EVC","");
                    if (string.IsNullOrEmpty(evc))
                    {
                        LogoutIncomeTaxSite();
                        ExitPhanthom();
                        Environment.Exit(0);
                    }
                    TypeById("aadhaarOtp", evc);
                    ClickById("userconfrmnFlag");
                    ClickById("ajaxButton");
                    try
                    {
                        Thread.Sleep(1000);
                        var msgs1 = "";
                        // Only visible message spans count. The first non-empty one is shown, and
                        // Yes restarts the loop, which re-attaches the zip and generates a fresh
                        // OTP.
                        var msgels = _browser.FindElements(By.XPath("//*[@id='actionMessages']/ul/li/span"))
                            .Where(c => c.Displayed).ToList();
                        if (msgels.Count > 0)
                        {
                            msgs1 = msgels[0].Text;
                            if (msgs1 != "")
                            {
                                MessageBox.Show(msgs1);
                                var dr = MessageBox.Show("Do you want to Re-Enter???", "Confirmation", MessageBoxButtons.YesNo);
                                if(dr == DialogResult.Yes)
                                    continue;
                                LogoutIncomeTaxSite();
                                ExitPhanthom();
                                Environment.Exit(0);

                            }
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    break;
                }
            }
            // Waits until the token text is non-empty, then reads it again below. If it never
            // appears within 600 seconds, the timeout escapes the method.
            wait.Until(d =>
            {
                try
                {
                    var text = ReadByXpath("//*[@id='dynamicContent']/div[2]/div[2]/div/table/tbody/tr/td/p[3]/strong");
                    return text != "";
                }
                catch (Exception)
                {
                    return false;
                }
            });
            var tokenNo = ReadByXpath("//*[@id='dynamicContent']/div[2]/div[2]/div/table/tbody/tr/td/p[3]/strong");
            // File.CreateText overwrites an existing token file.
            StreamWriter tokenSw = File.CreateText(tokenNoFilePath);
            tokenSw.WriteLine(tokenNo);
            tokenSw.Close();
            // The OTP route stops after saving the token, so receipts are downloaded only after a
            // signature upload.
            if (signPath == "")
            {
                LogoutIncomeTaxSite();
                ExitPhanthom();
                Environment.Exit(0);
            }
            url = "https://portal.incometaxindiaefiling.gov.in/e-Filing/Services/ViewFiledTdsLink.html?ID=" +
                  GetFrmSessionId();
            Goto(url);
            TypeById("ViewFiledTds_searchCriteria_finYr", finYr);
            TypeById("ViewFiledTds_searchCriteria_formName", frmName);
            TypeById("ViewFiledTds_searchCriteria_period", qtr);
            // For example, a tokenNoFilePath of C:\out\T1.txt gives rows in C:\out//T1_All.txt and
            // the receipt in C:\out//T1.pdf.
            var fileAll = Path.GetDirectoryName(tokenNoFilePath) + "//" +
                          Path.GetFileNameWithoutExtension(tokenNoFilePath) + "_All.txt";
            var localPdfFile = Path.GetDirectoryName(tokenNoFilePath) + "//" +
                               Path.GetFileNameWithoutExtension(tokenNoFilePath) + ".pdf";
            if (File.Exists(fileAll))
                File.Delete(fileAll);

            ClickById("ViewFiledTds_0");
            // Five seconds each for the results table and for every row's status dialog.
            var wait1 = new WebDriverWait(_browser, TimeSpan.FromSeconds(5));
            StreamWriter allSw = new StreamWriter(fileAll);
            var actualFile = "";
            wait1.Until(d =>
            {
                try
                {
                    var x = _browser.FindElementById("staticContentsUrl");
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
            try
            {
                
                // Reads rows 2 to 9. The first missing row makes ReadByXpath throw, the outer
                // catch swallows it, and the scan stops after the last listed return. Each line
                // holds the ten columns, each followed by a comma, then the value from the status
                // dialog.
                for (int i = 2; i < 10; i++)
                {
                    var data = "";
                    data += ReadByXpath("//*[@id='staticContentsUrl']/div[2]/div/table/tbody/tr[" + i + "]/td[1]") + ",";
                    data += ReadByXpath("//*[@id='staticContentsUrl']/div[2]/div/table/tbody/tr[" + i + "]/td[2]") + ",";
                    data += ReadByXpath("//*[@id='staticContentsUrl']/div[2]/div/table/tbody/tr[" + i + "]/td[3]") + ",";
                    data += ReadByXpath("//*[@id='staticContentsUrl']/div[2]/div/table/tbody/tr[" + i + "]/td[4]") + ",";
                    data += ReadByXpath("//*[@id='staticContentsUrl']/div[2]/div/table/tbody/tr[" + i + "]/td[5]") + ",";
                    data += ReadByXpath("//*[@id='staticContentsUrl']/div[2]/div/table/tbody/tr[" + i + "]/td[6]") + ",";
                    data += ReadByXpath("//*[@id='staticContentsUrl']/div[2]/div/table/tbody/tr[" + i + "]/td[7]") + ",";
                    data += ReadByXpath("//*[@id='staticContentsUrl']/div[2]/div/table/tbody/tr[" + i + "]/td[8]") + ",";
                    data += ReadByXpath("//*[@id='staticContentsUrl']/div[2]/div/table/tbody/tr[" + i + "]/td[9]") + ",";
                    data += ReadByXpath("//*[@id='staticContentsUrl']/div[2]/div/table/tbody/tr[" + i + "]/td[10]") + ",";
                    // The link in column 9 opens the status dialog, which holds the receipt
                    // download link.
                    ClickByXpath("//*[@id='staticContentsUrl']/div[2]/div/table/tbody/tr[" + i + "]/td[9]/a");

                    wait1.Until(d =>
                    {
                        try
                        {
                            var x = _browser.FindElementById("downloadITRV");
                            return true;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    });
                    data += ReadByXpath("//*[@id='returnStatusViewDialog']/table[2]/tbody/tr[3]/td[4]");
                    allSw.WriteLine(data);
                    actualFile = fileAll;


                    // The receipt is fetched outside the browser with HttpWebRequest, carrying the
                    // browser's cookies through CookieString so the request uses the same portal
                    // session.
                    var itrAckUrl = _browser.FindElementByXPath("//*[@id='downloadITRV']/a").GetAttribute("href");

                    try
                    {
                        var httpWebRequest =
                            (HttpWebRequest) WebRequest.Create(itrAckUrl);
                        httpWebRequest.Method = "GET";
                        httpWebRequest.Host = "portal.incometaxindiaefiling.gov.in";
                        httpWebRequest.UserAgent = _agent;
                        httpWebRequest.Referer = "https://portal.incometaxindiaefiling.gov.in/e-Filing/Services/ViewFiledTds.html";
                        httpWebRequest.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";
                        httpWebRequest.Headers.Add("AcceptEncoding", "gzip, deflate, sdch, br");
                        httpWebRequest.Headers.Add("AcceptLanguage", "en-GB,*");
                        httpWebRequest.Headers[HttpRequestHeader.Cookie] = CookieString(_browser);
                        var httpResponse = (HttpWebResponse) httpWebRequest.GetResponse();
                        // The download is saved under the bare file name, relative to the working
                        // directory. DecryptPdf is then called with the lower-cased user ID and
                        // localPdfFile, and the temporary copy is removed. Every row writes to the
                        // same localPdfFile.
                        SaveFileStream(Path.GetFileName(localPdfFile), httpResponse.GetResponseStream());
                        DecryptPdf(Path.GetFileName(localPdfFile), userid.ToLower(), localPdfFile);
                        if (File.Exists(Path.GetFileName(localPdfFile)))
                        {
                            File.Delete(Path.GetFileName(localPdfFile));
                        }
                    }
                    catch (Exception)
                    {
                        // A failed receipt is reported, and the scan moves on to the next row.
                        MessageBox.Show("Error in downloading Receipt");
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // finally always runs: it closes the rows file, clicks the header link and ends
                // the process, so UploadTds never returns normally.
                allSw.Close();
                ClickByXpath("//*[@id='header']/div[1]/div[2]/div[2]/a");
                if (string.IsNullOrEmpty(actualFile))
                    File.Delete(fileAll);
                ExitPhanthom();
                Environment.Exit(0);
            }
        }

        
        internal void ItdReinEfile(string zipPath, string signPath)
        {
            // Maximises the window, opens the Form 61A page with the current session ID, passes
            // the zip and signature paths to its file inputs, then ends the process.
            _browser.Manage().Window.Maximize();
            var sesId = GetFrmSessionId();
            Goto("https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/SubmitForm61ALink.html?ID=" + sesId);
            TypeById("SubmitForm61A_fileUploadBean_file", zipPath);
            TypeById("SubmitForm61A_sigFileUploadBean_file", signPath);
            Environment.Exit(0);
        }

        /// <summary>
        /// Expects the browser to be on the reset-password page already. It fills the account
        /// number and shows the captcha once, without the refresh loop used at login, so whatever
        /// is entered is submitted. It then picks the DSC reset option and the regDSC category and
        /// passes the signature path. The window is maximised at the end, and nothing further is
        /// submitted.
        /// </summary>
        internal void ResetPassword(string userId, string signPath)
        {
            TypeById("ResetPassword_accountNumber", userId);
            var img = GetCaptchaById("captchaImg");
            var frmCaptcha = new FrmGetCaptcha(img, false);
            frmCaptcha.ShowDialog();

            var captchacode = frmCaptcha.Captcha;

            TypeById("ResetPassword_captchaCode", captchacode);


            ClickById("submitbtn");
            Thread.Sleep(1000);
            DropDownById("ResetPwdOption", "DSC");
            ClickById("UpdateContactDtls_0");
            Thread.Sleep(1000);
            DropDownById("dscCategory", "regDSC");
            TypeById("ResetPasswordDscAction_sigFileUploadBean_file", signPath);
            _browser.Manage().Window.Maximize();
        }
    }
}
