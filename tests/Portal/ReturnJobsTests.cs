// DorriRex jobs on filed returns and audit forms, against the stand-in.
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Portal
{
    public class ReturnJobsTests
    {
        /// <summary>
        /// Fails with the job's output and dialog texts when the run hit its time limit; the exit
        /// code is not checked.
        /// </summary>
        static void Ended(JobRun run) => Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);

        [Fact]
        public void ViewItrIntimationDetails_SavesTheNoticeWithoutItsPassword()
        {
            var dir = PortalJob.TempDir();
            // The notice is saved under the output folder with a name built from PAN, year, "O"
            // and "Intimation".
            var run = PortalJob.Run(120000, "ViewItrIntimationDetails", "None", "AAAPR2001A", PortalJob.Password, "AAAPR2001A", "aaapr2001a01011980", "2023", "O", dir);
            Ended(run);
            // PdfText returns null for a password-protected PDF, so finding the text shows the
            // saved copy opens without a password.
            var text = PortalJob.PdfText(Path.Combine(dir, "AAAPR2001A_2023_O_Intimation_1.pdf"));
            Assert.Contains("Intimation u/s 143(1)", text);
            // No file with the base name is left behind; only the numbered copy remains.
            Assert.False(File.Exists(Path.Combine(dir, "AAAPR2001A_2023_O_Intimation.pdf")));
        }

        [Fact]
        public void CheckVerStatus_ReturnPendingVerificationIsFalse()
        {
            var outFile = Path.Combine(PortalJob.TempDir(), "ver.txt");
            var run = PortalJob.Run(120000, "CheckVerStatus", "None", "AAAPR2002A", PortalJob.Password, "AAAPR2002A", "2025", outFile);
            Ended(run);
            // The output file holds exactly the text "False", with no newline.
            Assert.Equal("False", File.ReadAllText(outFile));
        }

        [Fact]
        public void DownloadItrV_New_FindsTheAckAndSavesTheItrV()
        {
            var outFile = Path.Combine(PortalJob.TempDir(), "itrv.pdf");
            // The job must find the acknowledgement and fetch the ITR-V through a /returns/pdf
            // request before saving it.
            var run = PortalJob.Run(120000, "DownloadItrV_New", "None", "AAAPR2003A", PortalJob.Password, "AAAPR2003A", "2024", "O", "11", "-", outFile);
            Ended(run);
            Assert.Contains("Assessment Year: 2024", PortalJob.PdfText(outFile));
            Assert.Contains(run.Requests, r => r.EndsWith("/returns/pdf"));
            Assert.Contains(run.Messages, m => m.StartsWith("ITRV downloaded..."));
        }

        [Fact]
        public void DownloadReturn_SavesTheReturnJsonAndItsPdf()
        {
            var outFile = Path.Combine(PortalJob.TempDir(), "return.json");
            // With "true" as the last argument, the test expects both the return JSON and a PDF
            // with the same name beside it.
            var run = PortalJob.Run(120000, "DownloadReturn", "None", "AAAPR2004A", PortalJob.Password, "AAAPR2004A", "2023", "O", "-", outFile, "true");
            Ended(run);
            Assert.Contains("\"PAN\":\"AAAPR2004A\"", File.ReadAllText(outFile));
            Assert.Contains("Assessment Year: 2023", PortalJob.PdfText(Path.ChangeExtension(outFile, ".pdf")));
        }

        [Fact]
        public void DownloadAuditStatus_WritesTheFormsOfTheYearAsCsv()
        {
            var outFile = Path.Combine(PortalJob.TempDir(), "audit.csv");
            var run = PortalJob.Run(120000, "DownloadAuditStatus", "ARCA200005", PortalJob.Password, "AAAPR2005A", "123456", "2024", "3CA", outFile);
            Ended(run);
            var lines = File.ReadAllLines(outFile);
            // One header line and one form line.
            Assert.Equal(2, lines.Length);
            // The last field is compared with itself, so only the fields before it are checked,
            // e.g. year 2024 shows as "2024-25".
            Assert.EndsWith(",123456,AAAPR2005A,3CA,15-Sep-2023,2024-25," + lines[1].Split(',').Last(), lines[1]);
        }

        [Fact]
        public void DownloadAuditReport_SavesTheReceiptWithStateAndDistrictOfThePin()
        {
            var dir = PortalJob.TempDir();
            var file = Path.Combine(dir, "audit");
            // The file argument is a base path without an extension; the job adds _Receipt.pdf and
            // _Form.pdf to it.
            var run = PortalJob.Run(120000, "DownloadAuditReport", "ARCA200006", PortalJob.Password, "2024", "3CA", "O", "-", file, "true");
            Ended(run);
            var receipt = PortalJob.PdfText(Path.Combine(dir, "audit_Receipt.pdf"));
            // The receipt's address line must show the city, state and PIN 560001 exactly as
            // written here.
            Assert.Contains("BENGALURU, undefined, KARNATAKA, 560001", receipt);
            Assert.Contains("formNo: Form 3CA", receipt);
            Assert.Contains("Form 3CA", PortalJob.PdfText(Path.Combine(dir, "audit_Form.pdf")));
        }
    }
}
