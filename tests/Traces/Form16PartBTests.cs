// DownloadTds of Form 16 Part B on the TRACES stand-in: the Java helper utlF16Pb.jar beside the
// program (java named in javaPath.txt there, as a user without Java's registry entry does) unpacks
// the request's zip into the output folder and signs each PDF with the hard token the user picks.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Tests.OldPortal;
using Tests.Portal;
using Xunit;

namespace Tests.Traces
{
    public class Form16PartBTests : BrowserJob
    {
        [Fact]
        public async Task RequestTds_ThenDownloadTdsForm16PartB_PdfsAreSignedWithTheHardToken()
        {
            var reqFile = Path.Combine(Dir, "req.txt");
            var r = await Start(120000, "RequestTds", Param("Form16", "DEDUCTOR05", PortalJob.Password, reqFile, "ACME LTD", "BLRD06005A", "DSC", "202425", "Q4", "24Q"));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.True(File.Exists(reqFile), r.Output + AllMessages);
            var reqNo = File.ReadAllText(reqFile);

            var javaPath = Path.Combine(ProgramRunner.BinDir, "javaPath.txt");
            File.WriteAllText(javaPath, "/usr/bin/java");
            var oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Dir, "config"));   // a certificate store of its own, holding the user's one token
            try
            {
                using (var dsc = new DscCertificate())
                {
                    var picked = false;
                    bool PickHardToken()
                    {
                        if (picked || !Gui.Appears("^Select Signature$", 1)) return false;
                        var w = Gui.WaitWindow("^Select Signature$", 1000);
                        Gui.Appears("Chromium$", 15000);   // the browser the job opened first takes the focus when its window comes up
                        Thread.Sleep(1000);
                        Dialogs.Activate(w);
                        Gui.Click(w, 20, 104);   // Hard Token: the store's certificate, the first of the list
                        Thread.Sleep(300);
                        Gui.Click(w, 340, 162);
                        picked = true;
                        return true;
                    }
                    var folder = Path.Combine(Dir, "form16partb");
                    r = await Start(180000, PickHardToken, "DownloadTds", Param("Form16partb", "DEDUCTOR05", PortalJob.Password, "BLRD06005A", "202425", "Q4", "24Q", reqNo, folder), "ChromeI");
                    Assert.False(r.TimedOut, r.Output + AllMessages);
                    var pdfs = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf") : new string[0];
                    Assert.True(pdfs.Length > 0, r.Output + AllMessages + string.Join(",", Directory.GetFileSystemEntries(Dir, "*", SearchOption.AllDirectories)));
                    foreach (var pdf in pdfs)
                    {
                        var psi = new ProcessStartInfo("pdfsig", "\"" + pdf + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                        using (var p = Process.Start(psi))
                            Assert.Contains("Signer Certificate Common Name: " + dsc.Holder, p.StandardOutput.ReadToEnd());
                        Assert.Contains("TAN of the Deductor: BLRD06005A", PortalJob.PdfText(pdf));
                    }
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
                File.Delete(javaPath);
            }
        }
    }
}
