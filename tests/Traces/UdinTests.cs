// CreateUdin on the UDIN site stand-in: login with the captcha the user types, then the Generate
// UDIN form filled from the data file (each particular's amount in its field) and left for the user to check.
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Tests.OldPortal;
using Tests.Portal;
using Xunit;

namespace Tests.Traces
{
    public class UdinTests : BrowserJob
    {
        [Fact]
        public async Task CreateUdin_FillsTheGenerateUdinFormForTheUserToCheck()
        {
            var r = await Start(150000, "CreateUdin", "512345", PortalJob.Password,
                Param("004321N", "Form 3CD", "2024-25", "30/09/2024", "Gross Turnover^1250000", "Net Profit^", "Tax Paid^45000"));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Contains("Kindly check the data before proceeding", r.Output);
            Assert.DoesNotContain("is not available in list", AllMessages);
            await Task.Delay(1500);   // the page's draft is posted within half a second of a change
            Assert.Equal("UDIN draft member=512345 issuedIn=Firm FirmRegistrationNumber=004321N DocumentCategory=Certificate DocumentTypesSub=Form 3CD " +
                "accountingYear=2024-25 DocumentDate=30-09-2024 keywordName1=1250000 keywordName4=45000", OldPortalUser.Log().Last(l => l.StartsWith("UDIN draft member=512345")));
        }

        // With no chromedriver for the installed browser beside the program, the job fetches it from the vendor's
        // update host (under either of the two names it picks by the clock) and runs with it.
        [Fact]
        public async Task AMissingChromeDriverIsFetchedFromTheUpdateHostAndTheJobRuns()
        {
            var driver = OldPortalUser.ChromeDriverInBin();
            File.Delete(driver);
            var r = await Start(150000, "CreateUdin", "512346", PortalJob.Password, Param("001234S", "Form 10B", "2023-24", "01/10/2023"));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Contains("Downloading new Chrome automation tool, Kindly wait...", r.Output);
            Assert.True(File.Exists(driver), AllMessages);
            Assert.Contains("Kindly check the data before proceeding", r.Output);
        }
    }
}
