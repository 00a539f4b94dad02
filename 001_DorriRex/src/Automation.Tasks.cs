/*
 * The task dispatcher: checks the marker, starts the browser and runs the task it is given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace DorriRex
{
    partial class Automation
    {
        /// <summary>
        /// Runs one automation task named by the caller in a browser, reading all of that task's
        /// inputs from a parameter file. It first checks the marker and the allow list, then opens
        /// a status window, works out a download folder for the tasks that need one, and starts the
        /// chosen browser through Init before dispatching on the task. Each case reads its inputs
        /// as consecutive lines from one StreamReader, so the order of its ReadLine calls is the
        /// file format; LoginFromParams consumes the leading lines for the cases that sign in
        /// through it. Any exception from a task is shown in a message box and the reader is always
        /// closed, while ExitPhanthom runs only when a case ends with break rather than return.
        /// </summary>
        public Automation(string p, string task, string browser, string paramFile)
        {
            // Any value of p other than this exact, case-sensitive string ends the whole process
            // with exit code 0, before any window or browser is created.
            if (!p.Equals("Hello.123")) Environment.Exit(0);
            // Every name in this list has a matching case in the task switch below, so a task that
            // passes this check always reaches its handler.
            var allowedTasks = new List<string>()
            {
                "EvcVerify", "EvcRequest", "linkAadhaar", "linkAadhaarBulk", "RegisterDeductor", "RegisterIndividual",
                "RegisterNewDeductor", "RegisterNewLa", "RegisterFirm", "RegisterHuf", "DownloadItrV", "DownloadItrVReceipt",
                "DownloadItrVEri", "TdsCpcDownloadPage", "ItdRein", "ForgotPwd", "UploadTdsEvc", "getMasterData",
                "getMasterData1", "EvcNo", "EvcYes", "UploadReturn", "UploadForm", "Form10E", "Form10IC"
            };
            // List.Contains compares ordinally, so the check is case-sensitive: "evcverify" is
            // rejected. A rejected task returns before the status window, the reader and the
            // browser are created, so nothing needs cleaning up.
            if (!allowedTasks.Contains(task)) { MessageBox.Show(task + " is not available in this version."); return; }

            // The status window is created and shown before the browser starts, so the progress
            // messages that follow have a visible window during Init and the task.
            _frmStatus = new FrmAutomationStatus();
            _frmStatus.Show();
            SetStatus("Initializing...");

            // The file is opened outside the try, so a missing or unreadable file throws out of
            // the constructor instead of reaching the message box below. The reader stays open
            // across the whole switch and is closed in the finally block.
            StreamReader sr = File.OpenText(paramFile);
            // Tasks that download a file into a folder of their own start the browser with that folder.
            string downloadFolder = "";
            if (task == "DownloadItrV")
            {
                // Index 6 is the seventh line, which for DownloadItrV is the download-folder line
                // that its case reads after user id, password, date of birth, year, form and
                // filing type.
                downloadFolder = File.ReadAllLines(paramFile)[6];
            }
            else if (task == "EvcNo" || task == "EvcYes" || task == "UploadReturn")
            {
                // The ITR-V goes through <folder of the base path>\<Id>_tmp.
                var lines = File.ReadAllLines(paramFile);
                // lines[13] is the base-path line and lines[0] the id line in the
                // EvcNo/EvcYes/UploadReturn layout. Appending ".pdf" first makes GetDirectoryName
                // take the folder of the file path: with a base path of D:\Out\ret and an id of
                // X1, the result is D:\Out\X1_tmp.
                downloadFolder = Path.Combine(Path.GetDirectoryName(lines[13] + ".pdf"), lines[0] + "_tmp");
            }

            // A browser name that matches no case skips Init entirely, and the task still runs
            // afterwards.
            switch (browser)
            {
                case "Chrome":
                    // The third argument is true only when one of the branches above set a folder,
                    // so browsers for all other tasks start without a download folder.
                    Init(Browser.Chrome, downloadFolder, downloadFolder != "");
                    break;
                case "ChromeI":
                    Init(Browser.ChromeI, downloadFolder, downloadFolder != "");
                    break;
                case "Chromexp":
                    Init(Browser.Chromexp, downloadFolder, downloadFolder != "");
                    break;
                case "ChromeIxp":
                    Init(Browser.ChromeIxp, downloadFolder, downloadFolder != "");
                    break;
                case "Phantom":
                    Init(Browser.Phantom, downloadFolder, downloadFolder != "");
                    break;
                default:
                    break;
            }
            // Only the task switch is inside the try, so exceptions from Init or from the folder
            // lookup above are not caught here.
            SetStatus("Processing Automation...");
            try
            {
                // Cases that end with return still run the finally block but skip ExitPhanthom
                // below; cases that end with break, or that throw, reach it.
                switch (task)
                {
                    case "getMasterData":
                    case "getMasterData1":
                        {
                            // Lines: user id, password, date of birth, output file.
                            LoginFromParams(sr);
                            // This is the fourth line of the file, since LoginFromParams has
                            // already consumed the user id, password and date of birth.
                            string filePath = sr.ReadLine();
                            // Both master-data task names follow the same path, from the same
                            // lines, to the same method.
                            ReadMasterData(filePath);
                            LogoutIncomeTaxSite();
                            break;
                        }
                    case "linkAadhaar":
                    case "linkAadhaarBulk":
                        {
                            // Lines: user id, password, date of birth, Aadhaar no., name as on the card,
                            // year-of-birth-only flag, message file.
                            LoginFromParams(sr);
                            string aadhaarNo = sr.ReadLine();
                            string name = sr.ReadLine();
                            string onlyYr = sr.ReadLine();
                            string filePath = sr.ReadLine();
                            // This case returns without LogoutIncomeTaxSite or ExitPhanthom,
                            // unlike the master-data case above.
                            LinkAadhaarCard(aadhaarNo, name, onlyYr, filePath, true);
                            return;
                        }
                    case "EvcVerify":
                    case "EvcRequest":
                        {
                            // Lines: user id, password, date of birth, first four characters of the
                            // acknowledgement no., filing type, request flag, verification method, PAN.
                            LoginFromParams(sr);
                            string id = sr.ReadLine();
                            string filingType = sr.ReadLine();
                            // Any casing of "true" gives true and every other text gives false. A
                            // file that ends early makes ReadLine return null, so Equals throws
                            // and the catch below shows the error.
                            bool flagRequest = sr.ReadLine().Equals("true", StringComparison.CurrentCultureIgnoreCase);
                            string verificationMethod = sr.ReadLine();
                            string pan = sr.ReadLine();
                            // The request flag is passed as read, so EvcVerify and EvcRequest both
                            // go through EVerification and differ only by what the file says.
                            EVerification(id, filingType, flagRequest, verificationMethod, pan);
                            LogoutIncomeTaxSite();
                            break;
                        }
                    case "DownloadItrV":
                    case "DownloadItrVReceipt":
                    case "DownloadItrVEri":
                        {
                            // Lines: user id (PAN), password, date of birth, [for DownloadItrVEri the
                            // client's PAN, typed at the ERI's login,] assessment year, ITR form, filing
                            // type, then the method's files: [download folder,] PDF, text file, and the
                            // remove-password flag.
                            string[] login = LoginFromParams(sr, task == "DownloadItrVEri");
                            string userid = login[0];
                            string dob = login[2];
                            string assttYr = sr.ReadLine();
                            string itrFormName = sr.ReadLine();
                            string filingType = sr.ReadLine();
                            // Only DownloadItrV has the extra download-folder line, so the two
                            // layouts differ in length from here. That line is the same seventh
                            // line the constructor already read to start the browser with this
                            // folder.
                            if (task == "DownloadItrV")
                            {
                                string tmpPdfFolder = sr.ReadLine();
                                string pdfPath = sr.ReadLine();
                                string txtPath = sr.ReadLine();
                                // The remove-password flag is the last line for all three download
                                // tasks and is parsed the same way as the other flags.
                                bool remPass = sr.ReadLine().Equals("true", StringComparison.CurrentCultureIgnoreCase);
                                DownloadItrV(userid, dob, assttYr, itrFormName, filingType, tmpPdfFolder, pdfPath, txtPath, remPass);
                            }
                            else
                            {
                                string pdfPath = sr.ReadLine();
                                string txtPath = sr.ReadLine();
                                bool remPass = sr.ReadLine().Equals("true", StringComparison.CurrentCultureIgnoreCase);
                                if (task == "DownloadItrVReceipt")
                                    DownloadItrVReceipt(userid, dob, assttYr, itrFormName, filingType, pdfPath, txtPath, remPass);
                                else
                                    DownloadItrVEri(login[3], dob, assttYr, itrFormName, filingType, pdfPath, txtPath, remPass);
                            }
                            LogoutIncomeTaxSite();
                            break;
                        }
                    case "ItdRein":
                        {
                            // Lines: user id, password, date of birth, zip file, signature file.
                            LoginFromParams(sr);
                            string zipPath = sr.ReadLine();
                            string signPath = sr.ReadLine();
                            // The reader stays open during ItdReinEfile; the finally block closes
                            // it afterwards, and this case skips ExitPhanthom.
                            ItdReinEfile(zipPath, signPath);
                            return;
                        }
                    case "ForgotPwd":
                        {
                            // Lines: user id, signature file.
                            string userId = sr.ReadLine();
                            string signPath = sr.ReadLine();
                            // Password reset needs no sign-in, so this case reads its own two
                            // lines and goes straight to the reset page.
                            Goto("https://www1.incometaxindiaefiling.gov.in/e-FilingGS/ResetPassword/UserIDCapturePage.html");
                            SetStatus("Getting Captcha...");
                            ResetPassword(userId, signPath);
                            return;
                        }
                    case "UploadTdsEvc":
                        {
                            // Lines: user id (TAN), password, date of birth, FVU version, financial year,
                            // form, quarter, upload type, zip file, token no. file, original and
                            // previous RRR no. There is no signature: the Aadhaar OTP verifies.
                            string userid = LoginFromParams(sr)[0];
                            string fvuVer = sr.ReadLine();
                            string finYr = sr.ReadLine();
                            string frmName = sr.ReadLine();
                            string qtr = sr.ReadLine();
                            string uploadType = sr.ReadLine();
                            string zipPath = sr.ReadLine();
                            string tokenNoFilePath = sr.ReadLine();
                            string originalRRR = sr.ReadLine();
                            string previousRRR = sr.ReadLine();
                            // The empty string fills the signature-path parameter, since this
                            // upload is verified without a signature file.
                            UploadTds(userid, fvuVer, finYr, frmName, qtr, uploadType, zipPath, "", tokenNoFilePath, originalRRR, previousRRR);
                            return;
                        }
                    case "TdsCpcDownloadPage":
                        {
                            // Lines: user id, password, PAN, request no., zip file. The file-download
                            // page needs a TRACES session, so the download that signs in first does it.
                            string userName = sr.ReadLine();
                            string password = sr.ReadLine();
                            string pan = sr.ReadLine();
                            string reqNo = sr.ReadLine();
                            string filePath = sr.ReadLine();
                            // This download runs in its own automation object with the ChromeI
                            // browser fixed, whatever browser was chosen for the constructor. The
                            // browser started by Init above is not used for it.
                            new IncomeTaxNewSite.IncomeTaxNewAutomation().DownloadForm26AsRequest(IncomeTaxNewSite.AutomationHelpers.Browser.ChromeI, userName, password, pan, reqNo, filePath);
                            break;
                        }
                    case "RegisterDeductor":
                    case "RegisterIndividual":
                    case "RegisterNewDeductor":
                    case "RegisterNewLa":
                    case "RegisterFirm":
                    case "RegisterHuf":
                        {
                            // Lines: TAN, organisation name, then the registration fields in the order
                            // Registration types them (password ... signature file, captcha).
                            string tan = sr.ReadLine();
                            string orgName = sr.ReadLine();
                            // The initializer reads lines in the order its properties are written,
                            // so the file must list the fields in exactly this order, from
                            // password through captcha code.
                            var regParams = new RegistrationParams
                            {
                                password = sr.ReadLine(),
                                primaryQuestionSec = sr.ReadLine(),
                                secretAnswerPri = sr.ReadLine(),
                                secretQuestionSec = sr.ReadLine(),
                                secretAnswerSec = sr.ReadLine(),
                                contactPAN = sr.ReadLine(),
                                designation = sr.ReadLine(),
                                surName = sr.ReadLine(),
                                middleName = sr.ReadLine(),
                                firstName = sr.ReadLine(),
                                dateField1 = sr.ReadLine(),
                                contactMobNo = sr.ReadLine(),
                                altMobileNo = sr.ReadLine(),
                                emailId = sr.ReadLine(),
                                altEmailId = sr.ReadLine(),
                                tdsPanAvailability = sr.ReadLine(),
                                orgPan = sr.ReadLine(),
                                panOrgName = sr.ReadLine(),
                                panNotAvailReason = sr.ReadLine(),
                                phoneNumberCode = sr.ReadLine(),
                                phoneNumber = sr.ReadLine(),
                                faxNumberCode = sr.ReadLine(),
                                faxNumber = sr.ReadLine(),
                                curDoorNo = sr.ReadLine(),
                                curStreetName = sr.ReadLine(),
                                curLocality = sr.ReadLine(),
                                curCity = sr.ReadLine(),
                                curPincode = sr.ReadLine(),
                                curState = sr.ReadLine(),
                                signFileUpload = sr.ReadLine(),
                                captchaCode = sr.ReadLine()
                            };
                            // The steps run in this order: open the registration page, set its
                            // starting state, enter TAN and organisation name, then fill the
                            // remaining fields through Registration.
                            GotoRegistrationUrl();
                            SetInitialPage();
                            SelectInitialParams(tan, orgName);
                            Registration(regParams);
                            return;
                        }
                    case "Form10E":
                        {
                            // Lines: user id, password, filing type, assessment year, PAN, data file,
                            // result file. The form's code signs in to the portal by itself.
                            string userName = sr.ReadLine();
                            string password = sr.ReadLine();
                            string filingType = sr.ReadLine();
                            // Convert.ToInt32 turns a null line into 0 and throws FormatException
                            // on non-numeric text, which the catch below shows.
                            int assttYear = Convert.ToInt32(sr.ReadLine());
                            string pan = sr.ReadLine();
                            string filePath = sr.ReadLine();
                            string resultFilePath = sr.ReadLine();
                            // The form's own automation object signs in with these credentials, so
                            // the browser started by Init is not used for it.
                            new IncomeTaxNewSite.IncomeTaxNewAutomation().UploadForm10EOnline(userName, password, filingType, assttYear, pan, filePath, resultFilePath);
                            break;
                        }
                    case "Form10IC":
                        {
                            // Lines: user id, password, PAN, assessment year, parameter file, result file.
                            string userName = sr.ReadLine();
                            string password = sr.ReadLine();
                            string pan = sr.ReadLine();
                            string assttYear = sr.ReadLine();
                            string form10IcParamFile = sr.ReadLine();
                            string resultFilePath = sr.ReadLine();
                            // The assessment year stays a string here, unlike the Form10E case,
                            // and is passed through as read.
                            new IncomeTaxNewSite.IncomeTaxNewAutomation().SaveAndOpenForm10Ic(userName, password, pan, assttYear, form10IcParamFile, resultFilePath);
                            break;
                        }
                    case "EvcNo":
                    case "EvcYes":
                    case "UploadReturn":
                        {
                            // Lines as FrmGenSignature reads them: id, password, DOB, ARN, assessment
                            // year, PAN, the two flags, mobile, OTP, Aadhaar, XML path, TAN, base path
                            // and the ITR-V flag.
                            string Id = sr.ReadLine();
                            string pass = sr.ReadLine();
                            string Dob = sr.ReadLine();
                            string Arn = sr.ReadLine();
                            string ass = sr.ReadLine();
                            string pan = sr.ReadLine();
                            bool origOrRev = sr.ReadLine().Equals("true", StringComparison.CurrentCultureIgnoreCase);
                            bool submitVarificaationLater = sr.ReadLine().Equals("true", StringComparison.CurrentCultureIgnoreCase);
                            string verificationMobNum = sr.ReadLine();
                            string verificationMobOTPNumber = sr.ReadLine();
                            string verificationAadharNumber = sr.ReadLine();
                            string xmlPath = sr.ReadLine();
                            string tanNumber = sr.ReadLine();
                            string path = sr.ReadLine();
                            bool itrvRequired = sr.ReadLine().Equals("true", StringComparison.CurrentCultureIgnoreCase);
                            // One base path yields both output names; for example D:\Out\ret gives
                            // D:\Out\ret.pdf and D:\Out\ret.txt.
                            string pdfFilePath = path + ".pdf";
                            string evcFilePath = path + ".txt";
                            // This is the folder the browser was started with: the base path's
                            // directory plus "<Id>_tmp", as worked out before Init.
                            String downloadPath2 = downloadFolder;

                            GotoLoginUrl();
                            SetStatus("Getting Captcha...");
                            // The empty PAN and false flag match what LoginFromParams passes when
                            // no PAN line is read.
                            LoginAndGetCaptcha(Id, pass, Dob, "", false);
                            SetStatus("Uploading Return...");
                            Thread.Sleep(1000);
                            UploadReturn(Arn, ass, origOrRev, submitVarificaationLater, verificationMobNum, verificationMobOTPNumber, verificationAadharNumber, xmlPath, tanNumber);
                            SetStatus("Return Uploaded...");
                            HideStatus();
                            // The status window is hidden and the message box blocks until it is
                            // dismissed, so the ITR-V download starts only after the user
                            // confirms.
                            MessageBox.Show("Return Uploaded...");
                            Thread.Sleep(1000);
                            // The download goes through the temporary folder and ends at the .pdf
                            // and .txt paths derived from the base path; the last flag comes from
                            // the ITR-V line.
                            DownloadItrV(Id, Dob, ass, Arn, pan, downloadPath2, pdfFilePath, evcFilePath, itrvRequired);
                            LogoutIncomeTaxSite();
                            break;
                        }
                    case "UploadForm":
                        {
                            // Lines as FrmGenSignature reads them: id, password, DOB, PAN, CA PAN, form,
                            // year, filing type, four reason flags, the reason text, XML, signature and
                            // the attachments P1 to P7.
                            string id = sr.ReadLine();
                            string pass = sr.ReadLine();
                            string dob = sr.ReadLine();
                            string pan = sr.ReadLine();
                            string caPan = sr.ReadLine();
                            string formName = sr.ReadLine();
                            string ass = sr.ReadLine();
                            string filingType = sr.ReadLine();
                            // These four flags use OrdinalIgnoreCase rather than the culture-aware
                            // comparison used elsewhere, so "true" matches in any casing under
                            // every culture.
                            bool belatedInitiatedByAO = sr.ReadLine().Equals("true", StringComparison.OrdinalIgnoreCase);
                            bool belatedOnOtherGrounds = sr.ReadLine().Equals("true", StringComparison.OrdinalIgnoreCase);
                            bool lateFees = sr.ReadLine().Equals("true", StringComparison.OrdinalIgnoreCase);
                            bool otherReason = sr.ReadLine().Equals("true", StringComparison.OrdinalIgnoreCase);
                            string specify = sr.ReadLine();
                            string xmlPath = sr.ReadLine();
                            string signaturePath = sr.ReadLine();
                            var attachments = new string[7];
                            // Seven attachment lines are always read whatever the form; the switch
                            // below decides which of them are typed.
                            for (int i = 0; i < 7; i++) attachments[i] = sr.ReadLine();

                            GotoLoginUrl();
                            SetStatus("Getting Captcha...");
                            LoginAndGetCaptcha(id, pass, dob, "", false);
                            Thread.Sleep(2000);
                            _browser.Manage().Window.Maximize();
                            // The value from GetFrmSessionId, read after login, is appended as the
                            // ID query parameter of the forms page.
                            Goto("https://portal.incometaxindiaefiling.gov.in/e-Filing/OnlineForms/CommonFormsHomeLinkCA.html?ID=" +
                                 GetFrmSessionId());
                            TypeById("panOfAssessee", pan);
                            TypeById("CommonFormsLinkCA_formBean_caPanNumber", caPan);
                            // The form name is chosen in two dropdowns and the mode in two, with
                            // ids that differ only by a trailing space, each set to "OF".
                            DropDownById("UploadForms_formDetailsBean_formName", formName);
                            DropDownById("formType", formName);
                            DropDownById("mode ", "OF");
                            DropDownById("mode", "OF");
                            // Only the first character of the filing type is used, so an empty
                            // filing-type line makes Substring throw, and the catch below shows
                            // it.
                            DropDownById("filingType", filingType.Substring(0, 1));
                            DropDownById("finYear", ass);
                            // The reason checkboxes are clicked only when the filing type starts
                            // with "R"; otherwise the four flags and the reason text are read but
                            // ignored.
                            if (filingType.Substring(0, 1) == "R")
                            {
                                if (belatedInitiatedByAO)
                                    ClickById("reasons-1");
                                if (belatedOnOtherGrounds)
                                    ClickById("reasons-2");
                                if (lateFees)
                                    ClickById("reasons-3");
                                if (otherReason)
                                {
                                    ClickById("reasons-4");
                                    // The free-text reason is typed only together with the fourth
                                    // checkbox.
                                    TypeById("description", specify);
                                }
                            }
                            ClickById("UpdateContactDtls_0");
                            Thread.Sleep(1000);
                            TypeById("UploadOfflineFormsAsyncCA_uploadFile", xmlPath);
                            TypeById("UploadOfflineFormsAsyncCA_uploadSignature", signaturePath);
                            // FORM3CA and FORM3CB use attachments 1 to 4, FORM10BB uses 5 to 7,
                            // and FORM29B reuses 1 and 2. Any other form gets no attachments
                            // typed.
                            switch (formName)
                            {
                                case "FORM3CB":
                                case "FORM3CA":
                                    TypeById("UploadOfflineFormsAsyncCA_formAttachements_balanceSheet_attachment", attachments[0]);
                                    TypeById("UploadOfflineFormsAsyncCA_formAttachements_profitLossStatement_attachment", attachments[1]);
                                    TypeById("UploadOfflineFormsAsyncCA_formAttachements_costAuditReport_attachment", attachments[2]);
                                    TypeById("UploadOfflineFormsAsyncCA_formAttachements_otherReport_attachment", attachments[3]);
                                    break;
                                case "FORM10BB":
                                    TypeById("UploadOfflineFormsAsyncCA_formAttachements_profitLossAccount_attachment", attachments[4]);
                                    TypeById("UploadOfflineFormsAsyncCA_formAttachements_balanceSheet10BB_attachment", attachments[5]);
                                    TypeById("UploadOfflineFormsAsyncCA_formAttachements_miscellaneous_attachment", attachments[6]);
                                    break;
                                case "FORM29B":
                                    TypeById("UploadOfflineFormsAsyncCA_formAttachements_slNo9PartA_attachment", attachments[0]);
                                    TypeById("UploadOfflineFormsAsyncCA_formAttachements_slNo10PartA_attachment", attachments[1]);
                                    break;
                            }
                            // The case returns after filling the page without clicking a submit
                            // control here, and it also skips ExitPhanthom.
                            return;
                        }
                }
            }
            catch (Exception ex)
            {
                // Only the message is shown; the exception is not rethrown, so ExitPhanthom still
                // runs after a failed task.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                sr.Close();
            }
            ExitPhanthom();
        }

        // Reads the user id, password and date of birth lines (withPan: and a PAN line), signs in to
        // the portal with them and returns them.
        private string[] LoginFromParams(StreamReader sr, bool withPan = false)
        {
            // These three reads consume the first lines of the parameter file, so each caller's
            // own reads continue right after them, or after the PAN line when withPan is set.
            string userid = sr.ReadLine();
            string pass = sr.ReadLine();
            string dob = sr.ReadLine();
            string pan = withPan ? sr.ReadLine() : "";
            // The status is set before the login page is opened, so it is visible while the page
            // loads.
            SetStatus("Getting Captcha...");
            GotoLoginUrl();
            LoginAndGetCaptcha(userid, pass, dob, pan, false);
            // The array always has four entries in file order: user id, password, date of birth,
            // and the PAN or "" when withPan is false.
            return new[] { userid, pass, dob, pan };
        }
    }
}
