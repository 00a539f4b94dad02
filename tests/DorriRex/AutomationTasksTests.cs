// DorriRex.exe's old-portal tasks (`DorriRex.exe Hello.123 <task> <browser> <paramFile>`), run as
// their users run them inside the portal stand-in: the program drives Chromium; the test, as the
// person at the screen, types the captcha the stand-in showed into the captcha box, the EVC it sent
// into the EVC prompt, clicks OK on the other boxes and, where the program leaves a filled form,
// presses its Submit bar. Box texts are read from Mono's call trace of MessageBox.Show.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Tests.OldPortal;
using Xunit;

namespace Tests.DorriRex
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own scratch folder, TZ
    /// setting and openbox process, all undone in Dispose; the assembly-wide
    /// DisableTestParallelization keeps these process-wide settings from clashing between tests.
    /// </summary>
    public class AutomationTasksTests : IDisposable
    {
        /// <summary>
        /// Written as the second line of most parameter files, after the user id.
        /// </summary>
        const string Password = "Portal@123";
        /// <summary>
        /// Scratch folder for the parameter file, inputs and outputs of one test; Dispose deletes
        /// it with everything in it.
        /// </summary>
        private readonly string _dir = OldPortalUser.TempDir();
        /// <summary>
        /// TZ as it was before the test, put back in Dispose; if it was unset this is null, and
        /// setting null removes the variable again.
        /// </summary>
        private readonly string _oldTz = Environment.GetEnvironmentVariable("TZ");

        // The users' desktops have a window manager, which the programs' maximised browser windows
        // need (chromedriver cannot maximise a window on a bare X display).
        private readonly Process _windowManager;

        /// <summary>
        /// Programs started later inherit this process's environment, so the TZ set here reaches
        /// DorriRex.exe and the browser it drives.
        /// </summary>
        public AutomationTasksTests()
        {
            Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
            // Its output is redirected so openbox does not write into the test runner's console.
            _windowManager = Process.Start(new ProcessStartInfo("openbox") { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            // Gives openbox half a second to take the display before any browser window opens.
            Thread.Sleep(500);
        }

        public void Dispose()
        {
            // Closes a browser a task may have left open, so the next test starts without one.
            OldPortalUser.CloseBrowser();
            // Kill throws if openbox has already ended; the catch lets the rest of the cleanup
            // run.
            try { _windowManager.Kill(); _windowManager.WaitForExit(5000); } catch { }
            Environment.SetEnvironmentVariable("TZ", _oldTz);
            // A delete that fails, for example on a file still held open, is ignored rather than
            // failing the test.
            try { Directory.Delete(_dir, true); } catch { }
        }

        /// <summary>
        /// Each parameter goes on its own line of params.txt; empty strings stay as blank lines so
        /// later values keep their positions, and a second call overwrites the file.
        /// </summary>
        private string ParamFile(params string[] lines)
        {
            var f = Path.Combine(_dir, "params.txt");
            File.WriteAllLines(f, lines);
            return f;
        }

        // Runs the task and answers its windows until it ends; returns the texts of the boxes shown.
        private static List<string> Run(string task, string browser, string paramFile, string marker = "Hello.123") =>
            Run(new[] { marker, task, browser, paramFile });

        // With answerBoxes false no OK is clicked but the captcha box's and the EVC prompt's (for a run
        // that shows no message box, whose prompts must not lose their OK to the box answerer).
        private static List<string> Run(string[] args, bool answerBoxes = true, bool driverInBin = true)
        {
            // Puts chromedriver beside the program unless the test wants it missing.
            if (driverInBin) OldPortalUser.ChromeDriverInBin();
            // Saved so the finally block can restore it; otherwise the trace option would reach
            // every later program this process starts.
            var oldOptions = Environment.GetEnvironmentVariable("MONO_ENV_OPTIONS");
            // Mono reads MONO_ENV_OPTIONS when a program starts, so only DorriRex.exe started
            // below runs with this MessageBox.Show trace.
            Environment.SetEnvironmentVariable("MONO_ENV_OPTIONS", "--trace=M:System.Windows.Forms.MessageBox:Show");
            // Set in the finally block to end the answering thread.
            var stop = new ManualResetEvent(false);
            // Handles at most one window per pass, checked in this order: captcha box, captcha
            // status window, EVC or OTP prompt, then any other window with an OK.
            var clicker = new Thread(() =>
            {
                // WaitOne returns false on its 300 ms timeout, so the loop polls every 300 ms and
                // ends on the first pass after stop is set.
                while (!stop.WaitOne(300))
                {
                    try
                    {
                        // The captcha box is checked first, since its OK must be pressed only
                        // after the captcha has been typed.
                        if (Gui.Appears("^Enter Captcha$", 1))
                        {
                            Thread.Sleep(500);
                            var box = Gui.WaitWindow("^Enter Captcha$", 1000);
                            // Gives the box keyboard focus, which the browser window may hold,
                            // before clicking and typing.
                            Process.Start("xdotool", "windowfocus " + box).WaitForExit();
                            // Clicks 20 pixels across and 100 down inside the box to put the caret
                            // in its input.
                            Gui.Click(box, 20, 100);
                            Gui.Type(OldPortalUser.Captcha());
                            // A box that closes by itself leaves no OK to find; the timeout is
                            // ignored.
                            try { Gui.ClickButton("OK", 1000); } catch (TimeoutException) { }
                            // Waits before the next pass so the box has time to close and is not
                            // filled in a second time.
                            Thread.Sleep(1500);
                            continue;
                        }
                        if (Gui.Appears("^Status: Getting Captcha", 1)) continue;   // its OK is the captcha box's
                        if (Gui.Appears("^Enter (EVC|Aadhar OTP)$", 1))
                        {
                            Thread.Sleep(500);
                            // The prompt's text box runs along its bottom edge; the browser may hold the focus.
                            var prompt = Gui.WaitWindow("^Enter (EVC|Aadhar OTP)$", 1000);
                            // xdotool prints the geometry as shell assignments; HEIGHT locates the
                            // bottom edge, so a prompt 150 pixels high is clicked at y = 150 - 18
                            // = 132.
                            var height = int.Parse(Regex.Match(Xdo("getwindowgeometry --shell " + prompt), @"HEIGHT=(\d+)").Groups[1].Value);
                            Process.Start("xdotool", "windowfocus " + prompt).WaitForExit();
                            Gui.Click(prompt, 60, height - 18);
                            // The recorded code is trimmed of its line end before typing.
                            Gui.Type(File.ReadAllText(Path.Combine(OldPortalUser.Record, "evc.txt")).Trim());
                            // Return confirms the prompt, so no OK click is needed here.
                            Gui.Key("Return");
                            Thread.Sleep(1000);
                            continue;
                        }
                        // The captcha box and the EVC prompt have an OK of their own, pressed once they are filled in.
                        if (!answerBoxes || Gui.Appears("^(Enter Captcha|Enter EVC|Enter Aadhar OTP)$", 1)) continue;
                        // Any other window gets its OK clicked so a message box does not hold up
                        // the program; when there is none, the TimeoutException is ignored.
                        try { Gui.ClickButton("OK", 1); } catch (TimeoutException) { }
                    }
                    catch (Exception) { }   // a window that closed while it was being answered
                }
            }) { IsBackground = true };
            clicker.Start();
            RunResult r;
            try
            {
                // Blocks on the run, with 150000 as its limit, while the clicker thread answers
                // the windows; a run past the limit shows up as TimedOut below.
                r = OldPortalUser.Start("DorriRex.exe", null, 150000, args).Result;
            }
            finally
            {
                // Stops the clicker and waits for its current pass to finish before
                // MONO_ENV_OPTIONS is restored, so no answering thread outlives the run.
                stop.Set();
                clicker.Join();
                Environment.SetEnvironmentVariable("MONO_ENV_OPTIONS", oldOptions);
            }
            // A run that timed out fails with the program's whole output as the message.
            Assert.False(r.TimedOut, r.Output);
            // Takes the first STRING argument of each traced Show call, ended by the next ", " or
            // by the closing parenthesis and line end; Singleline lets a text with line breaks
            // match whole. For example "[STRING:0x1a2b:Return Uploaded...])" followed by a newline
            // yields "Return Uploaded...".
            return Regex.Matches(r.Output,
                    @"ENTER: System\.Windows\.Forms\.MessageBox:Show \([^)]*\)\(\[STRING:0x[0-9a-f]+:(.*?)\](?:, |\)\r?\n)",
                    RegexOptions.Singleline)
                .Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        // The driver for the installed Chromium, in the program's folder under the name the program
        // looks for (chromedriver<major version>.exe), as it is on the users' machines.

        [Fact]
        public void GetMasterDataWritesTheProfileRows()
        {
            // The parameter file for getMasterData holds PAN, password, date of birth and the
            // output path, in that order.
            var output = Path.Combine(_dir, "master.txt");
            var boxes = Run("getMasterData", "Chrome", ParamFile("AAAPA1001A", Password, "01/01/1980", output));
            // The box texts are the failure message, showing what the program said when it wrote
            // no file.
            Assert.True(File.Exists(output), string.Join(" | ", boxes));
            var lines = File.ReadAllLines(output);
            // Rows are label^value, with the PAN row first.
            Assert.Equal("PAN^AAAPA1001A", lines[0]);
            Assert.Contains("Name^ASSESSEE AAAPA1001A", lines);
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL Logout", 5000));
        }

        // With no chromedriver for the installed browser beside the program, the program fetches it
        // from the vendor's update host, unpacks it there and runs the task with it.
        [Fact]
        public void AMissingChromeDriverIsFetchedFromTheUpdateHostAndTheTaskRuns()
        {
            // ChromeDriverInBin returns the driver's path, which is deleted so the program has to
            // fetch it.
            var driver = OldPortalUser.ChromeDriverInBin();
            File.Delete(driver);
            var output = Path.Combine(_dir, "master.txt");
            // driverInBin false keeps Run from putting the driver back before the program starts.
            var boxes = Run(new[] { "Hello.123", "getMasterData", "Chrome", ParamFile("AAAPA1009A", Password, "01/01/1980", output) }, driverInBin: false);
            // The download notice must be the first box the program shows.
            Assert.Equal("Downloading new Chrome automation tool, Kindly wait...", boxes.FirstOrDefault());
            // The fetched driver ends up at the same path the test deleted.
            Assert.True(File.Exists(driver), string.Join(" | ", boxes));
            Assert.Contains("PAN^AAAPA1009A", File.ReadAllLines(output));
        }

        [Fact]
        public void LinkAadhaarFillsTheLinkFormForTheUserToSubmit()
        {
            // The "true" flag is expected to come out as yearOfBirthFlag=Y in the logged request
            // below.
            var boxes = Run("linkAadhaar", "Chrome", ParamFile("AAAPA1002A", Password, "01/01/1980", "123412341234", "ASHA RAO", "true", Path.Combine(_dir, "msg.txt")));
            OldPortalUser.PressSubmit("Link Aadhaar");
            var line = OldPortalUser.WaitLogLine("OLDPORTAL LinkAadhaar user=AAAPA1002A");
            Assert.Equal("OLDPORTAL LinkAadhaar user=AAAPA1002A aadhaarNo=123412341234 nameAsOnAadhaarCard=ASHA RAO aadhaarPanLinking.yearOfBirthFlag=Y userconfrmnFlag=Y", line);
            // A link that goes through shows no message box.
            Assert.Empty(boxes);
        }

        [Fact]
        public void LinkAadhaarWritesTheRefusalMessageWhenThePortalShowsOne()
        {
            var msg = Path.Combine(_dir, "msg.txt");
            // No date of birth and a "false" flag; the refusal must be both shown in one box and
            // written to the message file.
            var boxes = Run("linkAadhaar", "Chrome", ParamFile("AAACA1003A", Password, "", "123412341234", "ACME LTD", "false", msg));
            Assert.Equal(new[] { "Aadhaar linking is not applicable for this PAN" }, boxes);
            Assert.Equal("Aadhaar linking is not applicable for this PAN", File.ReadAllText(msg).Trim());
        }

        [Fact]
        public void EvcRequestGeneratesTheEvcAndVerifiesTheReturnWithIt()
        {
            const string pan = "AAAPA1004A";
            // The expected acknowledgement number comes from PAN and year, so the test knows it
            // before the run.
            var ack = AckNo(pan, "2020-21");
            // The fourth line is the ack number's first four digits; "evc" picks EVC generation,
            // and answerBoxes false leaves only the captcha box and EVC prompt answered.
            var boxes = Run(new[] { "Hello.123", "EvcRequest", "Chrome", ParamFile(pan, Password, "01/01/1980", ack.Substring(0, 4), "Revised", "true", "evc", pan) }, false);
            // Generation and e-verification must both be logged with the same ack number.
            Assert.Equal("OLDPORTAL GenerateEvc user=" + pan + " ackNo=" + ack, OldPortalUser.WaitLogLine("OLDPORTAL GenerateEvc user=" + pan, 1000));
            Assert.Equal("OLDPORTAL EVerify user=" + pan + " ackNo=" + ack, OldPortalUser.WaitLogLine("OLDPORTAL EVerify user=" + pan, 1000));
            // The run must show no message box.
            Assert.Empty(boxes);
        }

        [Fact]
        public void EvcVerifyByAadhaarOtpVerifiesTheReturnWithTheOtpSent()
        {
            const string pan = "AAAPA1010A";
            var ack = AckNo(pan, "2019-20");
            // "aadhaar" in place of "evc" takes the Aadhaar OTP route, whose prompt the clicker
            // fills from evc.txt.
            var boxes = Run(new[] { "Hello.123", "EvcVerify", "Chrome", ParamFile(pan, Password, "01/01/1980", ack.Substring(0, 4), "Original", "true", "aadhaar", pan) }, false);
            Assert.Equal("OLDPORTAL EVerify by Aadhaar OTP user=" + pan + " ackNo=" + ack, OldPortalUser.WaitLogLine("OLDPORTAL EVerify by Aadhaar OTP user=" + pan, 1000));
            Assert.Empty(boxes);
        }

        [Fact]
        public void DownloadItrVSavesTheAcknowledgementAndItsSummary()
        {
            const string pan = "AAAPA1005A";
            string pdf = Path.Combine(_dir, "itrv.pdf"), txt = Path.Combine(_dir, "itrv.txt");
            // Parameters: PAN, password, date of birth, year, form, filing type, a temporary
            // folder, the PDF and summary paths, and a "false" flag.
            var boxes = Run("DownloadItrV", "Chrome", ParamFile(pan, Password, "01/01/1980", "2019", "ITR-1", "Original", Path.Combine(_dir, "tmp"), pdf, txt, "false"));
            Assert.True(File.Exists(pdf), string.Join(" | ", boxes));
            // The PDF is read as text and must carry the ack number and PAN.
            Assert.Contains("ITR-V Acknowledgement " + AckNo(pan, "2019") + " " + pan, File.ReadAllText(pdf));
            // The summary is one comma-separated line: upload date, ack number, status.
            Assert.Equal("20/07/2019," + AckNo(pan, "2019") + ",ITR Processed", File.ReadAllText(txt).Trim());
        }

        [Fact]
        public void DownloadItrVEriFetchesTheClientsItrVListedOnTheEriHomePage()
        {
            const string pan = "AAAPA1014A";
            string pdf = Path.Combine(_dir, "itrv.pdf"), txt = Path.Combine(_dir, "itrv.txt");
            var ack = AckNo(pan, "2019-20");
            // An ERI id logs in and names the client's PAN; the PDF is then expected to carry the
            // ERI id, and the summary has no status field.
            var boxes = Run("DownloadItrVEri", "Chrome", ParamFile("ERIA001014", Password, "01/01/1980", pan, "2019", "ITR-1", "Original", pdf, txt, "false"));
            Assert.True(File.Exists(pdf), string.Join(" | ", boxes));
            Assert.Contains("ITR-V Acknowledgement " + ack + " ERIA001014", File.ReadAllText(pdf));
            Assert.Equal("20/07/2019," + ack, File.ReadAllText(txt).Trim());

            // downloaded again over an earlier file
            File.WriteAllText(pdf, "an earlier download");
            // The second run must replace the earlier file with the real acknowledgement.
            boxes = Run("DownloadItrVEri", "Chrome", ParamFile("ERIA001014", Password, "01/01/1980", pan, "2019", "ITR-1", "Original", pdf, txt, "false"));
            Assert.Contains("ITR-V Acknowledgement " + ack + " ERIA001014", File.ReadAllText(pdf));
        }

        [Fact]
        public void AWrongMarkerEndsTheProgramBeforeTheTaskStarts()
        {
            var output = Path.Combine(_dir, "master.txt");
            // Log length before the run; an unchanged length shows the program never reached the
            // portal.
            var before = OldPortalUser.Log().Length;
            // The marker differs from "Hello.123" only in case, which must still stop the program.
            var boxes = Run("getMasterData", "Chrome", ParamFile("AAAPA1006A", Password, "01/01/1980", output), "hello.123");
            Assert.Empty(boxes);
            Assert.False(File.Exists(output));
            Assert.Equal(before, OldPortalUser.Log().Length);
        }

        [Fact]
        public void ATaskNameWithNoCodeTellsTheUserItIsNotAvailable()
        {
            var before = OldPortalUser.Log().Length;
            // The program answers this task name with one box and leaves the portal log untouched.
            var boxes = Run("Download26AsOld", "Chrome", ParamFile("AAAPA1090A", Password, "01/01/1980"));
            Assert.Equal(new[] { "Download26AsOld is not available in this version." }, boxes);
            Assert.Equal(before, OldPortalUser.Log().Length);
        }

        [Fact]
        public void DownloadItrVReceiptWritesTheReceiptAndTheStatusHistory()
        {
            const string pan = "AAAPA1007A";
            var txt = Path.Combine(_dir, "receipt.txt");
            // The year here is "2020", the same value the parameter file carries.
            var ack = AckNo(pan, "2020");
            var boxes = Run("DownloadItrVReceipt", "Chrome", ParamFile(pan, Password, "01/01/1980", "2020", "ITR-1", "Original", Path.Combine(_dir, "unused.pdf"), txt, "false"));
            Assert.True(File.Exists(txt), string.Join(" | ", boxes));
            var lines = File.ReadAllLines(txt);
            // First line: upload date, ack number, an 8-digit value derived again from the ack by
            // Digits, status, and processing date.
            Assert.Equal("20/07/2020," + ack + "," + Digits(ack, 8) + ",ITR Processed,10/09/2020", lines[0]);
            // Blank lines are dropped before the status history is compared.
            Assert.Equal(new[] { "Return Uploaded 20/07/2020", "ITR-V Received 05/08/2020", "ITR Processed 10/09/2020" }, lines.Skip(1).Where(l => l != "").ToArray());
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL PrintITRVAck user=" + pan, 5000));
        }

        [Fact]
        public void UploadReturnWithoutSigningUploadsTheXmlAndDownloadsTheItrV()
        {
            const string pan = "AAAPA1008A";
            var xml = Path.Combine(_dir, "itr1.xml");
            File.WriteAllText(xml, "<ITR1><PAN>" + pan + "</PAN></ITR1>");
            // A path without extension; the program is expected to add .pdf and .txt to it.
            var basePath = Path.Combine(_dir, pan);
            // FrmGenSignature's line order: the ITR form sits on the ARN line, the filing type on the PAN
            // line, the flags and the verification method on the flag/mobile/OTP lines, the XML on the TAN line.
            var boxes = Run(new[] { "Hello.123", "UploadReturn", "false", "", "", "Chrome", ParamFile(pan, Password, "01/01/1980", "ITR-1", "2019", "Original",
                "true", "false", "N", "ITRV", "", xml, xml, basePath, "false") });
            // The upload notice must be the only box shown.
            Assert.Equal(new[] { "Return Uploaded..." }, boxes);
            var line = OldPortalUser.WaitLogLine("OLDPORTAL UploadReturnWithOptedEVerification user=" + pan, 1000);
            Assert.Equal("OLDPORTAL UploadReturnWithOptedEVerification user=" + pan + " finYear=2019 returnType=ITR-1 section44AB=Y section92E= 1192bYesNoFlag=N mode=U evcOption=ITRV uploadFile=file:itr1.xml", line);
            Assert.Equal(File.ReadAllText(xml), File.ReadAllText(Path.Combine(OldPortalUser.Record, "oldportal", "UploadReturnWithOptedEVerification", "itr1.xml")));
            Assert.Contains("ITR-V Acknowledgement " + AckNo(pan, "2019"), File.ReadAllText(basePath + ".pdf"));
            Assert.Equal("20/07/2019," + AckNo(pan, "2019") + ",ITR Processed", File.ReadAllText(basePath + ".txt").Trim());
        }

        // The returns list shows the return as uploaded (ITR-2, revised by its ReturnFileSec 17), whose ITR-V is fetched.
        [Fact]
        public void EvcNoUploadsARevisedItr2AndDownloadsItsItrV()
        {
            const string pan = "AAAPA1015A";
            var xml = Path.Combine(_dir, "itr2.xml");
            File.WriteAllText(xml, "<ITR2><ReturnFileSec>17</ReturnFileSec><PAN>" + pan + "</PAN></ITR2>");
            var basePath = Path.Combine(_dir, pan);
            // The same parameter layout as UploadReturn, here with ITR-2, 2020 and Revised.
            var boxes = Run(new[] { "Hello.123", "EvcNo", "false", "", "", "Chrome", ParamFile(pan, Password, "01/01/1980", "ITR-2", "2020", "Revised",
                "false", "false", "N", "ITRV", "", xml, xml, basePath, "false") });
            Assert.Equal(new[] { "Return Uploaded..." }, boxes);
            Assert.Contains("ITR-V Acknowledgement " + AckNo(pan, "2020"), File.ReadAllText(basePath + ".pdf"));
            Assert.Equal("20/07/2020," + AckNo(pan, "2020") + ",ITR Processed", File.ReadAllText(basePath + ".txt").Trim());
        }

        [Fact]
        public void UploadFormWithoutSigningFillsTheCaFormUploadForTheCaToSubmit()
        {
            var xml = Path.Combine(_dir, "form3ca.xml");
            var sig = Path.Combine(_dir, "form3ca.sig");
            var bs = Path.Combine(_dir, "bs.pdf");
            // Their contents are short; afterwards only the XML's text is compared.
            File.WriteAllText(xml, "<FORM3CA/>");
            File.WriteAllText(sig, "sig");
            File.WriteAllText(bs, "%PDF-1.4");
            // ARCA100901 logs in; then come the assessee's and CA's PANs, form, year and filing
            // type, and four flags of which the third and fourth are "true", which the expected
            // log shows as reasons=3,4, then the description and the files.
            Run(new[] { "Hello.123", "UploadForm", "false", "", "", "Chrome", ParamFile("ARCA100901", Password, "", "AAAFA1009A", "AAAPA1009C", "FORM3CA", "2019",
                "Revised", "false", "false", "true", "true", "filed late", xml, sig, bs, "", "", "", "", "", "") });
            OldPortalUser.PressSubmit("Upload Form");
            var line = OldPortalUser.WaitLogLine("OLDPORTAL UploadFormsCA user=ARCA100901");
            // StartsWith and EndsWith leave the middle of the logged line unchecked.
            Assert.StartsWith("OLDPORTAL UploadFormsCA user=ARCA100901 panOfAssessee=AAAFA1009A caPanNumber=AAAPA1009C UploadForms_formDetailsBean_formName=FORM3CA " +
                              "formType=FORM3CA mode=OF filingType=R finYear=2019 reasons=3,4 description=filed late ", line);
            Assert.EndsWith(" uploadFile=file:form3ca.xml uploadSignature=file:form3ca.sig formAttachements_balanceSheet_attachment=file:bs.pdf", line);
            Assert.Equal("<FORM3CA/>", File.ReadAllText(Path.Combine(OldPortalUser.Record, "oldportal", "UploadFormsCA", "form3ca.xml")));
        }

        [Fact]
        public void ItdReinAttachesTheForm61AFilesForTheUserToSubmit()
        {
            string zip = Path.Combine(_dir, "f61a.zip"), sig = Path.Combine(_dir, "f61a.sig");
            File.WriteAllText(zip, "PK");
            File.WriteAllText(sig, "sig");
            // This task runs with the browser argument ChromeI rather than Chrome.
            Run("ItdRein", "ChromeI", ParamFile("AAAPA1010A", Password, "01/01/1980", zip, sig));
            OldPortalUser.PressSubmit("Submit Form 61A");
            Assert.Equal("OLDPORTAL SubmitForm61A user=AAAPA1010A zipFile=file:f61a.zip sigFile=file:f61a.sig",
                OldPortalUser.WaitLogLine("OLDPORTAL SubmitForm61A user=AAAPA1010A"));
        }

        [Fact]
        public void ForgotPwdTakesTheDscResetUpToTheSignatureForTheUserToSubmit()
        {
            var sig = Path.Combine(_dir, "reset.sig");
            File.WriteAllText(sig, "sig");
            // Only a user id and a signature file are given; there is no password line.
            Run("ForgotPwd", "Chrome", ParamFile("AAAPA1011A", sig));
            // The reset request must be logged before the Submit bar is pressed.
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL ResetPassword user=AAAPA1011A", 1000));
            OldPortalUser.PressSubmit("Reset Password");
            Assert.Equal("OLDPORTAL ResetPasswordDsc user= userId=AAAPA1011A option=DSC dscCategory=regDSC sigFile=file:reset.sig",
                OldPortalUser.WaitLogLine("OLDPORTAL ResetPasswordDsc user= userId=AAAPA1011A"));
        }

        [Fact]
        public void UploadTdsEvcUploadsTheStatementVerifiedByAadhaarOtpAndKeepsTheToken()
        {
            var zip = Path.Combine(_dir, "26q.zip");
            var token = Path.Combine(_dir, "token.txt");
            File.WriteAllText(zip, "PK");
            // answerBoxes false leaves the OTP prompt answered and no OK clicked; the token file
            // is passed for the program to fill.
            var boxes = Run(new[] { "Hello.123", "UploadTdsEvc", "Chrome", ParamFile("BLRA10121A", Password, "", "6.0", "2020", "26Q", "Q2", "R", zip, token, "", "") }, false);
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL GenerateAadhaarOtpForms user=BLRA10121A", 1000));
            // Read after the OTP generation is logged, so it holds the OTP just sent.
            var otp = File.ReadAllText(Path.Combine(OldPortalUser.Record, "evc.txt")).Trim();
            Assert.True(OldPortalUser.WaitLogLine("OLDPORTAL UploadTdsReturn user=BLRA10121A", 1000) != null, string.Join(" | ", boxes) + "\n" + string.Join("\n", OldPortalUser.Log().Skip(OldPortalUser.Log().Length - 12)));
            Assert.Equal("OLDPORTAL UploadTdsReturn user=BLRA10121A fvuVersion=6.0 finYr=2020 formName=26Q period=Q2 uploadType=R orgRRR= prevRRR= sigFile= aadhaarOtp=" + otp +
                         " userconfrmnFlag=Y zipFile=file:26q.zip", OldPortalUser.WaitLogLine("OLDPORTAL UploadTdsReturn user=BLRA10121A", 1000));
            // The kept token must be exactly 15 digits.
            Assert.Matches("^[0-9]{15}$", File.ReadAllText(token).Trim());
        }

        [Fact]
        public void RegisterDeductorFillsTheRegistrationForTheUserToFinish()
        {
            var sig = Path.Combine(_dir, "reg.sig");
            File.WriteAllText(sig, "sig");
            // Many empty strings keep the later values on the line positions the task reads them
            // from.
            Run("RegisterDeductor", "Chrome", ParamFile("BLRA10131B", "ACME TRADERS", "Secret@123", "1", "Rex", "2", "Blue", "AAAPA1013A", "Manager", "RAO", "",
                "ASHA", "01/01/1980", "9876543210", "", "asha@example.com", "", "YES", "AAAFA1013A", "ACME TRADERS", "", "080", "22223333", "", "",
                "12", "MG Road", "Central", "Bengaluru", "560001", "Karnataka", sig, ""));
            // The person at the screen types the captcha into its field above the Submit bar, and submits.
            var win = Gui.WaitWindow("^Registration Form", 30000);
            var geo = Xdo("getwindowgeometry --shell " + win);
            int height = int.Parse(Regex.Match(geo, @"HEIGHT=(\d+)").Groups[1].Value), width = int.Parse(Regex.Match(geo, @"WIDTH=(\d+)").Groups[1].Value);
            // Clicks mid-width, 160 pixels above the bottom edge: a 900 by 700 window gets its
            // click at (450, 540).
            Gui.Click(win, width / 2, height - 160);
            Gui.Type(OldPortalUser.Captcha());
            OldPortalUser.PressSubmit("Registration Form");
            var line = OldPortalUser.WaitLogLine("OLDPORTAL RegistrationTDS user= userId=BLRA10131B");
            Assert.StartsWith("OLDPORTAL RegistrationTDS user= userId=BLRA10131B orgName=ACME TRADERS password=Secret@123 passwordConf=Secret@123 primaryQuestionSec=1 " +
                              "secretAnswerPri=Rex secretQuestionSec=2 secretAnswerSec=Blue contactPAN=AAAPA1013A designation=Manager surName=RAO middleName= firstName=ASHA " +
                              "dateField1=01/01/1980 contactMobNo=9876543210 altMobileNo= emailId=asha@example.com altEmailId= tds_panAvailability=YES orgPan=AAAFA1013A " +
                              "panOrgName=ACME TRADERS panNotAvailReason= userProfile.userContactDetails.stdCode=080 phoneNumber=22223333 ", line);
            // The logged request must end with the typed captcha and then the signature file.
            Assert.EndsWith(" cur_door_no=12 cur_street_name=MG Road cur_locality=Central cur_city=Bengaluru cur_pincode=560001 cur_state=Karnataka captchaCode=" +
                            OldPortalUser.Captcha() + " sigFile=file:reg.sig", line);
        }

        /// <summary>
        /// Reads standard output to its end before waiting, so xdotool never blocks on a full pipe;
        /// the text is returned even if the 5000 ms wait runs out.
        /// </summary>
        private static string Xdo(string args)
        {
            using (var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                var o = p.StandardOutput.ReadToEnd();
                p.WaitForExit(5000);
                return o;
            }
        }

        // The stand-in's acknowledgement number of a user's return for a year, as the user's records show it.
        private static string AckNo(string user, string ay) => Digits(user + ay, 15);

        /// <summary>
        /// 64-bit FNV-1a over the string's UTF-16 characters, reduced to at most 19 decimal digits,
        /// of which the first n are kept; n above 19 makes Substring throw.
        /// </summary>
        private static string Digits(string s, int n)
        {
            ulong h = 1469598103934665603;
            // Each character is XORed in and then multiplied by the FNV prime; the multiplication
            // wraps at 64 bits unless checked arithmetic is on.
            foreach (var ch in s) h = (h ^ ch) * 1099511628211;
            // The modulus keeps fewer than 20 digits and PadLeft restores leading zeros, so a
            // remainder of 123 becomes sixteen zeros followed by 123.
            var d = (h % 10000000000000000000UL).ToString().PadLeft(19, '0');
            return d.Substring(0, n);
        }
    }
}
