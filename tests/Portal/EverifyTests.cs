// DorriRex e-verification jobs against the stand-in: the OTPs it issues are typed in as a user would.
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Portal
{
    public class EverifyTests
    {
        static string AckOf(string pan, string ay)
        {
            var outFile = Path.Combine(PortalJob.TempDir(), "filed.txt");
            PortalJob.Run(120000, "ViewFiledItrDetails", "None", pan, PortalJob.Password, pan, outFile);
            var json = File.ReadAllText(outFile);
            var at = json.IndexOf("\"assmentYear\":\"" + ay + "\"");
            var a = json.IndexOf("\"ackNum\":\"", at) + 10;
            return json.Substring(a, json.IndexOf('"', a) - a);
        }

        static string ResultFile(string pan) => Path.Combine(ProgramRunner.BinDir, pan + ".txt");

        [Fact]
        public void EverifyItr_BeforeLogin_VerifiesWithMobileAndAadhaarOtp()
        {
            const string pan = "AAAPE3001A";
            var ack = AckOf(pan, "2025");
            var run = PortalJob.Run(180000, "EverifyItr", "None", pan, "2025", ack, "9876543210");
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            Assert.Equal("Success", File.ReadAllText(ResultFile(pan)));
            File.Delete(ResultFile(pan));
            Assert.Contains("Return e-Verifed SuccessFully", run.AllMessages);
            var ver = Path.Combine(PortalJob.TempDir(), "ver.txt");
            PortalJob.Run(120000, "CheckVerStatus", "None", pan, PortalJob.Password, pan, "2025", ver);
            Assert.Equal("True", File.ReadAllText(ver));
        }

        [Fact]
        public void EverifyItrPostLogin_VerifiesThePendingReturn()
        {
            const string pan = "AAAPE3002A";
            var ack = AckOf(pan, "2025");
            var run = PortalJob.Run(180000, "EverifyItrPostLogin", "None", pan, PortalJob.Password, pan, "2025", ack);
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            Assert.Equal("Success", File.ReadAllText(ResultFile(pan)));
            File.Delete(ResultFile(pan));
            Assert.Contains("\"aadhaarTxnId\":\"TXN", PortalJob.LastBody(run, "/verificationservices/auth/validateOTP"));
        }

        [Fact]
        public void EverifyItr_WrongAckNumber_FailsWithThePortalsError()
        {
            const string pan = "AAAPE3003A";
            var run = PortalJob.Run(120000, "EverifyItr", "None", pan, "2025", "999999999999901", "9876543210");
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            Assert.Equal("Failure", File.ReadAllText(ResultFile(pan)));
            File.Delete(ResultFile(pan));
            Assert.Contains("EF500041: Acknowledgement number does not match", run.Messages.Last());
            Assert.DoesNotContain(run.Requests, r => r.Contains("saveEntity"));
        }
    }
}
