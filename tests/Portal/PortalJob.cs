// Runs a DorriRex job against the portal stand-in (the tests run inside stubs/Portal/run-with-portal.sh)
// and answers its dialogs as a user would, from outside the process with xdotool: each message box
// is copied with Ctrl+C (Mono's message box puts its text on the clipboard), kept, and closed by a click
// on its button (No where the test asks for it); an OTP prompt gets the OTP the stand-in issued
// (PORTAL_RECORD/otp.txt); a list to pick from gets its first entry.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests.Portal
{
    public sealed class JobRun
    {
        public RunResult Result;
        public List<string> Messages = new List<string>();   // message box texts, in order
        public List<string> Requests = new List<string>();   // "METHOD url" lines the stand-in received during the run
        public string AllMessages => string.Join(" | ", Messages);
    }

    public static class PortalJob
    {
        public const string Password = "Portal@123";   // the stand-in's password for every user id

        public static string Record => Environment.GetEnvironmentVariable("PORTAL_RECORD");

        // A Yes/No box whose text holds this is answered No during the next Run, which clears it.
        public static string AnswerNoTo;

        public static string TempDir()
        {
            // inside the run's record folder, which the start script removes at the end
            var d = Path.Combine(Record, "test-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(d);
            return d;
        }

        static string[] LogLines()
        {
            var f = Path.Combine(Record, "requests.log");
            return File.Exists(f) ? File.ReadAllLines(f) : new string[0];
        }

        // The body the stand-in received in the last request to a URL ending with pathEnd, during the run.
        public static string LastBody(JobRun run, string pathEnd)
        {
            var line = run.Requests.LastOrDefault(l => l.EndsWith(pathEnd));
            if (line == null) return null;
            var seq = line.Substring(0, 4);
            var f = Directory.GetFiles(Record, seq + "-*.body").FirstOrDefault();
            return f == null ? "" : File.ReadAllText(f);
        }

        // The text of a PDF (poppler's pdftotext), or null when it cannot be read without a password.
        public static string PdfText(string pdf)
        {
            var psi = new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var p = Process.Start(psi))
            {
                var o = p.StandardOutput.ReadToEnd();
                p.WaitForExit(10000);
                return p.ExitCode == 0 ? o : null;
            }
        }

        public static JobRun Run(int timeoutMs, params string[] args)
        {
            Assert.NotNull(Record);
            var before = LogLines().Length;
            var run = new JobRun();
            var done = false;
            var watcher = new Thread(() => AnswerDialogs(run, () => done));
            watcher.SetApartmentState(ApartmentState.STA);
            watcher.IsBackground = true;
            watcher.Start();
            try { run.Result = ProgramRunner.Run("DorriRex.exe", null, timeoutMs, new[] { "Hello.123" }.Concat(args).ToArray()); }
            finally { done = true; watcher.Join(5000); AnswerNoTo = null; }
            run.Requests = LogLines().Skip(before).Where(l => l.Length > 5 && char.IsDigit(l[0])).Select(l => l).ToList();
            return run;
        }

        static string Xdo(params string[] args)
        {
            var psi = new ProcessStartInfo("xdotool", string.Join(" ", args)) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var p = Process.Start(psi))
            {
                var o = p.StandardOutput.ReadToEnd();
                p.WaitForExit(5000);
                return o.Trim();
            }
        }

        // Polls for dialogs: the OTP prompt gets the OTP; a message box (found by its OK/Yes button)
        // is copied to the clipboard with Ctrl+C, kept, and closed by a click on that button.
        static void AnswerDialogs(JobRun run, Func<bool> done)
        {
            while (!done())
            {
                Thread.Sleep(500);
                var otpWin = Find("^Enter (OTP|EVC)$");
                if (otpWin != null)
                {
                    var otp = File.ReadAllText(Path.Combine(Record, "otp.txt")).Trim();
                    Xdo("windowfocus", otpWin); Xdo("type", otp); Thread.Sleep(300); Xdo("key", "Return");
                    Thread.Sleep(1000);
                    continue;
                }
                var select = Find("^Select$");           // a list to pick from: take the first entry
                if (select != null)
                {
                    Xdo("windowfocus", select); Xdo("key", "Down"); Thread.Sleep(300);
                }
                var btn = Find("^(OK|Yes)$");
                if (btn == null) continue;
                Xdo("key", "--window", btn, "ctrl+c");
                Thread.Sleep(300);
                string text = null;
                try { text = Clipboard.GetText(); } catch { }
                if (text != null && text.StartsWith("---"))
                {
                    var parts = text.Replace("\r", "").Split(new[] { "---------------------------" }, StringSplitOptions.None);
                    lock (run.Messages) run.Messages.Add(parts.Length > 2 ? parts[2].Trim() : text.Trim());
                }
                var no = AnswerNoTo != null && text != null && text.Contains(AnswerNoTo) ? Find("^No$") : null;
                Xdo("mousemove", "--window", no ?? btn, "3", "3", "click", "1");
                Thread.Sleep(500);
            }
        }

        static string Find(string namePattern) =>
            Xdo("search", "--onlyvisible", "--name", "\"" + namePattern + "\"").Split('\n').FirstOrDefault(s => s.Length > 0);
    }
}
