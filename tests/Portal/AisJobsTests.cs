// DorriRex jobs on the AIS service (through the e-filing portal's hand-off), against the stand-in.
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Portal
{
    public class AisJobsTests
    {
        [Fact]
        public void DownloadAis_AsksForThePdfThenSavesItWithoutItsPassword()
        {
            var dir = PortalJob.TempDir();
            var run = PortalJob.Run(180000, "DownloadAis", "AAAPA7001A", PortalJob.Password, "AAAPA7001A", "2024-2025", "PDF", Path.Combine(dir, "ais"), "aaapa7001a01011980");
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            Assert.Contains("Request to download AIS has been placed.", run.Messages);
            Assert.Contains("\"fileName\":\"XXXPA7001X_2024-25_AIS.pdf\"", PortalJob.LastBody(run, "/ais/data/download/activityHistoryPDF"));
            Assert.Contains("Annual Information Statement (AIS)", PortalJob.PdfText(Path.Combine(dir, "ais.pdf")));
            Assert.Contains("AIS report downloaded...", run.Messages);
        }

        [Fact]
        public void DownloadTisSaleDetails_WritesSalesAndDividendCsv()
        {
            var dir = PortalJob.TempDir();
            var run = PortalJob.Run(120000, "DownloadTisSaleDetails", "AAAPT6001A", PortalJob.Password, "AAAPT6001A", "2024-25", dir);
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            var sales = File.ReadAllLines(Path.Combine(dir, "AAAPT6001A_tisDetails.csv"));
            Assert.StartsWith("1,SFT,SFT-018(M),Sale of units of mutual fund,STAND-IN AMC,Sales consideration,250000,STAND-IN AMC (S01),15/06/2024,", sales[1]);
            var div = File.ReadAllLines(Path.Combine(dir, "AAAPT6001A_dividendDetails.csv"));
            Assert.Contains(div, l => l.Contains("Q2") && l.Contains("12000") && l.Contains("1200"));
            Assert.Contains(run.Requests, r => r.EndsWith("/ais/26as/l2/details"));
        }

        [Fact]
        public void DownloadTisSaleDetailsOfPdf_WritesTheSummaryAndDetailTables()
        {
            var dir = PortalJob.TempDir();
            var run = PortalJob.Run(120000, "DownloadTisSaleDetailsOfPdf", "AAAPT6002A", PortalJob.Password, "AAAPT6002A", "2024-25", dir);
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            var summary = File.ReadAllLines(Path.Combine(dir, "AAAPT6002A_tisSummary_pdf.csv"));
            Assert.Equal(new[] { "S.No,Information Category,Processed Value,Derived Value", "1,Salary,900000,900000", "2,Dividend,12000,12000" }, summary.Where(l => l.Length > 0));
            Assert.Contains("1,MUMA12345A,STAND-IN LTD,12000", File.ReadAllText(Path.Combine(dir, "AAAPT6002A_tisDetails_pdf.csv")));
        }
    }
}
