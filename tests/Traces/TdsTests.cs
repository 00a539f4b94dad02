// TdsAutomation's jobs on the TRACES stand-in, signed in as a deductor (user id, password, TAN and
// the captcha the user types).
using System.IO;
using System.Threading.Tasks;
using Tests.OldPortal;
using Tests.Portal;
using Xunit;

namespace Tests.Traces
{
    public class TdsTests : BrowserJob
    {
        [Fact]
        public async Task VerifyPan_WritesNameAndStatusOfEachWellFormedPan()
        {
            var pans = Path.Combine(Dir, "pans.txt");
            File.WriteAllLines(pans, new[] { "AAAPV6001A", "AAAPV0000B", "AAAPV6001A", "NOTAPAN", "" });
            var r = await Start(120000, "VerifyPan", Param("DEDUCTOR01", PortalJob.Password, "BLRD06001A", pans), "ChromeI");
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Equal("AAAPV6001A,HOLDER AAAPV,Active\nAAAPV0000B,,Invalid\n", File.ReadAllText(pans).Replace("\r", ""));
            Assert.NotNull(OldPortalUser.WaitLogLine("TRACES panverify tan=BLRD06001A frmType=26Q pan=AAAPV0000B", 1000));
        }

        [Fact]
        public async Task UploadNilTds_OpensTheNonFilingDeclarationForTheDeductor()
        {
            var r = await Start(120000, "UploadNilTds", Param("DEDUCTOR02", PortalJob.Password, "BLRD06002A"), "ChromeI");
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.NotNull(OldPortalUser.WaitLogLine("TRACES non-filing declaration page tan=BLRD06002A", 5000));
            Assert.Empty(Messages);
        }
    }
}
