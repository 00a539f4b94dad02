// What the person at the browser does on the old e-filing portal stand-in while a program drives
// Chromium: reads the captcha the stand-in issued (PORTAL_RECORD/captcha.txt) and types it into the
// login page, presses the page's Submit bar; and afterwards closes the browser the program left open
// (the chromedriver and Chromium processes on this test's own X display).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Tests.OldPortal
{
    public static class OldPortalUser
    {
        public static string Record => Environment.GetEnvironmentVariable("PORTAL_RECORD");

        public static string Captcha() => File.ReadAllText(Path.Combine(Record, "captcha.txt")).Trim();

        public static string[] Log() =>
            File.Exists(Path.Combine(Record, "requests.log")) ? File.ReadAllLines(Path.Combine(Record, "requests.log")) : new string[0];

        public static string TempDir()
        {
            var d = Path.Combine(Path.GetTempPath(), "oldportal-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(d);
            return d;
        }

        // The program has typed the user id, password and date of birth; Tab leads on to the captcha
        // (two Tabs from the password), Enter submits the login form. Without a text it types the
        // captcha the stand-in showed.
        public static void TypeCaptcha(string text = null, int tabs = 1)
        {
            var win = Gui.WaitWindow("^Login", 60000);
            Thread.Sleep(1500);
            var captcha = text ?? Captcha();
            Xdo("windowfocus", win);
            for (int i = 0; i < tabs; i++) Gui.Key("Tab");
            Gui.Type(captcha);
            Gui.Key("Return");
        }

        // DorriRex shows the captcha in its "Enter Captcha" window, the text box focused.
        public static void TypeCaptchaInWindow(string text = null)
        {
            var win = Gui.WaitWindow("^Enter Captcha$", 90000);
            Thread.Sleep(1000);
            Xdo("windowfocus", win);
            Gui.Type(text ?? Captcha());
            Gui.Key("Return");
        }

        // The Submit bar runs along the bottom of the page.
        public static void PressSubmit(string pageTitle)
        {
            var win = Gui.WaitWindow("^" + pageTitle, 30000);
            var geo = Xdo("getwindowgeometry", "--shell", win).Split('\n');
            int W(string k) => int.Parse(geo.First(l => l.StartsWith(k + "=")).Substring(k.Length + 1));
            Gui.Click(win, W("WIDTH") / 2, W("HEIGHT") - 40);
        }

        // Waits until the stand-in has logged a line that starts with the prefix, and returns it.
        public static string WaitLogLine(string prefix, int timeoutMs = 30000)
        {
            var until = DateTime.Now.AddMilliseconds(timeoutMs);
            do
            {
                var line = Log().LastOrDefault(l => l.StartsWith(prefix));
                if (line != null) return line;
                Thread.Sleep(300);
            } while (DateTime.Now < until);
            return null;
        }

        // Starts `mono bin/<exe> args` in bin/ with MONO_IOMAP=all as ProgramRunner does, but with the
        // output in a file: the chromedriver the program leaves running for the user keeps its pipes.
        public static Task<RunResult> Start(string exe, string stdin, int timeoutMs, params string[] args)
        {
            var dir = TempDir();
            File.WriteAllText(Path.Combine(dir, "in.txt"), stdin ?? "");
            var psi = new ProcessStartInfo("sh")
            {
                UseShellExecute = false,
                WorkingDirectory = ProgramRunner.BinDir,
                Arguments = "-c 'exec mono --debug \"$0\" \"$@\" < " + dir + "/in.txt > " + dir + "/out.txt 2>&1' \"" +
                            Path.Combine(ProgramRunner.BinDir, exe) + "\"" + string.Concat(args.Select(a => " \"" + a.Replace("\"", "\\\"") + "\"")),
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Task.Run(() =>
            {
                using (var p = Process.Start(psi))
                {
                    var done = p.WaitForExit(timeoutMs);
                    if (!done) { try { p.Kill(); } catch { } p.WaitForExit(5000); }
                    return new RunResult { ExitCode = done ? p.ExitCode : -1, TimedOut = !done, Output = File.ReadAllText(Path.Combine(dir, "out.txt")) };
                }
            });
        }

        // The driver for the installed Chromium in the program's folder under the name DorriRex looks
        // for (chromedriver<major version>.exe), as on the users' machines; without it DorriRex first
        // tries to download one.
        public static string ChromeDriverInBin()
        {
            var psi = new ProcessStartInfo("chromium", "--version") { UseShellExecute = false, RedirectStandardOutput = true };
            string version;
            using (var p = Process.Start(psi)) { version = p.StandardOutput.ReadToEnd(); p.WaitForExit(15000); }
            var driver = Path.Combine(ProgramRunner.BinDir, "chromedriver" + System.Text.RegularExpressions.Regex.Match(version, @"(\d+)\.").Groups[1].Value + ".exe");
            if (!File.Exists(driver))
                Process.Start("ln", "-sf /usr/bin/chromedriver \"" + driver + "\"").WaitForExit();
            return driver;
        }

        public static void CloseBrowser()
        {
            var display = Environment.GetEnvironmentVariable("DISPLAY");
            foreach (var dir in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
            {
                try
                {
                    var cmd = File.ReadAllText(Path.Combine(dir, "cmdline"));
                    if (!cmd.Contains("chromedriver") && !cmd.Contains("chromium")) continue;
                    var env = File.ReadAllText(Path.Combine(dir, "environ")).Split('\0');
                    if (!env.Contains("DISPLAY=" + display)) continue;
                    Process.GetProcessById(int.Parse(Path.GetFileName(dir))).Kill();
                }
                catch (Exception) { }
            }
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
    }
}
