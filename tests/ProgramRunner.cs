// Runs one of the three programs from the shared output folder the way its users start it:
// `mono <exe> args...` with MONO_IOMAP=all, answering stdin where the program waits for a key.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Tests
{
    public sealed class RunResult
    {
        public int ExitCode;
        public string Output;
        public bool TimedOut;
    }

    public static class ProgramRunner
    {
        /// <summary>
        /// Walks up from the test binaries' folder to the first folder that holds
        /// Directory.Build.props, the repository root.
        /// </summary>
        public static string RepoRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Directory.Build.props")))
                    dir = dir.Parent;
                return dir.FullName;
            }
        }

        public static string BinDir => Path.Combine(RepoRoot, "bin");

        public static RunResult Run(string exe, string stdin, int timeoutMs, params string[] args)
        {
            var psi = new ProcessStartInfo("mono")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = BinDir,
            };
            // --debug comes before the program path; each argument is quoted with its inner quotes
            // backslash-escaped, so a"b becomes "a\"b".
            var sb = new StringBuilder("--debug \"" + Path.Combine(BinDir, exe) + "\"");
            foreach (var a in args) sb.Append(" \"").Append(a.Replace("\"", "\\\"")).Append('"');
            psi.Arguments = sb.ToString();
            // Makes Mono ignore case and path separator differences in file paths, as users' runs
            // do.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            var output = new StringBuilder();
            var outEnd = new System.Threading.ManualResetEvent(false);
            var errEnd = new System.Threading.ManualResetEvent(false);
            using (var p = new Process { StartInfo = psi })
            {
                // Both streams go into one builder under a lock because the events arrive on
                // different threads; a null Data marks the end of a stream and sets its event.
                p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); else outEnd.Set(); };
                p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); else errEnd.Set(); };
                p.Start();
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                if (stdin != null) p.StandardInput.Write(stdin);
                // Stdin is always closed, so a program waiting for a key reads end of input
                // instead of blocking.
                p.StandardInput.Close();
                var done = p.WaitForExit(timeoutMs);
                // On timeout the process is killed, ignoring errors if it has already exited, and
                // then given five more seconds.
                if (!done) { try { p.Kill(); } catch { } p.WaitForExit(5000); }
                // A child the program left running (a browser driver) may hold the output open: wait a bounded time.
                outEnd.WaitOne(5000);
                errEnd.WaitOne(5000);
                // A run that timed out reports exit code -1.
                lock (output)
                    return new RunResult { ExitCode = done ? p.ExitCode : -1, Output = output.ToString(), TimedOut = !done };
            }
        }
    }
}
