/*
 * Lists the installed browsers with their versions. Here a browser counts as installed when its
 * program is found on the PATH (or in /usr/bin), and the version is read from `<program>
 * --version`. Chromium is the Chrome build of this platform, so it is listed under a Chrome name,
 * which is what the callers look for before they pick the matching chromedriver.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace DorriRex
{
    public class BrowserHelper
    {
        public string Name { get; set; }
        public string Version { get; set; }

        private static readonly string[,] _programs =
        {
            { "Google Chrome", "google-chrome" },
            { "Google Chrome", "google-chrome-stable" },
            { "Chrome (Chromium)", "chromium" },
            { "Chrome (Chromium)", "chromium-browser" },
            { "Mozilla Firefox", "firefox" }
        };

        public static List<BrowserHelper> GetBrowsers()
        {
            var browsers = new List<BrowserHelper>();
            for (int i = 0; i < _programs.GetLength(0); i++)
            {
                string name = _programs[i, 0];
                if (browsers.Exists(c => c.Name == name)) continue;
                string path = FindProgram(_programs[i, 1]);
                if (path == null) continue;
                string version = ReadVersion(path);
                if (version != null)
                    browsers.Add(new BrowserHelper { Name = name, Version = version });
            }
            return browsers;
        }

        private static string FindProgram(string program)
        {
            var dirs = new List<string>((Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator));
            dirs.Add("/usr/bin");
            foreach (var dir in dirs)
            {
                if (dir.Length == 0) continue;
                string path = Path.Combine(dir, program);
                if (File.Exists(path)) return path;
            }
            return null;
        }

        private static string ReadVersion(string path)
        {
            try
            {
                var psi = new ProcessStartInfo(path, "--version")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
                using (var p = Process.Start(psi))
                {
                    string output = p.StandardOutput.ReadToEnd();
                    if (!p.WaitForExit(15000)) p.Kill();
                    var m = Regex.Match(output, @"\d+(\.\d+)+");
                    return m.Success ? m.Value : null;
                }
            }
            catch
            {
                return null;
            }
        }

        // A driver unpacked from its zip has no execute bit on Unix, where the zip keeps none; Windows needs nothing.
        public static void MarkExecutable(string path)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix && File.Exists(path))
                Process.Start("chmod", "+x \"" + path.Replace('\\', '/') + "\"").WaitForExit();
        }
    }
}
