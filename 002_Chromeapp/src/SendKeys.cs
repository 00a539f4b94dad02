/*
 * Keystrokes for the window that has focus, as System.Windows.Forms.SendKeys.SendWait types them
 * on Windows. Mono's SendKeys only reaches Mono's own windows, so on X11 the same keys go to the
 * focused window (Chrome, or Chrome's file dialog) through xdotool. Only the SendKeys syntax the
 * jobs use is read: the modifiers ^ (Ctrl), % (Alt), + (Shift), {ESC}, {ENTER}, {TAB} and plain text.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Chromeapp
{
    static class SendKeys
    {
        public static void SendWait(string keys)
        {
            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                System.Windows.Forms.SendKeys.SendWait(keys);
                return;
            }
            var text = new StringBuilder();
            var mods = "";
            for (int i = 0; i < keys.Length; i++)
            {
                var c = keys[i];
                string key = null;
                if (c == '^' || c == '%' || c == '+')
                {
                    mods += c == '^' ? "ctrl+" : c == '%' ? "alt+" : "shift+";
                    continue;
                }
                if (c == '{')
                {
                    var end = keys.IndexOf('}', i + 1);
                    var name = keys.Substring(i + 1, end - i - 1).ToUpperInvariant();
                    i = end;
                    key = name == "ESC" ? "Escape" : name == "ENTER" ? "Return" : name == "TAB" ? "Tab" : name;
                }
                else if (c == '~') key = "Return";
                else if (mods != "") key = c == ' ' ? "space" : c.ToString();
                if (key == null)
                {
                    text.Append(c);
                    continue;
                }
                Type(text);
                Xdotool("key " + mods + key);
                mods = "";
            }
            Type(text);
        }

        /// <summary>
        /// The text with SendKeys' special characters put in braces, so that SendWait types it as it stands.
        /// </summary>
        public static string Literal(string text)
        {
            return string.Concat(text.Select(c => "+^%~(){}[]".IndexOf(c) >= 0 ? "{" + c + "}" : c.ToString()));
        }

        static void Type(StringBuilder text)
        {
            if (text.Length == 0) return;
            Xdotool("type --delay 30 -- \"" + text.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
            text.Clear();
        }

        static void Xdotool(string args)
        {
            using (var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
                p.WaitForExit();
        }
    }
}
