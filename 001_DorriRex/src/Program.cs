/*
 * Runs one automation or document task chosen by the command-line arguments, then always ends the
 * process. Before any task it requires one of two companion executables beside this one, and it
 * tries to switch the system time zone to India Standard Time through tzutil. With no arguments it
 * shows environment details instead: the Java home from the registry, an XP check, a marker file
 * and the .NET 4 version. Otherwise the first argument must equal a fixed marker and the second
 * names the task. Each task reads the remaining arguments by position and passes them to
 * Automation, TdsAutomation, FrmGenSignature, PdfHelpers, IncomeTaxNewAutomation or another
 * helper, and the layout differs from task to task. A first argument of CloseProcesses kills
 * driver, Java and related processes instead; every exception ends in a message box and an exit
 * with code 0.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Win32;

namespace DorriRex
{
    /// <summary>
    /// Static holder for the entry point and two environment probes; no state is shared between
    /// calls, since every value is read from the arguments, the registry or the file system at the
    /// moment it is needed.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
          
            // Visual styles and the text-rendering default must be set before any form is created.
            // SetCompatibleTextRenderingDefault throws once a window exists, so these two calls
            // have to stay ahead of every message box and form below.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // This single try covers every step, so a bad index, a parse failure or a helper
            // exception all end in one message box, and the finally block then exits.
            try
            {
                // Marker that args[0] must equal for the task switch to run; any other first
                // argument skips every task except the CloseProcesses check further down.
                string command = "Hello.123";

                // Uses the folder of the running assembly rather than the working directory, so
                // the companion-executable check and the marker files are found even when the
                // program is launched from another folder. If neither companion executable exists,
                // the thrown ArgumentException is caught below, its message is shown, and nothing
                // else runs, not even the no-argument info mode.
                var currentDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                //Try to see which file exists in folder where the exe is present


                if (!File.Exists(currentDir + "\\renlevik.exe") && !File.Exists(currentDir + "\\smarttds.exe"))
                    throw new ArgumentException("Invalid argument provided...");

                // Compares the standard name of the current zone by substring, so any zone whose
                // standard name contains India passes. Windows names the target zone India
                // Standard Time, which is the value tzutil is given below; elsewhere the zone is
                // known by its IANA id, Asia/Kolkata, whose standard name is only IST.
                var timeZone = TimeZone.CurrentTimeZone.StandardName;
                if (!timeZone.Contains("India") && TimeZoneInfo.Local.Id != "Asia/Kolkata")
                {
                    // The user is told about the mismatch before the change is attempted, so this
                    // box appears even if setting the zone later fails.
                    MessageBox.Show("Your timezone is not set as Indian Standard Time");
                    try
                    {
                        // tzutil /s changes the machine-wide time zone. Running it without the
                        // shell and without a window keeps a console from flashing; if it cannot
                        // be started, the inner catch reports the problem and the task still runs.
                        var exited =
                            Process.Start(new ProcessStartInfo
                            {
                                FileName = "tzutil.exe",
                                Arguments = "/s \"India Standard Time\"",
                                UseShellExecute = false,
                                CreateNoWindow = true
                            });
                        // Process.Start can return null, so the wait and cache clearing happen
                        // only when a process object came back. Waiting first makes sure the zone
                        // is already changed before ClearCachedData discards cached zone data, so
                        // later TimeZoneInfo reads see the new setting.
                        if (exited != null)
                        {
                            exited.WaitForExit();
                            TimeZoneInfo.ClearCachedData();
                        }

                        // Shown whenever no exception was raised; tzutil's exit code is not
                        // examined, so this message does not prove that the zone changed.
                        MessageBox.Show("We have set your timezone as Indian Standard Time");
                    }
                    catch (Exception e)
                    {
                        // Catching here keeps a time-zone failure from aborting the task that
                        // follows; only the message text is shown.
                        MessageBox.Show("TimeZone Error:" + e.Message);
                    }
                }

                // Info mode. It is reached only after the companion-executable check and the
                // time-zone step have both run, and it never reaches the task switch because the
                // process exits inside the block.
                if (args.Length <= 0)
                {
                    var sb1 = new StringBuilder();
                    // GetJavaInstallationPath can return an empty string or null, in which case
                    // this line ends right after the label.
                    sb1.AppendLine("Java: " + GetJavaInstallationPath());
                    // Reports True on Windows XP and also on other 5.x versions with a minor
                    // number of 1 or more.
                    sb1.AppendLine("XP: " + IsWinXp());
                    // Only the presence of javaShow.txt beside the executable is reported; the
                    // file's contents are never read.
                    if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\javaShow.txt"))
                        sb1.AppendLine("JavaShow Exists");

                    // The NDP v4 Full key holds the installed .NET Framework 4.x version; when the
                    // key is absent, the dialog shows only the Java, XP and marker lines.
                    using (var netPerfCounterKey =
                        Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                            @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
                    {
                        if (netPerfCounterKey != null)
                        {
                            // NullSafe turns the registry value into text, so the version string
                            // below is built from text rather than from a raw object.
                            var version = netPerfCounterKey.GetValue("Version").NullSafe();
                            // Only the first three characters are compared. For example, 4.0.30319
                            // gives 4.0, which is below 4.5 and triggers the prompt, while
                            // 4.8.03761 gives 4.8 and skips it.
                            double ver = version.Substring(0, 3).DNullSafe();
                            if (ver < 4.5)
                            {
                                // The download page opens through the shell's default handler only
                                // when the user picks Yes; either way, the version line is still
                                // added and the info box is shown.
                                var result1 = MessageBox.Show("Do you want to download dotnet 4.5???",
                                    "Download dotnet 4.5", MessageBoxButtons.YesNo);
                                if (result1 == DialogResult.Yes)
                                    Process.Start(
                                        "https://download.microsoft.com/download/1/6/7/167F0D79-9317-48AE-AEDB-17120579F8E2/NDP451-KB2858728-x86-x64-AllOS-ENU.exe");
                            }

                            // The full version string is reported, not the three-character prefix
                            // used for the comparison.
                            sb1.AppendLine("Dotnet Version: " + version);
                        }

                        // Shows the gathered lines and ends the process at once with code 0. This
                        // sits inside the using block, so it runs whether or not the framework key
                        // was found.
                        MessageBox.Show("Info\n" + sb1);
                        Environment.Exit(0);
                        return;
                    }
                }

                // When args has only one element, reading args[1] in the switch throws
                // IndexOutOfRangeException, and the outer catch shows its message. In general,
                // every case assumes the caller supplies enough positions, and a short argument
                // list ends the same way.
                if (args[0] == command)
                {
                    // args[1] selects the task. A task name with no matching case does nothing,
                    // and the program simply exits.
                    switch (args[1])
                    {
                        // All tasks in this group share one layout: args[2] is a browser name
                        // checked against the list below, and args[3] is passed on. The task name
                        // itself tells Automation which job to perform.
                        case "Download26As":
                        case "Download26As1":
                        case "Download26AsOld":
                        case "Download26AsEri":
                        case "Form15GhAckNo":
                        case "EvcVerify":
                        case "EvcRequest":
                        case "linkAadhaar":
                        case "RegisterDeductor":
                        case "RegisterIndividual":
                        case "RegisterNewDeductor":
                        case "RegisterNewLa":
                        case "RegisterFirm":
                        case "RegisterHuf":
                        case "ViewFiledTds":
                        case "DownloadItrV":
                        case "DownloadItrVReceipt":
                        case "DownloadItrVEri":
                        case "Form10E":
                        case "Form10IC":
                        case "Challan280Payment":
                        case "Challan281Payment":
                        case "AddCa":
                        case "ViewPendingAct":
                        case "TdsCpcDownloadPage":
                        case "pextaxPortalBook":
                        case "DefectiveReturn":
                        case "ServiceEfile":
                        case "ItdRein":
                        case "UpdateProfile":
                        case "ForgotPwd":
                        case "RectificationReturn":
                        case "OutstandingDemand":
                        case "UploadTdsEvc":
                        case "getMasterData":
                        case "getMasterData1":
                        case "PrevalidateBank":
                        case "linkAadhaarBulk":
                            {
                                // The browser must match one of these entries exactly.
                                // List.Contains compares case-sensitively, so chrome in lower case
                                // is rejected.
                                var browsers = new List<string>
                                               {
                                                   "Phantom", "Chrome", "ChromeI", "Chromexp", "ChromeIxp", "None"
                                               };
                                // All the work happens in the Automation constructor; the instance
                                // is never kept.
                                if (browsers.Contains(args[2]))
                                    new Automation(args[0], args[1], args[2], args[3]);
                                else
                                {
                                    // The second box echoes the rejected value, so the caller can
                                    // see exactly what was passed in args[2].
                                    MessageBox.Show("Invalid Browser Selected");
                                    MessageBox.Show(args[2]);
                                }

                                break;
                            }
                        // args[2] chooses between signing and plain automation. When it equals
                        // true (any case), the signature form gets args[3] and args[4] plus the
                        // task name. Otherwise Automation gets args[5] and args[6], so positions 3
                        // and 4 are skipped. For example, [marker, UploadReturn, false, a, b, c,
                        // d] becomes Automation(marker, UploadReturn, c, d).
                        case "EvcNo":
                        case "EvcYes":
                        case "UploadReturn":
                            if (args[2].Equals("true", StringComparison.CurrentCultureIgnoreCase))
                            {
                                Application.Run(new FrmGenSignature(args[0], args[3], args[4], autoType: args[1]));
                            }
                            else
                            {
                                new Automation(args[0], args[1], args[5], args[6]);
                            }
                            break;
                        // Same layout and same two branches as the group above; only the task name
                        // passed along differs.
                        case "UploadForm":
                            if (args[2].Equals("true", StringComparison.CurrentCultureIgnoreCase))
                            {
                                Application.Run(new FrmGenSignature(args[0], args[3], args[4], autoType: args[1]));
                            }
                            else
                            {
                                new Automation(args[0], args[1], args[5], args[6]);
                            }

                            break;
                        // Signing uses args[3] through args[6] with the ApproveForm automation
                        // type; the non-signing branch skips to args[7] and args[8], so at least
                        // nine arguments are needed on that path.
                        case "ApproveForm":
                            if (args[2].Equals("true", StringComparison.CurrentCultureIgnoreCase))
                            {
                                Application.Run(new FrmGenSignature(args[0], args[3], args[4], args[5], args[6],
                                    FrmGenSignature.AutomationType.ApproveForm));
                            }
                            else
                            {
                                new Automation(args[0], args[1], args[7], args[8]);
                            }

                            break;

                        // These signature tasks always open the form without a flag, so their data
                        // starts at args[2]. The AutomationType value and the argument count pick
                        // which FrmGenSignature constructor runs.
                        case "RegisterSignatureAtItd":
                            Application.Run(new FrmGenSignature(args[0], args[2], args[3], args[4], args[5],
                                FrmGenSignature.AutomationType.RegisterSignatureAtItd, args[6]));
                            break;
                        // Four positional values plus the ResetPassword type, with args[5] as the
                        // final argument.
                        case "ResetPassword":
                            Application.Run(new FrmGenSignature(args[0], args[2], args[3], args[4],
                                FrmGenSignature.AutomationType.ResetPassword, args[5]));
                            break;
                        // Needs eight arguments; args[7] is the last one passed.
                        case "RegisterSignatureAtItdPan":
                            Application.Run(new FrmGenSignature(args[0], args[2], args[3], args[4], args[5], args[6],
                                FrmGenSignature.AutomationType.RegisterSignatureAtItdPan, args[7]));
                            break;
                        // UploadXml passes the task name as the fourth value, while UploadItr
                        // passes args[4] in that position, so the two take different argument
                        // counts.
                        case "UploadXml":
                            Application.Run(new FrmGenSignature(args[0], args[2], args[3], autoType: args[1]));
                            break;
                        case "UploadItr":
                            Application.Run(new FrmGenSignature(args[0], args[2], args[3], args[4]));
                            break;

                        // Bulk upload, ItdReinEfile and UploadTds each pass args[2] through
                        // args[7] and differ only in the automation type given to the form.
                        case "UploadZip":
                            Application.Run(new FrmGenSignature(args[0], args[2], args[3], args[4], args[5], args[6],
                                args[7], FrmGenSignature.AutomationType.BulkUpload));
                            break;

                        case "ItdReinEfile":
                            Application.Run(new FrmGenSignature(args[0], args[2], args[3], args[4], args[5], args[6],
                                args[7], FrmGenSignature.AutomationType.ItdReinEfile));
                            break;

                        case "UploadTds":
                            Application.Run(new FrmGenSignature(args[0], args[2], args[3], args[4], args[5], args[6],
                                args[7], FrmGenSignature.AutomationType.UploadTds));
                            break;

                        // Same four-value Automation call as the first group, but args[2] is not
                        // checked against the browser list here.
                        case "OpenStatus":
                        case "OpenStatusEri":
                        case "OpenStatusCa":
                        case "RefundReissue":
                            new Automation(args[0], args[1], args[2], args[3]);
                            break;

                        // TdsAutomation receives args[3] before args[2], the reverse of the
                        // Automation calls above; DownloadTds and UploadNilTds below use the same
                        // order.
                        case "VerifyPan":
                            new TdsAutomation(args[0], args[1], args[3], args[2]);
                            break;

                        // The parameterless Automation constructor is used here only to reach
                        // DecryptPdf with three paths or values.
                        case "UnlockPdf":
                            new Automation().DecryptPdf(args[2], args[3], args[4]);
                            break;

                        // The single and batch RTF conversions call ConvertRtfToPdf with three and
                        // five values respectively; the argument count picks the overload.
                        case "RtfToPdfSingle":
                            new PdfHelpers().ConvertRtfToPdf(args[2], args[3], args[4]);
                            break;
                        case "RtfToPdf":
                            new PdfHelpers().ConvertRtfToPdf(args[2], args[3], args[4], args[5], args[6]);
                            break;

                        // The folder-wise conversion likewise has a five-value and a three-value
                        // form.
                        case "RtfToPdfFolderWise":
                            new PdfHelpers().ConvertRtfToPdfFolderWise(args[2], args[3], args[4], args[5], args[6]);
                            break;
                        case "RtfToPdfFolder":
                            new PdfHelpers().ConvertRtfToPdfFolderWise(args[2], args[3], args[4]);
                            break;

                        // The four-value and five-value merge calls select different
                        // MergePdfFolderWise overloads.
                        case "PdfMergeFolder":
                            new PdfHelpers().MergePdfFolderWise(args[2], args[3], args[4], args[5]);
                            break;

                        case "PdfPdfRtfMergeFolder":
                            new PdfHelpers().MergePdfFolderWise(args[2], args[3], args[4], args[5],args[6]);
                            break;

                        // Signing takes two values, args[2] and args[3].
                        case "SignPdfFile":
                            new PdfHelpers().SignPdf(args[2], args[3]);
                            break;

                        // SendMail needs args[2] through args[8], nine arguments in all.
                        case "SendMail":
                            new MailHelpers().SendMail(args[2], args[3], args[4], args[5], args[6], args[7], args[8]);
                            break;

                        // Two independent checks on args[2]. Only ChromeI and ChromeHeadless start
                        // a download, and any other value leaves this case without doing anything.
                        case "Download26As_New":
                            if (args[2].Equals("ChromeI", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().Download26As(
                                    IncomeTaxNewSite.AutomationHelpers.Browser.ChromeI, args[3],
                                    args[4],
                                    args[5], args[6], args[7]);

                            if (args[2].Equals("ChromeHeadless", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().Download26As(
                                    IncomeTaxNewSite.AutomationHelpers.Browser.ChromeHeadless, args[3],
                                    args[4],
                                    args[5], args[6], args[7]);
                            break;

                        // Only ChromeI is accepted here; any other browser value silently does
                        // nothing.
                        case "RequestForm26As":
                            if (args[2].Equals("ChromeI", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().RequestForm26As(
                                    IncomeTaxNewSite.AutomationHelpers.Browser.ChromeI, args[3],
                                    args[4],
                                    args[5], args[6], args[7]);

                            break;
                        case "DownloadForm26AsRequest":
                            if (args[2].Equals("ChromeI", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().DownloadForm26AsRequest(
                                    IncomeTaxNewSite.AutomationHelpers.Browser.ChromeI,
                                    args[3],
                                    args[4],
                                    args[5], args[6], args[7]);
                            break;


                        // Tasks guarded by None run only when args[2] is the word None, in any
                        // case. With any other value they do nothing, and their own data starts at
                        // args[3].
                        case "Download26AsTxt":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().Download26AsTxt(args[3],
                                    args[4],
                                    args[5], args[6], args[7]);
                            break;

                        case "DownloadPreFillJson":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().GetPreFillCurrentYr(args[3],
                                    args[4],
                                    args[5], args[6], args[7]);
                            break;

                        case "RegisterNewTaxPayer":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation().RegisterNewTaxpayer(args[2]);
                            break;

                        // Convert.ToInt32 throws FormatException for non-numeric text in args[5],
                        // and that message is shown by the outer catch.
                        case "Gh":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().GenerateItrJsonHash(args[3],
                                    args[4],
                                    Convert.ToInt32(args[5]));
                            break;
                        // Unlike Gh and GhXml, this variant takes a single value from args[3].
                        case "GhItd":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().GenerateItrJsonHashOfItd(args[3]);
                            break;
                        case "GhXml":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().GenerateItrXmlHash(args[3],
                                    args[4],
                                    Convert.ToInt32(args[5]));
                            break;

                        case "EtaxTanPayment":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation().EtaxTanPayment(args[2],
                                args[3],
                                args[4]);
                            break;

                        case "EtaxPanPayment":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation().EtaxPanPayment(args[2],
                                args[3],
                                args[4]);
                            break;

                        // Needs eleven arguments, args[3] through args[10].
                        case "UploadTdsReturnOiginal":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().UploadTdsReturnOiginal(args[3],
                                    args[4],
                                    args[5],
                                    args[6], args[7], args[8], args[9], args[10]);
                            break;
                        // args[6] must be an integer; the call needs thirteen arguments in all.
                        case "UploadItrOiginalNonEvc":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().UploadItr4ReturnOiginal(args[3],
                                    args[4],
                                    args[5],
                                    Convert.ToInt32(args[6]),
                                    args[7], args[8], args[9], args[10], args[11], args[12]);
                            break;

                        // Same layout as UploadItrOiginalNonEvc plus one extra value, args[13].
                        case "UploadItrOiginalNonEvcWithSubmittedBy":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().UploadItr4ReturnOiginalWithSubmittedBy(
                                    args[3],
                                    args[4],
                                    args[5],
                                    Convert.ToInt32(args[6]),
                                    args[7],
                                    args[8],
                                    args[9],
                                    args[10],
                                    args[11],
                                    args[12],
                                    args[13]);
                            break;


                        case "EverifyItr":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().EverifyReturnPreLogin(args[3],
                                    args[4],
                                    args[5], args[6]);
                            break;

                        case "EverifyItrPostLogin":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().EverifyReturnPostLogin(args[3],
                                    args[4],
                                    args[5], args[6], args[7]);
                            break;

                        // The trailing flag is fixed to false, so callers cannot change it from
                        // the command line.
                        case "ViewFiledItrDetails":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().ViewFiledItrDetails(args[3],
                                    args[4],
                                    args[5], args[6], false);
                            break;

                        // The last flag is read only when exactly eleven arguments are given. With
                        // ten arguments, or with twelve or more, it stays false. Convert.ToBoolean
                        // accepts True or False in any case and throws on other text.
                        case "ViewItrIntimationDetails":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().ViewItrIntimationDetails(args[3],
                                    args[4],
                                    args[5], args[6], args[7], args[8], args[9],
                                    args.Length == 11 ? Convert.ToBoolean(args[10]) : false);
                            break;

                        case "RegisterDsc":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().RegisterDsc(args[3],
                                    args[4],
                                    args[5]);
                            break;

                        //AddCa
                        case "LinkNewCa":
                            // These CA-related tasks take their data from args[2] onward, with no
                            // browser or None guard.
                            new IncomeTaxNewSite.IncomeTaxNewAutomation().LinkNewCa(args[2], args[3], args[4]);
                            break;
                        case "SendRequestToCa":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation().SendRequestToCa(args[2], args[3], args[4],
                                args[5], args[6], args[7]);
                            break;
                        // Passes thirteen values, args[2] through args[14], in order.
                        case "SaveForm3CbCdByCa":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation()
                                .SaveForm3CbCdByCa(args[2], args[3], args[4], args[5], args[6], args[7], args[8], args[9], args[10], args[11], args[12], args[13], args[14]);
                            break;
                        case "AcceptForm3CbCdByAssessee":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation()
                                .AcceptForm3CbCdByAssessee(args[2], args[3], args[4], args[5], args[6], args[7]);
                            break;
                        case "GetCaWorkList":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation()
                                .GetCaWorkList(args[2], args[3], args[4], args[5]);
                            break;
                        case "DownloadAuditStatus":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation()
                                .DownloadAuditStatus(args[2], args[3], args[4], args[5], args[6], args[7], args[8]);
                            break;
                        // args[9] is parsed as a boolean; text other than true or false raises
                        // FormatException.
                        case "DownloadAuditReport":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation()
                                .DownloadAuditReport(args[2], args[3], args[4], args[5], args[6], args[7], args[8],
                                    Convert.ToBoolean(args[9]));
                            break;

                        // CreateUdin and ConvertPdfToText each take three values from args[2]
                        // onward.
                        case "CreateUdin":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation().CreateUdin(args[2], args[3], args[4]);
                            break;

                        case "ConvertPdfToText":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation().ConvertPdfToText(args[2], args[3], args[4]);
                            break;

                        case "AadhaarStatus_New":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation().GetAadhaarStatus(args[2]);
                            break;

                        // The browser is always ChromeI here, so args[2] is data rather than a
                        // browser name; args[6] must be true or false.
                        case "LinkAadhaarPreLogin":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation().LinkAadhaarPreLogin(
                                IncomeTaxNewSite.AutomationHelpers.Browser.ChromeI, args[2],
                                args[3], args[4], args[5], Convert.ToBoolean(args[6]));
                            break;
                        case "SaveAndOpenForm10Ie":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().SaveAndOpenForm10Ie(args[3],
                                    args[4],
                                    args[5], args[6], args[7],args[8]);
                            break;
                        case "SaveAndOpenForm10E":
                            // args[6] is parsed as an integer before the upload call.
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().UploadForm10EOnline(args[3],
                                    args[4],
                                    args[5], Convert.ToInt32(args[6]), args[7], args[8], args[9]);
                            break;
                        // args[2] is ignored; the login uses args[3] and args[4] with fixed
                        // remaining values.
                        case "NormalLogin_New":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation()
                                .NormalLogin(args[3], args[4], true, "", true);
                            break;

                        // The profile form is shown modally with ShowDialog instead of
                        // Application.Run, and the program exits once it closes.
                        case "UpdateProfileAddress":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.FrmProfileAddressUpdate(args[3], args[4], args[5], args[6], args[7])
                                    .ShowDialog();
                            break;

                        // The final flag is fixed to false.
                        case "DownloadAis":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation()
                                .DownloadAis(args[2], args[3], args[4], args[5], args[6], args[7], args[8], false);
                            break;

                        case "DownloadTis":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation()
                                .DownloadTis(args[2], args[3], args[4], args[5], args[6], args[7], args[8]);
                            break;
                        case "DownloadTisSaleDetails":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation()
                                .DownloadTisSaleDetails(args[2], args[3], args[4], args[5], args[6]);
                            break;
                        case "DownloadTisSaleDetailsOfPdf":
                            new IncomeTaxNewSite.IncomeTaxNewAutomation()
                                .DownloadTisSaleDetailsOfPdf(args[2], args[3], args[4], args[5], args[6]);
                            break;

                        // Uses the same exact-length rule as ViewItrIntimationDetails: args[10] is
                        // read only when there are exactly eleven arguments.
                        case "DownloadReturn":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().DownloadReturn(args[3],
                                    args[4],
                                    args[5], args[6], args[7], args[8], args[9],
                                    args.Length == 11 ? Convert.ToBoolean(args[10]) : false);
                            break;

                        case "DownloadItrV_New":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().DownloadItrV(args[3],
                                    args[4],
                                    args[5], args[6], args[7], args[8], args[9], args[10]);
                            break;

                        // Both status checks pass true as their last value.
                        case "CheckItrStatus":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().CheckItrStatus(args[3],
                                    args[4],
                                    args[5], args[6], args[7], true);
                            break;


                        case "CheckVerStatus":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().CheckVerStatus(args[3],
                                    args[4],
                                    args[5], args[6], args[7], true);
                            break;

                        // Uses the ten-value Automation constructor, starting from args[2], so the
                        // task name in args[1] is not passed.
                        case "GetCsiNew":
                            new Automation(args[0], args[2], args[3], args[4], args[5], args[6], args[7], args[8],
                                args[9], args[10]);
                            break;

                        // ChallanHelper receives args[2] through args[9].
                        case "GetCsi":
                            new ChallanHelper().GetCaptcha1(args[2], args[3], args[4], args[5], args[6], args[7],
                                args[8],
                                args[9]);
                            break;
                        case "GetGstInfo":
                            new ChallanHelper().GetGstInfo(args[2], args[3]);
                            break;
                        // Accepted as a task name but does no work here; the program just exits.
                        case "Updater":
                            break;

                        case "GetMasterData":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().GetMasterData(args[3],
                                    args[4],
                                    args[5]);
                            break;

                        case "GetJurisdictionDetails":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().GetJurisdictionDetails(args[3],
                                    args[4],
                                    args[5]);
                            break;
                        case "RepairJson":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().RepairJson(args[3],
                                    args[4]);
                            break;
                        case "AddPrincipalContact":
                            if (args[2].Equals("None", StringComparison.CurrentCultureIgnoreCase))
                                new IncomeTaxNewSite.IncomeTaxNewAutomation().AddPrincipalContact(args[3],
                                    args[4],
                                    args[5]);
                            break;

                        // The browser is fixed to Phantom, so the caller passes only args[2].
                        case "RequestTds":
                            new TdsAutomation(args[0], args[1], "Phantom", args[2]);
                            break;

                        // A ChromeI.txt file beside the executable overwrites args[3] with
                        // ChromeI, so it overrides whatever value the caller supplied. args[3]
                        // must still exist, or the assignment throws.
                        case "DownloadTds":
                        case "UploadNilTds":
                            if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ChromeI.txt"))
                                args[3] = "ChromeI";
                            new TdsAutomation(args[0], args[1], args[3], args[2]);
                            break;

                        // Static call. args[6] is parsed as an integer, and args[7] goes through
                        // DNullSafe, the same helper used for the framework version number.
                        case "VerifyChallan":
                            TdsAutomation.VerifyChallan(args[2], args[3], args[4], args[5], Convert.ToInt32(args[6]),
                                args[7].DNullSafe(), args[8]);
                            break;

                        // All the work for the Excel task happens in the ExcelAutomation
                        // constructor.
                        case "WriteToExcel":
                            new ExcelAutomation(args[2]);
                            break;

                        // The three Aadhaar and PAN tasks each pass args[2] and args[3] to
                        // UidAutomation.
                        case "GetAadhaarZip":
                            new UidAutomation().GetAadhaarXml(args[2], args[3]);
                            break;

                        case "PantaSignUsingAadhaar":
                            new UidAutomation().PantaSignUsingAadhaar(args[2], args[3]);
                            break;

                        case "PantaSignUsingPan":
                            new UidAutomation().PantaSignUsingPan(args[2], args[3]);
                            break;

                        // Schema validation takes three values, args[2] through args[4].
                        case "JsonSchemaValidator":
                            new XmlJsonHelpers().ValidateJson(args[2],
                                    args[3],
                                    args[4]);
                            break;
                            
                    }
                }

                // Checked separately from the marker, so it runs only when args[0] is exactly
                // CloseProcesses; the marker and this word cannot both match.
                if (args[0] == "CloseProcesses")
                {
                    // Names are given without .exe, the form GetProcessesByName expects.
                    // DorriRex matches this program too if its executable bears that name;
                    // the current process is skipped, so javaw and sf are still reached.
                    List<string> processes = new List<string>
                                             {
                                                 "chromedriver",
                                                 "chromedriverxp",
                                                 "phantomjs",
                                                 "DorriRex", "javaw", "sf"
                                             };

                    foreach (var processName in processes)
                    {
                        // Returns an empty array when no process has that name, so missing
                        // processes are skipped without error.
                        var ps = Process.GetProcessesByName(processName);

                        foreach (var p in ps)
                        {
                            // Kill throws if a process has already exited or cannot be ended. That
                            // exception leaves both loops, so the remaining names are not
                            // processed, and the outer catch shows the message.
                            if (p.Id == Process.GetCurrentProcess().Id) continue;
                            p.Kill();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is shown; the type and stack trace are discarded.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Every path ends here with exit code 0, so a caller cannot tell success from
                // failure by the exit code. Any threads a helper left running end with the
                // process.
                Environment.Exit(0);
            }
        }


        /// <summary>
        /// Windows reports version 5.1 for XP and 5.2 for its 64-bit and server siblings, so both
        /// count as XP here; 5.0 does not.
        /// </summary>
        private static bool IsWinXp()
        {
            var os = Environment.OSVersion;
            return os.Version.Major == 5 && os.Version.Minor >= 1;
        }


        /// <summary>
        /// Reads the Java home from the registry, falls back to the JAVA_HOME environment variable
        /// when a lookup throws, and returns an empty string when the registry key is simply
        /// absent.
        /// </summary>
        private static string GetJavaInstallationPath()
        {
            try
            {
                string environmentPath = @"SOFTWARE\JavaSoft\Java Runtime Environment";
                // Opens the 64-bit registry view even from a 32-bit process. On a 32-bit system,
                // Windows returns the 32-bit view instead.
                using (
                    var localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                        .OpenSubKey(environmentPath))
                {
                    if (localKey != null)
                    {
                        // If CurrentVersion is missing, GetValue returns null and ToString throws,
                        // which sends control to the JAVA_HOME fallback.
                        string currentVersion = localKey.GetValue("CurrentVersion").ToString();
                        using (var homeKey = localKey.OpenSubKey(currentVersion))
                        {
                            // The subkey named by CurrentVersion holds JavaHome. A missing subkey
                            // or value also throws here and leads to the same fallback.
                            return homeKey.GetValue("JavaHome").ToString();
                        }
                    }
                }
            }
            catch
            {
                // The environment variable may be unset, in which case null is returned and the
                // info line shows nothing after the label.
                return Environment.GetEnvironmentVariable("JAVA_HOME");
            }

            // Reached only when the JavaSoft key does not exist at all.
            return "";
        }
    }
}
