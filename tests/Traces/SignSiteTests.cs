// PantaSignUsingAadhaar / PantaSignUsingPan on the signing site's stand-in pages (their address is the
// job's argument).
using System.IO;
using System.Threading.Tasks;
using Tests.OldPortal;
using Xunit;

namespace Tests.Traces
{
    public class SignSiteTests : BrowserJob
    {
        [Fact]
        public async Task PantaSignUsingAadhaar_UploadsTheEkycFileWithTheDetailsAndGoesNext()
        {
            var zip = Path.Combine(Dir, "offline_ekyc.zip");
            File.WriteAllBytes(zip, new byte[] { 0x50, 0x4b, 5, 6, 1, 2, 3 });
            var r = await Start(120000, "PantaSignUsingAadhaar", "https://esign.example/signup/aadhaar",
                Param(zip, "4321", "AAAPS3001A", "9876500001", "s1@example.in", "Sign@123", "Sign@123"));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            var line = OldPortalUser.WaitLogLine("ESIGN aadhaar");
            Assert.True(line != null, r.Output + AllMessages);
            Assert.Equal("ESIGN aadhaar file=offline_ekyc.zip ShareCode=4321 PanNo=AAAPS3001A PhoneNumber=9876500001 Email=s1@example.in", line);
            Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes(Path.Combine(OldPortalUser.Record, "esign", "AAAPS3001A", "offline_ekyc.zip")));
        }

        [Fact]
        public async Task PantaSignUsingPan_FillsEveryFieldOfTheSignUpForm()
        {
            var r = await Start(120000, "PantaSignUsingPan", "https://esign.example/signup/pan",
                Param("AAAPS3002A", "SITA RAM", "f", "01/02/1980", "s2@example.in", "9876500002", "560001", "Bengaluru", "Karnataka", "India",
                    "Sign@123", "Sign@123", "12 MG Road"));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            var line = OldPortalUser.WaitLogLine("ESIGN pan-draft PanNo=AAAPS3002A ");
            Assert.True(line != null, r.Output + AllMessages);
            // The data file's order differs from the log's. The address, given last, is logged
            // before the pincode, the gender "f" comes back as "F", and the two equal passwords
            // give passwordsMatch=True.
            Assert.Equal("ESIGN pan-draft PanNo=AAAPS3002A FullName=SITA RAM Gender=F DateOfBirth=01/02/1980 Email=s2@example.in PhoneNumber=9876500002 " +
                "City=Bengaluru State=Karnataka CountryId=India Address=12 MG Road Pincode=560001 passwordsMatch=True", line);
        }
    }
}
