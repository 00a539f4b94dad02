// DorriRex's signing jobs (FrmGenSignature with the signer stand-in sf.exe), run as users run them:
// the user picks the certificate in the window and presses "Select Signature"; those that go on to
// the old e-filing portal are driven through the portal stand-in, the user typing the captcha.
using System.IO;
using System.Text;
using Xunit;

namespace Tests.OldPortal
{
    public class SigningJobsTests : IClassFixture<DscCertificate>
    {
        readonly DscCertificate _dsc;

        public SigningJobsTests(DscCertificate dsc) { _dsc = dsc; }

        // The jobs that only sign (OL signature of the PAN) and end with "Signature Created". The
        // 4-string calls write the file named after the task, in the working folder.
        [Theory]
        [InlineData("UploadItr", "USERITR01", DscCertificate.Pan, "itr.sig")]
        [InlineData("ApproveForm", "true", "USERAPP01", DscCertificate.Pan, "approve.sig", "pwd")]
        [InlineData("UploadXml", "USERXML01", DscCertificate.Pan)]
        [InlineData("UploadReturn", "true", "USERRET01", DscCertificate.Pan)]
        [InlineData("EvcNo", "true", "USEREVN01", DscCertificate.Pan)]
        [InlineData("EvcYes", "true", "USEREVY01", DscCertificate.Pan)]
        [InlineData("UploadForm", "true", "USERFRM01", DscCertificate.Pan)]
        public void SigningJob_WritesTheSignatureOfThePan(params string[] args)
        {
            var dir = OldPortalUser.TempDir();
            var last = args[args.Length - 1];
            string outFile;
            if (last.EndsWith(".sig")) outFile = args[args.Length - 1] = Path.Combine(dir, last);
            else if (args[0] == "ApproveForm") outFile = args[4] = Path.Combine(dir, args[4]);
            else outFile = Path.Combine(ProgramRunner.BinDir, args[0]);
            File.Delete(outFile);
            var p = SigningWindow.Start(args);
            try
            {
                SigningWindow.PickAndSign(_dsc);
                Gui.ClickButton("OK");           // "Signature Created"
                Assert.True(p.Ended(30000), p.Output);
                Assert.True(_dsc.Signed(outFile, Encoding.UTF8.GetBytes(DscCertificate.Pan)), "no valid signature in " + outFile);
            }
            finally
            {
                p.Ended(1);
                if (outFile.StartsWith(ProgramRunner.BinDir)) File.Delete(outFile);
            }
        }

        [Fact]
        public void PanNotOfTheCertificate_SignerRefusesAndTheUserStops()
        {
            var dir = OldPortalUser.TempDir();
            var outFile = Path.Combine(dir, "itr.sig");
            var errFile = Path.Combine(ProgramRunner.BinDir, _dsc.Serial + "_ERR.txt");
            var p = SigningWindow.Start("UploadItr", "USERITR02", "AAAPZ9999Z", outFile);
            try
            {
                SigningWindow.PickAndSign(_dsc);
                Gui.ClickButton("OK");           // "Error: PAN does not match with the signature ..."
                Gui.ClickButton("No");           // "Not able to create signature,Do you want to continue???"
                Assert.True(p.Ended(30000), p.Output);
                Assert.StartsWith("error.pan.dsc.invalid", File.ReadAllText(errFile));
                Assert.False(File.Exists(outFile));
            }
            finally
            {
                p.Ended(1);
                File.Delete(errFile);
            }
        }
    }
}
