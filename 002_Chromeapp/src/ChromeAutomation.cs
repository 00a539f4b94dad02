/*
 * Drives a Chrome session through the portal for two jobs: uploading a return file, and finding a
 * filed year's record to save its acknowledgement and receipt details. Both methods follow the
 * same sequence. They check auth, start ChromeDriver and fill the login fields. They then wait up
 * to 200 seconds for the user to solve the captcha and reach a MyAccount page, and dismiss any
 * popup before working on the account pages. File choice, minimizing and loading the PDF address
 * go through Windows Forms SendKeys, which types into whatever window has focus, so the Chrome
 * window has to stay in front. The field ack carries the acknowledgement number found by the
 * download method.
 */
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;

using System;
using System.IO;
using System.Linq;
using System.Threading;

using System.Windows.Forms;
using OpenQA.Selenium.Interactions;
namespace Chromeapp
{
    partial class ChromeAutomation
    {

        /// <summary>
        /// Set by conn_download to the text of the matching row's acknowledgement cell. It stays
        /// null when no row matches finyear.
        /// </summary>
        public string ack;
        /// <summary>
        /// Logs in and fills the Upload Return form, then returns with the browser still open so
        /// the user can finish the submission by hand. The arguments arrive in order from the
        /// upload branch of Program.Main.
        /// </summary>
        internal void conn_upload(string chromepath, string auth, string user, string pass, string dob, string returntype, string finyear, string filepath)
        {
            // Any other auth value ends the process at once, before a browser starts.
            if (auth.Equals("Hello.123"))
            {
                ChromeOptions chromeOptions = new ChromeOptions();
                chromeOptions.AddArguments("test-type");

                // chromepath is the folder that holds the chromedriver executable, not the browser
                // itself.
                IWebDriver driver = new ChromeDriver(chromepath, chromeOptions);


                driver.Navigate().GoToUrl("https://incometaxindiaefiling.gov.in/e-Filing/UserLogin/LoginHome.html");
                // Only username, password and date of birth are typed in. The captcha and the
                // login click are left to the user.
                IWebElement element = driver.FindElement(By.Name("userName"));
                element.SendKeys(user);

                IWebElement element1 = driver.FindElement(By.Name("password"));
                element1.SendKeys(pass);

                IWebElement element2 = driver.FindElement(By.Name("dob"));
                element2.SendKeys(dob);

                

                try
                {
                    // Polls the URL until it contains MyAccount, which marks a finished login. If
                    // 200 seconds pass, the timeout exception lands in the catch below.
                    WebDriverWait wait = new WebDriverWait(driver, TimeSpan.FromSeconds(200));
                    bool status = wait.Until((d) => { return driver.Url.Contains("MyAccount"); });
                }
                catch (Exception)
                {
                    try
                    {
                        // After a timeout, the code looks for a portal alert that may be blocking
                        // the page. It accepts the alert and gives the page two seconds.
                        IAlert alert = driver.SwitchTo().Alert();
                        alert.Accept();
                        Thread.Sleep(2000);
                    }
                    catch (Exception ex)
                    {
                        // Reached when no alert is present either. The user is told and the
                        // browser is shut.
                        MessageBox.Show("Something went wrong.Try again!!! ");
                        driver.Quit();
                        return;
                    }
                }


                Thread.Sleep(1000);
                // Escape goes to the foreground window, then the popup's close button is clicked.
                // Together they clear a dialog shown after login. The empty catch covers the case
                // where no such button exists.
                SendKeys.SendWait("{ESC}");

                try
                {
                    driver.FindElement(By.XPath("/html/body/div[4]/div[1]/button")).Click();
                }
                catch
                {

                }

                IWebElement element3 = driver.FindElement(By.LinkText("Upload Return"));
                element3.Click();

                // Typing into a select element picks the option whose label starts with the typed
                // text, so returntype and finyear need to match the portal's option labels.
                IWebElement element4 = driver.FindElement(By.Id("returnType"));
                element4.SendKeys(returntype);

                IWebElement element5 = driver.FindElement(By.Id("finYear"));
                element5.SendKeys(finyear);

                // now click on file upload field!!!

                IWebElement element6 = driver.FindElement(By.Id("UploadReturn_uploadFile"));
                // Clicking the file input opens the native file dialog, which Selenium can't
                // drive. After one second the path is typed into the dialog, and Enter confirms
                // it.
                // On Linux chromedriver refuses to click a file input (W3C: invalid argument), so
                // the path goes straight to the input, as it would through the dialog.
                if (Environment.OSVersion.Platform == PlatformID.Unix) element6.SendKeys(filepath);
                else {
                element6.Click();
                Thread.Sleep(1000);
                SendKeys.SendWait(SendKeys.Literal(filepath));
                SendKeys.SendWait("{ENTER}");
                }
                // Any return type other than ITR-1, ITR-2 or ITR-3 also gets section44AB clicked.
                // For example, ITR-4 takes this branch.
                if (!(returntype.Equals("ITR-1") || returntype.Equals("ITR-2") || returntype.Equals("ITR-3"))){
                    Thread.Sleep(1000);
                    IWebElement element7 = driver.FindElement(By.Id("section44AB"));
                    element7.Click();
                }

                // The browser is left open for the user to submit and log out.
                Console.Clear();
                Console.WriteLine("After completing logout from account,close the chrome browser \n and then close this window");
            }
            else
            {
                Environment.Exit(0);
            }
        }


