// The new e-filing portal's browser pages: NormalLogin_New signs in through the login pages and
// leaves the dashboard open; LinkAadhaarPreLogin fills the pre-login link form and validates it.
using System.Threading.Tasks;
using Tests.OldPortal;
using Tests.Portal;
using Xunit;

namespace Tests.Traces
{
    public class FoservicesTests : BrowserJob
    {
        [Fact]
        public async Task NormalLoginNew_SignsInAndLeavesTheDashboardOpen()
        {
            var r = await Start(120000, "NormalLogin_New", "x", "AAAPF4001A", PortalJob.Password);
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Equal("FOSERVICES dashboard user=AAAPF4001A", OldPortalUser.WaitLogLine("FOSERVICES dashboard user=AAAPF4001A"));
            Assert.Empty(Messages);
        }

        [Fact]
        public async Task LinkAadhaarPreLogin_FillsTheFormAndValidates()
        {
            var r = await Start(120000, "LinkAadhaarPreLogin", "AAAPF4002A", "999922223333", "FATIMA BEE", "9876500003", "true");
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Equal("FOSERVICES link-aadhaar pan=AAAPF4002A aadhaar=999922223333 name=FATIMA BEE mobile=9876500003 onlyYearOfBirth=Y",
                OldPortalUser.WaitLogLine("FOSERVICES link-aadhaar pan=AAAPF4002A"));
        }
    }
}
