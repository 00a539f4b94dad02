/*
 * Files a salary-arrears relief form in two phases, and separately links an accountant to a
 * taxpayer account, using JSON posts over a shared Chilkat http session that Auth sets up.
 * UploadForm10EOnline first asks the portal whether the form was already filed for the year. It
 * lets the user stop there or switch to a revised filing, then fetches the prefilled form,
 * overlays values read from a caret-separated data file, computes the relief totals and saves it.
 * It then drops the HTTP session, logs in through the Selenium browser, walks the dashboard to the
 * form's first annexure and retypes two amounts for the user to check. LinkNewCa reads the linked
 * accountants, rejects a membership number already present, looks the accountant up and posts the
 * link request; both methods end the process with Environment.Exit instead of returning.
 */
using Chilkat;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DorriRex.IncomeTaxNewSite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IF = System.Windows.Forms;
using IE = System.IO;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Support.UI;
using OpenQA.Selenium;
using OpenQA.Selenium.IE;
using OpenQA.Selenium.Support.Extensions;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        /// <summary>
        /// The process always ends inside this method: every branch, success included, calls
        /// Environment.Exit(0), and only an exception gives control back to the caller. filePath is
        /// the caret-separated data file, and resultFilePath receives the earlier ARN and
        /// submission date when the user declines a revised filing.
        /// </summary>
        public void UploadForm10EOnline(string userName, string password, string filingType, int assttYear,
            string pan, string filePath, string resultFilePath)
        {
            // Checked before any network work, so a missing data file stops the run before
            // authentication.
            if (!System.IO.File.Exists(filePath))
            {
                MessageBox.Show("Data File does not exists...");
                Environment.Exit(0);
            }
            TimerStart();
            Form10eRequest data = new Form10eRequest();
            try
            {
                InitStatusWindow();
                SetStatus("Authenticating...");
                // Auth must run first, because every later post reuses the same http object
                // together with the headers set below.
                Auth(userName, password);
                SetStatus("Checking Existing Return Status...");
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.AutoAddHostHeader = true;
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                // These headers are set once and left on http, so all three posts that follow
                // carry them.
                http.AddQuickHeader("Content-Type", "application/json");

                SetStatus("Checking Form Status...");
                // Asks the filed-form verification service whether userName already filed this
                // form for assttYear; filingType is the caller's value here and may change to "R"
                // below.
                string postStr = "{\"metadata\":{\"filingType\":\"" + filingType + "\",\"operation\":\"save\",\"refYearType\":\"AY\",\"financialQtr\":\"0\",\"formName\":\"F10E\",\"refYear\":\"" + assttYear + "\",\"sn\":\"filedFormVerificationService\",\"hash\":\"\"},\"data\":{\"entityNum\":\"" + userName + "\"}}";

                // Retry pattern used for every post: it reposts after a one-second pause while the
                // response is null or not 200, up to _tryLimit attempts in all. With _tryLimit of
                // 3, the post goes out at most three times. After the last attempt the loop leaves
                // with whatever response it has, and the check after it decides what is a failure.
                _tryCount = 0;
                Chilkat.HttpResponse resp;
                while (true)
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", postStr);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        System.Threading.Thread.Sleep(1000);
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                }

                if (resp == null || resp.StatusCode != 200)
                {
                    MessageBox.Show("Error in uploading return...Try again...");
                    Environment.Exit(0);
                }

                // A body without "invalidData" is read as an existing filing, and its data object
                // must then hold arn and submittedDate, or the parse throws into the outer catch.
                if (!resp.BodyStr.Contains("invalidData"))
                {
                    string arn = JObject.Parse(resp.BodyStr).GetValue("data")["arn"].ToString();
                    string submittedDate = JObject.Parse(resp.BodyStr).GetValue("data")["submittedDate"].ToString();
                    MessageBox.Show("Form is already submitted on " + submittedDate + ". ARN:" + arn);
                    // No writes the ARN and date on two lines to resultFilePath and ends the run.
                    // Yes switches filingType to "R", which then goes into both the get request
                    // and the save metadata.
                    var res = MessageBox.Show("Do you want to file Revised Form???", "Confirmation", MessageBoxButtons.YesNo);
                    if (res == DialogResult.No)
                    {
                        File.WriteAllText(resultFilePath, arn + Environment.NewLine + submittedDate);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    else filingType = "R";
                }
                SetStatus("Loading Data...");
                // Fetches the prefilled form for pan; the returned data object becomes the body of
                // the save request, so fields not overwritten below are sent back as the portal
                // supplied them.
                postStr = "{\"metadata\":{\"entityType\":\"P\",\"filingType\":\"" + filingType + "\",\"refYearType\":\"AY\",\"financialQtr\":\"0\",\"refYear\":\"" + assttYear + "\",\"entityNum\":\"" + pan + "\",\"operation\":\"get\",\"formName\":\"F10E\",\"customerId\":\"" + pan + "\",\"sn\":\"manageForm\",\"hash\":\"\",\"referenceYear\":\"" + assttYear + "\"}}";
                _tryCount = 0;
                while (true)
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", postStr);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        System.Threading.Thread.Sleep(1000);
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                }

                if (resp == null)
                {
                    MessageBox.Show("Error in uploading return...Try again...");
                    Environment.Exit(0);
                }
                // Only the data member is kept; the metadata is rebuilt below with operation
                // "save", preview "Y" and a returnUrl back to the form.
                string Strdata = JObject.Parse(resp.BodyStr).GetValue("data").ToString();
                Form10eRequestData obj = JsonConvert.DeserializeObject<Form10eRequestData>(Strdata);
                data.data = obj;
                data.metadata = new Form10eRequestMetadata();
                data.metadata.filingType = filingType;
                data.metadata.refYearType = "AY";
                data.metadata.financialQtr = "0";
                data.metadata.refYear = assttYear;
                data.metadata.operation = "save";
                data.metadata.subMode = "";
                data.metadata.formName = "F10E";
                data.metadata.sn = "manageForm";
                data.metadata.preview = "Y";
                data.metadata.returnUrl = "dashboard/fileIncomeTaxForm/F10E";
                data.metadata.ackId = "";
                data.metadata.workList = "N";
                data.metadata.hash = "";

                // The whole file is read up front, and each line is handled on its own below.
                List<string> fileLines = File.ReadAllLines(filePath).ToList();
                // Address fields and every annexure list are reset, so the saved form holds only
                // rows that come from the data file; annexures 2 to 4 and the advance annexure go
                // out empty.
                data.data.form10eDetlPK = "";
                data.data.pan = pan;
                data.data.assessmentYear = assttYear;
                // Built from the prefilled names, so a first name "A" and last name "B" give "A
                // B"; an empty last name leaves a trailing space.
                data.data.assesseName = data.data.entityFirstName + " " + data.data.entityLastName;
                data.data.addrLine1 = "";
                data.data.addrLine2 = "";
                data.data.pincode = "";
                data.data.postOffice = "";
                data.data.locality = "";
                data.data.district = "";
                data.data.state = "";
                data.data.country = "";
                data.data.form10eAnnexure1 = new List<Form10eannexure1>();
                data.data.form10eAnnexure2 = new List<Form10eannexure2>();
                data.data.form10eAnnexure2a = new List<Form10eannexure2a>();
                data.data.form10eAnnexure3 = new List<Form10eannexure3>();
                data.data.form10eAnnexure4 = new List<Form10eannexure4>();
                data.data.form10eAnnexureAdvance1 = new object[0];

                // Each line is key^value^value...; the first field picks the case, and lines with
                // any other key are skipped, so the file may carry extra records.
                for (int i = 0; i < fileLines.Count; i++)
                {
                    string[] arr = fileLines[i].Split('^');
                    switch (arr[0])
                    {
                        case "ResidentialStatus":
                            data.data.residentialStatusCd = arr[1];
                            break;

                        // Needs at least five fields. Fields 3 and 4 are stored twice: once
                        // through INullSafe, and once as raw text in the *New properties, which
                        // feed the relief calculation and are typed into the browser later.
                        case "Anex1_Point1245":
                            data.data.totIncmExSalAmtAnnx1 = arr[1].INullSafe();
                            data.data.receivedAmtAnnx1 = arr[2].INullSafe();
                            data.data.totIncmTaxAmtAnnx1 = arr[3].INullSafe();
                            data.data.totIncmTaxAmtAnnx1New = arr[3];
                            data.data.incmExSalTaxAmtAnnx1 = arr[4].INullSafe();
                            data.data.incmExSalTaxAmtAnnx1New = arr[4];
                            break;
                        // Adds one previous-year row per line and needs nine fields. A line with
                        // exactly eight fields reaches the message below and ends the run, while
                        // fewer than eight throws into the outer catch.
                        case "Anex1_TableA":
                            Form10eannexure1 obj1 = new Form10eannexure1();
                            obj1.form10eAnnexure1PK = "";
                            obj1.form10eDetlFK = "";
                            // Keeps the first four characters of the year text, so "2019-20"
                            // becomes "2019"; prevYearValue1 below keeps the full text.
                            obj1.prevYear = arr[1].Substring(0, 4).INullSafe();
                            obj1.prevIncmAmt = arr[2].INullSafe();
                            obj1.prevSalAmt = arr[3].INullSafe();
                            obj1.totIncmAmt = arr[4].INullSafe();
                            obj1.prevIncmTaxAmt = arr[5].INullSafe();
                            obj1.totIncmTaxAmt1 = arr[6].INullSafe();
                            obj1.diffTaxAmt = arr[7].INullSafe();
                            if (arr.Length > 8) obj1.totIncmTaxAmt = arr[8].INullSafe();
                            else
                            {
                                MessageBox.Show("Incomplete Annexure1 Values.");
                                LogOutHttp();
                                Environment.Exit(0);
                            }

                            // A 1-based running number in file order: the first row gets 1 and the
                            // second gets 2.
                            obj1.check = data.data.form10eAnnexure1.Count + 1;
                            obj1.prevYearValue1 = arr[1];
                            data.data.form10eAnnexure1.Add(obj1);
                            break;

                    }
                }

                data.data.arrearFlag = true;
                data.data.advanceFlag = "";
                data.data.gratuityFlag = "";
                data.data.compensationFlag = "";
                data.data.pensionFlag = "";
                data.data.yearsOfService = "";

                data.data.totIncmAmtAnnx1 = data.data.totIncmExSalAmtAnnx1.INullSafe() + data.data.receivedAmtAnnx1;
                // Tax on the received amount, floored at zero. With 52000 in totIncmTaxAmtAnnx1New
                // and 40000 in incmExSalTaxAmtAnnx1New the result is 12000; if the second is
                // larger, the result is 0 rather than negative.
                data.data.salRcvdTaxAmtAnnx1 = Math.Max(0, data.data.totIncmTaxAmtAnnx1New.INullSafe() - data.data.incmExSalTaxAmtAnnx1New.INullSafe());
                // Sums diffTaxAmt over every Anex1_TableA row, and gives 0 when the file has no
                // such rows.
                data.data.compTaxAmtAnnx1 = data.data.form10eAnnexure1.Sum(c => c.diffTaxAmt);
                // Relief is the difference of the two, also floored at zero. 12000 less table rows
                // of 3000 and 4500 (7500) gives 4500, while a table total above 12000 gives 0.
                data.data.reliefAmtAnnx1 = Math.Max(0, data.data.salRcvdTaxAmtAnnx1 - data.data.compTaxAmtAnnx1);

                // Panels 1, 6 and 7 are flagged true with save false. The other panels, and all
                // advance and annexure 2 to 4 totals below, are sent as empty strings.
                data.data.panel1flag = true;
                data.data.panel1Fl = true;
                data.data.panel1Save = false;
                data.data.panel2flag = "";
                data.data.panel2Fl = "";
                data.data.panel2Save = "";
                data.data.panel3flag = "";
                data.data.panel3Fl = "";
                data.data.panel3Save = "";
                data.data.panel4flag = "";
                data.data.panel4Fl = "";
                data.data.panel4Save = "";
                data.data.panel5flag = "";
                data.data.panel5Fl = "";
                data.data.panel5Save = "";
                data.data.panel6flag = true;
                data.data.panel6Fl = true;
                data.data.panel6Save = false;
                data.data.panel7flag = true;
                data.data.panel7Fl = true;
                data.data.panel7Save = false;
                data.data.totIncmExSalAmtAdv1 = "0";
                data.data.receivedAmtAdv1 = "";
                data.data.totIncmAmtAdv1 = "";
                data.data.totIncmTaxAmtAdv1 = "";
                data.data.totIncmTaxAmtAdv1New = "";
                data.data.incmExSalTaxAmtAdv1 = "";
                data.data.incmExSalTaxAmtAdv1New = "";
                data.data.salRcvdTaxAmtAdv1 = "";
                data.data.compTaxAmtAdv1 = "";
                data.data.reliefAmtAdv1 = "";
                data.data.receivedAmtAnnx2 = "";
                data.data.totIncmAmtAnnx2 = "";
                data.data.totIncmTaxAmtAnnx2 = "";
                data.data.totIncmTaxAmtAnnx2New = "";
                data.data.avgTaxRateAnnx2 = "";
                data.data.avgRateTaxAmtAnnx2 = "";
                data.data.avgOfAvgTaxRateAnnx2 = "";
                data.data.avgOfAvgRateTaxAmtAnnx2 = "";
                data.data.reliefAmtAnnx2 = "";
                data.data.receivedAmtAnnx2a = "";
                data.data.totIncmAmtAnnx2a = "";
                data.data.totIncmTaxAmtAnnx2a = "";
                data.data.totIncmTaxAmtAnnx2aNew = "";
                data.data.avgTaxRateAnnx2a = "";
                data.data.avgRateTaxAmtAnnx2a = "";
                data.data.avgOfAvgTaxRateAnnx2a = "";
                data.data.avgOfAvgRateTaxAmtAnnx2a = "";
                data.data.reliefAmtAnnx2a = "";
                data.data.receivedAmtAnnx3 = "";
                data.data.totIncmAmtAnnx3 = "";
                data.data.totIncmTaxAmtAnnx3 = "";
                data.data.totIncmTaxAmtAnnx3New = "";
                data.data.avgTaxRateAnnx3 = "";
                data.data.avgRateTaxAmtAnnx3 = "";
                data.data.avgOfAvgTaxRateAnnx3 = "";
                data.data.avgOfAvgRateTaxAmt3 = "";
                data.data.reliefAmtAnnx3 = "";
                data.data.receivedAmtAnnx4 = "";
                data.data.totIncmAmtAnnx4 = "";
                data.data.totIncmTaxAmtAnnx4 = "";
                data.data.totIncmTaxAmtAnnx4New = "";
                data.data.avgTaxRateAnnx4 = "";
                data.data.avgRateTaxAmt4 = "";
                data.data.avgOfAvgTaxRateAnnx4 = "";
                data.data.avgOfAvgRateTaxAmtAnnx4 = "";
                data.data.reliefAmtAnnx4 = "";
                // Marks the declaration accepted; verDate is today's date as yyyy-MM-dd, and
                // verPlace takes the value of _ipAddress.
                data.data.declaration = true;
                data.data.verDate = DateTime.Now.ToString("yyyy-MM-dd");
                data.data.verPlace = _ipAddress;
                data.data.prevIncmAmtAnx1 = "";
                data.data.prevIncmTaxAmtAnx1 = "";
                data.data.prevIncmAmtAdv = "";
                data.data.prevIncmTaxAmtAdv = "";

                SetStatus("Uploading Data...");
                // NullValueHandling.Include makes any property left null serialize as an explicit
                // null instead of being dropped from the JSON.
                postStr = JsonConvert.SerializeObject(data, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include });
                _tryCount = 0;
                while (true)
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", postStr);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        System.Threading.Thread.Sleep(1000);
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                }

                if (resp == null)
                {
                    MessageBox.Show("Error in uploading return...Try again...");
                    Environment.Exit(0);
                }
                // The save is judged by allOk alone. A case-insensitive "false" shows the whole
                // body and ends the run; a missing allOk makes GetValue return null, and ToString
                // then throws into the outer catch.
                string allOk = JObject.Parse(resp.BodyStr).GetValue("allOk").ToString();
                if (allOk.Equals("false", StringComparison.CurrentCultureIgnoreCase))
                {
                    MessageBox.Show("ERROR in Saving: " + resp.BodyStr);
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // The HTTP session is closed before the browser login, with a one-second pause
                // between the two.
                LogOutHttp();

                Thread.Sleep(1000);

                // Second login, this time through the browser, so the user can see the saved form.
                NormalLogin(userName, password, false, "", true);
                SetStatus("Logged IN...");
                SetStatus("Redirecting to ITR Form...");
                string url = "https://eportal.incometax.gov.in/iec/foservices/#/dashboard/fileIncomeTaxForm";

                // Navigation is tried up to three times, stopping as soon as _browser.Url equals
                // the target.
                Goto(url);
                if (_browser.Url != url) Goto("https://eportal.incometax.gov.in/iec/foservices/#/dashboard/fileIncomeTaxForm");
                if (_browser.Url != url) Goto("https://eportal.incometax.gov.in/iec/foservices/#/dashboard/fileIncomeTaxForm");

                // One 100-second wait is shared by every step below. Each Until polls its lambda,
                // treats any exception inside as "not yet", and throws when the time runs out.
                WebDriverWait wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(100));

                // A timeout here is rethrown as a generic message, which the outer catch passes
                // on.
                try
                {
                    wait.Until((d) =>
                    {
                        try
                        {
                            IWebElement element = _browser.FindElementById("securityReasonPopup");
                            return element.Displayed;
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

                System.Threading.Thread.Sleep(1200);

                // Dismisses the popup through the second button in its third div, after a 1.2
                // second pause.
                ClickByXpath("//*[@id='securityReasonPopup']/div/div/div[3]/button[2]");

                try
                {
                    wait.Until((d) =>
                    {
                        try
                        {
                            // FirstOrDefault yields null until a span reading exactly "Resume"
                            // exists. ss.Displayed then throws, the catch returns false, and
                            // polling goes on until the span appears and is clicked.
                            IWebElement ss = _browser.FindElementsByTagName("span").FirstOrDefault(c => c.Text == "Resume");
                            if (ss.Displayed)
                            {
                                ss.Click();
                                return true;
                            }
                            else return false;
                        }
                        catch
                        {
                            return false;
                        }
                    });
                }
                catch
                {
                    throw new Exception("Error in loading login page...");
                }

                SetStatus("Selecting Form...");

                System.Threading.Thread.Sleep(1000);

                try
                {
                    wait.Until((d) =>
                    {
                        try
                        {
                            // The text is compared ignoring case, so "Let's Get Started" matches;
                            // the first match that is displayed and enabled is clicked.
                            List<IWebElement> ls = _browser.FindElementsByTagName("button").Where(c => c.Text.NullSafe().Equals("Let'S Get Started", StringComparison.CurrentCultureIgnoreCase)).ToList();
                            for (int i = 0; i < ls.Count; i++)
                                if (ls[i].Displayed && ls[i].Enabled)
                                {
                                    ls[i].Click();
                                    return true;
                                }
                            return false;
                        }
                        catch
                        {
                            return false;
                        }
                    });
                    // Runs only after the previous click succeeds, and here "Continue" must match
                    // case exactly.
                    wait.Until((d) =>
                    {
                        try
                        {

                            List<IWebElement> ls = _browser.FindElementsByTagName("button").Where(c => c.Text.NullSafe().Equals("Continue")).ToList();
                            for (int i = 0; i < ls.Count; i++)
                                if (ls[i].Displayed && ls[i].Enabled)
                                {
                                    ls[i].Click();
                                    return true;
                                }
                            return false;
                        }
                        catch
                        {
                            return false;
                        }
                    });
                }
                catch
                {
                    throw new Exception("Error in loading login page...");
                }

                // This wait sits outside any inner try, so its timeout reaches the outer catch
                // unchanged.
                wait.Until((d) =>
                {
                    try
                    {
                        List<IWebElement> ls = _browser.FindElementsByTagName("p").Where(c => c.Text.NullSafe().Equals("[Annexure I]")).ToList();
                        for (int i = 0; i < ls.Count; i++)
                            if (ls[i].Displayed && ls[i].Enabled)
                            {
                                ls[i].Click();
                                return true;
                            }
                        return false;
                    }
                    catch
                    {
                        return false;
                    }
                });

                // Each field is emptied by script first, so the typed value replaces what the page
                // shows rather than adding to it. The text typed is the raw *New value from the
                // data file.
                ExecuteJsScript("document.getElementById('totIncmTaxAmtAnnx1New').value=''");
                TypeById("totIncmTaxAmtAnnx1New", data.data.totIncmTaxAmtAnnx1New);
                ExecuteJsScript("document.getElementById('incmExSalTaxAmtAnnx1New').value=''");
                TypeById("incmExSalTaxAmtAnnx1New", data.data.incmExSalTaxAmtAnnx1New);

                // The browser is left maximized for the user to check and file the form, and then
                // the process ends.
                MessageBox.Show("Data has been Auto populated." + Environment.NewLine + "Kindly check the form and file it...");
                MaximizeBrowser();
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Every outcome ends the process with Environment.Exit(0); an exception closes the browser
        /// and is rethrown. memNo is the accountant's membership number, and "ARCA" plus memNo
        /// forms the user id that is compared and sent below, so "123456" gives "ARCA123456".
        /// </summary>
        public void LinkNewCa(string userName, string password, string memNo)
        {
            // Maps caUserId to caName for accountants already linked. Add throws on a repeated
            // caUserId, which ends in the catch below.
            Dictionary<string, string> ExistingCaStatus = new Dictionary<string, string>();
            try
            {
                InitStatusWindow();
                SetStatus("Authenticating...");
                Auth(userName, password);
                SetStatus("Fetching CA info...");
                string preData = "{\"serviceName\":\"myCaService\",\"entityNum\":\"" + userName + "\"}";
                Chilkat.HttpResponse resp;
                // Same retry pattern as in the upload, but with no pause, so the attempts go out
                // back to back, at most _tryLimit in all.
                _tryCount = 0;
                while (true)
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/getEntity", preData);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                }

                if (resp == null)
                {
                    MessageBox.Show("Error in Fetching CA Data...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // That phrase marks an empty list; any other body is parsed as a list of
                // accountant entries.
                if (!resp.BodyStr.Contains("You have not added any CA"))
                {
                    List<MyCaServiceClass> CaStatus = JsonConvert.DeserializeObject<List<MyCaServiceClass>>(resp.BodyStr);
                    if (CaStatus != null && CaStatus.Count > 0)
                    {
                        string messages = "";
                        for (int i = 0; i < CaStatus.Count; i++)
                        {
                            List<Message> msg = CaStatus[i].messages;
                            ExistingCaStatus.Add(CaStatus[i].caUserId, CaStatus[i].caName);
                            // Descriptions of every message whose type is not INFO are gathered
                            // across all entries and shown together once; the run continues after
                            // the message box.
                            if (msg.Exists(c => c.type != "INFO"))
                            {
                                for (int j = 0; j < msg.Count; j++)
                                {
                                    Message message = msg[j];
                                    if (message.type != "INFO") messages = messages + message.desc + Environment.NewLine;
                                }
                            }
                        }
                        if (messages.IsNotNull()) MessageBox.Show("Error in Fetching CA Data:" + Environment.NewLine + messages);
                    }
                    // An accountant already linked under this membership number stops the run
                    // before any request is placed.
                    if (ExistingCaStatus.ContainsKey("ARCA" + memNo))
                    {
                        MessageBox.Show("CA with MemNo:- " + memNo + " is already linked to this assessee");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }


                SetStatus("Checking CA Name...");
                // Looks the accountant up by membership number; the returned firstName and
                // lastName make up caName in the link request.
                preData = "{\"header\":{\"formName\":\"FO-019-MYCAC\"},\"serviceName\":\"myCaService\",\"mbrNum\":\"" + memNo + "\"}";

                _tryCount = 0;
                while (true)
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/getEntity", preData);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                }

                if (resp == null)
                {
                    MessageBox.Show("Error in checking CA Info. NULL return");
                    Environment.Exit(0);
                }

                CaInfoClass caData = JsonConvert.DeserializeObject<CaInfoClass>(resp.BodyStr);

                // Non-INFO messages are gathered only when the lookup returned a mbrNum, and
                // showing them does not stop the run.
                if (caData != null && caData.mbrNum.IsNotNull())
                {
                    string messages = "";
                    for (int i = 0; i < caData.messages.Count; i++)
                    {
                        List<Message> msg = caData.messages;
                        Message message = msg[i];
                        if (message.type != "INFO") messages = messages + message.desc + Environment.NewLine;
                    }
                    if (messages.IsNotNull()) MessageBox.Show("Error in Fetching CA Data:" + Environment.NewLine + messages);
                }
                else
                {
                    MessageBox.Show("Error in checking CA Info. No CA found for MemNo:- " + memNo);
                    LogOutHttp();
                    Environment.Exit(0);
                }

                SetStatus("Placing Request for CA...");

                // Link request built from caUserId "ARCA" plus memNo, caName as the lookup's first
                // name, a space and last name, status "S", and today's date as dd/MMM/yyyy.
                preData = "{\"header\":{\"formName\":\"FO-019-MYCAC\"},\"serviceName\":\"myCaService\",\"entityNum\":\"" + userName + "\",\"caUserId\":\"ARCA" + memNo + "\",\"caName\":\"" + caData.firstName + " " + caData.lastName + "\",\"entityType\":\"P\",\"status\":\"S\",\"assignDt\":\"" + DateTime.Now.ToString("dd/MMM/yyyy") + "\"}";

                _tryCount = 0;
                while (true)
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", preData);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                }

                if (resp == null)
                {
                    MessageBox.Show("Error in checking CA Info. NULL return");
                    Environment.Exit(0);
                }
                CaLinkResult data = JsonConvert.DeserializeObject<CaLinkResult>(resp.BodyStr);

                // A response carrying caUserId is handled in order: non-INFO messages stop the run
                // with their text, then the errors list does the same. Success is shown only when
                // both are empty.
                if (data != null && data.caUserId.IsNotNull())
                {
                    string messages = "";
                    for (int i = 0; i < data.messages.Count; i++)
                    {
                        List<Message> msg = data.messages;
                        Message message = msg[i];
                        if (message.type != "INFO") messages = messages + message.desc + Environment.NewLine;
                    }
                    if (messages.IsNotNull())
                    {
                        MessageBox.Show("Error in Linking CA:" + Environment.NewLine + messages);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    if (data.errors != null && data.errors.Count > 0)
                    {
                        string err = "";
                        for (int i = 0; i < data.errors.Count; i++)
                        {
                            // Each error adds one line in the form "errCd: errDesc".
                            err = err + data.errors[i].errCd + ": " + data.errors[i].errDesc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Linking CA: " + Environment.NewLine + err);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    MessageBox.Show("CA Linked successfully !!!");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                else
                {
                    // Without caUserId, the raw body is shown as the failure, and the session is
                    // then closed.
                    MessageBox.Show("Error in Linking CA: " + resp.BodyStr);
                }
                LogOutHttp();
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                // Calls AutomationHelpers.ExitBrowser before rethrowing the exception.
                AutomationHelpers.ExitBrowser();
                throw ex;
            }
        }
    }
}
