// GetAadhaarZip on the UIDAI offline e-KYC stand-in: captcha, OTP, the zip written as it came.
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Tests.Portal;
using Xunit;

namespace Tests.Traces
{
    /// <summary>
    /// Inheriting IndianTimeJob gives each test the Indian time zone and the MessageBox trace while
    /// it runs, and puts both variables back when xUnit disposes the instance.
    /// </summary>
    public class UidaiTests : IndianTimeJob
    {
        /// <summary>
        /// The dialog texts from every run in one test go into this one list through
        /// Dialogs.Answer.
        /// </summary>
        readonly List<string> _messages = new List<string>();

        RunResult Run(params string[] args) => Run(null, args);

        /// <summary>
        /// The program always gets "Hello.123" ahead of the given arguments and has 90 seconds. The
        /// finally block sets done even when the run throws, so the answering thread's stop
        /// condition turns true; the Join is capped at five seconds so a stuck thread cannot hold
        /// up the test.
        /// </summary>
        RunResult Run(Func<bool> step, params string[] args)
        {
            var done = false;
            var t = Dialogs.Answer(() => done, _messages, step);
            try { return ProgramRunner.Run("DorriRex.exe", null, 90000, new[] { "Hello.123" }.Concat(args).ToArray()); }
            finally { done = true; t.Join(5000); }
        }

        // "<name>\n<text>" of the zip's only entry
        static string OnlyEntry(string zip)
        {
            // namelist is unpacked into a single name, so a zip with no entries or with several
            // makes Python fail and the output comes back empty. The file is not a zip at all in
            // the same case.
            var psi = new ProcessStartInfo("python3", "-c \"import sys,zipfile; z=zipfile.ZipFile(sys.argv[1]); n,=z.namelist(); sys.stdout.write(n+'\\n'+z.read(n).decode())\" \"" + zip + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                var text = p.StandardOutput.ReadToEnd();
                // Standard output is read to its end before the wait, so a full pipe cannot block
                // the child while we wait on it.
                p.WaitForExit(10000);
                return text;
            }
        }

        [Fact]
        public void GetAadhaarZip_WritesTheEkycZipAfterCaptchaAndOtp()
        {
            var zip = Path.Combine(PortalJob.TempDir(), "ekyc.zip");
            // The file written beforehand is not a zip, so OnlyEntry only passes if the job
            // replaced it.
            File.WriteAllText(zip, "old");
            var r = Run("GetAadhaarZip", "999911112345", zip);
            Assert.False(r.TimedOut, r.Output);
            Assert.Contains("File Downloaded...", r.Output);
            var entry = OnlyEntry(zip);
            Assert.StartsWith("offlineaadhaar", entry);
            // The reference id begins with 2345, the last four digits of 999911112345.
            Assert.Contains("referenceId=\"2345", entry);
            Assert.Contains("UIDAI e-KYC zip uid=999911112345 shareCode=1234", File.ReadAllText(Path.Combine(PortalJob.Record, "requests.log")));
        }

        // The user got an OTP and left its prompt empty; on the next run the captcha is mistyped, so no
        // OTP is sent, and the one received before is refused: no file.
        [Fact]
        public void GetAadhaarZip_AWrongCaptchaSendsNoOtpAndTheEarlierOneIsRefused()
        {
            var zip = Path.Combine(PortalJob.TempDir(), "ekyc.zip");
            var answered = false;
            // The step returns false until the OTP prompt shows. It then presses Return on the
            // empty prompt once, and the answered flag keeps it from acting again.
            var r = Run(() =>
            {
                if (answered || !Gui.Appears("^Enter OTP$", 1)) return false;
                Thread.Sleep(500);
                // A timeout means the prompt closed between the two checks, so the step reports
                // nothing done and is polled again.
                try { Dialogs.Activate(Gui.WaitWindow("^Enter OTP$", 1000)); }
                catch (TimeoutException) { return false; }
                Gui.Key("Return");
                return answered = true;
            }, "GetAadhaarZip", "999911116789", zip);
            Assert.False(r.TimedOut, r.Output);
            Assert.Contains("UIDAI OTP sent uid=999911116789", File.ReadAllText(Path.Combine(PortalJob.Record, "requests.log")));
            Assert.False(File.Exists(zip));

            var mistyped = false;
            // The second run uses the same number. It types the text from captcha.txt with a "0"
            // appended, so the captcha is wrong, between clicks at fixed offsets inside the
            // captcha window.
            r = Run(() =>
            {
                if (mistyped || !Gui.Appears("^Enter Captcha$", 1)) return false;
                Thread.Sleep(500);
                string box;
                try { box = Gui.WaitWindow("^Enter Captcha$", 1000); }
                catch (TimeoutException) { return false; }
                Dialogs.Activate(box);
                Gui.Click(box, 20, 100);
                Gui.Type(File.ReadAllText(Path.Combine(PortalJob.Record, "captcha.txt")).Trim() + "0");
                Gui.Click(box, 230, 130);
                return mistyped = true;
            }, "GetAadhaarZip", "999911116789", zip);
            Assert.False(r.TimedOut, r.Output);
            Assert.Contains("Try again...", r.Output);
            Assert.False(File.Exists(zip));
        }

        [Fact]
        public void GetAadhaarZip_NumberWithoutMobileStopsBeforeTheOtpAndLeavesNoFile()
        {
            var zip = Path.Combine(PortalJob.TempDir(), "ekyc.zip");
            File.WriteAllText(zip, "old");
            var r = Run("GetAadhaarZip", "999911110000", zip);
            Assert.False(r.TimedOut, r.Output);
            // The failure message keeps only the first 40 output lines, leaving out exception and
            // stack-trace lines.
            Assert.True(r.Output.Contains("Aadhaar number does not have mobile number."), string.Join("\n", r.Output.Split('\n').Where(l => !l.Contains("EXCEPTION handling") && !l.StartsWith("  at ")).Take(40)));
            // The "old" file written above is gone, so the job removes what was at the path when
            // it stops.
            Assert.False(File.Exists(zip));
        }
    }
}
