// Answers a running job's dialogs as its user would, until done() is true: the captcha box gets the
// captcha the stand-in issued (PORTAL_RECORD/captcha.txt, as read off the image), the OTP prompt
// the OTP it issued (otp.txt), and every message box is read (Mono's box copies its text with
// Ctrl+C) and closed with OK, or answered Yes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Tests.Portal;

namespace Tests.Traces
{
    public static class Dialogs
    {
        // step (when given) does what else the user does; while it returns true, nothing else is answered.
        public static Thread Answer(Func<bool> done, List<string> messages, Func<bool> step = null)
        {
            var t = new Thread(() =>
            {
                while (!done())
                {
                    try
                    {
                        Thread.Sleep(300);
                        if (step != null && step()) continue;
                        if (Gui.Appears("^Enter Captcha$", 1))
                        {
                            Thread.Sleep(500);
                            var box = Gui.WaitWindow("^Enter Captcha$", 1000);
                            Activate(box);
                            Gui.Click(box, 20, 100);
                            Gui.Type(Issued("captcha"));
                            Gui.Click(box, 230, 130);
                            Thread.Sleep(1000);
                            continue;
                        }
                        if (Gui.Appears("^Enter OTP$", 1))
                        {
                            Thread.Sleep(500);
                            Activate(Gui.WaitWindow("^Enter OTP$", 1000));
                            Gui.Type(Issued("otp"));
                            Gui.Key("Return");
                            Thread.Sleep(1000);
                            continue;
                        }
                        if (!Gui.Appears("^(OK|Yes)$", 1)) continue;
                        Thread.Sleep(800);   // the captcha form's own OK may show before its title, and so may the step's window's
                        if (Gui.Appears("^Enter (Captcha|OTP)$", 1) || step != null && step()) continue;
                        var ok = Gui.WaitWindow("^(OK|Yes)$", 1000);
                        Xdo("key --window " + ok + " ctrl+c");
                        Thread.Sleep(200);
                        string text = null;
                        try { text = Clipboard.GetText(); } catch { }
                        var parts = (text ?? "").Replace("\r", "").Split(new[] { "---------------------------" }, StringSplitOptions.None);
                        lock (messages) messages.Add(parts.Length > 2 ? parts[2].Trim() : (text ?? "").Trim());
                        Gui.Click(ok, 3, 3);
                    }
                    catch (TimeoutException) { }   // a window that closed while it was being answered
                }
            }) { IsBackground = true };
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            return t;
        }

        // The window gets the keyboard: raised and focused through the window manager when one runs.
        public static void Activate(string win)
        {
            Xdo("windowactivate --sync " + win);
            Xdo("windowfocus --sync " + win);
        }

        static string Issued(string kind) => File.ReadAllText(Path.Combine(PortalJob.Record, kind + ".txt")).Trim();

        static void Xdo(string args)
        {
            using (var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
                p.WaitForExit(5000);
        }
    }
}