        /// <summary>
        /// Finds the filed-return row for finyear and writes two one-line text files. txtackpath
        /// gets the column 3 value and the acknowledgement number. txtrcptpath gets the processing
        /// date and the receipt number. If pdfflag is exactly yes, it also moves the downloaded
        /// return PDF to destpath. Every path ends the process with Environment.Exit.
        /// </summary>
        internal void conn_download(string profilepath, string chromepath, string auth, string user, string pass, string dob, string finyear, string destpath, string txtackpath, string txtrcptpath,string pdfflag)
        {
            if (auth.Equals("Hello.123"))
            {

                ChromeDriverService chromeDriverService = ChromeDriverService.CreateDefaultService(chromepath);
                chromeDriverService.SuppressInitialDiagnosticInformation = true;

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

                // The user types the captcha in the browser. The URL wait below is what detects
                // that login has finished.
                Console.WriteLine("Enter Captcha code!!!");

                try
                {
                    WebDriverWait wait = new WebDriverWait(driver, TimeSpan.FromSeconds(200));
                    bool status = wait.Until((d) => { return driver.Url.Contains("MyAccount"); });
                }
                catch (Exception)
                {
                    try
                    {
                        IAlert alert = driver.SwitchTo().Alert();
                        alert.Accept();
                        Thread.Sleep(2000);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Something went wrong.Try again!!! ");
                        driver.Quit();
                        return;
                    }
                }


                Thread.Sleep(1000);
                SendKeys.SendWait("{ESC}");

                try
                {
                    driver.FindElement(By.XPath("/html/body/div[4]/div[1]/button")).Click();
                }
                catch
                {

                }
                // The header link's href carries a value after its first '='. Everything after
                // that character becomes ipstr and is passed as the ID of the filed-records page.
                // For example, an href ending in ID=abc gives abc.
                string element3 = driver.FindElement(By.XPath("//*[@id='header']/div[1]/div[2]/div[2]/a")).GetAttribute("href");

                string ipstr = element3.Substring(element3.IndexOf("=") + 1);
                Thread.Sleep(1000);
                driver.Navigate().GoToUrl("https://incometaxindiaefiling.gov.in/e-Filing/MyAccount/ViewEfiledRecords.html?ID=" + ipstr);
                Thread.Sleep(1000);

                // ipstr is replaced by the page's sessionId value. That value is what the PDF view
                // address uses later.
                ipstr = driver.FindElement(By.Id("sessionId")).GetAttribute("value");

                string viewurl = null ;

                //-------For getting the checking the number of rows in the table and storing the ack no.

                int rowcount = (driver.FindElements(By.XPath("//*[@id='staticContentsUrl']/div[3]/div/table/tbody/tr"))).Count() - 1;

                // rowcount, computed just above, is the number of table rows minus one. The loops
                // below use it as an exclusive upper bound on the row index.
                IWebElement tablestart = driver.FindElement(By.XPath("//*[@id='staticContentsUrl']/div[3]/div/table"));

                // flag1 becomes 1 when the first scan meets a row whose column 2 has no '-'. A
                // second scan then reads the acknowledgement from column 7 instead of column 6.
                int flag1 = 0;
                // These defaults are written to the receipt file when the status isn't ITRV
                // Received, or when the match comes from the second scan.
                string rcptno = "na";
                string procdt = "  /  /    ";
                string traid = null;
                string finyearfound = "no";

                // Visits rows 3, 5, 7 and so on below rowcount. For example, a table with 9 rows
                // gives rowcount 8, so rows 3, 5 and 7 are read. The first year match ends the
                // scan.
                for (int i = 3; i < rowcount; i = i + 2)
                {
                    // The cell lookups use absolute XPaths that start at the document root. Each
                    // cell is therefore found by row index i, not through the element the lookup
                    // is called on.
                    IWebElement rowno = tablestart.FindElement(By.XPath("//tr[" + i + "]"));

                    IWebElement a = rowno.FindElement(By.XPath("//*[@id='staticContentsUrl']/div[3]/div/table/tbody/tr[" + i + "]/td[2]"));
                    if (!a.Text.Contains("-"))
                    {
                        flag1 = 1;
                        break;
                    }

                    // In this layout column 6 holds the clickable acknowledgement and column 3
                    // holds the value written before it in the ack file.
                    IWebElement ackno = rowno.FindElement(By.XPath("//*[@id='staticContentsUrl']/div[3]/div/table/tbody/tr[" + i + "]/td[6]"));
                    IWebElement idno = rowno.FindElement(By.XPath("//*[@id='staticContentsUrl']/div[3]/div/table/tbody/tr[" + i + "]/td[3]"));

                    // finyear must equal the cell text exactly. For example, 2016-17 matches only
                    // a cell reading 2016-17.
                    if (a.Text.Equals(finyear))
                    {
                        finyearfound = "yes";
                        if (pdfflag == "yes") { viewurl = "https://incometaxindiaefiling.gov.in/e-Filing/MyAccount/ViewMyDetails.html?ID=" + ipstr + "&ackNumber=" + ackno.Text; }
                        ack = ackno.Text;
                        traid = idno.Text;
                        // Clicking the acknowledgement opens the return status dialog. The code
                        // allows two seconds for it to appear.
                        ackno.Click();
                        Thread.Sleep(2000);


                        string status = driver.FindElement(By.XPath("//*[@id='returnStatusViewDialog']/div/table[2]/tbody/tr[3]/td[2]")).Text;


                        // The receipt number and processing date are read only when the trimmed
                        // status is exactly ITRV Received.
                        if (status.Trim() == "ITRV Received")
                        {
                            rcptno = driver.FindElement(By.Id("printITRVAck_rcptNo")).GetAttribute("value");
                            procdt = driver.FindElement(By.Id("printITRVAck_procDt")).GetAttribute("value");
                        }

                        Console.WriteLine("rcptno=" + rcptno);

                        break;
                    }
                }


                // The second scan walks the same rows, passing over those whose column 2 has no
                // '-', but reads the acknowledgement from column 7 and opens no status dialog.
                // Receipt and date keep their defaults. traid stays null, and string concatenation
                // writes null as nothing.
                if (flag1 == 1)
                {
                    for (int i = 3; i < rowcount; i = i + 2)
                    {
                        IWebElement rowno = tablestart.FindElement(By.XPath("//tr[" + i + "]"));

                        IWebElement a = rowno.FindElement(By.XPath("//*[@id='staticContentsUrl']/div[3]/div/table/tbody/tr[" + i + "]/td[2]"));
                        if (!a.Text.Contains("-"))
                        {
                            flag1 = 1;
                            continue;
                        }

                        IWebElement ackno = rowno.FindElement(By.XPath("//*[@id='staticContentsUrl']/div[3]/div/table/tbody/tr[" + i + "]/td[7]"));

                        if (a.Text.Equals(finyear))
                        {
                            finyearfound = "yes";
                            if (pdfflag == "yes") { viewurl = "https://incometaxindiaefiling.gov.in/e-Filing/MyAccount/ViewMyDetails.html?ID=" + ipstr + "&ackNumber=" + ackno.Text; }
                            ack = ackno.Text;
                            ackno.Click();
                            Thread.Sleep(1000);
                            break;
                        }
                    }
                }



                // Only a matched year leads to file output. Otherwise the else branch clicks the
                // header link and exits.
                if (finyearfound == "yes")
                {

                    if (pdfflag == "yes")
                    {

                        // Escape closes the status dialog. Ctrl+L focuses Chrome's address bar so
                        // the view address can be typed and opened.
                        SendKeys.SendWait("{ESC}");
                        Thread.Sleep(200);
                        SendKeys.SendWait("^l");
                        SendKeys.SendWait(viewurl);
                        SendKeys.SendWait("{ENTER}");
                        Thread.Sleep(1000);

                        // Alt+Space opens the window's system menu, and n picks Minimize.
                        SendKeys.SendWait("% ");
                        Thread.Sleep(500);
                        SendKeys.SendWait("n");


                        Console.Clear();
                        Console.WriteLine("Please wait");
                        // Ten fixed seconds are allowed for the PDF to land in the Downloads
                        // folder before the browser window closes.
                        Thread.Sleep(10000);

                        driver.Navigate().Back();
                        driver.Navigate().Back();
                        driver.Close();

                        Console.Clear();

                        // to get latest downloaded file......
                        string searchPattern = @"*.pdf";
                        string user_name = System.Environment.UserName;
                        // A major version of 6 selects the Users profile folder. Any other value
                        // selects the Documents and Settings layout.
                        int versiono = System.Environment.OSVersion.Version.Major;

                        string rootp = Environment.OSVersion.Platform == PlatformID.Unix ? null : System.IO.Path.GetPathRoot(System.Environment.SystemDirectory);
                        string source = null;

                        // On Linux the browser saves into the Downloads folder of the home directory.
                        if (Environment.OSVersion.Platform == PlatformID.Unix)
                        {
                            var directory = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads"));
                            source = directory.GetFiles(searchPattern).OrderByDescending(f => f.LastWriteTime).First().FullName;
                        }
                        else if (versiono == 6)
                        {
                            var directory = new DirectoryInfo(rootp + @"Users\" + user_name + @"\Downloads");
                            // The newest .pdf by last write time is treated as the download. First
                            // throws if the folder holds no PDF.
                            var finfo = directory.GetFiles(searchPattern).OrderByDescending(f => f.LastWriteTime).First();
                            Console.Clear();
                            source = rootp + @"Users\" + user_name + @"\Downloads\" + finfo;
                        }
                        else
                        {
                            var directory = new DirectoryInfo(rootp + @"Documents and Settings\" + user_name + @"\My Documents\Downloads");
                            var finfo = directory.GetFiles(searchPattern).OrderByDescending(f => f.LastWriteTime).First();
                            Console.Clear();
                            source = rootp + @"Documents and Settings\" + user_name + @"\My Documents\Downloads\" + finfo;
                        }



                        Console.Clear();

                        // Any existing file at destpath is removed first, because File.Move
                        // refuses to overwrite.
                        if (File.Exists(destpath))
                            File.Delete(destpath);

                        File.Move(source, destpath);
                        //------------------------------------deletin and moving pdf------------------------
                    }
                    else
                    {
                        // Without the PDF, the code closes the dialog, minimizes the window,
                        // clicks the header link read earlier and disposes the driver.
                        SendKeys.SendWait("{ESC}");
                        Thread.Sleep(200);
                        SendKeys.SendWait("% ");
                        Thread.Sleep(500);
                        SendKeys.SendWait("n");


                        Console.Clear();
                        Console.WriteLine("Please wait");

                        IWebElement element7 = driver.FindElement(By.XPath("//*[@id='header']/div[1]/div[2]/div[2]/a"));
                        element7.Click();
                        Thread.Sleep(1000);
                        driver.Dispose();

                        Console.Clear();
                        Console.WriteLine("Please wait");
                    }

                    if (File.Exists(txtackpath))
                        File.Delete(txtackpath);
                    // Each output file is deleted, created empty and then written with a single
                    // line. For the ack file that line is traid, a space, then ack.
                    FileStream ofs = new FileStream(txtackpath, FileMode.OpenOrCreate, FileAccess.Write);
                    ofs.Close();
                    File.WriteAllText(txtackpath, traid + " " + ack);



                    if (File.Exists(txtrcptpath))
                        File.Delete(txtrcptpath);
                    ofs = new FileStream(txtrcptpath, FileMode.OpenOrCreate, FileAccess.Write);
                    ofs.Close();
                    // With the defaults kept, this writes the blank date mask, a space and na.
                    File.WriteAllText(txtrcptpath, procdt + " " + rcptno);

                    // The code waits for Enter only in PDF mode. Both modes then quit the driver
                    // and end the process.
                    if (pdfflag == "yes")
                    {
                        Console.Clear();
                        Console.WriteLine("End\n File downloaded Successfully...Press enter to Exit...!!!");
                        Console.Read();
                    }

                    driver.Quit();
                    Environment.Exit(0);

                }
                else
                {
                    // No row matched finyear, so no files are written. The code clicks the header
                    // link, closes the window, and waits for Enter before exiting.
                    Console.Clear();
                    IWebElement element7 = driver.FindElement(By.XPath("//*[@id='header']/div[1]/div[2]/div[2]/a"));
                    element7.Click();
                    Thread.Sleep(500);
                    driver.Close();
                    Console.Clear();
                    Console.WriteLine("Asst. Year not found...Press enter to Exit or close the window...!!!");
                    Console.Read();
                    driver.Quit();
                    Environment.Exit(0);
                }
            }
            else
            {
                Environment.Exit(0);
            }
        }

    }
}
