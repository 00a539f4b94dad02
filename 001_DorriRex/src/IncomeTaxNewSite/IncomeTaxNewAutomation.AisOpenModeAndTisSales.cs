/*
 * Fetches a taxpayer's AIS data from the income tax portal in one of two ways, both starting from
 * the same e-filing login. DownloadAisOpenMode combines Chilkat HTTP calls with a Chrome browser:
 * it turns the saveEntity params into a bearer token, passes cookies to the browser, clicks
 * through the AIS download dialog, then polls the download folder for the PDF and copies or
 * decrypts it to the requested name. DownloadTisSaleDetails uses HTTP only: after the same token
 * exchange it walks each category, part and entry, and collects rows keyed by tsnId into two CSV
 * files. Both run Auth first and reuse the inherited http object, and every outcome ends the
 * process with Environment.Exit instead of returning.
 */
using Chilkat;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        /// <summary>
        /// Downloads the AIS PDF for the year given by assttYr and saves it as outputFileWithoutExt
        /// plus ".pdf". assttYr needs at least eight characters, because characters 0–3 and 6–7 are
        /// taken, and pan needs at least nine, because characters 3–8 are taken. Any shortfall
        /// throws before the browser starts. pdfPwd is used only if the user chooses to remove the
        /// password, and is asked for if empty. Every branch that reaches the end exits the
        /// process.
        /// </summary>
        public void DownloadAisOpenMode(string userName, string password, string pan, string assttYr, string type, string outputFileWithoutExt, string pdfPwd)
        {
            TimerStart();
            try
            {
                // This is the name the downloaded file is expected to have, and the polling loop
                // below waits for it to appear. For a pan of "ABCDE1234F", Substring(3, 6) is
                // "DE1234", so the name starts "XXXDE1234X_" and ends with the two year pieces and
                // "_AIS.pdf".
                var aisReportFileName = "XXX" + pan.Substring(3, 6) + "X_" + assttYr.Substring(0, 4) + "-" + assttYr.Substring(7, 2) + "_AIS.pdf";
                // This only checks the bare name, which resolves against the working directory,
                // not the output folder.
                if (File.Exists(aisReportFileName))
                    File.Delete(aisReportFileName);
                // The copy in the no-password branch uses File.Copy without overwrite, so with
                // type "PDF" any previous output is removed first. Other type values leave an
                // existing file in place.
                if (type == "PDF" && File.Exists(outputFileWithoutExt + ".pdf"))
                    File.Delete(outputFileWithoutExt + ".pdf");

                // Builds the full path by placing the expected download name in the output file's
                // folder. Removing a stale copy keeps the File.Exists poll from matching an old
                // download.
                var aisFilePath = Directory.GetParent(outputFileWithoutExt + ".pdf")+"\\"+aisReportFileName;
                if (File.Exists(aisFilePath))
                    File.Delete(aisFilePath);

                // The browser is opened with the output folder, and the polling loop below looks
                // for the downloaded report in that same folder.
                Init(AutomationHelpers.Browser.ChromeI, Directory.GetParent(outputFileWithoutExt + ".pdf").ToString(),false);
                Goto("https://www.google.com");

                InitStatusWindow();
                SetStatus("Authenticating...");
                Auth(userName, password);

                // "memory" makes Chilkat keep cookies in memory for this session rather than in
                // files.
                http.CookieDir = "memory";
                SetStatus("Redirecting to AIS Portal...");
                http.Referer = "https://eportal.incometax.gov.in/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-US,en;q=0.9";
                http.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,image/avif,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9";
                http.AddQuickHeader("Content-Type", "application/json");
                var json = "{\"header\":{\"formName\":\"FO-042-CPRS\"},\"serviceName\":\"aisIntegrationService\"}";
                // saveEntity returns param1, param2 and param3, which are the handoff values used
                // both for the token request and for the browser URL below.
                var response = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", json);
                // A null response means the request failed, so the session is logged out and the
                // process ends. The code after this block never runs in that case.
                if (response == null)
                {
                    MessageBox.Show("Error in fetching info...Try again...");
                    LogOutHttp();
                    ExitBrowser();
                    Environment.Exit(0);
                }
                SetStatus("Redirecting to AIS Portal...Authenticating");
                // The body is parsed once for each value. A missing key makes GetValue return null
                // and ToString throw, so the IsNull check below only sees keys that are present.
                var param1 = JObject.Parse(response.BodyStr).GetValue("param1").ToString();
                var params2 = JObject.Parse(response.BodyStr).GetValue("param2").ToString();
                var params3 = JObject.Parse(response.BodyStr).GetValue("param3").ToString();

                if (param1.IsNull() || params2.IsNull() || params3.IsNull())
                {
                    MessageBox.Show("Error in authenticating to AIS Portal. Try again...");
                    ExitBrowser();
                    Environment.Exit(0);
                }

                SetStatus("Redirected to AIS...");
                http.AddQuickHeader("Referer", "https://ais.insight.gov.in/");
                http.AddQuickHeader("app_id", "YOUR_AIS_APP_ID");
                http.AddQuickHeader("app_key", "YOUR_AIS_APP_KEY");
                // The three params are posted back to the AIS auth service, and data.accessToken
                // from its reply becomes the bearer Authorization header on every later API call.
                json = "{\"param3\":\"" + params3 + "\",\"param2\":\"" + params2 + "\",\"param1\":\"" + param1 + "\"}";
                response = http.PostJson("https://portal-auth.insight.gov.in/auth/portal/eFiling/accessToken", json);
                var authToken = "Bearer " + JObject.Parse(response.BodyStr).GetValue("data")["accessToken"].ToString();
                http.AddQuickHeader("Authorization", authToken);

                // The financial year is left empty here because this call only checks whether the
                // PAN has any data. With brackets stripped, an empty elements array "[]" becomes
                // an empty string, and that case exits with the not-available message.
                json = "{\"pan\":\"" + pan + "\",\"platform\":\"web\",\"financialYear\":\"\",\"deviceId\":\"\",\"loggedInPan\":\"" + pan + "\"}";
                response = http.PostJson("https://portal-api.insight.gov.in/ais/general/general-info/user", json);
                var elements = JObject.Parse(response.BodyStr).GetValue("data")["elements"].ToString().Replace("[", "").Replace("]", "");
                if (elements.IsNull())
                {
                    MessageBox.Show("Your data is not available !!!");
                    ExitBrowser();
                    Environment.Exit(0);
                }

                SetStatus("Getting Auth Info...");
                // The cookies from the last API reply, plus the bearer token added as a cookie
                // named Authorization, are passed to the browser before it opens the access URL.
                // This lets the browser session reuse the HTTP login.
                var cookies = GetCookies(response);
                SetStatus("Opening Portal...");
                SetStatus("Loading portal...Step1");
                cookies.Add("Authorization", authToken);
                SetCookies(cookies, true);
                SetStatus("Loading portal...Step2");
                // The three params are URI-escaped into the query string because they come
                // straight from the JSON reply and may contain reserved characters.
                Goto(string.Format("https://ais.insight.gov.in/portal/access?param1={0}&param2={1}&param3={2}", Uri.EscapeDataString(param1), Uri.EscapeDataString(params2), Uri.EscapeDataString(params3)));

                SetStatus("Waiting for portal to load...");
                // This single 20-second wait object serves both checks below. Until throws once
                // the time runs out, and each catch turns that into an exception with a load-error
                // message.
                var wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(20));
                try
                {
                    // Lookup errors inside the predicate count as "not loaded yet" rather than
                    // ending the wait. The 1.2 s sleep adds to every poll, including the one that
                    // succeeds.
                    wait.Until(d =>
                    {
                        try
                        {
                            var w = _browser.FindElementsByTagName("span").Where(c => c.Text.Contains("Activity History")).ToList();
                            Thread.Sleep(1200);
                            return w.Count > 0;
                        }
                        catch (Exception e)
                        {
                            return false;
                        }
                    });
                }
                catch (Exception e)
                {
                    throw new Exception("Error in loading login page..." + e.Message);
                }

                //--AIS PANEL
                SetStatus("Selecting AIS Form");
                try
                {
                    // FindElementByXPath throws when the tab is not in the page yet, so the catch
                    // returns false and polling continues until the tab exists or the 20 s run
                    // out.
                    wait.Until(d =>
                    {
                        try
                        {
                            var ele = _browser.FindElementByXPath("//*[@id='content-page']/div/app-ais-instructions/div/app-ais-dash-tabs/nav/a[2]");
                            return true;
                        }
                        catch (Exception e)
                        {
                            return false;
                        }
                    });
                }
                catch
                {
                    throw new Exception("Error in loading login page...");
                }

                // Switches to the second dashboard tab, where the year dropdown and the download
                // card are found.
                ClickByXpath("//*[@id='content-page']/div/app-ais-instructions/div/app-ais-dash-tabs/nav/a[2]");
                Thread.Sleep(1200);
                // Only the first element with this id is used. If there is none, indexing throws
                // and the outer catch rethrows it.
                var finYears = _browser.FindElementsById("dropdownMenuButton");
                finYears[0].Click();
                Thread.Sleep(500);
                // The year label is built from the same characters of assttYr as the file name, so
                // both refer to the same year. If no button contains the label, yearsList[0]
                // throws.
                var fyText = "F.Y. " + assttYr.Substring(0, 4) + "-" + assttYr.Substring(7, 2);
                var yearsList = _browser.FindElementsByTagName("button").Where(c => c.Text.Contains(fyText)).ToList();
                yearsList[0].Click();

                SetStatus("Selecting AIS Download option");
                // Opens the download dialog from the AIS card. The sleep gives the dialog time to
                // render before its button is clicked by an absolute path.
                ClickByXpath("//*[@id='content-page']/div/app-ais/div/div/div[2]/div[2]/app-ais-card/div/div[2]/div[2]/div/img[2]");
                Thread.Sleep(1200);
                SetStatus("Downloading AIS Report");
                ClickByXpath("//*[@id='mat-dialog-0']/app-download/div[2]/div[1]/div/div[2]/button");

                // Waits about one second per pass, for up to 20 passes, for the browser to finish
                // the download.
                var seconds = 20;
                for (var i = 0; i < seconds; i++)
                {
                    // The first pass that finds the file handles it and exits, so the loop never
                    // continues past a successful download.
                    if (File.Exists(aisFilePath))
                    {
                        SetStatus("AIS Report downloaded...");
                        DialogResult dialogResult = MessageBox.Show("Do you want to remove password from file ???", "Confirmation", MessageBoxButtons.YesNo);
                        if (dialogResult == DialogResult.Yes)
                        {
                            // If the user declines the input box, it returns an empty string,
                            // which is then passed on as the password.
                            if (pdfPwd.IsNull())
                                pdfPwd = Microsoft.VisualBasic.Interaction.InputBox("Pl provide password for PDF file???", "Enter PDF Password", "");
                            var autoHandle = new Automation();
                            // The downloaded file, the password and the target path go to
                            // Automation.DecryptPdf, and the downloaded copy is removed after the
                            // one-second pause below.
                            autoHandle.DecryptPdf(aisFilePath, pdfPwd, outputFileWithoutExt + ".pdf");
                        }
                        else
                            File.Copy(aisFilePath, outputFileWithoutExt + ".pdf", true);
                        Thread.Sleep(1000);
                        if (File.Exists(aisFilePath))
                            File.Delete(aisFilePath); //as second copy was being downloaded as xxxxx1(2)
                        ExitBrowser();
                        MessageBox.Show("AIS report downloaded...");
                        Environment.Exit(0);
                    }
                    else
                        if (_browser.PageSource.Contains("Since the file is large"))
                    {
                        MessageBox.Show("Try downloading again...");
                        ExitBrowser();
                        Environment.Exit(0);
                    }

                    SetStatus("AIS Report downloading...Waiting for " + (seconds - i));
                    Thread.Sleep(1000);
                }
                // If the file never appears within the 20 passes, the process ends here without
                // any message.
                ExitBrowser();
                Environment.Exit(0);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Collects AIS entries for the financial year finYr and writes two CSV files into
        /// outputFolder: pan_tisDetails.csv for SFT entries and pan_dividendDetails.csv for TDS
        /// entries. finYr is passed to the API unchanged. Both files are written only after every
        /// request has succeeded. Any exception at any step shows its message and ends the process,
        /// leaving no new files.
        /// </summary>
        public void DownloadTisSaleDetails(string userName, string password, string pan, string finYr, string outputFolder)
        {
            TimerStart();
            try
            {
                if (!Directory.Exists(outputFolder))
                    Directory.CreateDirectory(outputFolder);

                InitStatusWindow();
                SetStatus("Authenticating...");
                Auth(userName, password);

                http.CookieDir = "memory";
                // AutoAddHostHeader lets Chilkat set the Host header from each URL, since this
                // method calls several different hosts.
                http.AutoAddHostHeader = true;
                SetStatus("Redirecting to AIS Portal...");
                http.Referer = "https://eportal.incometax.gov.in/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-US,en;q=0.9";
                http.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,image/avif,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9";
                http.AddQuickHeader("Content-Type", "application/json");
                var json = "{\"header\":{\"formName\":\"FO-042-CPRS\"},\"serviceName\":\"aisIntegrationService\"}";
                var response = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", json);
                if (response == null)
                {
                    MessageBox.Show("Error in fetching info...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                SetStatus("Redirecting to AIS Portal...Authenticating");
                var param1 = JObject.Parse(response.BodyStr).GetValue("param1").ToString();
                var params2 = JObject.Parse(response.BodyStr).GetValue("param2").ToString();
                var params3 = JObject.Parse(response.BodyStr).GetValue("param3").ToString();

                if (param1.IsNull() || params2.IsNull() || params3.IsNull())
                {
                    MessageBox.Show("Error in authenticating to AIS Portal. Try again...");
                    Environment.Exit(0);
                }

                SetStatus("Redirected to AIS...");
                http.AddQuickHeader("Referer", "https://ais.insight.gov.in/");
                http.AddQuickHeader("Origin", "https://ais.insight.gov.in");
                http.AddQuickHeader("Accept-Encoding", "gzip, deflate, br");
                http.AddQuickHeader("app_id", "YOUR_AIS_APP_ID");
                http.AddQuickHeader("app_key", "YOUR_AIS_APP_KEY");
                http.AcceptLanguage = "en-US,en;q=0.9";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                // The same three params are posted first to userDetails and then to accessToken.
                // Only the accessToken reply is read, and its data.accessToken becomes the bearer
                // token.
                json = "{\"param3\":\"" + params3 + "\",\"param2\":\"" + params2 + "\",\"param1\":\"" + param1 + "\"}";
                response = http.PostJson("https://portal-auth.insight.gov.in/auth/portal/eFiling/userDetails", json);

                json = "{\"param3\":\"" + params3 + "\",\"param2\":\"" + params2 + "\",\"param1\":\"" + param1 + "\"}";
                response = http.PostJson("https://portal-auth.insight.gov.in/auth/portal/eFiling/accessToken", json);
                var authToken = "Bearer " + JObject.Parse(response.BodyStr).GetValue("data")["accessToken"].ToString();

                // The full AIS header set is applied again and the bearer token is attached before
                // the portal API calls start.
                http.AddQuickHeader("Referer", "https://ais.insight.gov.in/");
                http.AddQuickHeader("Origin", "https://ais.insight.gov.in");
                http.AddQuickHeader("Accept-Encoding", "gzip, deflate, br");
                http.AddQuickHeader("app_id", "YOUR_AIS_APP_ID");
                http.AddQuickHeader("app_key", "YOUR_AIS_APP_KEY");
                http.AcceptLanguage = "en-US,en;q=0.9";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");
                http.AddQuickHeader("Authorization", authToken);

                json = "{\"pan\":\"" + pan + "\",\"platform\":\"web\",\"financialYear\":\"\",\"deviceId\":\"\",\"loggedInPan\":\"" + pan + "\"}";
                response = http.PostJson("https://portal-api.insight.gov.in/ais/general/general-info/user", json);
                // Unlike the PDF path, failures from here on throw instead of exiting directly.
                // The outer catch shows the message and then exits.
                if (response == null)
                    throw new Exception("Kindly check if AIS portal is working...");

                var elements = JObject.Parse(response.BodyStr).GetValue("data")["elements"].ToString().Replace("[", "").Replace("]", "");
                if (elements.IsNull())
                {
                    throw new Exception("Your data is not available !!!");
                }

                // Each output has a StringBuilder that already holds the header and a dictionary
                // keyed by tsnId. An entry returned under more than one category or part is stored
                // once, and the first version seen is the one kept.
                var allTisData = new StringBuilder();
                var allTisDataDict = new Dictionary<string, string>();
                // The column order here must match the order in which fields are added to each row
                // in the SFT branch below. Serial numbers are added only when the file is written.
                var allTisHeader = "S.No," +
                    "Information Category," +
                    "Information Code," +
                    "Information Description," +
                    "Information Source," +
                    "Amount Description," +
                    "Amount," +
                    "AMC Name (Code)," +
                    "Date of Sale/Transfer," +
                    "Security Class," +
                    "Security Name (Security Code)," +
                    "Debit Type," +
                    "Credit Type," +
                    "Asset Type," +
                    "Quantity," +
                    "Sale Price Per unit," +
                    "Sales Consideration," +
                    "STT," +
                    "Cost of Acquisition," +
                    "Unit FMV," +
                    "Fair Market Value," +
                    "Indexed Cost of Acquisition," +
                    "Status," +
                    "Feedback";
                allTisData.AppendLine(allTisHeader);

                var divData = new StringBuilder();
                var divDataDict = new Dictionary<string, string>();
                var divHeader = "Sno,Information Category,Information Code,Section,Quarter,Date,Amount Paid,TDS deducted,TDS Deposited";
                divData.AppendLine(divHeader);

                // Each pair is sent as infoCatCode and infoCat in the step-1 summary request, one
                // request per pair.
                var metaData = new Dictionary<string, string>() {
                    {"SOS", "Sale of securities and units of mutual fund"},
                    {"DIV", "Dividend"},
                    {"IND", "Interest from deposit"},
                };

                // For each category, the summary request returns the list of parts. Each part is
                // then fetched in detail, and each entry in it is fetched at the SFT or TDS level.
                for (int j = 0; j < metaData.Count; j++)
                {
                    SetStatus("Getting Data...Step1");
                    http.AddQuickHeader("Authorization", authToken);
                    json = "{\"pan\":\"" + pan + "\",\"financialYear\":\"" + finYr + "\",\"platform\":\"web\"," +
                        "\"infoCat\":\"" + metaData.ElementAt(j).Value + "\",\"infoCatCode\":\"" + metaData.ElementAt(j).Key + "\"," +
                        "\"loggedInPan\":\"" + pan + "\"}";
                    response = http.PostJson("https://portal-api.insight.gov.in/ais/summary/l2/summary", json);
                    if (response == null || response.BodyStr.IsNull())
                        throw new Exception("NULL response at step1");

                    var respStr = response.BodyStr;
                    // The markers surround the body of the columnData array and the text that
                    // follows it.
                    var start = "columnData\":[";
                    var end = "]}},\"message";

                    // Splitting on the two markers gives the text before, inside and after the
                    // array. Inside it, "[{" and "}]" are replaced, so a nested one-item array
                    // such as [{"x":1}] becomes {"x":1} before deserializing into TisDetailsStep1.
                    // If either marker is missing, there are fewer than three pieces and indexing
                    // throws. If a marker appears again, the pieces after the third are dropped.
                    var respList = respStr.Split(new string[] { start, end }, StringSplitOptions.None);
                    respList[1] = respList[1].Replace("[{", "{").Replace("}]", "}");
                    var respStr1 = respList[0] + start + respList[1] + end + respList[2];

                    var dat = JsonConvert.DeserializeObject<TisDetailsStep1>(respStr1);
                    if (dat == null || dat.data == null || dat.data.infoDetails == null || dat.data.infoDetails.columnData == null)
                        throw new Exception("NULL response at step1");

                    SetStatus("Getting Data...Step2");
                    // Each distinct part value is queried once, even if many summary rows share
                    // it.
                    var parts = dat.data.infoDetails.columnData.Select(c => c.part).Distinct().ToList();
                    for (int p = 0; p < parts.Count; p++)
                    {
                        http.AddQuickHeader("Authorization", authToken);
                        json = "{\"pan\":\"" + pan + "\",\"financialYear\":\"" + finYr + "\",\"platform\":\"web\"," +
                            "\"sourceType\":\"" + parts[p].Replace('/', '-') + "\",\"loggedInPan\":\"" + pan + "\"}";
                        response = http.PostJson("https://portal-api.insight.gov.in/ais/26as/l2/details", json);
                        if (response == null || response.BodyStr.IsNull())
                            throw new Exception("NULL response at step2");
                        var tisDetailStep1Resp = JsonConvert.DeserializeObject<TisDetailsStep1>(response.BodyStr);
                        // Only the first sub-part of each detail reply is read. An empty or
                        // missing list ends the whole run rather than skipping the part.
                        if (tisDetailStep1Resp == null || tisDetailStep1Resp.data == null ||
                            tisDetailStep1Resp.data.subParts == null || tisDetailStep1Resp.data.subParts.Count == 0 ||
                            tisDetailStep1Resp.data.subParts[0].infoDetails == null)
                            throw new Exception("NULL response at step2");

                        if (tisDetailStep1Resp.data.subParts[0].infoDetails.columnData == null ||
                            tisDetailStep1Resp.data.subParts[0].infoDetails.columnData.Count == 0)
                            throw new Exception("NULL response at step2");
                        var infoDetails = tisDetailStep1Resp.data.subParts[0].infoDetails.columnData;
                        for (int i = 0; i < infoDetails.Count; i++)
                        {
                            // Codes containing "(M)" or "SFT" are fetched from the SFT endpoint
                            // and written to the sales file. Codes containing "TDS" are fetched
                            // from the TDS endpoint and written to the dividend file. Any other
                            // code is ignored, and a code that matches both is handled only as
                            // SFT.
                            if (infoDetails[i].infoCode.Contains("(M)") || infoDetails[i].infoCode.Contains("SFT"))
                            {
                                http.AddQuickHeader("Authorization", authToken);
                                json = "{\"pan\":\"" + pan + "\",\"financialYear\":\"" + finYr + "\",\"infoCode\":\"" + infoDetails[i].infoCode + "\"," +
                                    "\"infoSrc\":\"" + infoDetails[i].infoSrcId + "\",\"platform\":\"web\",\"loggedInPan\":\"" + pan + "\"}";
                                response = http.PostJson("https://portal-api.insight.gov.in/ais/26as/sft/l1", json);
                                if (response == null || response.BodyStr.IsNull())
                                    throw new Exception("NULL response at step2");
                                var details = JsonConvert.DeserializeObject<TisDetailsStep1>(response.BodyStr);
                                // An entry with no detail rows is skipped instead of failing the
                                // run.
                                if (details.data == null || details.data.infoDetails == null || details.data.infoDetails.columnData == null || details.data.infoDetails.columnData.Count == 0)
                                    continue;

                                var detCol = details.data.infoDetails.columnData;
                                for (int d = 0; d < detCol.Count; d++)
                                {
                                    var temp = detCol[d];

                                    // Fields are joined with plain commas and not quoted, so a
                                    // comma inside a value moves the later values into the next
                                    // columns.
                                    var tempStr = "";
                                    tempStr += infoDetails[i].infoCat + ",";
                                    tempStr += infoDetails[i].infoCode + ",";
                                    tempStr += infoDetails[i].infoDesc + ",";
                                    tempStr += infoDetails[i].infoSrc + ",";
                                    tempStr += infoDetails[i].amtDesc + ",";
                                    tempStr += infoDetails[i].amountProcessed + ",";
                                    tempStr += temp.amcNameCode + ",";
                                    tempStr += temp.transferDate + ",";
                                    tempStr += temp.securityClass + ",";
                                    tempStr += temp.securityName + ",";
                                    tempStr += temp.debitType + ",";
                                    tempStr += temp.creditType + ",";
                                    tempStr += temp.assetType + ",";
                                    tempStr += temp.quantity + ",";
                                    tempStr += temp.sellPricePerUnit + ",";
                                    tempStr += temp.salesConsideration + ",";
                                    tempStr += temp.stt + ",";
                                    tempStr += temp.costOfAcquisition + ",";
                                    tempStr += temp.fmvValueUnit + ",";
                                    tempStr += temp.fmvValue + ",";
                                    tempStr += temp.indexCostOfAcquisition + ",";
                                    tempStr += temp.status + ",";
                                    tempStr += temp.transFeedback + ",";
                                    tempStr += "'" + temp.tsnId;

                                    // Rows for a tsnId that has already been stored are discarded.
                                    if (!allTisDataDict.ContainsKey(temp.tsnId))
                                        allTisDataDict.Add(temp.tsnId, tempStr);
                                }
                            }
                            else if (infoDetails[i].infoCode.Contains("TDS"))
                            {
                                http.AddQuickHeader("Authorization", authToken);
                                json = "{\"pan\":\"" + pan + "\",\"financialYear\":\"" + finYr + "\",\"infoCode\":\"" + infoDetails[i].infoCode + "\"," +
                                    "\"infoSrc\":\"" + infoDetails[i].infoSrcId + "\",\"platform\":\"web\",\"loggedInPan\":\"" + pan + "\"}";
                                response = http.PostJson("https://portal-api.insight.gov.in/ais/26as/tds-tcs/l1", json);
                                if (response == null || response.BodyStr.IsNull())
                                    throw new Exception("NULL response at step2");
                                var details = JsonConvert.DeserializeObject<TisDetailsStep1>(response.BodyStr);
                                if (details.data == null || details.data.infoDetails == null || details.data.infoDetails.columnData == null || details.data.infoDetails.columnData.Count == 0)
                                    continue;

                                var detCol = details.data.infoDetails.columnData;
                                for (int d = 0; d < detCol.Count; d++)
                                {
                                    var temp = detCol[d];
                                    // Only TDS rows whose status is exactly "Active" reach the
                                    // dividend file.
                                    if (temp.status != "Active")
                                        continue;

                                    var tempStr = "";
                                    tempStr += infoDetails[i].infoCat + ",";
                                    tempStr += infoDetails[i].infoCode + ",";
                                    tempStr += infoDetails[i].infoDesc + ",";
                                    tempStr += temp.quarter + ",";
                                    tempStr += temp.transactionDate + ",";
                                    tempStr += temp.amtPaid + ",";
                                    tempStr += temp.amountDeducted + ",";
                                    tempStr += temp.amountDeposited + ",";
                                    tempStr += "'" + temp.tsnId;

                                    if (!divDataDict.ContainsKey(temp.tsnId))
                                        divDataDict.Add(temp.tsnId, tempStr);
                                }
                            }
                        }
                    }
                }
                // Row numbers start at 1 and follow the dictionary order, so they are assigned
                // only here, after de-duplication.
                var tisOutputFile = outputFolder + "\\" + pan + "_tisDetails.csv";
                if (File.Exists(tisOutputFile))
                    File.Delete(tisOutputFile);
                for (int i = 0; i < allTisDataDict.Count; i++)
                {
                    allTisData.AppendLine((i + 1) + "," + allTisDataDict.ElementAt(i).Value);
                }
                File.WriteAllText(tisOutputFile, allTisData.ToString());

                // The dividend file is written the same way, and a run with no TDS entries still
                // produces a file containing only the header.
                var divOutputFile = outputFolder + "\\" + pan + "_dividendDetails.csv";
                if (File.Exists(divOutputFile))
                    File.Delete(divOutputFile);
                for (int i = 0; i < divDataDict.Count; i++)
                {
                    divData.AppendLine((i + 1) + "," + divDataDict.ElementAt(i).Value);
                }
                File.WriteAllText(divOutputFile, divData.ToString());

                // The timer started at entry is stopped, and the elapsed-time message is shown
                // with the success notice.
                TimerStop();
                MessageBox.Show("Data downloaded!!!" + Environment.NewLine + _timeTakenMsg);
                Environment.Exit(0);
            }
            catch (Exception e)
            {
                // Every failure above arrives here, including thrown null-response checks and
                // index or parse errors, and it is shown as a message before the process exits.
                MessageBox.Show(e.Message);
                Environment.Exit(0);
            }
        }
    }
}
