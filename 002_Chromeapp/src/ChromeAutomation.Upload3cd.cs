/*
 * Logs into the portal and fills the Upload Form page for an audit-report XML, using the same auth
 * check, captcha wait and popup dismissal as the return upload. The code waits while the user
 * solves the captcha, picks the file through the native dialog, and leaves the final submission
 * and logout to the user. Control returns to Main with the browser still open.
 */
using System;
using System.Linq;
using OpenQA.Selenium;
using System.Windows.Forms;
using OpenQA.Selenium.Chrome;

namespace Chromeapp
{
    partial class ChromeAutomation
    {
        /// <summary>
        /// Arguments come in order from the upload3cd branch of Main. fname goes into the form-name
        /// dropdown and assttyear into the year dropdown, so both must match the portal's option
        /// labels.
        /// </summary>
        internal void conn_upload3cd(string chromepath, string auth, string user, string pass, string dob, string fname, string panassessee, string panca, string assttyear, string xmlfile)
        {
            // Any other auth value ends the process without opening a browser.
            if (auth.Equals("Hello.123"))
            {
                ChromeOptions chromeOptions = new ChromeOptions();
                chromeOptions.AddArguments("test-type");

                IWebDriver driver = new ChromeDriver(chromepath, chromeOptions);
                driver.Navigate().GoToUrl("https://incometaxindiaefiling.gov.in/e-Filing/UserLogin/LoginHome.html");

                IWebElement element = driver.FindElement(By.Name("userName"));
                element.SendKeys(user);

                IWebElement element1 = driver.FindElement(By.Name("password"));
                element1.SendKeys(pass);

                IWebElement element2 = driver.FindElement(By.Name("dob"));
                element2.SendKeys(dob);


                try
                {
                    // Waits up to 200 seconds for the URL to contain MyAccount after the manual
                    // login. A timeout falls through to the alert handling.
                    OpenQA.Selenium.Support.UI.WebDriverWait wait = new OpenQA.Selenium.Support.UI.WebDriverWait(driver, TimeSpan.FromSeconds(200));
                    bool status = wait.Until((d) => { return driver.Url.Contains("MyAccount"); });
                }
                catch (Exception)
                {
                    try
                    {
                        IAlert alert = driver.SwitchTo().Alert();
                        alert.Accept();
                        System.Threading.Thread.Sleep(2000);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Something went wrong.Try again!!! ");
                        driver.Quit();
                        return;
                    }
                }


                System.Threading.Thread.Sleep(1000);
                SendKeys.SendWait("{ESC}");

                // The empty catch lets the flow continue when no popup close button exists after
                // login.
                try
                {
                    driver.FindElement(By.XPath("/html/body/div[4]/div[1]/button")).Click();
                }
                catch
                {

                }

                // The filing type is always Original. This method has no argument to choose a
                // revised filing.
                string filing_status = "Original";

                IWebElement element3 = driver.FindElement(By.LinkText("Upload Form"));
                element3.Click();

                IWebElement element4 = driver.FindElement(By.Id("UploadForms_formDetailsBean_panNumber"));
                element4.SendKeys(panassessee);
                // Half-second pauses after each field give the page time to react before the next
                // field is filled.
                System.Threading.Thread.Sleep(500);

                IWebElement element5 = driver.FindElement(By.Id("UploadForms_formDetailsBean_caPanNumber"));
                element5.SendKeys(panca);
                System.Threading.Thread.Sleep(500);

                IWebElement element6 = driver.FindElement(By.Id("UploadForms_formDetailsBean_formName"));
                element6.SendKeys(fname);
                System.Threading.Thread.Sleep(500);

                IWebElement element7 = driver.FindElement(By.Id("finYear"));
                element7.SendKeys(assttyear);
                System.Threading.Thread.Sleep(500);

                IWebElement element8 = driver.FindElement(By.Id("filingType"));
                element8.SendKeys(filing_status);

                IWebElement element9 = driver.FindElement(By.Id("UploadForms_uploadFile"));
                // Clicking the upload field opens the native file dialog. SendKeys types xmlfile
                // into it, and Enter confirms after a short pause, so the Chrome dialog must have
                // focus.
                // On Linux chromedriver refuses to click a file input (W3C: invalid argument), so
                // the path goes straight to the input, as it would through the dialog.
                if (Environment.OSVersion.Platform == PlatformID.Unix) element9.SendKeys(xmlfile);
                else {
                element9.Click();
                System.Threading.Thread.Sleep(1000);
                SendKeys.SendWait(SendKeys.Literal(xmlfile));
                System.Threading.Thread.Sleep(500);
                SendKeys.SendWait("{ENTER}");
                }

                // The browser stays open for the user to submit the form and log out.
                Console.Clear();
                Console.WriteLine("After completing logout from account,close the chrome browser \n and then close this window");
            }
            else
            {
                Environment.Exit(0);
            }
        }
    }
}
