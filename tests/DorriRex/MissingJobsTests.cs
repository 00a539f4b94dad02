// DorriRex.exe's jobs whose code was missing from the first commit, run as their users start them
// (`DorriRex.exe Hello.123 <task> ...` from bin/, inside the portal stand-in). Each message box is
// answered with OK (xdotool); the texts of the boxes are read from Mono's call trace of
// MessageBox.Show.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Tests.Portal;
using Xunit;

namespace Tests.DorriRex
{
    /// <summary>
    /// Each test gets its own instance, so its own folder from PortalJob.TempDir and its own saved
    /// TZ.
    /// </summary>
    public class MissingJobsTests : IDisposable
    {
        private readonly string _dir = PortalJob.TempDir();
        /// <summary>
        /// TZ as found before the constructor changes it, so that Dispose can put it back; null
        /// there removes the variable again.
        /// </summary>
        private readonly string _oldTz = Environment.GetEnvironmentVariable("TZ");

        // The program first checks that the machine runs on Indian time; its users' machines do.
        public MissingJobsTests()
        {
            // Set on this process so every program a test starts inherits it; it stays set until
            // Dispose.
            Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
        }

        public void Dispose()
        {
            // The zone is restored first, then the folder is deleted on a best-effort basis, with
            // errors swallowed.
            Environment.SetEnvironmentVariable("TZ", _oldTz);
            try { Directory.Delete(_dir, true); } catch { }
        }

        // Runs DorriRex.exe Hello.123 args..., clicking OK on every box; the captcha the stand-in
        // issued is typed into the captcha box; step (when given) does what else the user does, and
        // is called again and again; while it returns true no OK is pressed. Returns the texts of
        // the boxes shown, in order.
        private static List<string> Run(int timeoutMs, Func<bool> step, params string[] args)
        {
            var oldOptions = Environment.GetEnvironmentVariable("MONO_ENV_OPTIONS");
            // The trace of MessageBox.Show puts each box's arguments into the program's output,
            // which is parsed at the end; the old value is restored in finally.
            Environment.SetEnvironmentVariable("MONO_ENV_OPTIONS", "--debug --trace=M:System.Windows.Forms.MessageBox:Show");
            var stop = new ManualResetEvent(false);
            var clicker = new Thread(() =>
            {
                // Polls about every 300 ms until stop is signalled; each round does at most one of
                // three things: the captcha, the step, or a plain OK.
                while (!stop.WaitOne(300))
                {
                    // While the status reads "Enter Captcha..." the only OK to press is the captcha
                    // box's, once the captcha the stand-in issued is typed (as the person at the
                    // screen reads it).
                    if (Gui.Appears("^Status: Enter Captcha", 1))
                    {
                        // Only when the captcha box itself is up; otherwise this round presses
                        // nothing and the loop goes round again.
                        if (Gui.Appears("^Enter Captcha$", 1))
                        {
                            // The pause lets the box finish drawing before its window id is taken
                            // and clicked.
                            Thread.Sleep(500);
                            var box = Gui.WaitWindow("^Enter Captcha$", 1000);
                            Process.Start("xdotool", "windowfocus " + box).WaitForExit();   // the browser may hold the focus
                            Gui.Click(box, 20, 100);   // into the text box
                            // The captcha is read afresh from captcha.txt in PortalJob.Record on
                            // every prompt and trimmed of its line end.
                            Gui.Type(File.ReadAllText(Path.Combine(PortalJob.Record, "captcha.txt")).Trim());
                            try { Gui.ClickButton("OK", 1); } catch (TimeoutException) { }
                            // The pause gives the box time to close, so the next round does not
                            // type into the same box again.
                            Thread.Sleep(1000);
                        }
                        // While the status still reads "Enter Captcha", neither the step nor a
                        // plain OK runs.
                        continue;
                    }
                    // A step that returns true holds back the OK press for this round only; it is
                    // called again on the next one.
                    if (step != null && step()) continue;
                    try { Gui.ClickButton("OK", 1); } catch (TimeoutException) { }
                }
            }) { IsBackground = true };
            clicker.Start();
            string output;
            bool ended;
            try
            {
                // Started and awaited here with bounded waits only: a browser the job started can
                // hold the program's output open after it has ended.
                using (var p = Gui.Start("DorriRex.exe", new[] { "Hello.123" }.Concat(args).ToArray()))
                {
                    // The wait is bounded by timeoutMs. A run that is still going is killed, with
                    // errors such as the process having just ended ignored, and is given up to 5 s
                    // more before its output is read.
                    ended = p.WaitForExit(timeoutMs);
                    if (!ended) { try { p.Kill(); } catch { } }
                    p.WaitForExit(5000);
                    output = p.Output;
                }
            }
            finally
            {
                stop.Set();
                clicker.Join();
                Environment.SetEnvironmentVariable("MONO_ENV_OPTIONS", oldOptions);
            }
            // Asserted only after the clicker has stopped and the options are restored; the whole
            // output is the failure message.
            Assert.True(ended, output);
            // Group 1 is the first string argument of each MessageBox.Show call, read lazily up to
            // "]" followed by ", " or ")" and a line end; Singleline keeps boxes of several lines
            // whole, and carriage returns are dropped.
            return Regex.Matches(output,
                    @"ENTER: System\.Windows\.Forms\.MessageBox:Show \([^)]*\)\(\[STRING:0x[0-9a-f]+:(.*?)\](?:, |\)\r?\n)",
                    RegexOptions.Singleline)
                .Cast<Match>().Select(m => m.Groups[1].Value.Replace("\r", "")).ToList();
        }

