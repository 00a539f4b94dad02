/*
 * Drives the e-filing portal's JSON services through the shared authenticated `http` client to
 * list filed returns and forms, report return and verification status, and save acknowledgement,
 * return and intimation files. Each public entry point runs one job for one process: it signs in
 * with `Auth`, sets browser-like headers, posts a request, writes its result to a caller-given
 * path, logs out and ends the process with `Environment.Exit`. `ViewFiledItrDetails` and
 * `ViewFiledFormDetails` also have a `returnList` mode, in which they skip sign-in and exit and
 * just return the parsed list. The status checks and downloads call them in that mode after their
 * own `Auth`. Bulk status checking starts one hidden child process per input line and then polls
 * for each child's result file.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DorriRex.IncomeTaxNewSite
{
    #region New Site

    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        /// <summary>
        /// Fetches every filed return for `pan` from the `getEntity` service and converts its
        /// timestamps into dd/MM/yyyy strings. With `returnList` true, the caller must already be
        /// signed in: the method skips `Auth`, the status window and the timer, and hands the list
        /// back without logging out or exiting. With `returnList` false, it writes the JSON to
        /// `filePathTxt`, shows the time taken, logs out and ends the process.
        /// </summary>
        public List<ViewFiledItrReturns> ViewFiledItrDetails(string userName, string password, string pan, string filePathTxt, bool returnList = false)
        {
            try
            {
                // Only standalone runs sign in here; in list mode the calling method has already
                // run `Auth` on the same `http` object.
                if (!returnList)
                {
                    InitStatusWindow();
                    SetStatus("Authenticating...");
                    TimerStart();
                    Auth(userName, password);
                }

                SetStatus("Redirecting to Regsiter DSC...");

                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.8,en;q=0.6";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                SetStatus("Fetching Data...");
                // The body is built by string concatenation, so `pan` goes into the JSON as it is.
                string reqBody = "{\"header\":{\"formName\":\"FO-006-ITRST\"},\"serviceName\":\"itrStatusService\",\"entityNum\":\"" + pan + "\"}";
                var resp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/getEntity", reqBody);
                // A null response means the request failed. The process ends here rather than
                // continuing with no data.
                if (resp == null)
                {
                    MessageBox.Show("Error in fetching Filed Returns Details...Try again...");
                    Environment.Exit(0);
                }

                // Only standalone runs delete the old output file. In list mode an existing file
                // at that path is overwritten only when the new list is non-empty.
                if (!returnList)
                {
                    if (System.IO.File.Exists(filePathTxt)) System.IO.File.Delete(filePathTxt);
                }
                var json = resp.BodyStr;
                // Each record carries its own `itrPanDetlList` of activity entries. Both levels
                // get display dates filled in below.
                var fullDet = JsonConvert.DeserializeObject<List<ViewFiledItrReturns>>(resp.BodyStr);
                if (fullDet != null && fullDet.Count > 0)
                {
                    for (int i = 0; i < fullDet.Count; i++)
                    {
                        // `ackDate` and `activityDate` are derived fields added for display. The
                        // raw `ackDt` and `activityDt` values stay in the record, so the JSON
                        // written out holds both forms.
                        fullDet[i].ackDate = fullDet[i].ackDt.TimeStampToDateTime().ToString("dd/MM/yyyy");
                        if (fullDet[i].itrPanDetlList != null && fullDet[i].itrPanDetlList.Count > 0)
                        {
                            for (int j = 0; j < fullDet[i].itrPanDetlList.Count; j++)
                            {
                                fullDet[i].itrPanDetlList[j].activityDate = fullDet[i].itrPanDetlList[j].activityDt.TimeStampToDateTime().ToString("dd/MM/yyyy");
                            }
                        }
                    }
                    // Null values are written out explicitly, so every field appears in the saved
                    // JSON even when the portal left it empty.
                    json = JsonConvert.SerializeObject(fullDet, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include });
                    if (Extensions1.IsNotNull(filePathTxt)) System.IO.File.WriteAllText(filePathTxt, json);
                }
                // List mode returns here, before the timer stop, logout and exit that end a
                // standalone run.
                if (returnList) return fullDet;
                TimerStop();
                MessageBox.Show("Info downloaded..." + _timeTakenMsg);
                LogOutHttp();
                Environment.Exit(0);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return null;
        }

        /// <summary>
        /// Downloads every intimation notice for one assessment year and filing type. The notice
        /// references come from the activity entries of the matching returns. Each notice is saved
        /// as a password-protected PDF, decrypted into a numbered file and the encrypted copy
        /// removed. Errors are shown in a message box, and the method then returns instead of
        /// exiting the process.
        /// </summary>
        public void ViewItrIntimationDetails(string userName, string password, string pan, string pdfPwd, string assttYr, string filingType, string folderPath, bool showTimeTaken)
        {
            _showTimeTaken = showTimeTaken;
            try
            {
                if (!Directory.Exists(folderPath)) Directory.CreateDirectory(folderPath);
                InitStatusWindow();
                SetStatus("Authenticating...");
                TimerStart();
                Auth(userName, password);

                SetStatus("Redirecting to Login Page...");

                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.8,en;q=0.6";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                SetStatus("Fetching Data...");
                string reqBody = "{\"header\":{\"formName\":\"FO-006-ITRST\"},\"serviceName\":\"itrStatusService\",\"entityNum\":\"" + pan + "\"}";
                var resp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/getEntity", reqBody);
                if (resp == null)
                {
                    MessageBox.Show("Error in fetching Filed Returns Details...Try again...");
                    Environment.Exit(0);
                }

                // Collects the `commRefNo` values found in activity entries. The same reference
                // can appear in several entries, hence the `Distinct` below.
                var commRefNos = new List<string>();
                var fullDet = JsonConvert.DeserializeObject<List<ViewFiledItrReturns>>(resp.BodyStr);
                if (fullDet != null && fullDet.Count > 0)
                {
                    for (int i = 0; i < fullDet.Count; i++)
                    {
                        // Both the assessment year and the filing type code must match exactly as
                        // strings, for example the same year text the portal returns in
                        // `assmentYear`.
                        if (fullDet[i].assmentYear == assttYr && fullDet[i].filingTypeCd == filingType)
                        {
                            if (fullDet[i].itrPanDetlList != null && fullDet[i].itrPanDetlList.Count > 0)
                            {
                                for (int j = 0; j < fullDet[i].itrPanDetlList.Count; j++)
                                {
                                    // The text is searched first and parsed as JSON only when it
                                    // mentions `commRefNo`. This keeps `JObject.Parse` away from
                                    // entries whose text is plain or null (`NullSafe` guards the
                                    // search).
                                    if (fullDet[i].itrPanDetlList[j].activityTxt.NullSafe().Contains("commRefNo"))
                                    {
                                        var json = JObject.Parse(fullDet[i].itrPanDetlList[j].activityTxt);
                                        var commRefNo = json.GetValue("commRefNo").ToString();
                                        commRefNos.Add(commRefNo);
                                    }
                                }
                            }
                        }
                    }
                }
                // Duplicate references are removed so each notice is downloaded once.
                commRefNos = commRefNos.Distinct().ToList();
                if (commRefNos.Count > 0)
                {
                    for (int i = 0; i < commRefNos.Count; i++)
                    {
                        SetStatus("Downloading Intimation Report " + (i + 1));
                        reqBody = "{\"refno\":\"" + commRefNos[i] + "\",\"year\":\"" + assttYr + "\",\"entityNum\":\"" + pan + "\"}";
                        resp = http.PostJson("https://eportal.incometax.gov.in/iec/document/intimation", reqBody);
                        if (resp == null)
                        {
                            MessageBox.Show("Error in downloading intimation Details...Try again...");
                            Environment.Exit(0);
                        }
                        // The encrypted download always goes to the same un-numbered name and is
                        // deleted after decryption, so the next iteration can reuse it. Example:
                        // two references give `PAN_AY_TYPE_Intimation_1.pdf` and
                        // `PAN_AY_TYPE_Intimation_2.pdf`.
                        var fileNameDcrypt = folderPath + "\\" + pan + "_" + assttYr + "_" + filingType + "_Intimation.pdf";
                        var fileName = folderPath + "\\" + pan + "_" + assttYr + "_" + filingType + "_Intimation_" + (i + 1) + ".pdf";
                        System.IO.File.WriteAllBytes(fileNameDcrypt, resp.Body);

                        // `DecryptPdf` reads the protected copy with `pdfPwd` and writes the
                        // numbered output. The protected copy is deleted only after this call
                        // returns.
                        new Automation().DecryptPdf(fileNameDcrypt, pdfPwd, fileName);
                        System.IO.File.Delete(fileNameDcrypt);
                    }
                }
                TimerStop();
                if (_showTimeTaken) MessageBox.Show("Info downloaded..." + _timeTakenMsg);
                LogOutHttp();
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Lists filed forms of type `formName` through the `saveEntity` service, with the same
        /// list-mode and standalone behaviour as `ViewFiledItrDetails`. The entity number sent is
        /// `userName`, the signed-in login ID, not a separate PAN.
        /// </summary>
        public List<ViewFiledItrForms> ViewFiledFormDetails(string userName, string password, string formName, string filePathTxt, bool returnList = false)
        {
            try
            {
                if (!returnList)
                {
                    InitStatusWindow();
                    SetStatus("Authenticating...");
                    TimerStart();
                    Auth(userName, password);
                }

                SetStatus("Redirecting to Regsiter DSC...");

                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-US,en;q=0.9";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");
                http.AddQuickHeader("Host", "eportal.incometax.gov.in");
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");

                SetStatus("Fetching Data...");
                // Requests page 0 with a page size of 5, including empty `eriPan` and
                // `submitUserId` fields.
                string reqBody = "{\"serviceName\":\"viewFiledForms\",\"entityNum\":\"" + userName + "\",\"eriPan\":\"\",\"submitUserId\":\"\",\"formTypeCd\":\"" + formName + "\",\"currentPage\":\"0\",\"pageSize\":\"5\",\"filterParameterDetails\":[]}";

                var forms = "";
                bool isRetry = false;
                // Runs at most twice. If the first request returns an empty `forms` array, the
                // body is rebuilt without `submitUserId` and sent once more. Whatever the second
                // reply holds is then used.
                while (true)
                {
                    var resp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", reqBody);
                    if (resp == null)
                    {
                        MessageBox.Show("Error in fetching Filed Returns Details...Try again...");
                        Environment.Exit(0);
                    }

                    if (!returnList)
                    {
                        if (System.IO.File.Exists(filePathTxt)) System.IO.File.Delete(filePathTxt);
                    }
                    // A reply without a `forms` property makes `GetValue` return null and the
                    // `ToString` call throw, which the catch rethrows.
                    forms = JObject.Parse(resp.BodyStr).GetValue("forms").ToString();
                    // The check compares the serialized text against "[]", so any non-empty array,
                    // or any reply on the retry, ends the loop.
                    if (forms != "[]" || isRetry) break;

                    reqBody = "{\"serviceName\":\"viewFiledForms\",\"entityNum\":\"" + userName + "\",\"eriPan\":\"\",\"formTypeCd\":\"" + formName + "\",\"currentPage\":\"0\",\"pageSize\":\"5\",\"filterParameterDetails\":[]}";
                    isRetry = true;
                }

                // The `forms` array is re-serialized only to normalise it with explicit nulls
                // before it is written to `filePathTxt`.
                var fullDet = JsonConvert.DeserializeObject<List<ViewFiledItrForms>>(forms);
                if (fullDet != null && fullDet.Count > 0)
                {
                    forms = JsonConvert.SerializeObject(fullDet, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include });
                    if (Extensions1.IsNotNull(filePathTxt)) System.IO.File.WriteAllText(filePathTxt, forms);
                }
                if (returnList) return fullDet;
                TimerStop();
                MessageBox.Show("Info downloaded..." + _timeTakenMsg);
                LogOutHttp();
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return null;
        }

        /// <summary>
        /// Works out one return's status for `assttYr` and writes a single word, "Success", "Fail"
        /// or "None", to `txtFilePath`. The `finally` block writes the file on every path,
        /// including the early returns and exceptions. Bulk checking launches this method in child
        /// processes and treats the file's existence as completion.
        /// </summary>
        public void CheckItrStatus(string userName, string password, string pan, string assttYr, string txtFilePath, bool exitOnceDone = true)
        {
            string statusFound = "";
            try
            {
                // Any old result is deleted first, so a bulk poller cannot mistake a previous
                // run's file for this run's answer.
                if (System.IO.File.Exists(txtFilePath)) System.IO.File.Delete(txtFilePath);
                InitStatusWindow();
                SetStatus("Authenticating...");
                Auth(userName, password);

                SetStatus("Checking ITR Status...");
                // Uses list mode, because `Auth` has just signed in on the same client. A null
                // list makes `FirstOrDefault` throw, and the catch records that as "Fail".
                var fullDet = ViewFiledItrDetails("", "", pan, "", true);
                // Any record for the year that has an acknowledgement number counts as success
                // straight away, whatever its filed flag or e-file status.
                var log = fullDet.FirstOrDefault(c => c.assmentYear == assttYr);
                if (log != null && Extensions1.IsNotNull(log.ackNum))
                {
                    statusFound = "Success";
                    return;
                }

                // An `efileStatus` in this set counts as success.
                var successStatus = new string[] { "62", "63", "46", "998", "621" };
                // Reached when the first record for the year has no acknowledgement number. It
                // then looks for a record for the same year marked as filed (`rtrnFiledFlg` "Y").
                log = fullDet.FirstOrDefault(c => c.assmentYear == assttYr && c.rtrnFiledFlg == "Y");
                if (log != null && Extensions1.IsNotNull(log.ackNum))
                {
                    // Without a listed status code, it falls back to the description of the first
                    // activity entry. Text containing "ITR processed" or "Refund" also counts as
                    // success. A null `statusDesc` there throws, and the catch turns that into
                    // "Fail".
                    if (successStatus.Contains(log.efileStatus)) statusFound = "Success";
                    else if (log.itrPanDetlList != null && log.itrPanDetlList.Count > 0 && (log.itrPanDetlList[0].statusDesc.Contains("ITR processed") || log.itrPanDetlList[0].statusDesc.Contains("Refund"))) statusFound = "Success";
                    else statusFound = "Fail";
                    return;
                }
                // "None" means no record for the year had both the filed flag and an
                // acknowledgement number.
                statusFound = "None";
            }
            catch (Exception)
            {
                // Any failure, including a failed sign-in or a missing list, is reported as "Fail"
                // rather than being raised.
                statusFound = "Fail";
            }
            finally
            {
                // Runs after every `return` above, so the result file always exists once the
                // method ends.
                System.IO.File.WriteAllText(txtFilePath, statusFound);

                LogOutHttp();
                if (exitOnceDone) Environment.Exit(0);
            }
        }

        /// <summary>
        /// Reads a caret-separated input file in which each line is `user^password^pan^year`, and
        /// starts one hidden `CheckItrStatus` child process per valid line. It then waits for the
        /// children's result files in `folderPath`, named `PAN_YEAR.txt`. The time-taken message
        /// and process exit in `finally` end every run.
        /// </summary>
        public void CheckItrStatusBulk(string filePath, string folderPath)
        {
            string statusFound = "";
            TimerStart();
            try
            {
                if (!Directory.Exists(folderPath)) Directory.CreateDirectory(folderPath);
                SetStatus("Authenticating...");

                var readAllFile = System.IO.File.ReadAllLines(filePath);
                var filesToCheck = new List<string>();
                for (int i = 0; i < readAllFile.Length; i++)
                {
                    string fileName;
                    var dataa = readAllFile[i].Split('^');
                    // Lines with fewer than four fields are skipped; fields beyond the fourth are
                    // ignored.
                    if (dataa.Length < 4) continue;

                    string username = dataa[0];
                    string pwd = dataa[1];
                    string pan = dataa[2];
                    string assttYr = dataa[3];
                    fileName = folderPath + "\\" + pan + "_" + assttYr + ".txt";
                    filesToCheck.Add(fileName);

                    // `username`, `pwd`, `pan`, `assttYr` and `fileName` are declared inside the
                    // loop body, so each task captures its own values. If they were declared
                    // outside the loop, tasks could start with a later line's values.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        CallItrStatusMethod(username, pwd, pan, assttYr, fileName);
                    });
                }

                // Example: three valid lines give a budget of 30.
                var waitTime = (filesToCheck.Count * 10); // wait for 10 seconds for each check
                // Setting `i` to -1 restarts the scan from the first file after each one-second
                // sleep. While `waitTime` is above zero it sleeps on every pass, then keeps
                // sleeping only while some result file is still missing. With three lines it waits
                // at least 30 seconds, then until all three files exist.
                for (int i = 0; i < filesToCheck.Count; i++)
                {
                    if (!System.IO.File.Exists(filesToCheck[i]) || waitTime > 0)
                    {
                        waitTime--;
                        Thread.Sleep(1000);
                        i = -1;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Return Status Background Checking Error:" + ex.Message);
                Environment.Exit(0);
            }
            finally
            {
                TimerStop();
                MessageBox.Show("Status Updated..." + _timeTakenMsg);
                Environment.Exit(0);
            }
        }

        #region Background Process

        /// <summary>
        /// Starts a separate copy of the tool in a hidden window to run `CheckItrStatus` for one
        /// return. It does not wait for the child to finish; the caller learns the outcome only
        /// from the file at `filePath`.
        /// </summary>
        private void CallItrStatusMethod(string username, string pwd, string pan, string assttYr, string filePath)
        {
            // The five quoted values follow the order of `CheckItrStatus`'s own parameters. Each
            // value passes through `QuoteArg`, so spaces, quotes or trailing backslashes in a
            // password or path do not split or break the command line.
            string param = string.Format("Hello.123 CheckItrStatus None {0} {1} {2} {3} {4}", QuoteArg(username), QuoteArg(pwd), QuoteArg(pan), QuoteArg(assttYr), QuoteArg(filePath));
            var proc = new ProcessStartInfo()
            {
                FileName = _folderLoc + "\\dorrirex1.exe",
                Arguments = param,
                WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = false,
                RedirectStandardError = true,
            };
            var pr = Process.Start(proc);
        }

        /// <summary>
        /// Wraps a value in double quotes using the Windows command-line convention. Any run of
        /// backslashes before a quote is doubled and the quote itself is escaped. A trailing run of
        /// backslashes is doubled so it cannot escape the closing quote. Null becomes an empty
        /// quoted string.
        /// </summary>
        private static string QuoteArg(string value)
        {
            // Example: `a"b` becomes `a\"b`, and `x\"y` becomes `x\\\"y`.
            var escaped = System.Text.RegularExpressions.Regex.Replace(value ?? "", @"(\\*)""", @"$1$1\""");
            // Example: `C:\dir\` becomes `C:\dir\\`, so the final result is `"C:\dir\\"`.
            escaped = System.Text.RegularExpressions.Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }

        #endregion

        /// <summary>
        /// Writes the verification status of the filed return for `assttYr` to `txtFilePath` as
        /// "True", "False", "Error" or the portal's raw `verStatus` text. The result file is
        /// written on every exit path. With `exitOnceDone` false, errors are recorded in the file
        /// without a message box, and the process keeps running.
        /// </summary>
        public void CheckVerStatus(string userName, string password, string pan, string assttYr, string txtFilePath, bool exitOnceDone = true)
        {
            string statusFound = "";
            try
            {
                if (System.IO.File.Exists(txtFilePath)) System.IO.File.Delete(txtFilePath);
                InitStatusWindow();
                SetStatus("Authenticating...");
                Auth(userName, password);

                SetStatus("Checking ITR Status...");
                var fullDet = ViewFiledItrDetails("", "", pan, "", true);
                // Only a record for the year marked as filed and holding an acknowledgement number
                // supplies a status. Otherwise `statusFound` stays empty, which the `finally`
                // block turns into "False".
                var log = fullDet.FirstOrDefault(c => c.assmentYear == assttYr && c.rtrnFiledFlg == "Y");
                if (log != null && Extensions1.IsNotNull(log.ackNum))
                {
                    statusFound = log.verStatus;
                    return;
                }

                log = fullDet.FirstOrDefault(c => c.assmentYear == assttYr && c.rtrnFiledFlg == "Y");
                if (log != null && Extensions1.IsNotNull(log.ackNum))
                {
                    statusFound = log.verStatus;
                    return;
                }
                return;
            }
            catch (Exception ex)
            {
                // "Error" is not one of the mapped values below, so it is written to the file as
                // it is.
                statusFound = "Error";
                if (exitOnceDone)
                {
                    MessageBox.Show(ex.Message);
                    Environment.Exit(0);
                }
            }
            finally
            {
                // Maps the portal's flags to `bool.ToString()` text. An empty result or "N"
                // becomes "False", and "Y" becomes "True". Any other text, such as "Error", passes
                // through unchanged.
                if (statusFound == "" || statusFound == "N") statusFound = false.ToString();
                else if (statusFound == "Y") statusFound = true.ToString();

                System.IO.File.WriteAllText(txtFilePath, statusFound);

                LogOutHttp();
                if (exitOnceDone) Environment.Exit(0);
            }
        }

        /// <summary>
        /// Downloads the acknowledgement (ITR-V) PDF to `pdfFilePath`. When `ackNo` is "-", it
        /// first looks up the latest return for the year to find the acknowledgement number and to
        /// choose the endpoint. Every outcome ends the process, and an exception closes the browser
        /// before being rethrown.
        /// </summary>
        public void DownloadItrV(string userName, string password, string pan, string assttYr, string returnType, string incmTaxSecCd, string ackNo, string pdfFilePath)
        {
            try
            {
                if (System.IO.File.Exists(pdfFilePath)) System.IO.File.Delete(pdfFilePath);
                InitStatusWindow();
                SetStatus("Authenticating...");
                TimerStart();
                Auth(userName, password);
                SetStatus("Downloading ITRV...");

                string ackApiLink = "https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/pdf";
                // "-" means the caller does not know the acknowledgement number. The filed-return
                // list is fetched and also saved next to the PDF with a .txt extension, for
                // example `C:\out\a.pdf` gives `C:\out\a.txt`.
                if (ackNo == "-")
                {
                    var jsonPath = Path.ChangeExtension(pdfFilePath, ".txt");
                    var fullDet = ViewFiledItrDetails("", "", pan, jsonPath, true);
                    // Sorting by `ackDt` descending picks the most recently acknowledged return
                    // for the year when there are several, such as an original and a revised
                    // return.
                    var log = fullDet.OrderByDescending(c => c.ackDt).FirstOrDefault(c => c.assmentYear == assttYr);
                    if (log == null || Extensions1.IsNull(log.ackNum))
                    {
                        MessageBox.Show("Filed Returns Details not found...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    ackNo = log.ackNum;

                    SetStatus("Downloading AckNo: " + ackNo);
                    var zipApis = new[] { "998", "999", "8", "10", "11", "12", "13", "14", "15", "16" };
                    // Returns whose `efileStatus` is in this set, or whose year number is below
                    // 2021 (for example "2020"), use the `itrv` endpoint. All others use `pdf`.
                    // When the caller supplies `ackNo`, this branch is skipped and the `pdf`
                    // endpoint is always used.
                    if (zipApis.Contains(log.efileStatus) || assttYr.INullSafe() < 2021) ackApiLink = "https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/itrv";
                }

                http.AddQuickHeader("Host", "eportal.incometax.gov.in");
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("AcceptEncoding", "gzip, deflate, br");
                http.AddQuickHeader("Content-Type", "application/json");

                var reqBody = "{\"ackNum\":\"" + ackNo + "\",\"entitynum\":\"" + pan + "\",\"ay\":\"" + assttYr + "\"}";
                int resDiv = 0;
                Chilkat.HttpResponse resp;
                // An empty body is retried right away, with no pause, until `_tryLimit` attempts
                // have been counted. After that the process shows a message and exits. A null
                // response ends the process on the first attempt.
                while (true)
                {
                    resp = http.PostJson(ackApiLink, reqBody);
                    if (resp == null)
                    {
                        MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                        Environment.Exit(0);
                    }
                    if (Extensions1.IsNull(resp.BodyStr))
                    {
                        resDiv++;
                        SetStatus("Downloading ITRV..." + resDiv);
                        if (resDiv < _tryLimit)
                        {
                            continue;
                        }
                        else
                        {
                            MessageBox.Show("NULL Response...");
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }
                    break;
                }

                // A PDF file begins with the "%PDF-" marker, so a body without "PDF-" is treated
                // as an error reply and its text is shown to the user.
                if (!resp.BodyStr.Contains("PDF-"))
                {
                    MessageBox.Show(resp.BodyStr);
                    LogOutHttp();
                    Environment.Exit(0);
                }
                System.IO.File.WriteAllBytes(pdfFilePath, resp.Body);

                TimerStop();
                MessageBox.Show("ITRV downloaded..." + _timeTakenMsg);
                LogOutHttp();
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                ExitBrowser();
                throw ex;
            }
        }

        /// <summary>
        /// Downloads a filed return by acknowledgement number to `FilePath`. With `downloadPdf`, it
        /// also sends the downloaded content to the preview service and saves the rendered copy
        /// beside it with a .pdf extension. When `ackNo` is "-", the number comes from the first
        /// listed return whose year and filing type code both match.
        /// </summary>
        public void DownloadReturn(string userName, string password, string pan, string assttYr, string returnType, string ackNo, string FilePath, bool downloadPdf = false)
        {
            try
            {
                if (System.IO.File.Exists(FilePath)) System.IO.File.Delete(FilePath);
                InitStatusWindow();
                SetStatus("Authenticating...");
                TimerStart();
                Auth(userName, password);
                SetStatus("Downloading Return...");

                string ackApiLink = "https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/downloadfile";
                if (ackNo == "-")
                {
                    var jsonPath = Path.ChangeExtension(FilePath, ".txt");
                    var fullDet = ViewFiledItrDetails("", "", pan, jsonPath, true);
                    // Unlike `DownloadItrV`, the list is not sorted here, so the first match in
                    // portal order is used.
                    var log = fullDet.FirstOrDefault(c => c.assmentYear == assttYr && c.filingTypeCd == returnType);
                    if (log == null || Extensions1.IsNull(log.ackNum))
                    {
                        MessageBox.Show("Filed Returns Details not found...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    ackNo = log.ackNum;
                    SetStatus("Downloading AckNo: " + ackNo);
                }

                http.AddQuickHeader("Host", "eportal.incometax.gov.in");
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("AcceptEncoding", "gzip, deflate, br");
                http.AddQuickHeader("Content-Type", "application/json");

                // This endpoint receives only the acknowledgement number, not the PAN or year.
                var reqBody = "{\"ackNum\":\"" + ackNo + "\"}";
                int resDiv = 0;
                Chilkat.HttpResponse resp;
                while (true)
                {
                    resp = http.PostJson(ackApiLink, reqBody);
                    if (resp == null)
                    {
                        MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                        Environment.Exit(0);
                    }
                    if (Extensions1.IsNull(resp.BodyStr))
                    {
                        resDiv++;
                        SetStatus("Downloading Return..." + resDiv);
                        // Once `_tryLimit` empty replies have been counted, the loop falls through
                        // to `break`. The empty body is then written to `FilePath`.
                        if (resDiv < _tryLimit)
                        {
                            continue;
                        }
                    }
                    break;
                }

                System.IO.File.WriteAllBytes(FilePath, resp.Body);

                // The PDF step is best-effort. Any failure inside it is swallowed by the empty
                // catch, and the method still reports the return as downloaded.
                if (downloadPdf)
                {
                    try
                    {
                        var filePdf = Path.ChangeExtension(FilePath, ".pdf");
                        // The return content just downloaded is posted unchanged as the preview
                        // request body.
                        reqBody = resp.BodyStr;
                        // `_tryCount` is a shared field, so it is reset before this loop counts
                        // its own retries.
                        _tryCount = 0;
                        while (true)
                        {
                            // Empty or null replies are retried with a one-second pause, up to
                            // `_tryLimit` attempts. If none succeeds, no PDF file is written.
                            resp = http.PostJson("https://eportal.incometax.gov.in/iec/itrweb/auth/v0.1/returns/preview", reqBody);
                            if (resp == null || Extensions1.IsNull(resp.BodyStr))
                            {
                                _tryCount++;
                                Thread.Sleep(1000);
                                SetStatus("Retry Downloading Form..." + (_tryCount + 1));
                                if (_tryCount < _tryLimit)
                                {
                                    continue;
                                }
                            }
                            else
                                System.IO.File.WriteAllBytes(filePdf, resp.Body);
                            break;
                        }
                    }
                    catch
                    {
                    }
                }

                TimerStop();
                MessageBox.Show("Return downloaded..." + _timeTakenMsg);
                LogOutHttp();
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                ExitBrowser();
                throw ex;
            }
        }

        /// <summary>
        /// Builds a CSV of filed audit forms of type `returnName` for assessment year `assttYr`. It
        /// uses the forms list from `ViewFiledFormDetails` in list mode and writes one row per
        /// form, with `memNo` and `pan` repeated on every row. Both the data and no-data outcomes
        /// log out and end the process.
        /// </summary>
        public void DownloadAuditStatus(string userName, string password, string pan, string memNo, string assttYr, string returnName, string csvFilePath)
        {
            try
            {
                if (System.IO.File.Exists(csvFilePath)) System.IO.File.Delete(csvFilePath);
                InitStatusWindow();
                SetStatus("Authenticating...");
                TimerStart();
                Auth(userName, password);
                SetStatus("Fetching Return Details...");
                // `ViewFiledFormDetails` sends `userName` as the entity number, so the forms
                // listed belong to the signed-in account.
                var fullDet = ViewFiledFormDetails(userName, password, returnName, "", true);
                // `refYear` must equal `assttYr` exactly as text. A null list throws here, and the
                // catch rethrows it after closing the browser.
                fullDet = fullDet.Where(c => c.refYear.ToString() == assttYr).ToList();
                if (fullDet.Count > 0)
                {
                    var sb = new System.Text.StringBuilder();
                    // The header keeps the column layout and the instruction text shown in each
                    // column heading.
                    sb.AppendLine("PAN/ TAN of the Client[Mandatory Field],CA Membership Number[Mandatory Field]Enter only 6 digit number,PAN of CA[Non Mandatory Field],Form Code [Mandatory Field]Enter as per insturction sheet,Filed Date[Mandatory Field]Enter date in format dd-Mon-yyyy or dd-Mon-yy,A.Y./ F.Y.[Mandatory Field]Enter year in format yyyy-yy (example 2021-22),Acknowledgement Number[Mandatory Field],UDIN[Mandatory Field]");
                    for (int i = 0; i < fullDet.Count; i++)
                    {
                        var item = fullDet[i];
                        if (item != null)
                        {
                            // Builds the year range from `refYear`. For "2021", the whole value
                            // gives 2021 and characters 2 to 3 give 21, plus one is 22, so the
                            // result is "2021-22". A `refYear` shorter than four characters makes
                            // `Substring` throw.
                            var fy = item.refYear.INullSafe() + "-" + (item.refYear.NullSafe().Substring(2, 2).INullSafe() + 1);
                            sb.AppendLine(item.entityNum + "," + memNo + "," + pan + "," + item.formTypeCd + "," + item.ackDt + "," + fy + "," + item.ackNum);
                        }
                    }
                    System.IO.File.WriteAllText(csvFilePath, sb.ToString());
                    TimerStop();
                    MessageBox.Show("Data Downloaded..." + _timeTakenMsg);
                    LogOutHttp();
                    Environment.Exit(0);
                }
                else
                {
                    TimerStop();
                    MessageBox.Show("No Data Found..." + _timeTakenMsg);
                }
                LogOutHttp();
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                ExitBrowser();
                throw ex;
            }
        }
    }

    #endregion
}
