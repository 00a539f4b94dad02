/*
 * Drives the logged-in browser session on the income-tax e-filing portal to find one filed return
 * in the returns table and fetch its acknowledgement. Each download method reads the table cells
 * into rows and matches assessment year, filing type and form. It then writes a comma-separated
 * summary to txtPath and gets the PDF or receipt details its own way: a direct HTTP GET reusing
 * the browser's cookies, a click that drops a file into a temporary folder, or a click that opens
 * the detail view. All of them rely on the shared _browser and on a session id already present in
 * the page, so login must come first.
 */
using Ionic.Zip;
using iTextSharp.text.pdf;
using OpenQA.Selenium;
using OpenQA.Selenium.Firefox;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Support.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;

namespace DorriRex
{
    internal partial class Automation
    {
        /// <summary>
        /// Reads the returns table already shown under ViewReturnsItdHdEri, picks the matching row
        /// and then fetches the PDF by HTTP instead of through the browser. It stages the PDF under
        /// _folderLoc with pdfPath's file name, then moves it to pdfPath either decrypted or
        /// copied; with no matching row it shows a message and returns early.
        /// </summary>
        private void DownloadItrVEri(string pan, string dob, string assttYr, string itrFormName, string filingType, string pdfPath,string txtPath,bool remPass)
        {
            var ackgno = "";
            var xyz = new List<ItrList>();
            try
            {
                // Polls for up to 10 seconds; FindElementById throws while the container is
                // absent, which the lambda turns into false. On timeout the exception reaches the
                // empty catch and xyz stays empty.
                var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(10));
                wait.Until(d =>
                {
                    try
                    {

                        _browser.FindElementById("ViewReturnsItdHdEri");

                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
                // Only non-empty cells are kept, so the offsets below count non-empty cells; an
                // empty cell in a row shifts every later field.
                var itrData2 = _browser.FindElements(By.XPath("//*[@id='ViewReturnsItdHdEri']/table[2]/tbody/tr/td"))
                    .Where(c => !String.IsNullOrEmpty(c.Text)).ToList();
                // The number of header cells in the first row picks the layout: 8 (or any multiple
                // of 8) selects the 8-column offsets, anything else the 7-cell offsets.
                var itrData23 = _browser.FindElements(By.XPath("//*[@id='ViewReturnsItdHdEri']/table[2]/tbody/tr[1]/th")).Count;
                var itrDataIs8col = itrData23%8 == 0;
                var i2 = 0;
                if (!itrDataIs8col)
                {
                   
                    // The loop has no exit test of its own; it ends when an index passes the end
                    // of itrData2 and the exception reaches the empty catch, keeping the rows
                    // already added. For a row starting at 0, cell 0 is skipped, cells 1-6 fill
                    // year through status and the next row starts at 7.
                    while (i2 >= 0)
                    {
                        var y = new ItrList();i2++;
                        // Only the part before the hyphen is kept, so a year cell of 2019-20
                        // becomes 2019, and assttYr must be given in that form to match.
                        y.AssttYr = itrData2[i2++].Text.Trim().Split('-')[0];
                        y.ItrForm = itrData2[i2++].Text.Trim();
                        y.FilingDt = itrData2[i2++].Text.Trim();
                        y.FilingType = itrData2[i2++].Text.Trim();
                        y.AckNo = itrData2[i2++].Text.Trim();
                        y.Status = itrData2[i2++].Text.Trim();
                        xyz.Add(y);
                    }
                }
                else
                {
                    while (i2 >= 0)
                    {
                        var y = new ItrList();i2++;
                        y.AssttYr = itrData2[i2++].Text.Trim().Split('-')[0];
                        y.ItrForm = itrData2[i2++].Text.Trim();
                        y.FilingDt = itrData2[i2++].Text.Trim();
                        // In this layout one cell after the filing type is skipped, so
                        // acknowledgement and status come from cells 6 and 7 and the next row
                        // starts at 8.
                        y.FilingType = itrData2[i2++].Text.Trim(); i2++;
                        y.AckNo = itrData2[i2++].Text.Trim();
                        y.Status = itrData2[i2++].Text.Trim();
                        xyz.Add(y);
                    }
                }
            }
            catch
            {
            }

            // When several rows share year, type and form, the first one listed wins; the form
            // test is a substring match, so itrFormName may be any part of the cell text.
            var t = xyz.FirstOrDefault(c => c.AssttYr == assttYr && c.FilingType == filingType && c.ItrForm.Contains(itrFormName));
            if (t != null)
            {
                ackgno = t.AckNo;
                // Overwrites any existing txtPath with one line: filing date, then acknowledgement
                // number.
                StreamWriter yu = new StreamWriter(txtPath);
                yu.WriteLine(t.FilingDt + "," + t.AckNo);
                yu.Close();
            }
            else
            {
                MessageBox.Show("Acknowledgement not available. Try Downloading Acknowledgement again.");
                return;
            }
            SetStatus("Downloading ITR-V... AckNo: " + ackgno);
            // The session id comes from the value of the page element with id sessionId;
            // FindElementById throws if it is absent, and nothing here catches that.
            var SessionId = _browser.FindElementById("sessionId").GetAttribute("value");
            var url =
                "https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/ViewMyDetails.html?ID=" + SessionId +
                "&ackNumber=" + ackgno;
            var refurl =
                "https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/ReturnStatusViewCombined.html?ID=" + SessionId + "&ackNo=" +
                ackgno;
            // Because the request goes outside the browser, it copies the browser's user agent,
            // the combined status view as referer and every cookie of the last window so the
            // server sees the same session.
            HttpWebRequest wrekuest = (HttpWebRequest)WebRequest.Create(url);

            wrekuest.Method = "GET";
            wrekuest.Host = "www.incometaxindiaefiling.gov.in";
            IJavaScriptExecutor j = _browser;
            string useragent = (string)j.ExecuteScript("return navigator.userAgent");
            wrekuest.UserAgent = useragent;
            wrekuest.Referer = refurl;
            wrekuest.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8";
            wrekuest.Headers.Add("AcceptEncoding", "gzip, deflate, br");
            wrekuest.Headers.Add("AcceptLanguage", "en-US,en;q=0.9");
            // Switching to the last window handle also leaves the driver focused on that window
            // for later calls.
            var collectionRest = _browser.SwitchTo().Window(_browser.WindowHandles.Last()).Manage().Cookies.AllCookies;
            // All cookies go into one header, e.g. cookies a=1 and b=2 become a=1; b=2.
            wrekuest.Headers[HttpRequestHeader.Cookie] = string.Join("; ", collectionRest.Select(c => string.Format("{0}={1}", c.Name, c.Value)));
            // GetResponse throws WebException on an error status, and this method does not catch
            // it.
            HttpWebResponse wresponse = (HttpWebResponse)wrekuest.GetResponse();
            try
            {
                SaveFileStream(_folderLoc + "\\" + Path.GetFileName(pdfPath), wresponse.GetResponseStream());
            }
            finally
            {
                wresponse.Close();
            }
            SetStatus("ITR-V Downloaded...");

            // With remPass, DecryptPdf gets a password made of the lower-cased pan followed by dob
            // without slashes, so a dob of 01/02/1990 contributes 01021990. Without it, File.Copy
            // overwrites an existing pdfPath.
            if (remPass)
                DecryptPdf(_folderLoc + "\\" + Path.GetFileName(pdfPath), pan.ToLower() + dob.Replace("/", string.Empty), pdfPath);
            else
                File.Copy(_folderLoc + "\\" + Path.GetFileName(pdfPath), pdfPath, true);


            // The staged copy is removed only when the step above succeeded; an exception there
            // leaves it in _folderLoc.
            if (File.Exists(_folderLoc + "\\" + Path.GetFileName(pdfPath))) File.Delete(_folderLoc + "\\" + Path.GetFileName(pdfPath));
        }
        /// <summary>
        /// Opens the returns list for the pan and year, matches a row and writes its summary. It
        /// then clicks through to the acknowledgement link and waits for the browser to drop the
        /// file into tmpPdfFolder, copying the first file found to pdfPath.
        /// </summary>
        public void DownloadItrV(string userid, string dt, string assttYr, string itrFormName, string filingType,string tmpPdfFolder, string pdfPath, string txtPath, bool remPass)
        {
            ICollection<IWebElement> itrData = null;
            try
            {
                var ackgno = "";

                // The session id from GetFrmSessionId, the pan and the year go into the list URL,
                // which is opened before waiting for the ViewMyReturnsITR container.
                var SessionId = GetFrmSessionId();
                var url =
                   string.Format("https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/ViewMyReturnsITR.html?ID={0}&panNo={1}&assmtYear={2}&reqtype=ITR", SessionId, userid, assttYr);
                Goto(url);

                var xyz = new List<ItrList>();
                try
                {
                    var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(10));
                    wait.Until(d =>
                    {
                        try
                        {

                            _browser.FindElementById("ViewMyReturnsITR");

                            return true;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    });
                    // itrData keeps every cell, empty ones included, because the PDF link is
                    // looked up in it later; only itrData2 drives the row offsets.
                    itrData =
                        _browser.FindElements(By.XPath("//*[@id='ViewMyReturnsITR']/table[2]/tbody/tr/td"));

                    var itrData2 = itrData.Where(c => !String.IsNullOrEmpty(c.Text)).ToList();

                    var itrData23 = _browser.FindElements(By.XPath("//*[@id='ViewMyReturnsITR']/table[2]/tbody/tr[1]/th")).Count;
                    var itrDataIs8col = itrData23 % 8 == 0;

                    var i2 = 0;
                    if (!itrDataIs8col)
                    {
                        // The 7-cell layout here skips two cells after the filing type: for a row
                        // starting at 0, fields come from cells 1-4, acknowledgement and status
                        // from 7 and 8, and the next row starts at 9.
                        while (i2 >= 0)
                        {
                            var y = new ItrList();
                            i2++;
                            y.AssttYr = itrData2[i2++].Text.Trim().Split('-')[0];
                            y.ItrForm = itrData2[i2++].Text.Trim();
                            y.FilingDt = itrData2[i2++].Text.Trim();
                            y.FilingType = itrData2[i2++].Text.Trim();
                            i2++;
                            i2++;
                            y.AckNo = itrData2[i2++].Text.Trim();
                            y.Status = itrData2[i2++].Text.Trim();
                            xyz.Add(y);
                        }
                    }
                    else
                    {
                        // The 8-column layout skips one cell after the filing type, taking
                        // acknowledgement from cell 6 and status from cell 7, with the next row at
                        // 8.
                        while (i2 >= 0)
                        {
                            var y = new ItrList();
                            i2++;
                            y.AssttYr = itrData2[i2++].Text.Trim().Split('-')[0];
                            y.ItrForm = itrData2[i2++].Text.Trim();
                            y.FilingDt = itrData2[i2++].Text.Trim();
                            y.FilingType = itrData2[i2++].Text.Trim();
                            i2++;
                            y.AckNo = itrData2[i2++].Text.Trim();
                            y.Status = itrData2[i2++].Text.Trim();
                            xyz.Add(y);
                        }
                    }
                }
                catch 
                {
                }
                var t = xyz.FirstOrDefault(c => c.AssttYr == assttYr && c.FilingType == filingType && c.ItrForm.Contains(itrFormName));
                if (t != null)
                {
                    ackgno = t.AckNo;
                    StreamWriter yu = new StreamWriter(txtPath);
                    // Unlike the other summaries, this one adds the status as a third field.
                    yu.WriteLine(t.FilingDt + "," + t.AckNo + "," + t.Status);
                    yu.Close();
                }
                else
                {
                    MessageBox.Show("Acknowledgement not available. Try Downloading Acknowledgement again.");
                    return;
                }
                SetStatus("Downloading ITR-V... AckNo: " + ackgno);

                // The temporary folder is emptied so that the first file appearing there after the
                // click can be taken as this download.
                if (Directory.Exists(tmpPdfFolder)) Directory.Delete(tmpPdfFolder, true);
                Directory.CreateDirectory(tmpPdfFolder);

                // Takes the first cell anywhere in the table whose text contains PDF; if there is
                // none, Click throws and the outer catch rethrows it.
                var dwln = itrData.FirstOrDefault(c => c.Text.Contains("PDF"));
                dwln.Click();
                // Fixed pause so the content opened by the click renders before its links are
                // read.
                Thread.Sleep(1200);
                var els = _browser.FindElementsByTagName("a");
                var els2 = els.ToList();
                IWebElement fel = null;
                var cntr = 0;
                // Every anchor is scanned and the last one whose text contains Acknowledgement is
                // kept; reading Text can throw for stale elements, which are skipped.
                while (cntr < els2.Count)
                {
                    try
                    {
                        if (els2[cntr].Text.Contains("Acknowledgement")) fel = els2[cntr];
                    }
                    catch
                    {

                    }
                    cntr++;
                }

                // With no such link, ExitBrowser runs and the whole process ends, so the caller
                // never regains control.
                if (fel == null)
                {
                    MessageBox.Show("Error in downloading,try again...");
                    ExitBrowser();
                    Environment.Exit(0);
                }
                fel.Click();

                var Loopconter = 20;
                // Polls the folder about once a second for up to 20 tries; if nothing arrives, the
                // method returns without writing pdfPath and without raising an error.
                for (int i2 = 0; i2 < Loopconter; i2++)
                {
                    var list2 = Directory.EnumerateFiles(tmpPdfFolder).ToList();
                    if (list2.Count > 0)
                    {
                        SetStatus("ITR-V Downloaded...");
                        // The extra two seconds give the download time to finish before the first
                        // file is copied over any existing pdfPath.
                        Thread.Sleep(2000);
                        list2 = Directory.EnumerateFiles(tmpPdfFolder).ToList();
                        File.Copy(list2[0], pdfPath, true);
                        int kl = 0;
                        // Waits up to five two-second rounds for pdfPath to exist; if it never
                        // does, kl reaches 5 and the outer loop breaks, leaving the temporary
                        // folder in place.
                        do
                        {
                            Thread.Sleep(2000);
                            if(File.Exists(pdfPath)) break;
                            kl++;
                        } while (kl < 5);
                        if (kl >= 5) break;
                        try
                        {
                            // A failed delete, e.g. a file still held open, is ignored.
                            Directory.Delete(tmpPdfFolder, true);
                        }
                        catch
                        {
                        }
                        break;
                    }
                    Thread.Sleep(1000);
                }
            }
            catch (Exception es)
            {
                throw es;
            }
        }
        /// <summary>
        /// Opens the same returns list but stops at the first matching row and clicks its
        /// acknowledgement cell to open the detail view, then writes receipt and processing details
        /// to txtPath. Both outcomes end in Environment.Exit, so this method never returns to its
        /// caller.
        /// </summary>
        private void DownloadItrVReceipt(string userid, string dt, string assttYr, string itrFormName, string filingType, string pdfPath,string txtPath,bool remPass)
        {
            var t2 = false;
            var SessionId = GetFrmSessionId();
            var url =
               string.Format("https://portal.incometaxindiaefiling.gov.in/e-Filing/MyAccount/ViewMyReturnsITR.html?ID={0}&panNo={1}&assmtYear={2}&reqtype=ITR", SessionId, userid, assttYr);
            Goto(url);

            // One ItrList is reused for every row, so after the loop it holds the matched row's
            // values only when t2 is true.
            var xyz = new ItrList();
            try
            {
                var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(10));
                wait.Until(d =>
                {
                    try
                    {

                        _browser.FindElementById("ViewMyReturnsITR");

                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
                var itrData2 = _browser.FindElements(By.XPath("//*[@id='ViewMyReturnsITR']/table[2]/tbody/tr/td"))
                    .Where(c => !String.IsNullOrEmpty(c.Text)).ToList();
                var itrData23 = _browser.FindElements(By.XPath("//*[@id='ViewMyReturnsITR']/table[2]/tbody/tr[1]/th")).Count;
                var itrDataIs8col = itrData23 % 8 == 0;
                var i2 = 0;

                IWebElement el = null;
                if (!itrDataIs8col)
                {
                    // For the first row, the match is tested after cells 1-4; on a match two cells
                    // are skipped and cell 7 is clicked as the acknowledgement. A non-matching row
                    // still consumes its cells so the next row starts at 9; running off the end
                    // reaches the empty catch with t2 still false.
                    while (i2 >= 0)
                    {
                        i2++;
                        xyz.AssttYr = itrData2[i2++].Text.Trim().Split('-')[0];
                        xyz.ItrForm = itrData2[i2++].Text.Trim();
                        xyz.FilingDt = itrData2[i2++].Text.Trim();
                        xyz.FilingType = itrData2[i2++].Text.Trim();
                        if (xyz.AssttYr == assttYr && xyz.FilingType == filingType && xyz.ItrForm.Contains(itrFormName))
                        {
                            i2++; i2++;
                            el = itrData2[i2++]; xyz.AckNo = el.Text.Trim();
                            xyz.Status = itrData2[i2++].Text.Trim();
                            el.Click();
                            t2 = true;
                            break;
                        }
                        i2++; i2++;
                        xyz.AckNo = itrData2[i2++].Text.Trim();
                        xyz.Status = itrData2[i2++].Text.Trim();
                    }
                }
                else
                {
                    while (i2 >= 0)
                    {
                        i2++;
                        xyz.AssttYr = itrData2[i2++].Text.Trim().Split('-')[0];
                        xyz.ItrForm = itrData2[i2++].Text.Trim();
                        xyz.FilingDt = itrData2[i2++].Text.Trim();
                        xyz.FilingType = itrData2[i2++].Text.Trim();
                        i2++;
                        // In the 8-column layout the single skip comes before the test, so the
                        // acknowledgement cell for the first row is 6.
                        if (xyz.AssttYr == assttYr && xyz.FilingType == filingType && xyz.ItrForm.Contains(itrFormName))
                        {
                            el = itrData2[i2++]; xyz.AckNo = el.Text.Trim();
                            xyz.Status = itrData2[i2++].Text.Trim();
                            el.Click();
                            t2 = true;
                            break;
                        }
                        xyz.AckNo = itrData2[i2++].Text.Trim();
                        xyz.Status = itrData2[i2++].Text.Trim();
                    }
                }
            }
            catch
            {
            }

            if (t2)
            {
                // Gives the detail view a second to load; FindElementsById returns an empty list
                // instead of throwing, so a missing receipt number or processing date becomes an
                // empty field.
                Thread.Sleep(1000);
                var receipt = _browser.FindElementsById("printITRVAck_rcptNo");
                if (receipt.Count > 0) xyz.RcptNo = receipt[0].GetAttribute("value"); else xyz.RcptNo = "";

                var prodt = "";
                var prographs = _browser.FindElementsById("printITRVAck_procDt");
                if (prographs.Count > 0) prodt = prographs[0].GetAttribute("value"); else prodt = "";

                // FindElement throws if the details table is missing, and nothing here catches it.
                var details = _browser.FindElement(By.XPath("//*[@id='dynamicContent']/div[2]/div[1]/table[2]/tbody")).Text;

                // Overwrites txtPath with a comma-separated line of filing date, acknowledgement,
                // receipt number, status and processing date, followed by the details table text.
                StreamWriter yu = new StreamWriter(txtPath);
                yu.WriteLine(xyz.FilingDt + "," + xyz.AckNo + "," + xyz.RcptNo + "," + xyz.Status + "," + prodt);
               
                // WriteLine of "\n" emits the newline and then the line terminator, leaving two
                // blank lines between the summary and the details.
                yu.WriteLine("\n");

                // Splitting on both \r and \n turns each \r\n pair into an empty entry, which the
                // loop drops along with any blank rows.
                var ws = details.Split(new[] { '\r', '\n' });
                for (int v = 0; v < ws.Length; v++)
                {
                    if (ws[v] != "") yu.WriteLine(ws[v]);
                }
                yu.Close();

                try
                {
                    // Clicking the print link is best effort; if it fails, the error is ignored
                    // and the two-second wait is skipped.
                    ClickByXpath("//*[@id='printITRVAck']/a");
                    Thread.Sleep(2000);
                }
                catch
                {
                }

                LogoutIncomeTaxSite();

                // When a receipt number was found, only the current window is closed and the first
                // window is maximized before the process exits; otherwise ExitPhanthom runs
                // instead.
                if (receipt.Count > 0)
                {
                    _browser.Close();
                    _browser.SwitchTo().Window(_browser.WindowHandles[0]).Manage().Window.Maximize();
                } else
                ExitPhanthom();
                Environment.Exit(0);
            }
            else
            {
                // No matching row: the user is told, the window is maximized and the process ends.
                MessageBox.Show("Data not available.");
                _browser.Manage().Window.Maximize();
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Major version 5 with minor 1 or higher means Windows XP or Server 2003 (5.1 and 5.2).
        /// </summary>
        static bool IsWinXP()
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Version.Major == 5 && os.Version.Minor >= 1;
        }

        /// <summary>
        /// Creates or truncates path and copies the stream from its current position to its end;
        /// the source stream is left open for the caller to close.
        /// </summary>
        private void SaveFileStream(String path, Stream stream)
        {
            using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                stream.CopyTo(fileStream);
            }
        }

        /// <summary>
        /// Tries an exclusive read-write open; any failure, including a missing file or denied
        /// access, counts as locked, and a successful open is closed at once.
        /// </summary>
        bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (Exception)
            {
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return false;
        }
    }
}
