// TdsAutomation's jobs on the TRACES stand-in, signed in as a deductor (user id, password, TAN and
// the captcha the user types).
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Tests.OldPortal;
using Tests.Portal;
using Xunit;

namespace Tests.Traces
{
    /// <summary>
    /// Most jobs here take their arguments from a data file made by Param, followed by "ChromeI".
    /// The two-step tests feed the request number the first job writes into the second job.
    /// </summary>
    public class TdsTests : BrowserJob
    {
        [Fact]
        public async Task VerifyPan_WritesNameAndStatusOfEachWellFormedPan()
        {
            var pans = Path.Combine(Dir, "pans.txt");
            File.WriteAllLines(pans, new[] { "AAAPV6001A", "AAAPV0000B", "AAAPV6001A", "NOTAPAN", "" });
            var r = await Start(120000, "VerifyPan", Param("DEDUCTOR01", PortalJob.Password, "BLRD06001A", pans), "ChromeI");
            Assert.False(r.TimedOut, r.Output + AllMessages);
            // The job rewrites the same file in place. If no result was written, this check fails
            // with the job's output and dialog texts, before the exact comparison runs.
            Assert.True(File.ReadAllText(pans).Contains(","), r.Output + AllMessages);
            // Each result line is PAN, name and status, and the unknown PAN gets an empty name and
            // Invalid. Carriage returns are removed so the line ending used does not matter.
            Assert.Equal("AAAPV6001A,HOLDER AAAPV,Active\nAAAPV0000B,,Invalid\n", File.ReadAllText(pans).Replace("\r", ""));
            // The unknown PAN was still looked up on the portal, under form type 26Q.
            Assert.NotNull(OldPortalUser.WaitLogLine("TRACES panverify tan=BLRD06001A frmType=26Q pan=AAAPV0000B", 1000));
        }

        [Fact]
        public async Task UploadNilTds_AWrongPasswordShowsTheLoginErrorAndGoesNoFurther()
        {
            var r = await Start(120000, "UploadNilTds", Param("DEDUCTOR05", "Wrong@123", "BLRD06005A"), "ChromeI");
            Assert.False(r.TimedOut, r.Output + AllMessages);
            // Exactly one box was answered, the portal's login error, so no later step showed a
            // message.
            Assert.Equal(new[] { "Invalid User ID / Password" }, Messages);
            Assert.NotNull(OldPortalUser.WaitLogLine("TRACES Login rejected user=DEDUCTOR05", 1000));
            // Waiting a second for the declaration-page line shows the job did not go on to that
            // page after the rejected login.
            Assert.Null(OldPortalUser.WaitLogLine("TRACES non-filing declaration page tan=BLRD06005A", 1000));
        }

        [Fact]
        public async Task UploadNilTds_OpensTheNonFilingDeclarationForTheDeductor()
        {
            var r = await Start(120000, "UploadNilTds", Param("DEDUCTOR02", PortalJob.Password, "BLRD06002A"), "ChromeI");
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.NotNull(OldPortalUser.WaitLogLine("TRACES non-filing declaration page tan=BLRD06002A", 5000));
            Assert.Empty(Messages);
        }
    
        [Fact]
        public async Task RequestTds_ThenDownloadTds_ConsoFileIsRequestedWithKycAndUnpacked()
        {
            var reqFile = Path.Combine(Dir, "req.txt");
            // After the period and form type come the KYC figures. The log line below shows them
            // as csn=00012, chlnamt=1000, bsr=0510001, token=123456789012345 and the deductee
            // AAAPV6003A with 2500 deducted.
            var r = await Start(120000, "RequestTds", Param("Conso", "DEDUCTOR03", PortalJob.Password, reqFile, "ACME LTD", "BLRD06003A", "NONDSC", "202425", "Q1", "26Q",
                "00012", "1000", "0510001", "07/06/2024", "123456789012345", "AAAPV6003A", "2500"));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.True(File.Exists(reqFile), r.Output + AllMessages);
            var reqNo = File.ReadAllText(reqFile);
            Assert.Equal("TRACES Conso request " + reqNo + " tan=BLRD06003A finYr=202425 qrtr=Q1 frmType=26Q kyc=NONDSC token=123456789012345 bsr=0510001 csn=00012 chlnamt=1000 pans=AAAPV6003A:2500",
                OldPortalUser.WaitLogLine("TRACES Conso request " + reqNo, 1000));

            var folder = Path.Combine(Dir, "conso");
            r = await Start(120000, "DownloadTds", Param("Conso", "DEDUCTOR03", PortalJob.Password, "BLRD06003A", "202425", "Q1", "26Q", reqNo, folder), "ChromeI");
            Assert.False(r.TimedOut, r.Output + AllMessages);
            // The download is unpacked into Conso_<request number> inside the output folder, as a
            // text file named from the TAN and the request number.
            var text = Path.Combine(folder, "Conso_" + reqNo, "BLRD06003A_" + reqNo + ".txt");
            Assert.True(File.Exists(text), r.Output + AllMessages + string.Join(",", Directory.GetFileSystemEntries(Dir, "*", SearchOption.AllDirectories)));
            // the deductee the KYC gave, with its amount deducted (section 194C, 1%)
            Assert.Equal("Consolidated TDS File^BLRD06003A^202425\r\n1^AAAPV6003A^HOLDER AAAPV^194C^250000.00^2500.00\r\n", File.ReadAllText(text));
            // The zip the text came from must not be left beside the unpacked folder.
            Assert.False(File.Exists(Path.Combine(folder, "Conso_" + reqNo + ".zip")));

            // the deductee's Form 26AS for that year (AY 2025) shows the deductor's TDS
            r = await Start(120000, "RequestForm26As", "ChromeI", "AAAPV6003A", PortalJob.Password, "AAAPV6003A", "2025", reqFile);
            Assert.False(r.TimedOut, r.Output + AllMessages);
            var zip = Path.Combine(Dir, "26as.zip");
            // The request number is read again from reqFile, which the Form 26AS request above has
            // just overwritten.
            r = await Start(120000, "DownloadForm26AsRequest", "ChromeI", "AAAPV6003A", PortalJob.Password, "AAAPV6003A", File.ReadAllText(reqFile), zip);
            Assert.False(r.TimedOut, r.Output + AllMessages);
            // The statement inside the zip is named from the PAN and the assessment year. unzip -p
            // writes it to standard output without unpacking anything.
            var psi = new ProcessStartInfo("unzip", "-p \"" + zip + "\" AAAPV6003A-2025.txt") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
                Assert.EndsWith("\r\n1^DEDUCTOR BLRD06003A^BLRD06003A^250000.00^2500.00^2500.00", p.StandardOutput.ReadToEnd());
        }
    
