// DorriRex.exe's local jobs (no server), run as its users start them: `DorriRex.exe Hello.123 <task> ...`
// from bin/. Every message box is answered as a user would, by clicking its OK button (xdotool);
// the texts of the boxes are read from Mono's call trace of MessageBox.Show.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests.DorriRex
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own temporary folder, and
    /// Dispose removes it when the test ends.
    /// </summary>
    public class LocalJobsTests : IDisposable
    {
        /// <summary>
        /// Passed as the program's first argument, ahead of the task name; the info and
        /// CloseProcesses runs go without it.
        /// </summary>
        private const string Marker = "Hello.123";
        private readonly string _dir;

        public LocalJobsTests()
        {
            // The GUID in "N" format is 32 hex digits with no hyphens, so the folder name is
            // unique and tests never share input or output files.
            _dir = Path.Combine(Path.GetTempPath(), "dorrirex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // Deletion is best effort: any error, such as a file still held open, is swallowed so
            // that cleanup cannot fail a test that passed.
            try { Directory.Delete(_dir, true); } catch { }
        }

        // Runs the program with the zone set to India (or not), clicking OK on every box it shows.
        private static RunResult RunAnswering(string exe, bool indianZone, out List<string> boxes, params string[] args)
        {
            // The old values are kept for the finally block to put back. The new values are set on
            // this process, so the started program inherits them. Restoring null removes a
            // variable that was unset before.
            var oldOptions = Environment.GetEnvironmentVariable("MONO_ENV_OPTIONS");
            var oldTz = Environment.GetEnvironmentVariable("TZ");
            // Mono reads MONO_ENV_OPTIONS at start-up. A trace limited to MessageBox.Show writes
            // an ENTER line with each call's arguments into the program's output, which is where
            // the box texts are parsed from below.
            Environment.SetEnvironmentVariable("MONO_ENV_OPTIONS", "--debug --trace=M:System.Windows.Forms.MessageBox:Show");
            // Asia/Kolkata makes the program's local zone Indian Standard Time; UTC gives the case
            // that OutsideTheIndianZoneTheUserIsToldAndTheTaskStillRuns checks.
            Environment.SetEnvironmentVariable("TZ", indianZone ? "Asia/Kolkata" : "UTC");
            var stop = new ManualResetEvent(false);
            // A background thread, so it can never keep the test host alive; it polls for the
            // whole run of the program.
            var clicker = new Thread(() =>
            {
                // WaitOne(300) returns false after 300 ms without a signal, so a click is tried
                // about three times a second, and the loop ends at the first check after
                // stop.Set(). A TimeoutException means no OK button was found this round; it is
                // ignored and polling goes on.
                while (!stop.WaitOne(300))
                    try { Gui.ClickButton("OK", 1); } catch (TimeoutException) { }
            }) { IsBackground = true };
            clicker.Start();
            RunResult r;
            try
            {
                // The program runs with 90000 as its limit; a run that passes it shows up as
                // r.TimedOut.
                r = ProgramRunner.Run(exe, null, 90000, args);
            }
            finally
            {
                // In finally, so even a throwing run stops the clicker and restores both
                // variables; the clicker is joined before the environment is reset.
                stop.Set();
                clicker.Join();
                Environment.SetEnvironmentVariable("MONO_ENV_OPTIONS", oldOptions);
                Environment.SetEnvironmentVariable("TZ", oldTz);
            }
            // Each match is one MessageBox.Show call. Group 1 is its first string argument, taken
            // lazily up to a "]" followed either by ", " (more arguments) or by ")" and a line end
            // (the last one). Singleline lets "." cross newlines, so a box of several lines stays
            // whole. Carriage returns are dropped so expected texts use "\n" only; e.g.
            // "[STRING:0x1a2b:Info\r\nJava: 8]" then ")\n" gives "Info\nJava: 8".
            boxes = Regex.Matches(r.Output,
                    @"ENTER: System\.Windows\.Forms\.MessageBox:Show \([^)]*\)\(\[STRING:0x[0-9a-f]+:(.*?)\](?:, |\)\r?\n)",
                    RegexOptions.Singleline)
                .Cast<Match>().Select(m => m.Groups[1].Value.Replace("\r", "")).ToList();
            // Checked only after the boxes are parsed and the environment restored; the whole
            // output is the failure message, so a hung run shows how far it got.
            Assert.False(r.TimedOut, r.Output);
            return r;
        }

        /// <summary>
        /// Runs a helper program and returns its standard output. Reading to the end before waiting
        /// keeps a child that fills the pipe from blocking; the wait is capped at 10 s.
        /// </summary>
        private static string Tool(string file, string arguments)
        {
            var psi = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                var output = p.StandardOutput.ReadToEnd();
                p.WaitForExit(10000);
                return output;
            }
        }

        /// <summary>
        /// Builds the digest the program is expected to write: the ASCII text is hashed with
        /// HMAC-SHA256 under the ASCII key, each result is hashed again, and the last 32 bytes are
        /// Base64 encoded. The loop runs iterations + 1 times, so 3 gives four rounds and 0 gives
        /// one.
        /// </summary>
        private static string Digest(string text, string key, int iterations)
        {
            using (var hmac = new HMACSHA256(Encoding.ASCII.GetBytes(key)))
            {
                var bytes = Encoding.ASCII.GetBytes(text);
                for (int i = 0; i <= iterations; i++) bytes = hmac.ComputeHash(bytes);
                return Convert.ToBase64String(bytes);
            }
        }

        /// <summary>
        /// Lower-case hex of the MD5 of the UTF-8 text, two digits per byte and 32 characters in
        /// all.
        /// </summary>
        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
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

        /// <summary>
        /// The arguments after the marker are the task, the mode, the file, the key and the
        /// iteration count. The expected file is the input with its "-" digest value replaced by
        /// the digest of the whole unchanged input, "-" included. No box may show.
        /// </summary>
        [Fact]
        public void GhStampsTheIteratedHmacDigestIntoTheJsonFile()
        {
            const string json = "{\"ITR\":{\"PAN\":\"ABCDE1234F\"},\"Digest\":\"-\"}";
            var file = WriteFile("itr.json", json);
            RunAnswering("DorriRex.exe", true, out var boxes, Marker, "Gh", "None", file, "secret", "3");
            Assert.Empty(boxes);
            Assert.Equal(json.Replace("\"Digest\":\"-", "\"Digest\":\"" + Digest(json, "secret", 3)), File.ReadAllText(file));
        }

        /// <summary>
        /// GhItd gets only the file; the expected digest uses the key string and the 1027
        /// iterations given here, which is 1028 HMAC rounds in Digest.
        /// </summary>
        [Fact]
        public void GhItdStampsTheDigestWithTheFixedKeyAndIterations()
        {
            const string json = "{\"Form_ITR1\":{\"AssessmentYear\":\"2024\"},\"Digest\":\"-\"}";
            var file = WriteFile("itd.json", json);
            RunAnswering("DorriRex.exe", true, out var boxes, Marker, "GhItd", "None", file);
            Assert.Empty(boxes);
            Assert.Equal(json.Replace("\"Digest\":\"-", "\"Digest\":\"" + Digest(json, "YOUR_ITD_JSON_HASH_KEY", 1027)),
                File.ReadAllText(file));
        }

        /// <summary>
        /// The digest covers the whole input, &lt;Digest&gt;-&lt;/Digest&gt; included, and replaces
        /// that element's text; 0 iterations means a single HMAC round.
        /// </summary>
        [Fact]
        public void GhXmlStampsTheDigestIntoTheDigestElement()
        {
            const string xml = "<ITR><PAN>ABCDE1234F</PAN><Digest>-</Digest></ITR>";
            var file = WriteFile("itr.xml", xml);
            RunAnswering("DorriRex.exe", true, out var boxes, Marker, "GhXml", "None", file, "k", "0");
            Assert.Empty(boxes);
            Assert.Equal("<ITR><PAN>ABCDE1234F</PAN><Digest>" + Digest(xml, "k", 0) + "</Digest></ITR>", File.ReadAllText(file));
        }

        /// <summary>
        /// Mode "Chrome" leaves the file as written and shows no box. Mode "none" in lower case
        /// gets as far as reading the iteration count, so "three" raises the format error whose
        /// message becomes the one box; the file again stays as written.
        /// </summary>
        [Fact]
        public void GhLeavesTheFileAloneUnlessTheModeIsNoneAndTheIterationsAreANumber()
        {
            const string json = "{\"Digest\":\"-\"}";
            var file = WriteFile("itr.json", json);
            RunAnswering("DorriRex.exe", true, out var boxes, Marker, "Gh", "Chrome", file, "secret", "3");
            Assert.Empty(boxes);
            Assert.Equal(json, File.ReadAllText(file));

            RunAnswering("DorriRex.exe", true, out boxes, Marker, "Gh", "none", file, "secret", "three");
            Assert.Equal(new[] { "Input string was not in a correct format." }, boxes);
            Assert.Equal(json, File.ReadAllText(file));
        }

        /// <summary>
        /// The input has an unquoted key and a single-quoted one. "false" writes compact JSON.
        /// "TRUE" in capitals gives two-space indentation, so the flag is read regardless of case.
        /// The second run rewrites the output of the first, and line ends are normalised so both
        /// CRLF and LF pass.
        /// </summary>
        [Fact]
        public void RepairJsonRewritesTheJsonCompactOrIndented()
        {
            var file = WriteFile("loose.json", "{ a: 1, 'b' : [ 1, 2 ], \"c\": null }");
            RunAnswering("DorriRex.exe", true, out var boxes, Marker, "RepairJson", "None", file, "false");
            Assert.Empty(boxes);
            Assert.Equal("{\"a\":1,\"b\":[1,2],\"c\":null}", File.ReadAllText(file));

            RunAnswering("DorriRex.exe", true, out boxes, Marker, "RepairJson", "None", file, "TRUE");
            Assert.Empty(boxes);
            Assert.Equal("{\n  \"a\": 1,\n  \"b\": [\n    1,\n    2\n  ],\n  \"c\": null\n}",
                File.ReadAllText(file).Replace("\r\n", "\n"));
        }

        /// <summary>
        /// The array is never closed, so parsing fails at the end of the text: exactly one box,
        /// starting with the parser's message, and the file keeps its broken text.
        /// </summary>
        [Fact]
        public void RepairJsonOfBrokenJsonShowsTheErrorAndKeepsTheFile()
        {
            var file = WriteFile("broken.json", "{\"a\": [1, 2");
            RunAnswering("DorriRex.exe", true, out var boxes, Marker, "RepairJson", "None", file, "false");
            Assert.Single(boxes);
            Assert.StartsWith("Unexpected end of content", boxes[0]);
            Assert.Equal("{\"a\": [1, 2", File.ReadAllText(file));
        }

        /// <summary>
        /// The CSI file's first line is a header and its second the expected hash. The hashed text
        /// is the fixed prefix, the three values after the file, the PAN given in the mode slot,
        /// the amount "1500" written as "1500.00" and the fixed suffix. The result goes to the
        /// output path as the text "True".
        /// </summary>
        [Fact]
        public void VerifyChallanWritesTrueForAChallanListedInTheCsiFile()
        {
            var csi = WriteFile("csi.txt", "CSI FILE\n" + Md5("1qi5b63p" + "0510308" + "15062024" + "12345" + "DELA12345B" + "1500.00" + "9rtio7lb") + "\n");
            var output = Path.Combine(_dir, "out.txt");
            RunAnswering("DorriRex.exe", true, out var boxes, Marker, "VerifyChallan", "DELA12345B", csi, "0510308", "15062024", "12345", "1500", output);
            Assert.Empty(boxes);
            Assert.Equal("True", File.ReadAllText(output));
        }

        /// <summary>
        /// Three runs share one output file, which each overwrites. A matching hash on the first
        /// line only gives "False", because that line is skipped as the header. The same hash on
        /// the third line gives "True". A CSI path that does not exist gives "False" and no box.
        /// The amount "1500.5" is hashed as "1500.50".
        /// </summary>
        [Fact]
        public void VerifyChallanSkipsTheHeaderLineHashesTheAmountWithTwoDecimalsAndFailsWithoutACsiFile()
        {
            var hash = Md5("1qi5b63p" + "0510308" + "15062024" + "12345" + "DELA12345B" + "1500.50" + "9rtio7lb");
            var output = Path.Combine(_dir, "out.txt");
            var headerOnly = WriteFile("header.txt", hash + "\n" + Md5("other") + "\n");
            RunAnswering("DorriRex.exe", true, out var boxes, Marker, "VerifyChallan", "DELA12345B", headerOnly, "0510308", "15062024", "12345", "1500.5", output);
            Assert.Equal("False", File.ReadAllText(output));

            var listed = WriteFile("listed.txt", "CSI FILE\n" + Md5("other") + "\n" + hash + "\n");
            RunAnswering("DorriRex.exe", true, out boxes, Marker, "VerifyChallan", "DELA12345B", listed, "0510308", "15062024", "12345", "1500.5", output);
            Assert.Equal("True", File.ReadAllText(output));

            RunAnswering("DorriRex.exe", true, out boxes, Marker, "VerifyChallan", "DELA12345B", Path.Combine(_dir, "none.txt"), "0510308", "15062024", "12345", "1500.5", output);
            Assert.Empty(boxes);
            Assert.Equal("False", File.ReadAllText(output));
        }

        /// <summary>
        /// Copies of /bin/sleep are started under the names phantomjs and javaw, each sleeping 300
        /// s. CloseProcesses, run without the marker, must end both within 10 s each.
        /// </summary>
        [Fact]
        public void CloseProcessesEndsTheDriverAndJavaProcesses()
        {
            var started = new List<Process>();
            try
            {
                foreach (var name in new[] { "phantomjs", "javaw" })
                {
                    var copy = Path.Combine(_dir, name);
                    File.Copy("/bin/sleep", copy);
                    Tool("chmod", "+x " + copy);
                    started.Add(Process.Start(new ProcessStartInfo(copy, "300") { UseShellExecute = false }));
                }
                RunAnswering("DorriRex.exe", true, out var boxes, "CloseProcesses");
                Assert.Empty(boxes);
                foreach (var p in started)
                    Assert.True(p.WaitForExit(10000), "still running: " + p.StartInfo.FileName);
            }
            finally
            {
                // Any copy still running is killed so that a failed test leaves no 300-second
                // sleepers behind.
                foreach (var p in started.Where(p => !p.HasExited)) p.Kill();
            }
        }

        /// <summary>
        /// With no arguments at all, one box whose text starts "Info\nJava: " is expected, with
        /// "XP: False" on its own line and exit code 0.
        /// </summary>
        [Fact]
        public void InfoModeShowsJavaXpAndDotnetDetails()
        {
            var r = RunAnswering("DorriRex.exe", true, out var boxes);
            Assert.Single(boxes);
            Assert.StartsWith("Info\nJava: ", boxes[0]);
            Assert.Contains("\nXP: False\n", boxes[0]);
            Assert.Equal(0, r.ExitCode);
        }

        /// <summary>
        /// The app folder holds only a copy of DorriRex.exe and symbolic links to bin/'s DLLs, so
        /// any other file of bin/ is absent. The same Gh run that stamps the file from bin/ then
        /// shows only "Invalid argument provided..." and leaves the file as written.
        /// </summary>
        [Fact]
        public void WithoutRenlevikBesideItNoTaskRuns()
        {
            var exeDir = Path.Combine(_dir, "app");
            Directory.CreateDirectory(exeDir);
            File.Copy(Path.Combine(ProgramRunner.BinDir, "DorriRex.exe"), Path.Combine(exeDir, "DorriRex.exe"));
            foreach (var dll in Directory.GetFiles(ProgramRunner.BinDir, "*.dll"))
                Tool("ln", "-s \"" + dll + "\" \"" + exeDir + "\"");
            const string json = "{\"Digest\":\"-\"}";
            var file = WriteFile("itr.json", json);
            RunAnswering(Path.Combine(exeDir, "DorriRex.exe"), true, out var boxes, Marker, "Gh", "None", file, "secret", "3");
            Assert.Equal(new[] { "Invalid argument provided..." }, boxes);
            Assert.Equal(json, File.ReadAllText(file));
        }

        [Fact]
        public void AnAutomationTaskRejectsAnUnknownBrowser()
        {
            // Two boxes are expected in this order: the message, then the browser name exactly as
            // given.
            RunAnswering("DorriRex.exe", true, out var boxes, Marker, "Download26As", "chrome", "params.txt");
            Assert.Equal(new[] { "Invalid Browser Selected", "chrome" }, boxes);
        }

        [Fact]
        public void OutsideTheIndianZoneTheUserIsToldAndTheTaskStillRuns()
        {
            const string json = "{\"Digest\":\"-\"}";
            var file = WriteFile("itr.json", json);
            // With TZ=UTC two boxes show, the zone message and then one starting "TimeZone
            // Error:", yet the digest is still stamped, so the file differs from what was written.
            RunAnswering("DorriRex.exe", false, out var boxes, Marker, "Gh", "None", file, "secret", "3");
            Assert.Equal(2, boxes.Count);
            Assert.Equal("Your timezone is not set as Indian Standard Time", boxes[0]);
            Assert.StartsWith("TimeZone Error:", boxes[1]);
            Assert.NotEqual(json, File.ReadAllText(file));
        }
    }
}
