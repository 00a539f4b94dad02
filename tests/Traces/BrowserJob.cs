// Runs a DorriRex job that drives Chromium against the portal stand-in, as its users start it
// (IndianTimeJob): the driver for the installed Chromium in the program's folder under the name the
// program looks for (chromedriver<major version>.exe), a window manager running; the browser the
// job leaves open is closed after the test.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Tests.OldPortal;

namespace Tests.Traces
{
    public abstract class BrowserJob : IndianTimeJob
    {
        protected readonly string Dir = OldPortalUser.TempDir();

        readonly Process _windowManager;

        // The users' desktop has a window manager: the jobs maximize the browser, which Chromium
        // cannot do without one. It runs for this test only (other tests' clicks assume none).
        protected BrowserJob()
        {
            _windowManager = Process.Start(new ProcessStartInfo("openbox") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            Thread.Sleep(500);
            OldPortalUser.ChromeDriverInBin();
        }

        public override void Dispose()
        {
            OldPortalUser.CloseBrowser();
            try { _windowManager.Kill(); _windowManager.WaitForExit(5000); } catch (Exception) { }
            base.Dispose();
        }

        protected readonly List<string> Messages = new List<string>();   // texts of the boxes answered, in order

        // Starts the job and answers its dialogs until it ends.
        protected Task<RunResult> Start(int timeoutMs, params string[] args) => Start(timeoutMs, null, args);

        protected Task<RunResult> Start(int timeoutMs, Func<bool> step, params string[] args)
        {
            var run = OldPortalUser.Start("DorriRex.exe", null, timeoutMs, new[] { "Hello.123" }.Concat(args).ToArray());
            Dialogs.Answer(() => run.IsCompleted, Messages, step);
            return run;
        }

        protected string AllMessages { get { lock (Messages) return string.Join(" | ", Messages); } }

        protected string Param(params string[] lines)
        {
            var f = Path.Combine(Dir, "param.txt");
            File.WriteAllLines(f, lines);
            return f;
        }
    }
}