        /// <summary>
        /// Writes into the test folder, replacing any file of that name, and returns the full path.
        /// </summary>
        private string WriteFile(string name, string text)
        {
            var path = Path.Combine(_dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        // A one-page PDF whose page shows the given lines (Helvetica), with a correct xref table.
        private string MakePdf(string name, params string[] lines)
        {
            // BT and ET enclose the text: font /F1 at 12 pt, the first line at x 50 and y 750 from
            // the bottom left, and a leading of 16. Each line is shown by Tj and followed by T*, a
            // move to the next line. Lines go into the string literals unescaped, so they must
            // hold no unbalanced parentheses or backslashes, and only ASCII so that /Length and
            // the offsets count bytes.
            var content = new StringBuilder("BT /F1 12 Tf 50 750 Td 16 TL");
            foreach (var l in lines) content.Append(" (" + l + ") Tj T*");
            content.Append(" ET");
            // The object at index i is written as object i + 1: catalog 1, page tree 2, page 3,
            // content 4, font 5. The references "2 0 R", "3 0 R", "4 0 R" and "5 0 R" depend on
            // this order.
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new int[objects.Length];
            for (int i = 0; i < objects.Length; i++)
            {
                // Each offset is taken before "N 0 obj" is written; the first is 9, the length of
                // "%PDF-1.4\n".
                offsets[i] = pdf.Length;
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            // The xref table starts here; startxref below must give this offset.
            var xref = pdf.Length;
            // One subsection from object 0 with objects.Length + 1 = 6 entries: the free head
            // entry, then the five objects; the trailer's /Size matches.
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            // Each entry is the offset padded to 10 digits, generation 00000 and "n" for in use;
            // with " \n" every entry is 20 bytes, as the format requires.
            foreach (var o in offsets) pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return WriteFile(name, pdf.ToString());
        }

        /// <summary>
        /// Prints one entry of a zip, decoded as text, through a one-line Python script. The zip
        /// path is quoted but the entry name is not, so entry names must hold no spaces. It returns
        /// whatever reached stdout, which is empty if Python failed.
        /// </summary>
        private static string ZipEntry(string zip, string entry)
        {
            var psi = new ProcessStartInfo("python3", "-c \"import sys,zipfile; sys.stdout.write(zipfile.ZipFile(sys.argv[1]).read(sys.argv[2]).decode())\" \"" + zip + "\" " + entry)
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                var text = p.StandardOutput.ReadToEnd();
                p.WaitForExit(10000);
                return text;
            }
        }

        /// <summary>
        /// The schema requires PAN, which must be five capitals, four digits and a capital, and
        /// types Amount as an integer. The valid file runs first, because it must leave no
        /// errors.txt, and the later runs create that file.
        /// </summary>
        [Fact]
        public void JsonSchemaValidatorPassesAValidFileAndListsTheErrorsOfAnInvalidOne()
        {
            var schema = WriteFile("schema.json",
                "{\"type\":\"object\",\"required\":[\"PAN\"],\"properties\":{\"PAN\":{\"type\":\"string\",\"pattern\":\"^[A-Z]{5}[0-9]{4}[A-Z]$\"},\"Amount\":{\"type\":\"integer\"}}}");
            var errFile = Path.Combine(_dir, "errors.txt");

            var good = WriteFile("good.json", "{\"PAN\":\"ABCDE1234F\",\"Amount\":120}");
            var boxes = Run(60000, null, "JsonSchemaValidator", good, schema, errFile);
            Assert.Contains("JSON file validated successfully", string.Join(" | ", boxes));
            Assert.False(File.Exists(errFile));

            var bad = WriteFile("bad.json", "{\"PAN\":\"abc\",\"Amount\":\"x\"}");
            boxes = Run(60000, null, "JsonSchemaValidator", bad, schema, errFile);
            // The invalid file breaks both the PAN pattern and the Amount type, so the error file
            // has to name both.
            Assert.StartsWith("Error in JSON", string.Join(" | ", boxes));
            var errors = File.ReadAllText(errFile);
            Assert.Contains("PAN", errors);
            Assert.Contains("Amount", errors);

            var notJson = WriteFile("truncated.json", "{\"PAN\":\"ABCDE1234F\",");   // a file cut short is reported, not a crash
            boxes = Run(60000, null, "JsonSchemaValidator", notJson, schema, errFile);
            Assert.StartsWith("Error in JSON", string.Join(" | ", boxes));
            // Reads the error file written by this last run; the test requires it to hold more
            // than blank lines.
            Assert.NotEqual("", File.ReadAllText(errFile).Trim());
        }

        /// <summary>
        /// The arguments are the PDF, an empty second argument and the text file to write; no box
        /// may show, and both lines drawn by MakePdf must appear in the text.
        /// </summary>
        [Fact]
        public void ConvertPdfToTextWritesThePagesText()
        {
            var pdf = MakePdf("statement.pdf", "Form 26AS statement", "PAN ABCDE1234F Total 12500");
            var txt = Path.Combine(_dir, "statement.txt");
            var boxes = Run(60000, null, "ConvertPdfToText", pdf, "", txt);
            Assert.Empty(boxes);
            var text = File.ReadAllText(txt);
            Assert.Contains("Form 26AS statement", text);
            Assert.Contains("PAN ABCDE1234F Total 12500", text);
        }

        [Fact]
        public void WriteToExcelWritesTheCsvRowsIntoAWorkbook()
        {
            // The header row, then one row with a text value marked by a leading apostrophe and a
            // decimal number.
            var csv = WriteFile("tis.csv", "Sr,Info Code,Amount\n1,'0012,12500.5\n");
            var boxes = Run(60000, null, "WriteToExcel", csv);
            // The workbook is expected beside the CSV, with the same name and the extension .xlsx.
            var xlsx = Path.Combine(_dir, "tis.xlsx");
            Assert.Contains("Excel file created", string.Join(" | ", boxes));
            // Text cells end up in sharedStrings.xml and numeric cells in sheet1.xml as <v>
            // values, so each is looked for in its own part.
            var strings = ZipEntry(xlsx, "xl/sharedStrings.xml");
            var sheet = ZipEntry(xlsx, "xl/worksheets/sheet1.xml");
            Assert.Contains(">Info Code<", strings);
            Assert.Contains(">0012<", strings);          // the apostrophe keeps it text, without the apostrophe
            Assert.Contains("<v>12500.5</v>", sheet);      // a number stays a number
        }

        [Fact]
        public void Download26AsNewRequestsTheStatementOnTracesAndDownloadsIt()
        {
            // Called before every task here that drives a browser.
            Tests.OldPortal.OldPortalUser.ChromeDriverInBin();
            var zip = Path.Combine(_dir, "26as.zip");
            // The arguments are browser, user id, password, PAN, year and zip path. The zip must
            // hold "<PAN>-<year>.txt", whose fields are separated by "^" and show the year 2025 as
            // "2025-26".
            var boxes = Run(150000, null, "Download26As_New", "ChromeI", "AAAPV2001A", PortalJob.Password, "AAAPV2001A", "2025", zip);
            Assert.True(File.Exists(zip), string.Join(" | ", boxes));
            Assert.Contains("Assessment Year^2025-26", ZipEntry(zip, "AAAPV2001A-2025.txt"));
        }

        [Fact]
        public void Download26AsTxtDownloadsTheTextStatement()
        {
            Tests.OldPortal.OldPortalUser.ChromeDriverInBin();
            var zip = Path.Combine(_dir, "26as.zip");
            // The same argument order with "None" as the browser; the text statement's PAN field
            // must carry the PAN passed.
            var boxes = Run(150000, null, "Download26AsTxt", "None", "AAAPV2002A", PortalJob.Password, "AAAPV2002A", "2024", zip);
            Assert.True(File.Exists(zip), string.Join(" | ", boxes));
            Assert.Contains("Permanent Account Number (PAN)^AAAPV2002A", ZipEntry(zip, "AAAPV2002A-2024.txt"));
        }

        [Fact]
        public void UpdateProfileAddressSendsTheAddressPickedFromThePincodeLists()
        {
            var clicked = false;
            // The step clicks Update only once, the first time the profile window shows. It always
            // returns false, so OK presses go on as usual.
            var boxes = Run(120000, () =>
            {
                // once the profile and the lists of the pin code are shown, the user presses Update
                if (!clicked && Gui.Appears("^Current Address: ", 1))
                {
                    Thread.Sleep(500);
                    Gui.ClickButton("Update", 1000);
                    clicked = true;
                }
                return false;
            }, "UpdateProfileAddress", "None", "AAAPV3001A", PortalJob.Password, "AAAPV3001A", "45 Residency Road", "400001");
            // The last box, trimmed, must be the success message.
            Assert.Equal("Profile address updated successfully", boxes.Last().Trim());
            // Of the recorded updateEntity bodies, the one whose name sorts last is read. It must
            // carry the street typed here, together with the post office, locality and state code
            // that the pin code 400001 gives.
            var sent = File.ReadAllText(Directory.GetFiles(PortalJob.Record, "*-eportal.incometax.gov.in_iec_servicesapi_auth_updateEntity.body").Max());
            Assert.Contains("\"addrLine1Txt\":\"45 Residency Road\",\"addrLine3Txt\":\"Mumbai GPO\",\"addrLine4Txt\":\"Fort\",\"pinCd\":400001,\"stateCd\":\"19\"", sent);
        }

        [Fact]
        public void RegisterDscSignsThePanWithTheTokenThroughTheLocalSigner()
        {
            // No step is needed: the captcha and OK clicks of Run are all this task asks of the
            // user. The last box must report success.
            var boxes = Run(120000, null, "RegisterDsc", "None", "AAAPV4001A", PortalJob.Password, "AAAPV4001A");
            Assert.Equal("DSC registered successfully!!!", boxes.Last().Trim());
            var log = File.ReadAllText(Path.Combine(PortalJob.Record, "requests.log"));
            // The line in requests.log is checked, not just the box.
            Assert.Contains("EPORTAL DSC register of AAAPV4001A with certificate ", log);   // the portal checked the signature
        }

        [Fact]
        public void UpdateProfileAddressTakesTheAadhaarAddressAfterTheOtp()
        {
            // 0 waits for the profile, 1 waits for the OTP prompt, 2 clicks Update, and 3 leaves
            // the rest to plain OK presses.
            var state = 0;
            var boxes = Run(120000, () =>
            {
                switch (state)
                {
                    case 0 when Gui.Appears("^Current Address: ", 1):
                        Thread.Sleep(500);
                        Gui.ClickButton("Aadhaar Address", 1000);
                        state = 1;
                        // Returning true means no OK is pressed in the round that clicked the
                        // button.
                        return true;
                    case 1 when Gui.Appears("^Enter EVC$", 1):     // the OTP prompt: the OTP the stand-in sent
                        var prompt = Gui.WaitWindow("^Enter EVC$", 1000);
                        Process.Start("xdotool", "windowfocus " + prompt).WaitForExit();
                        Gui.Type(File.ReadAllText(Path.Combine(PortalJob.Record, "otp.txt")).Trim());
                        Gui.Key("Return");
                        state = 2;
                        return true;
                    // Still waiting for the prompt: returning true keeps OK unpressed until the
                    // OTP has been typed.
                    case 1:
                        return true;
                    case 2:
                        Thread.Sleep(2000);                          // the Aadhaar address and its pin code lists are filled in
                        Gui.ClickButton("Update", 1000);
                        state = 3;
                        return false;
                }
                return false;
            }, "UpdateProfileAddress", "None", "AAAPV3002A", PortalJob.Password, "AAAPV3002A", "", "");
            Assert.Equal("Profile address updated successfully", boxes.Last().Trim());
            // The body whose name sorts last must carry the Aadhaar street, together with the post
            // office, locality and state code for 400001.
            var sent = File.ReadAllText(Directory.GetFiles(PortalJob.Record, "*-eportal.incometax.gov.in_iec_servicesapi_auth_updateEntity.body").Max());
            Assert.Contains("\"addrLine1Txt\":\"7 Marine Drive\",\"addrLine3Txt\":\"Mumbai GPO\",\"addrLine4Txt\":\"Fort\",\"pinCd\":400001,\"stateCd\":\"19\"", sent);
        }
    }
}