        [Fact]
        public async Task RequestTds_ThenDownloadTds_Form16PdfsAreSignedWithTheSoftToken()
        {
            var reqFile = Path.Combine(Dir, "req16.txt");
            var r = await Start(120000, "RequestTds", Param("Form16", "DEDUCTOR04", PortalJob.Password, reqFile, "ACME LTD", "BLRD06004A", "DSC", "202425", "Q4", "24Q"));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.True(File.Exists(reqFile), r.Output + AllMessages);
            var reqNo = File.ReadAllText(reqFile);
            // With DSC as the KYC, the request line carries no challan or deductee details, unlike
            // the Conso request.
            Assert.Equal("TRACES Form16 request " + reqNo + " tan=BLRD06004A finYr=202425 qrtr=Q4 frmType=24Q kyc=DSC", OldPortalUser.WaitLogLine("TRACES Form16 request " + reqNo, 1000));

            // the signature the user picks: a soft token (.pfx) made here
            var pfx = Path.Combine(Dir, "sign.pfx");
            // openssl makes a self-signed certificate with the common name ACME and packs it with
            // its key into a .pfx protected by Sign@1. The test waits for both commands to finish
            // before going on.
            Process.Start("sh", "-c \"openssl req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=ACME -keyout '" + Dir + "/k.pem' -out '" + Dir + "/c.pem' 2>/dev/null && " +
                "openssl pkcs12 -export -inkey '" + Dir + "/k.pem' -in '" + Dir + "/c.pem' -passout pass:Sign@1 -out '" + pfx + "'\"").WaitForExit();
            var picked = false;
            // Dialogs calls this as its step. It acts once, when Select Signature shows: it types
            // the .pfx path and its password and confirms. Returning true keeps Dialogs from
            // answering anything else that round, and picked stops a second selection.
            bool PickSoftToken()
            {
                if (picked || !Gui.Appears("^Select Signature$", 1)) return false;
                var w = Gui.WaitWindow("^Select Signature$", 1000);
                Gui.Appears("Chromium$", 15000);   // the browser the job opened first takes the focus when its window comes up
                Thread.Sleep(1000);
                Dialogs.Activate(w);
                Gui.Click(w, 150, 45); Gui.Type(pfx);
                Dialogs.Activate(w);
                Gui.Click(w, 150, 71); Gui.Type("Sign@1");
                Gui.Click(w, 340, 162);
                picked = true;
                return true;
            }
            var folder = Path.Combine(Dir, "form16");
            r = await Start(120000, PickSoftToken, "DownloadTds", Param("Form16", "DEDUCTOR04", PortalJob.Password, "BLRD06004A", "202425", "Q4", "24Q", reqNo, folder), "ChromeI");
            Assert.False(r.TimedOut, r.Output + AllMessages);
            // a KYC with DSC names no deductees: the stand-in's are BLR + P + D + the TAN's last two digits + the year's 24, ending A and B (README)
            Assert.Equal(new[] { "BLRPD0424A_202425.pdf", "BLRPD0424B_202425.pdf" },
                Directory.GetFiles(Path.Combine(folder, "Form16_" + reqNo), "*.pdf").Select(Path.GetFileName).OrderBy(n => n).ToArray());
            var pdf = Path.Combine(folder, "Form16_" + reqNo, "BLRPD0424B_202425.pdf");
            Assert.True(File.Exists(pdf), r.Output + AllMessages + string.Join(",", Directory.GetFileSystemEntries(Dir, "*", SearchOption.AllDirectories)));
            var psi = new ProcessStartInfo("pdfsig", "\"" + pdf + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
                Assert.Contains("Signer Certificate Common Name: ACME", p.StandardOutput.ReadToEnd());
            var text = PortalJob.PdfText(pdf);
            Assert.Contains("TAN of the Deductor: BLRD06004A", text);
            Assert.Contains("PAN of the Employee: BLRPD0424B", text);
            Assert.Contains("Tax Deducted: 10000.00", text);
        }
    }
}
