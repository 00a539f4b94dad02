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

            // password removal declined: the PDF is saved as it came, still protected
            PortalJob.AnswerNoTo = "Do you want to remove password from file";
            run = PortalJob.Run(180000, "DownloadAis", "AAAPA7001A", PortalJob.Password, "AAAPA7001A", "2024-2025", "PDF", Path.Combine(dir, "ais2"), "aaapa7001a01011980");
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            Assert.True(File.Exists(Path.Combine(dir, "ais2.pdf")), run.AllMessages);
            Assert.Null(PortalJob.PdfText(Path.Combine(dir, "ais2.pdf")));
        }

        // The stand-in's figures of a PAN (four digits n) for a financial year starting in y: y - 2000 units
        // sold at n x 10, TDS n + y - 2000 on a dividend ten times that, salary n x 100 + (y - 2000) x 10000,
        // payers' TANs MUM<kind><n><last digit of y>A.
        static long Sale(int n, int y) => (y - 2000) * n * 10L;
        static long Tds(int n, int y) => n + y - 2000;
        static long Salary(int n, int y) => n * 100L + (y - 2000) * 10000L;

        [Fact]
        public void DownloadTisSaleDetails_WritesSalesAndDividendCsv()
        {
            var dir = PortalJob.TempDir();
            var run = PortalJob.Run(120000, "DownloadTisSaleDetails", "AAAPT6001A", PortalJob.Password, "AAAPT6001A", "2023-24", dir);
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            var sales = File.ReadAllLines(Path.Combine(dir, "AAAPT6001A_tisDetails.csv"));
            Assert.StartsWith("1,SFT,SFT-018(M),Sale of units of mutual fund,AMC MUMF60013A,Sales consideration," + Sale(6001, 2023) + ",AMC MUMF60013A (MUMF60013A),15/06/2023,", sales[1]);
            Assert.Contains("," + (2023 - 2000) + "," + 6001 * 10 + "," + Sale(6001, 2023) + ",", sales[1]);
            var div = File.ReadAllLines(Path.Combine(dir, "AAAPT6001A_dividendDetails.csv"));
            Assert.Contains(div, l => l.Contains(",Q2,20/09/2023," + Tds(6001, 2023) * 10 + "," + Tds(6001, 2023) + "," + Tds(6001, 2023) + ","));
            Assert.Contains(run.Requests, r => r.EndsWith("/ais/26as/l2/details"));
        }

        [Fact]
        public void DownloadTisSaleDetailsOfPdf_WritesTheSummaryAndDetailTables()
        {
            var dir = PortalJob.TempDir();
            var run = PortalJob.Run(120000, "DownloadTisSaleDetailsOfPdf", "AAAPT6002A", PortalJob.Password, "AAAPT6002A", "2024-25", dir);
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            var summary = File.ReadAllLines(Path.Combine(dir, "AAAPT6002A_tisSummary_pdf.csv"));
            long salary = Salary(6002, 2024), dividend = Tds(6002, 2024) * 10;
            Assert.Equal(new[] { "S.No,Information Category,Processed Value,Derived Value", "1,Salary," + salary + "," + salary, "2,Dividend," + dividend + "," + dividend }, summary.Where(l => l.Length > 0));
            Assert.Contains("1,MUMD60024A,COMPANY MUMD60024A," + dividend, File.ReadAllText(Path.Combine(dir, "AAAPT6002A_tisDetails_pdf.csv")));
        }
    }
}
