// RequestForm26As and DownloadForm26AsRequest on the TRACES stand-in, run one after the other as a
// taxpayer does: the request number written by the first is the one the second downloads, and the
// Automation task TdsCpcDownloadPage downloads again.
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Tests.Portal;
using Xunit;

namespace Tests.Traces
{
    public class Form26AsTests : BrowserJob
    {
        [Fact]
        public async Task RequestForm26As_ThenDownloadForm26AsRequest_GetsTheStatementZip()
        {
            var reqFile = Path.Combine(Dir, "req.txt");
            var r = await Start(120000, "RequestForm26As", "ChromeI", "AAAPT5001A", PortalJob.Password, "AAAPT5001A", "2024", reqFile);
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.True(File.Exists(reqFile), r.Output + AllMessages);
            var reqNo = File.ReadAllText(reqFile);
            Assert.Matches("^[0-9]{9}$", reqNo);
            Assert.Contains("Request Number is " + reqNo, r.Output);

            var zip = Path.Combine(Dir, "out", "26as.zip");
            r = await Start(120000, "DownloadForm26AsRequest", "ChromeI", "AAAPT5001A", PortalJob.Password, "AAAPT5001A", reqNo, zip);
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.True(File.Exists(zip), r.Output + AllMessages);
            Assert.Contains("Permanent Account Number (PAN)^AAAPT5001A", Statement(zip));
            // no deductor named this PAN: the TDS row the stand-in makes from the PAN and year (README)
            Assert.Contains("\r\n1^DEDUCTOR AAAP05001A^AAAP05001A^600000.00^6000.00^6000.00", Statement(zip));

            // The Automation task TdsCpcDownloadPage downloads the same request from its parameter file.
            var zip2 = Path.Combine(Dir, "26as-task.zip");
            r = await Start(120000, "TdsCpcDownloadPage", "None", Param("AAAPT5001A", PortalJob.Password, "AAAPT5001A", reqNo, zip2));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Equal(Statement(zip), Statement(zip2));
        }

        static string Statement(string zip)
        {
            var psi = new ProcessStartInfo("unzip", "-p \"" + zip + "\" AAAPT5001A-2024.txt") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
                return p.StandardOutput.ReadToEnd();
        }
    }
}
