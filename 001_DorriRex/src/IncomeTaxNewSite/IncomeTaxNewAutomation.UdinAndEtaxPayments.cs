/*
 * Drives two kinds of portal work from line-based data files. CreateUdin opens Chrome through
 * Selenium and logs in to the UDIN portal, using a captcha the user reads. It dismisses optional
 * modals and pre-fills the document form from the file, leaving submission to the user.
 * EtaxPanPayment and EtaxTanPayment work over the shared http client instead: they authenticate,
 * walk the challan lookups (tile, minor head, major head, and for TDS the section master) to build
 * a ChallanSaveDraft, post it as a draft, and then open the e-pay-tax dashboard in the browser. On
 * fatal input or lookup failures all three end the whole process with Environment.Exit rather than
 * returning to the caller.
 */
using Chilkat;
using iTextSharp.text.pdf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using iTextSharp.text;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Support.UI;
using DayOfWeek = System.DayOfWeek;
using Keys = OpenQA.Selenium.Keys;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using WinForms = System.Windows.Forms.Form;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        public void CreateUdin(string userName, string password, string filePath)
        {
            try
            {
                // A missing file exits before the status window or browser is created, so nothing
                // needs closing.
                if (!File.Exists(filePath))
                {
                    MessageBox.Show(@"Argument file does not exists...Invalid Path- " + filePath);
                    Environment.Exit(0);
                }
                var data = File.ReadAllLines(filePath);
                InitStatusWindow();
                SetStatus("Opening Browser...");
                Init(Browser.Chrome, "", false);
                MaximizeBrowser();
                SetStatus("Loading UDIN Portal...");
                Goto("https://udin.icai.org/");
                SetStatus("Entering Credentials...");
                // This single 500-second wait is reused for the login-page wait, the
                // manual-captcha fallback and the form wait. The portal may be slow, so a timeout
                // here means minutes of polling.
                var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(500));
                try
                {
                    // Exceptions inside the lambda return false, so a missing element just keeps
                    // the poll going. Only the overall timeout escapes, and it is rethrown with a
                    // readable message.
                    wait.Until(d =>
                    {
                        try
                        {
                            IWebElement el = _browser.FindElementById("username");
                            return el.Displayed;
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
                // The alert modal does not always appear, so a failed click is ignored.
                try
                {
                    ClickByXpath("//*[@id='myModalAlert']/div/div/div[2]/button");
                }
                catch
                {
                }
                TypeById("username", userName);
                TypeById("exampleInputPassword1", password);
                // Any failure in this block, such as the captcha image not being found, drops to
                // the manual path in the catch instead of aborting.
                try
                {
                    var img = GetCaptchaByXpath("//*[@id='login']/div[3]/div/img");
                    var captchaFrm = new FrmGetCaptcha(img, false);
                    captchaFrm.ShowDialog();
                    var captText = captchaFrm.Captcha;
                    // An empty captcha from the dialog closes the browser and ends the process.
                    // Environment.Exit does not throw, so the catch below is not entered.
                    if (captText.IsNull())
                    {
                        ExitBrowser();
                        MessageBox.Show(@"Captcha is empty...");
                        Environment.Exit(0);
                    }
                    TypeById("captcha", captText);
                    SubmitById("login");
                }
                catch (Exception)
                {
                    // Manual fallback: the user types the captcha and logs in. The wait then polls
                    // until the URL contains "generate-udin", which marks a successful login.
                    MessageBox.Show(@"Enter captcha and press login...");
                    try
                    {
                        wait.Until(d =>
                        {
                            try
                            {
                                return _browser.Url.Contains("generate-udin");
                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        });
                    }
                    catch
                    {
                        throw new Exception("Error in loading page...");
                    }
                }
                try
                {
                    // The pause gives a post-login modal time to render before the click. If the
                    // modal never shows, the failed click is swallowed.
                    Thread.Sleep(1200);
                    ClickByXpath("//*[@id='cbdtModal']/div/div/div[3]/button");
                }
                catch
                {
                }

                try
                {
                    // Same pattern for a second optional modal. It is tried after the first so
                    // that both can be closed in turn.
                    Thread.Sleep(1200);
                    ClickByXpath("//*[@id='COPFeesModal']/div/div/div[3]/button");
                }
                catch
                {
                }
                MaximizeBrowser();
                try
                {
                    // The form counts as loaded once the DocumentIssuedRadio38 element exists,
                    // even if it is not yet visible. The extra second lets the rest of the form
                    // settle.
                    wait.Until(d =>
                    {
                        try
                        {
                            IWebElement el = _browser.FindElementById("DocumentIssuedRadio38");
                            Thread.Sleep(1000);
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
                    throw new Exception("Error in loading page...");
                }
                MaximizeBrowser();
                try
                {
                    // If the firm number is not in the list, the error is ignored and filling
                    // continues without it.
                    DropDownById("FirmRegistrationNumber", data[0]);
                }
                catch { }
                try
                {
                    // A confirmation dialog may follow the firm selection, and its first button is
                    // clicked when present.
                    Thread.Sleep(1200);
                    ClickByXpath("//*[@id='dialog-confirm_frn']/div/div/div[3]/button[1]");
                }
                catch
                {
                }
                Thread.Sleep(1200);
                // Fixed pauses surround this label click and the next typing step, because the
                // page reacts asynchronously. Unlike the optional clicks, a failure here goes to
                // the outer catch.
                ClickByXpath("//*[@id='frnGenerateUDIN']/div[7]/div/div[1]/div/div[2]/div/label");
                Thread.Sleep(1200);
                // The document type is typed into the search box of the chosen dropdown. The
                // appended Enter selects the highlighted match.
                TypeByXpath("//*[@id='DocumentTypesSub_chosen']/a/input", data[1] + Keys.Enter, false);
                DropDownById("accountingYear", data[2]);
                // The date is written straight into the field's value by script, after replacing
                // slashes with hyphens, so "dd/mm/yyyy" in the file becomes "dd-mm-yyyy".
                ExecuteJsScript("document.getElementById('DocumentDate').value='" + data[3].Replace("/", "-") + "'");
                // All inputs whose id contains "itemName" are collected once, before the loop.
                // Each data line is then matched against this snapshot.
                var particulars = _browser.FindElementsByTagName("input").Where(c => c.GetAttribute("id").Contains("itemName")).ToList();
                for (var i = 4; i < data.Length; i++)
                {
                    // Each line must contain '^'. A line without it has no element [1], and the
                    // resulting exception ends the run through the outer catch.
                    var mappingData = data[i].Split('^');
                    var key = mappingData[0];
                    var val = mappingData[1];
                    // An empty value after '^' skips the particular, so a line like "Turnover^"
                    // leaves that field blank.
                    if (val == "")
                        continue;
                    // The match uses the input's value exactly, including case and spacing.
                    var particular = particulars.FirstOrDefault(p => p.GetAttribute("value") == key);
                    if (particular != null)
                    {
                        // The itemName id, passed through CleanNonDigits, gives the suffix of the
                        // keywordName field where the value is typed.
                        var el = particular.GetAttribute("id").CleanNonDigits();
                        TypeById("keywordName" + el, val);
                        continue;
                    }
                    // For an unknown particular, Yes skips that line and No ends the process with
                    // the form partly filled.
                    var r = MessageBox.Show(@"Particulars -" + key + @" is not available in list. Do you want to continue filling other values???", @"Confirmation !!!",
                        MessageBoxButtons.YesNo);
                    if (r == DialogResult.Yes)
                        continue;
                    Environment.Exit(0);
                }
                // Nothing is submitted; the browser is left open for the user to review and
                // submit.
                MessageBox.Show(@"Kindly check the data before proceeding");
            }
            catch (Exception e)
            {
                MessageBox.Show(@"Error during logging IN...Try again..." + e.Message);
                Environment.Exit(0);
            }
        }

        public void EtaxPanPayment(string userName, string password, string filePath)
        {
            if (!File.Exists(filePath))
            {
                MessageBox.Show(@"Data File does not exists...");
                Environment.Exit(0);
            }
            var data = File.ReadAllLines(filePath);
            InitStatusWindow();
            SetStatus("Authenticating...");
            // Auth runs over the http client first. The role code read right after it decides that
            // TDS accounts are turned away here and must use EtaxTanPayment.
            Auth(userName, password);
            if (_rolecode == "TDS")
            {
                MessageBox.Show(@"This option is not for TDS cases...");
                Environment.Exit(0);
            }
            // These headers are set on the shared http client and stay in effect for every post
            // that follows in this method.
            http.Referer = @"https://eportal.incometax.gov.in/iec/paymentapi/";
            http.UserAgent = _agent;
            http.AcceptLanguage = "en-GB,en-US;q=0.8,en;q=0.6";
            http.Accept = @"application/json, text/plain, */*";
            http.AddQuickHeader("Content-Type", "application/json");
            var js = "{\"header\":{\"formName\":\"PO-03-PYMNT\"},\"entityNum\":\"" + userName + "\",\"loginType\":\"post\",\"roleCd\":\"" + _rolecode + "\",\"createdByUser\":\"" + userName + "\"}";
            // PostJson yields null when the request fails, so each null response shows a message,
            // logs out and exits.
            var resp = http.PostJson(@"https://eportal.incometax.gov.in/iec/paymentapi/auth/tilesapi/challanTiles/getTiles", js);
            if (resp == null)
            {
                MessageBox.Show(@"Error in loading challan Types");
                LogOutHttp();
                Environment.Exit(0);
            }
            var mjrMinor = JsonConvert.DeserializeObject<ChallanTiles>(resp.BodyStr);
            var saved = false;
            if (mjrMinor != null)
            {
                // The tile whose name starts with "INCOME TAX" supplies the tileId used in every
                // later request and in the draft.
                var tileId = mjrMinor.tileDetails.FirstOrDefault(c => c.tileName.StartsWith("INCOME TAX")).tileId;
                // The first head lookup uses service "minorHead" and returns the list of minor
                // heads for the tile, role and assessment year.
                js = "{\"header\":{\"formName\":\"PO-03-PYMNT\"},\"formData\":{\"tileId\":\"" + tileId + "\",\"userType\":\"" + _rolecode + "\",\"ay\":\"" + data[1] + "\",\"service\":\"minorHead\",\"pan\":\"" + userName + "\"}}";
                resp = http.PostJson(@"https://eportal.incometax.gov.in/iec/PaymentAPI/auth/challan/fetchheaddetail", js);
                if (resp == null)
                {
                    MessageBox.Show(@"Error in loading challan head.");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                var mrMin = JsonConvert.DeserializeObject<ChallanTiles>(resp.BodyStr);
                if (mrMin != null)
                {
                    var minMin = mrMin.majorMinorHeadList.FirstOrDefault(h => h.description == data[2]);
                    if (minMin != null)
                    {
                        // The second lookup uses service "majorMapping", passing the chosen minor
                        // head's code, description and serial number, and returns the major heads
                        // mapped to it.
                        js = "{\"header\":{\"formName\":\"PO-03-PYMNT\"},\"formData\":{\"code\":\"" + minMin.code + "\",\"tileId\":\"" + tileId + "\",\"userType\":\"" + _rolecode + "\",\"ay\":\"" + data[1] + "\",\"service\":\"majorMapping\",\"desc\":\"" + minMin.description + "\",\"slNum\":\"" + minMin.slNo + "\",\"pan\":\"" + userName +
                             "\"}}";
                        resp = http.PostJson(@"https://eportal.incometax.gov.in/iec/PaymentAPI/auth/challan/fetchheaddetail", js);
                        var major = JsonConvert.DeserializeObject<ChallanTiles>(resp.BodyStr);
                        if (major != null)
                        {
                            var minor = major.majorMinorHeadList.FirstOrDefault(h => h.slNo == data[3]);
                            if (minor != null)
                            {
                                var saveDraftData = new ChallanSaveDraft();
                                saveDraftData.header = new Header
                                {
                                    formName = "PO-03-PYMNT"
                                };
                                saveDraftData.formData = new ChallanFormData();
                                saveDraftData.formData.pan = userName;
                                saveDraftData.formData.tileId = tileId.ToString();
                                saveDraftData.formData.majorHead = minor.code;
                                saveDraftData.formData.minorHead = minMin.code;
                                saveDraftData.formData.majorSlNum = minor.slNo;
                                saveDraftData.formData.minorSlNum = minMin.slNo;
                                saveDraftData.formData.basicTax = data[4].INullSafe();
                                saveDraftData.formData.surCharge = data[5].INullSafe();
                                saveDraftData.formData.eduCess = data[6].INullSafe();
                                saveDraftData.formData.interest = data[7].INullSafe();
                                saveDraftData.formData.penalty = data[8].INullSafe();
                                saveDraftData.formData.others = data[9].INullSafe();
                                saveDraftData.formData.totalAmt = data[10].INullSafe();
                                saveDraftData.formData.assmentYear = data[1];
                                // The payment-related fields are sent as empty strings, because
                                // payment mode and bank are picked later on the portal page.
                                saveDraftData.formData.totalAmtWord = "";
                                saveDraftData.formData.paymentMode = "";
                                saveDraftData.formData.subPayMode = "";
                                saveDraftData.formData.bankCd = "";
                                saveDraftData.formData.pymntRefNum = "";
                                saveDraftData.formData.category = "";
                                saveDraftData.formData.natrOfPymnt = "";
                                saveDraftData.formData.pageName = "addTaxBreakupDetails";
                                saveDraftData.formData.createdByUser = userName;
                                // Properties left unset on the draft are written as explicit nulls
                                // rather than left out of the JSON.
                                js = JsonConvert.SerializeObject(saveDraftData, new JsonSerializerSettings
                                {
                                    NullValueHandling = NullValueHandling.Include
                                });
                                resp = http.PostJson(@"https://eportal.incometax.gov.in/iec/PaymentAPI/auth/challan/savedraft", js);
                                var sta = JObject.Parse(resp.BodyStr).GetValue("successFlag").ToString();
                                saved = sta.Equals("true", StringComparison.CurrentCultureIgnoreCase);
                                // The success flag is compared as text ignoring case, so "True"
                                // and "true" both count as success. Otherwise the portal's
                                // messages and errors are shown.
                                if (!sta.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    var msg = JObject.Parse(resp.BodyStr).GetValue("messages").ToString();
                                    if (msg.IsNotNull())
                                        MessageBox.Show(@"Message - " + msg);
                                    var kerr = JObject.Parse(resp.BodyStr).GetValue("errors").ToString();
                                    if (kerr.IsNotNull())
                                        MessageBox.Show(@"Error - " + kerr);
                                }
                            }
                        }
                    }
                }
            }
            MessageBox.Show(saved ? @"Challan is saved as draft. Kindly edit and continue with payment." : @"Challan is not saved as draft.");
            // After the draft step, a browser session is started with NormalLogin and sent to the
            // e-pay-tax dashboard where the draft can be continued.
            NormalLogin(userName, password, false, "", true);
            Goto("https://eportal.incometax.gov.in/iec/foservices/#/dashboard/e-pay-tax/e-pay-tax-dashboard");
            // Polls for up to 20 seconds for the security-reason popup. It returns true only after
            // the popup is displayed and its second footer button is clicked.
            var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(20));
            try
            {
                wait.Until(d =>
                {
                    try
                    {
                        IWebElement el = _browser.FindElementById("securityReasonPopup");
                        if (el.Displayed)
                        {
                            ClickByXpath(@"//*[@id='securityReasonPopup']/div/div/div[3]/button[2]");
                            return true;
                        }
                        return false;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
            }
            catch
            {
            }
        }

        public void EtaxTanPayment(string userName, string password, string filePath)
        {
            if (!File.Exists(filePath))
            {
                MessageBox.Show(@"Data File does not exists...");
                Environment.Exit(0);
            }
            var data = File.ReadAllLines(filePath);
            InitStatusWindow();
            SetStatus("Authenticating...");
            Auth(userName, password);
            // This path accepts only the TDS role code; all other accounts are sent to
            // EtaxPanPayment.
            if (_rolecode != "TDS")
            {
                MessageBox.Show(@"This option is not for Non-TDS cases...");
                Environment.Exit(0);
            }
            http.Referer = @"https://eportal.incometax.gov.in/iec/paymentapi/";
            http.UserAgent = _agent;
            http.AcceptLanguage = "en-GB,en-US;q=0.8,en;q=0.6";
            http.Accept = @"application/json, text/plain, */*";
            http.AddQuickHeader("Content-Type", "application/json");
            var js = "{\"header\":{\"formName\":\"PO-03-PYMNT\"},\"entityNum\":\"" + userName + "\",\"loginType\":\"post\",\"roleCd\":\"" + _rolecode + "\",\"createdByUser\":\"" + userName + "\"}";
            var resp = http.PostJson(@"https://eportal.incometax.gov.in/iec/paymentapi/auth/tilesapi/challanTiles/getTiles", js);
            if (resp == null)
            {
                MessageBox.Show(@"Error in loading challan Types");
                LogOutHttp();
                Environment.Exit(0);
            }
            var mjrMinor = JsonConvert.DeserializeObject<ChallanTiles>(resp.BodyStr);
            var saved = false;
            if (mjrMinor != null)
            {
                var tileId = mjrMinor.tileDetails.FirstOrDefault(c => c.tileName.StartsWith("INCOME TAX")).tileId;
                // Queries the master table of active nature-of-payment entries, asking only for
                // the section code, section description and payment description columns.
                js = "{\"tokenName\":\"tan_natr_pymnt\",\"requiredColumns\":[\"sec_cd\",\"sec_desc\",\"natr_pymnt_desc\"],\"dependentField\":{\"is_active\":\"Y\"}}";
                resp = http.PostJson(@"https://eportal.incometax.gov.in/iec/master/getDetails", js);
                if (resp == null)
                {
                    MessageBox.Show(@"Error in loading challan Section head.");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // The rows sit under the response's "data" property and are deserialized from it
                // as a list.
                var d2 = JObject.Parse(resp.BodyStr).GetValue("data").ToString();
                var secHead = JsonConvert.DeserializeObject<List<ChallanSectionHeadList>>(d2);
                // An unknown section code stops the run before any head lookup is made.
                var secMin = secHead.FirstOrDefault(s => s.sec_cd == data[1]);
                if (secMin == null)
                {
                    MessageBox.Show(@"challan Section-" + data[1] + @" not found");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // The TAN flow uses service "tanMinorMapping" in place of "minorHead", with the
                // same tile, role and year fields.
                js = "{\"header\":{\"formName\":\"PO-03-PYMNT\"},\"formData\":{\"tileId\":\"" + tileId + "\",\"userType\":\"" + _rolecode + "\",\"ay\":\"" + data[2] + "\",\"service\":\"tanMinorMapping\",\"pan\":\"" + userName + "\"}}";
                resp = http.PostJson(@"https://eportal.incometax.gov.in/iec/PaymentAPI/auth/challan/fetchheaddetail", js);
                if (resp == null)
                {
                    MessageBox.Show(@"Error in loading challan head.");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                var mrMin = JsonConvert.DeserializeObject<ChallanTiles>(resp.BodyStr);
                if (mrMin != null)
                {
                    var minMin = mrMin.majorMinorHeadList.FirstOrDefault(h => h.description == data[3]);
                    if (minMin != null)
                    {
                        // The major head lookup uses "tanMajorMapping" and passes the section code
                        // rather than the chosen minor head's details.
                        js = "{\"header\":{\"formName\":\"PO-03-PYMNT\"},\"formData\":{\"tileId\":\"" + tileId + "\",\"userType\":\"" + _rolecode + "\",\"ay\":\"" + data[2] + "\",\"service\":\"tanMajorMapping\",\"secCd\":\"" + data[1] + "\",\"pan\":\"" + userName +
                             "\"}}";
                        resp = http.PostJson(@"https://eportal.incometax.gov.in/iec/PaymentAPI/auth/challan/fetchheaddetail", js);
                        var major = JsonConvert.DeserializeObject<ChallanTiles>(resp.BodyStr);
                        if (major != null)
                        {
                            var minor = major.majorMinorHeadList.FirstOrDefault(h => h.slNo == data[4]);
                            if (minor != null)
                            {
                                var saveDraftData = new ChallanSaveDraft();
                                saveDraftData.header = new Header
                                {
                                    formName = "PO-03-PYMNT"
                                };
                                saveDraftData.formData = new ChallanFormData();
                                saveDraftData.formData.pan = userName;
                                saveDraftData.formData.tileId = tileId.ToString();
                                saveDraftData.formData.majorHead = minor.code;
                                saveDraftData.formData.minorHead = minMin.code;
                                saveDraftData.formData.majorSlNum = minor.slNo;
                                saveDraftData.formData.minorSlNum = minMin.slNo;
                                saveDraftData.formData.basicTax = data[5].INullSafe();
                                saveDraftData.formData.surCharge = data[6].INullSafe();
                                saveDraftData.formData.eduCess = data[7].INullSafe();
                                saveDraftData.formData.interest = data[8].INullSafe();
                                saveDraftData.formData.penalty = data[9].INullSafe();
                                saveDraftData.formData.others = data[10].INullSafe();
                                saveDraftData.formData.totalAmt = data[11].INullSafe();
                                saveDraftData.formData.assmentYear = data[2];
                                saveDraftData.formData.totalAmtWord = "";
                                saveDraftData.formData.paymentMode = "";
                                saveDraftData.formData.subPayMode = "";
                                saveDraftData.formData.bankCd = "";
                                saveDraftData.formData.pymntRefNum = "";
                                saveDraftData.formData.category = "";
                                saveDraftData.formData.natrOfPymnt = "";
                                saveDraftData.formData.pageName = "addTaxBreakupDetails";
                                saveDraftData.formData.createdByUser = userName;
                                // The section fields from the master lookup go into the draft, so
                                // the saved challan carries the chosen section and nature of
                                // payment.
                                saveDraftData.formData.natrPymntDesc = secMin.natr_pymnt_desc;
                                saveDraftData.formData.secCd = secMin.sec_cd;
                                saveDraftData.formData.secDesc = secMin.sec_desc;
                                js = JsonConvert.SerializeObject(saveDraftData, new JsonSerializerSettings
                                {
                                    NullValueHandling = NullValueHandling.Include
                                });
                                // The save request and success check work as in EtaxPanPayment: a
                                // false success flag shows the portal's messages and errors.
                                resp = http.PostJson(@"https://eportal.incometax.gov.in/iec/PaymentAPI/auth/challan/savedraft", js);
                                var sta = JObject.Parse(resp.BodyStr).GetValue("successFlag").ToString();
                                saved = sta.Equals("true", StringComparison.CurrentCultureIgnoreCase);
                                if (!sta.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    var msg = JObject.Parse(resp.BodyStr).GetValue("messages").ToString();
                                    if (msg.IsNotNull())
                                        MessageBox.Show(@"Message - " + msg);
                                    var kerr = JObject.Parse(resp.BodyStr).GetValue("errors").ToString();
                                    if (kerr.IsNotNull())
                                        MessageBox.Show(@"Error - " + kerr);
                                }
                            }
                        }
                    }
                }
            }
            MessageBox.Show(saved ? @"Challan is saved as draft. Kindly edit and continue with payment." : @"Challan is not saved as draft.");
            // As in the PAN path, the browser then logs in, opens the e-pay-tax dashboard and
            // closes the security-reason popup if it shows within 20 seconds.
            NormalLogin(userName, password, false, "", true);
            Goto("https://eportal.incometax.gov.in/iec/foservices/#/dashboard/e-pay-tax/e-pay-tax-dashboard");
            var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(20));
            try
            {
                wait.Until(d =>
                {
                    try
                    {
                        IWebElement el = _browser.FindElementById("securityReasonPopup");
                        if (el.Displayed)
                        {
                            ClickByXpath(@"//*[@id='securityReasonPopup']/div/div/div[3]/button[2]");
                            return true;
                        }
                        return false;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
            }
            catch
            {
            }
        }
    }
}
