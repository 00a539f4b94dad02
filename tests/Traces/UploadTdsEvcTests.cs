// UploadTdsEvc on the old e-filing portal stand-in, its user mistyping the Aadhaar OTP once: the
// portal's error, "Re-Enter?" answered Yes, the new OTP typed right, and the statement is uploaded.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Tests.OldPortal;
using Tests.Portal;
using Xunit;

namespace Tests.Traces
{
    public class UploadTdsEvcTests : BrowserJob
    {
        [Fact]
        public async Task AWrongOtpReEnteredRightUploadsTheStatement()
        {
            var zip = Path.Combine(Dir, "26q.zip");
            var token = Path.Combine(Dir, "token.txt");
            // The upload is only checked by its file name in the log line (zipFile=file:26q.zip).
            File.WriteAllText(zip, "PK");
            string otp = null;
            // Each time the EVC prompt shows, this types the OTP the portal recorded in evc.txt.
            // On the first call otp is null, so it types "0" plus the OTP and sets otp to "". On
            // the second call it types the OTP as recorded and keeps it in otp for the expected
            // log line.
            bool TypeOtp()
            {
                if (!Gui.Appears("^Enter EVC$", 1)) return false;
                Thread.Sleep(500);
                try { Dialogs.Activate(Gui.WaitWindow("^Enter EVC$", 1000)); }
                catch (TimeoutException) { return false; }   // the prompt just answered, closing
                var sent = File.ReadAllText(Path.Combine(PortalJob.Record, "evc.txt")).Trim();
                Gui.Type(otp == null ? "0" + sent : sent);   // the first one mistyped
                otp = otp == null ? "" : sent;
                Gui.Key("Return");
                // The pause gives the answered prompt time to close before the next poll.
                Thread.Sleep(1000);
                return true;
            }
            var r = await Start(150000, TypeOtp, "UploadTdsEvc", "Chrome", Param("BLRA10122A", PortalJob.Password, "", "6.0", "2020", "26Q", "Q2", "R", zip, token, "", ""));
            Assert.False(r.TimedOut, r.Output + AllMessages);
            // The two boxes must come in this order and be the only ones: the portal's refusal and
            // then the offer to re-enter.
            Assert.Equal(new[] { "Invalid Aadhaar OTP", "Do you want to Re-Enter???" }, Messages);
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL UploadTdsReturn rejected otp user=BLRA10122A", 1000));
            Assert.Equal("OLDPORTAL UploadTdsReturn user=BLRA10122A fvuVersion=6.0 finYr=2020 formName=26Q period=Q2 uploadType=R orgRRR= prevRRR= sigFile= aadhaarOtp=" + otp +
                         " userconfrmnFlag=Y zipFile=file:26q.zip", OldPortalUser.WaitLogLine("OLDPORTAL UploadTdsReturn user=BLRA10122A", 1000));
            // The token file must hold a 15-digit number.
            Assert.Matches("^[0-9]{15}$", File.ReadAllText(token).Trim());
        }
    }
}
