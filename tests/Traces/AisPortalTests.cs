// DownloadTis and DownloadAis's open mode: the e-filing sign-in and AIS hand-off over the API, then
// the AIS portal in the browser: TIS or AIS card, download, the password taken off at the user's Yes.
using System.IO;
using System.Threading.Tasks;
using Tests.OldPortal;
using Tests.Portal;
using Xunit;

namespace Tests.Traces
{
    public class AisPortalTests : BrowserJob
    {
        [Fact]
        public async Task DownloadTis_DownloadsTheTisPdfAndRemovesItsPassword()
        {
            var output = Path.Combine(Dir, "tis");
            var r = await Start(150000, "DownloadTis", "AAAPA8001A", PortalJob.Password, "AAAPA8001A", "2023-2024", "PDF", output, "aaapa8001a01011980");
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Contains("TIS report downloaded...", r.Output);
            Assert.Equal("AIS TIS download user=AAAPA8001A fy=2023-24", OldPortalUser.WaitLogLine("AIS TIS download user=AAAPA8001A", 1000));
            Assert.Contains("Financial Year: 2023-24", PortalJob.PdfText(output + ".pdf"));
            Assert.False(File.Exists(Path.Combine(Dir, "XXXPA8001AX_2023-24_TIS.pdf")));
        }
    
        [Fact]
        public async Task DownloadAis_WithoutActivityHistoryFallsBackToThePortalPage()
        {
            var output = Path.Combine(Dir, "ais");
            var r = await Start(150000, "DownloadAis", "AAAPA5000A", PortalJob.Password, "AAAPA5000A", "2023-2024", "PDF", output, "aaapa5000a01011980");
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Contains("AIS report downloaded...", r.Output);
            Assert.Equal("AIS AIS download user=AAAPA5000A fy=2023-24", OldPortalUser.WaitLogLine("AIS AIS download user=AAAPA5000A", 1000));
            Assert.Contains("Annual Information Statement (AIS)", PortalJob.PdfText(output + ".pdf"));
        }
    }
}
