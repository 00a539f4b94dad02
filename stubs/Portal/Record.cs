// Part of the portal stand-in: keeps what the programs send (one file per request body, plus a
// log line per request) and the values the stand-in issues (OTP, captcha), in PORTAL_RECORD.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Portal
{
    public static class Record
    {
        static readonly object Gate = new object();
        static int _seq;

        public static string Folder
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("PORTAL_RECORD");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "portal-record");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void Log(string line)
        {
            lock (Gate) File.AppendAllText(Path.Combine(Folder, "requests.log"), line + "\n");
        }

        // Saves the body as <seq>-<host><path>.body and logs "<seq> METHOD https://host/path?query".
        public static async Task Request(HttpContext ctx)
        {
            var req = ctx.Request;
            req.EnableBuffering();
            var ms = new MemoryStream();
            await req.Body.CopyToAsync(ms);
            req.Body.Position = 0;
            var n = Interlocked.Increment(ref _seq);
            var url = req.Scheme + "://" + req.Host.Host + req.Path + req.QueryString;
            var name = n.ToString("D4") + "-" + Safe(req.Host.Host + req.Path);
            if (ms.Length > 0) File.WriteAllBytes(Path.Combine(Folder, name + ".body"), ms.ToArray());
            Log(n.ToString("D4") + " " + req.Method + " " + url);
        }

        static string Safe(string s)
        {
            var sb = new StringBuilder();
            foreach (var c in s) sb.Append(char.IsLetterOrDigit(c) || c == '.' || c == '-' ? c : '_');
            return sb.Length > 120 ? sb.ToString(0, 120) : sb.ToString();
        }

        // Issues a fresh value of the given kind ("otp", "captcha") and keeps it in <kind>.txt,
        // so that a test can type what the stand-in issued, as a user would.
        public static string Issue(string kind, int digits = 6)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < digits; i++) sb.Append((char)('0' + RandomNumberGenerator.GetInt32(10)));
            var value = sb.ToString();
            lock (Gate) File.WriteAllText(Path.Combine(Folder, kind + ".txt"), value);
            return value;
        }

        public static string Issued(string kind)
        {
            var f = Path.Combine(Folder, kind + ".txt");
            lock (Gate) return File.Exists(f) ? File.ReadAllText(f).Trim() : null;
        }
    }
}
