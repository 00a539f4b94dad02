// EtaxPanPayment / EtaxTanPayment: the challan draft saved through the e-Pay Tax API, then the
// user's browser signed in (over the program's own open session) and sent to the e-Pay Tax
// dashboard.
using System.Threading.Tasks;
using Tests.OldPortal;
using Tests.Portal;
using Xunit;

namespace Tests.Traces
{
    public class EtaxTests : BrowserJob
    {
        [Fact]
        public async Task EtaxPanPayment_SavesTheDraftAndOpensTheEPayTaxDashboard()
        {
            // The data file holds the assessment year, the tax type with its minor head in
            // brackets, the tile (logged as tileId), then basic tax, surcharge, cess, interest,
            // penalty, others and the total. Here 10000 + 0 + 400 + 150 + 0 + 0 = 10550 is the
            // total sent.
            var r = await Start(150000, "EtaxPanPayment", "AAAPE7001A", PortalJob.Password,
                Param("AAAPE7001A", "2025-26", "Self-Assessment Tax (300)", "1", "10000", "0", "400", "150", "0", "0", "10550"));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Contains("Challan is saved as draft. Kindly edit and continue with payment.", r.Output);
            Assert.Equal("PAYMENT draft user=AAAPE7001A tileId=1 minorHead=300 majorHead=0021 ay=2025-26 basicTax=10000 surCharge=0 eduCess=400 interest=150 penalty=0 others=0 totalAmt=10550",
                OldPortalUser.WaitLogLine("PAYMENT draft user=AAAPE7001A", 1000));
            // The dashboard line gets five seconds, because it is logged only once the browser has
            // signed in and been sent on after the draft is saved.
            Assert.NotNull(OldPortalUser.WaitLogLine("FOSERVICES dashboard/e-pay-tax/e-pay-tax-dashboard user=AAAPE7001A", 5000));
        }

        [Fact]
        public async Task EtaxPanPayment_WithAMinorHeadThePortalDoesNotKnowSaysNoDraftWasSaved()
        {
            // Every figure is the same as in the saved case, so only the unknown minor head in
            // brackets decides the outcome.
            var r = await Start(150000, "EtaxPanPayment", "AAAPE7002A", PortalJob.Password,
                Param("AAAPE7002A", "2025-26", "No Such Tax (999)", "1", "10000", "0", "400", "150", "0", "0", "10550"));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Contains("Challan is not saved as draft.", r.Output);
            // The Contains check above would still pass if the success text were printed as well,
            // so this rules that out.
            Assert.DoesNotContain("Challan is saved as draft.", r.Output);
            Assert.Null(OldPortalUser.WaitLogLine("PAYMENT draft user=AAAPE7002A", 1000));
        }
    
        [Fact]
        public async Task EtaxTanPayment_SavesTheDraftWithTheSectionForTheDeductor()
        {
            // For a TAN, the section code follows the TAN in the data file and is logged as secCd.
            // The amounts add up as 5000 + 0 + 0 + 120 + 0 + 0 = 5120.
            var r = await Start(150000, "EtaxTanPayment", "BLRT07001A", PortalJob.Password,
                Param("BLRT07001A", "194C", "2025-26", "TDS/TCS Payable by Taxpayer (200)", "2", "5000", "0", "0", "120", "0", "0", "5120"));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Contains("Challan is saved as draft. Kindly edit and continue with payment.", r.Output);
            Assert.Equal("PAYMENT draft user=BLRT07001A tileId=1 minorHead=200 majorHead=0021 ay=2025-26 secCd=194C basicTax=5000 surCharge=0 eduCess=0 interest=120 penalty=0 others=0 totalAmt=5120",
                OldPortalUser.WaitLogLine("PAYMENT draft user=BLRT07001A", 1000));
            Assert.NotNull(OldPortalUser.WaitLogLine("FOSERVICES dashboard/e-pay-tax/e-pay-tax-dashboard user=BLRT07001A", 5000));
        }

        [Fact]
        public async Task EtaxTanPayment_WithAMinorHeadThePortalDoesNotKnowSaysNoDraftWasSaved()
        {
            var r = await Start(150000, "EtaxTanPayment", "BLRT07002A", PortalJob.Password,
                Param("BLRT07002A", "194C", "2025-26", "No Such Tax (999)", "2", "5000", "0", "0", "120", "0", "0", "5120"));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Contains("Challan is not saved as draft.", r.Output);
            Assert.Null(OldPortalUser.WaitLogLine("PAYMENT draft user=BLRT07002A", 1000));
        }
    }
}
