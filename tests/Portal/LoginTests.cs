// DorriRex jobs of the e-filing portal run against the stand-in: sign-in (Auth), sign-out, and the
// filed-return jobs that rest on them.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Xunit;

namespace Tests.Portal
{
    /// <summary>
    /// Each test runs one whole DorriRex job through PortalJob.Run with a two-minute limit and
    /// checks first that the job ended within it, showing the job's output and dialog texts if not;
    /// the arguments after the job name are "None", the user id, the password, then the job's own
    /// inputs.
    /// </summary>
    public class LoginTests
    {
        [Fact]
        public void ViewFiledItrDetails_WritesTheReturnsWithDatesAndLogsOut()
        {
            var dir = PortalJob.TempDir();
            var outFile = Path.Combine(dir, "filed.txt");
            // The same PAN signs in and is looked up, and the output file comes last, so the job
            // writes the filed returns it found there.
            var run = PortalJob.Run(120000, "ViewFiledItrDetails", "None", "AAAPV1001A", PortalJob.Password, "AAAPV1001A", outFile);
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            var json = File.ReadAllText(outFile);
            Assert.Contains("\"ackDate\":\"20/07/2022\"", json);
            Assert.Contains("\"assmentYear\":\"2025\"", json);
            // Messages hold the texts of the dialogs PortalJob answered during the run, in the
            // order they appeared.
            Assert.Contains(run.Messages, m => m.StartsWith("Info downloaded..."));
            // LastBody reads the body of the last request to the login URL, so finding
            // logoutService there shows the job signed out after it wrote the file.
            Assert.Contains("logoutService", PortalJob.LastBody(run, "/iec/loginapi/login"));
        }

        [Fact]
        public void WrongPassword_ShowsThePortalsMessageAndStops()
        {
            var dir = PortalJob.TempDir();
            var outFile = Path.Combine(dir, "filed.txt");
            var run = PortalJob.Run(120000, "ViewFiledItrDetails", "None", "AAAPV1002A", "Wrong@123", "AAAPV1002A", outFile);
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            // The portal's refusal is the last dialog, and with no request under /auth/ and no
            // output file the job stopped before any signed-in call.
            Assert.Equal("Invalid Password, Please retry.", run.Messages.Last());
            Assert.DoesNotContain(run.Requests, r => r.Contains("/auth/"));
            Assert.False(File.Exists(outFile));
        }

        [Fact]
        public void DownloadPreFillJson_WritesTheContentForThePanAndYear()
        {
            var dir = PortalJob.TempDir();
            var outFile = Path.Combine(dir, "prefill.json");
            // The user signing in (…1003A) differs from the PAN asked about (…1003B), and the
            // content written must be for the second one; year 2025 is expected to appear as
            // financial year "2024-25".
            var run = PortalJob.Run(120000, "DownloadPreFillJson", "None", "AAAPV1003A", PortalJob.Password, "AAAPV1003B", "2025", outFile);
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            var json = File.ReadAllText(outFile);
            Assert.Contains("\"pan\": \"AAAPV1003B\"", json);
            Assert.Contains("\"financialYear\": \"2024-25\"", json);
            Assert.Contains(run.Messages, m => m.StartsWith("Downloaded PreFilledData..."));
        }

        [Fact]
        public void LoginWhileASessionIsActive_ContinuesWithTheForceLogin()
        {
            var dir = PortalJob.TempDir();
            // The session is opened before the job starts, so the job's own login meets a session
            // already active for the same user.
            SignInElsewhere("AAAPV1004A");
            var outFile = Path.Combine(dir, "status.txt");
            var run = PortalJob.Run(120000, "CheckItrStatus", "None", "AAAPV1004A", PortalJob.Password, "AAAPV1004A", "2024", outFile);
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            var logins = run.Requests.Where(r => r.EndsWith("/iec/loginapi/login")).ToList();
            // A run with fewer than three logins fails here and lists every request, which would
            // otherwise make logins[2] throw.
            Assert.True(logins.Count >= 3, string.Join("\n", run.Requests));
            // The first four characters of a request line are its sequence number, which also
            // starts the body file's name in the record folder; the third login must carry the
            // Continue remark, and Single fails when that number matches no file or several.
            Assert.Contains("\"remark\":\"Continue\"", File.ReadAllText(Directory.GetFiles(PortalJob.Record, logins[2].Substring(0, 4) + "-*").Single()));
            Assert.Equal("Success", File.ReadAllText(outFile));
        }

        // The user signs in from another place (as the portal's own pages would) and leaves that session open.
        static void SignInElsewhere(string user)
        {
            // Posts a JSON body directly to the login URL, outside DorriRex, and returns the reply
            // as text.
            string Post(string body)
            {
                var req = (HttpWebRequest)WebRequest.Create("https://eportal.incometax.gov.in/iec/loginapi/login");
                req.Method = "POST";
                req.ContentType = "application/json";
                var b = Encoding.UTF8.GetBytes(body);
                using (var s = req.GetRequestStream()) s.Write(b, 0, b.Length);
                using (var r = new StreamReader(req.GetResponse().GetResponseStream())) return r.ReadToEnd();
            }
            // The first post names only the user; the second sends the password Base64-encoded
            // from its ASCII bytes.
            Post("{\"entity\":\"" + user + "\",\"serviceName\":\"loginService\"}");
            var reply = Post("{\"entity\":\"" + user + "\",\"serviceName\":\"loginService\",\"reqId\":\"elsewhere\",\"pass\":\"" + Convert.ToBase64String(Encoding.ASCII.GetBytes(PortalJob.Password)) + "\"}");
            // A sign-in that fails here fails the test before the job runs.
            Assert.Contains("\"desc\":\"OK\"", reply);
        }

        [Fact]
        public void CheckItrStatus_YearWithoutAReturnIsNone()
        {
            var dir = PortalJob.TempDir();
            var outFile = Path.Combine(dir, "status.txt");
            // Year 2021 has no return for this PAN, so "None" is written; the getEntity request
            // shows the job got past login rather than stopping there.
            var run = PortalJob.Run(120000, "CheckItrStatus", "None", "AAAPV1005A", PortalJob.Password, "AAAPV1005A", "2021", outFile);
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            Assert.Equal("None", File.ReadAllText(outFile));
            Assert.Contains(run.Requests, r => r.EndsWith("/iec/servicesapi/auth/getEntity"));
        }
    }
}
