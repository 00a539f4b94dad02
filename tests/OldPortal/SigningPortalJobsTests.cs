// DorriRex's signing jobs that go on to the old e-filing portal: the user picks the certificate and
// signs, types the captcha (in the browser, or in DorriRex's captcha window), and presses Submit on
// the page the program filled; the stand-in keeps what it received.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Tests.OldPortal
{
    public class SigningPortalJobsTests : IClassFixture<DscCertificate>, IDisposable
    {
        const string Password = "Portal@123";
        readonly DscCertificate _dsc;

        public SigningPortalJobsTests(DscCertificate dsc) { _dsc = dsc; OldPortalUser.ChromeDriverInBin(); }

        public void Dispose() => OldPortalUser.CloseBrowser();

        static Task<RunResult> Start(params string[] args) => OldPortalUser.Start("DorriRex.exe", null, 240000, new[] { "Hello.123" }.Concat(args).ToArray());

        static string Received(string page, string file) => Path.Combine(OldPortalUser.Record, "oldportal", page, file);

        [Fact]
        public async Task RegisterSignatureAtItd_UploadsTheSignatureOfThePanToTheDscPage()
        {
            var sig = Path.Combine(OldPortalUser.TempDir(), "reg1.sig");
            var run = Start("RegisterSignatureAtItd", "USERREG01", DscCertificate.Pan, sig, Password, "Chrome");
            SigningWindow.PickAndSign(_dsc);
            OldPortalUser.TypeCaptcha(tabs: 2);
            Assert.False((await run).TimedOut, (await run).Output);
            OldPortalUser.PressSubmit("Register Digital Signature");
            Assert.Equal("OLDPORTAL UpdateDscDetails user=USERREG01 sigFile=file:reg1.sig", OldPortalUser.WaitLogLine("OLDPORTAL UpdateDscDetails user=USERREG01"));
            Assert.True(_dsc.Signed(Received("UpdateDscDetails", "reg1.sig"), Encoding.UTF8.GetBytes(DscCertificate.Pan)));
        }

        [Fact]
        public async Task RegisterSignatureAtItdPan_LogsInWithTheDateOfBirthAndUploadsTheSignature()
        {
            var sig = Path.Combine(OldPortalUser.TempDir(), "reg2.sig");
            var run = Start("RegisterSignatureAtItdPan", "USERREG02", DscCertificate.Pan, "15/08/1975", sig, Password, "Chrome");
            SigningWindow.PickAndSign(_dsc);
            OldPortalUser.TypeCaptcha();
            Assert.False((await run).TimedOut, (await run).Output);
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL Login user=USERREG02 dob=15/08/1975"));
            OldPortalUser.PressSubmit("Register Digital Signature");
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL UpdateDscDetails user=USERREG02 sigFile=file:reg2.sig"));
            Assert.True(_dsc.Signed(Received("UpdateDscDetails", "reg2.sig"), Encoding.UTF8.GetBytes(DscCertificate.Pan)));
        }

        [Fact]
        public async Task ResetPassword_FillsTheDscResetWithTheSignature()
        {
            var sig = Path.Combine(OldPortalUser.TempDir(), "reset.sig");
            var run = Start("ResetPassword", "USERRST01", DscCertificate.Pan, sig, "Chrome");
            SigningWindow.PickAndSign(_dsc);
            OldPortalUser.TypeCaptchaInWindow();
            Assert.False((await run).TimedOut, (await run).Output);
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL ResetPassword user=USERRST01"));
            OldPortalUser.PressSubmit("Reset Password");
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL ResetPasswordDsc user= userId=USERRST01 option=DSC dscCategory=regDSC sigFile=file:reset.sig"));
            Assert.True(_dsc.Signed(Received("ResetPasswordDsc", "reset.sig"), Encoding.UTF8.GetBytes(DscCertificate.Pan)));
        }

        // Form 61A maximises the browser, which chromedriver can do only under a window manager, as on
        // the users' desktops: one runs once the certificate is picked. Its login shows the captcha in
        // DorriRex's window; a wrong one is answered by the portal's "Invalid Code".
        [Theory]
        [InlineData("USERREIN1", false)]
        [InlineData("USERREIN2", true)]
        public async Task ItdReinEfile_SignsTheZipAndFillsForm61A(string user, bool wrongCaptchaFirst)
        {
            var dir = OldPortalUser.TempDir();
            var zip = Path.Combine(dir, "form61a.zip");
            File.WriteAllBytes(zip, Encoding.ASCII.GetBytes("PK form 61A statement"));
            var param = Path.Combine(dir, "param.txt");
            File.WriteAllText(param, user + "\nMUMA12345B\n" + Password + "\n");
            var run = Start("ItdReinEfile", zip, user, DscCertificate.Pan, Path.Combine(dir, "form61a.sig"), "ChromeI", param);
            SigningWindow.PickAndSign(_dsc);
            using (var wm = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("openbox") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
                try
                {
                    if (wrongCaptchaFirst)
                    {
                        // "Invalid Code" on the portal: DorriRex says so, then logs in again with a new captcha
                        OldPortalUser.TypeCaptchaInWindow("0000000");
                        Gui.ClickButton("OK", 60000);
                        Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL Login rejected captcha user=" + user));
                    }
                    OldPortalUser.TypeCaptchaInWindow();
                    var r = await run;
                    Assert.False(r.TimedOut, r.Output);
                    OldPortalUser.PressSubmit("Submit Form 61A");
                    Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL SubmitForm61A user=" + user + " zipFile=file:form61a.zip sigFile=file:form61a.sig"));
                    Assert.True(_dsc.Signed(Received("SubmitForm61A", "form61a.sig"), File.ReadAllBytes(zip)));
                }
                finally { wm.Kill(); }
        }

        [Fact]
        public async Task UploadZip_SignsTheFileAndFillsTheForm15GhUpload()
        {
            var dir = OldPortalUser.TempDir();
            var input = Path.Combine(dir, "form15h.zip");
            File.WriteAllBytes(input, Encoding.ASCII.GetBytes("PK form 15H batch"));
            var param = Path.Combine(dir, "param.txt");
            File.WriteAllText(param, "USERZIP01\n" + Password + "\n15H\n2020\nQ2\nO\n");
            var run = Start("UploadZip", input, "USERZIP01", DscCertificate.Pan, Path.Combine(dir, "form15h.sig"), "Chrome", param);
            SigningWindow.PickAndSign(_dsc);
            OldPortalUser.TypeCaptcha(tabs: 2);
            Assert.False((await run).TimedOut, (await run).Output);
            OldPortalUser.PressSubmit("Submit Form 15G/15H");
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL SubmitForm15GH user=USERZIP01 formName=15H financialYear=2020 quarter=Q2 uploadType=O zipFile=file:form15h.zip sigFile=file:form15h.sig"));
            Assert.True(_dsc.Signed(Received("SubmitForm15GH", "form15h.sig"), File.ReadAllBytes(input)));
        }
    
        // Two statements of the same quarter: after the second upload both are listed, and each row's receipt is
        // written, with its password step, to the same PDF.
        [Fact]
        public async Task UploadTds_UploadsTheSignedReturnAndKeepsTokenAndReceipt()
        {
            var dir = OldPortalUser.TempDir();
            var token = Path.Combine(dir, "T26Q.txt");
            var first = await UploadTds(dir, "26q.zip", token);
            var second = await UploadTds(dir, "26q2.zip", token);
            Assert.NotEqual(first, second);
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL TdsReceipt user=MUMT12345A token=" + first));
            var pdf = Path.Combine(dir, "T26Q.pdf");
            Assert.Contains("Provisional Receipt token " + second, PdfText(pdf));
            Assert.Matches(@"Encrypted:\s+yes", Run("pdfinfo", pdf));
        }

        // Signs and uploads one statement, answering what boxes the job shows; returns the token it kept.
        async Task<string> UploadTds(string dir, string name, string token)
        {
            var fvu = Path.Combine(dir, name);
            File.WriteAllBytes(fvu, Encoding.ASCII.GetBytes("PK fvu 26Q statement " + name));
            var param = Path.Combine(dir, "param.txt");
            File.WriteAllText(param, "MUMT12345A\n" + Password + "\n6.0\n2020\n26Q\nQ2\nR\n" + token + "\n\n\n");
            var sig = Path.ChangeExtension(name, ".sig");
            var run = Start("UploadTds", fvu, "MUMT12345A", DscCertificate.Pan, Path.Combine(dir, sig), "Chrome", param);
            SigningWindow.PickAndSign(_dsc);
            OldPortalUser.TypeCaptcha(tabs: 2);
            Gui.WaitWindow("^Upload TDS Return", 60000);
            System.Threading.Thread.Sleep(3000);
            OldPortalUser.PressSubmit("Upload TDS Return");
            while (!run.IsCompleted)
                try { if (Gui.Appears("^OK$", 500)) Gui.ClickButton("OK", 500); } catch (TimeoutException) { }
            var r = await run;
            Assert.False(r.TimedOut, r.Output);
            var line = OldPortalUser.WaitLogLine("OLDPORTAL UploadTdsReturn user=MUMT12345A fvuVersion=6.0 finYr=2020 formName=26Q period=Q2 uploadType=R orgRRR= prevRRR=");
            Assert.EndsWith(" zipFile=file:" + name + " sigFile=file:" + sig, line);
            Assert.True(_dsc.Signed(Received("UploadTdsReturn", sig), File.ReadAllBytes(fvu)));
            var tokenNo = File.ReadAllText(token).Trim();
            Assert.Matches("^[0-9]{15}$", tokenNo);
            // the filed-returns rows are read, their receipts fetched and the rows kept in the _All file
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL TdsReceipt user=MUMT12345A token=" + tokenNo));
            Assert.Contains(tokenNo, File.ReadAllText(Path.Combine(dir, "T26Q_All.txt")));
            return tokenNo;
        }

        static string PdfText(string pdf) => Run("pdftotext", pdf, " -");

        static string Run(string tool, string pdf, string more = "")
        {
            var psi = new System.Diagnostics.ProcessStartInfo(tool, "\"" + pdf + "\"" + more) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = System.Diagnostics.Process.Start(psi))
            {
                var text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return text;
            }
        }
    }
}
