// SaveAndOpenForm10E: the Form 10E draft saved through the API from the data file, then the user's
// browser signed in and taken to the draft's Annexure I with the figures filled, for the user to
// check and file.
using System.Threading.Tasks;
using Tests.OldPortal;
using Tests.Portal;
using Xunit;

namespace Tests.Traces
{
    public class Form10ETests : BrowserJob
    {
        [Fact]
        public async Task SaveAndOpenForm10E_SavesTheDraftAndOpensItsAnnexureInTheBrowser()
        {
            var r = await Start(150000, "SaveAndOpenForm10E", "None", "AAAPF9001A", PortalJob.Password, "O", "2025", "AAAPF9001A",
                Param("ResidentialStatus^RES", "Anex1_Point1245^900000^150000^182000^141000",
                      "Anex1_TableA^2019-20^700000^100000^800000^72000^92000^20000^92000"),
                System.IO.Path.Combine(Dir, "result.txt"));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Contains("Data has been Auto populated.", r.Output);
            Assert.Equal("FOSERVICES form draft user=AAAPF9001A formName=F10E refYear=2025 totIncmTaxAmtAnnx1New=182000 incmExSalTaxAmtAnnx1New=141000",
                OldPortalUser.WaitLogLine("FOSERVICES form draft user=AAAPF9001A", 5000));
        }

        // The Automation task Form10E reads the same arguments from its parameter file.
        [Fact]
        public async Task Form10ETask_SavesTheDraftFromTheParameterFileAndOpensIt()
        {
            var data = System.IO.Path.Combine(Dir, "form10e.txt");
            System.IO.File.WriteAllLines(data, new[] { "ResidentialStatus^RES", "Anex1_Point1245^800000^120000^150000^118000" });
            var r = await Start(150000, "Form10E", "None",
                Param("AAAPF9002A", PortalJob.Password, "O", "2025", "AAAPF9002A", data, System.IO.Path.Combine(Dir, "result.txt")));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            Assert.Equal("FOSERVICES form draft user=AAAPF9002A formName=F10E refYear=2025 totIncmTaxAmtAnnx1New=150000 incmExSalTaxAmtAnnx1New=118000",
                OldPortalUser.WaitLogLine("FOSERVICES form draft user=AAAPF9002A", 5000));
        }
    }
}
