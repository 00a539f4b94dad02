// DorriRex's signing jobs (FrmGenSignature with the signer stand-in sf.exe), run as users run them:
// the user picks the certificate in the window and presses "Select Signature"; those that go on to
// the old e-filing portal are driven through the portal stand-in, the user typing the captcha.
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests.OldPortal
{
    public class SigningJobsTests : IClassFixture<DscCertificate>
    {
        readonly DscCertificate _dsc;

        public SigningJobsTests(DscCertificate dsc) { _dsc = dsc; }

        // The jobs that only sign (OL signature of the PAN) and end with "Signature Created".
        [Theory]
        [InlineData("UploadItr", "USERITR01", DscCertificate.Pan, "itr.sig")]
        [InlineData("ApproveForm", "true", "USERAPP01", DscCertificate.Pan, "approve.sig", "pwd")]
        public void SigningJob_WritesTheSignatureOfThePan(params string[] args)
        {
            var dir = OldPortalUser.TempDir();
            var at = args[0] == "ApproveForm" ? 4 : args.Length - 1;
            var outFile = args[at] = Path.Combine(dir, args[at]);
            SignAndCheck(args, outFile, Encoding.UTF8.GetBytes(DscCertificate.Pan));
        }

        // The jobs that sign the XML given into the output given (XML mode: no user id or PAN to check).
        [Theory]
        [InlineData("UploadXml")]
        [InlineData("UploadReturn", "true")]
        [InlineData("EvcNo", "true")]
        [InlineData("EvcYes", "true")]
        [InlineData("UploadForm", "true")]
        public void XmlSigningJob_WritesTheSignatureOfTheXml(params string[] task)
        {
            var dir = OldPortalUser.TempDir();
            var xml = Path.Combine(dir, "return.xml");
            File.WriteAllText(xml, "<ITR><PAN>" + DscCertificate.Pan + "</PAN><Task>" + task[0] + "</Task></ITR>");
            var outFile = Path.Combine(dir, "return.sig");
            SignAndCheck(task.Concat(new[] { xml, outFile }).ToArray(), outFile, File.ReadAllBytes(xml));
        }

        void SignAndCheck(string[] args, string outFile, byte[] signed)
        {
            var p = SigningWindow.Start(args);
            try
            {
                SigningWindow.PickAndSign(_dsc);
                Gui.ClickButton("OK");           // "Signature Created"
                Assert.True(p.Ended(30000), p.Output);
                Assert.True(_dsc.Signed(outFile, signed), "no valid signature in " + outFile);
            }
            finally { p.Ended(1); }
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
