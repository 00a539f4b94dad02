// SendMail against the mail stand-in (smtp.* on 587, STARTTLS): the message with its attachments
// reaches the server; a wrong password is reported at the sending step.
using System;
using System.IO;
using System.Linq;
using Tests.Portal;
using Xunit;

namespace Tests.Traces
{
    // The boxes are closed by PortalJob.
    public class MailTests : IndianTimeJob
    {

        /// <summary>
        /// Attachment paths are joined with ";;". The second path names a file never created, and
        /// the mail must still go out with only ack.txt attached.
        /// </summary>
        [Fact]
        public void SendMail_DeliversBodyAndExistingAttachments()
        {
            var dir = PortalJob.TempDir();
            var body = Path.Combine(dir, "body.txt");
            File.WriteAllText(body, "Please find the return attached.");
            var att = Path.Combine(dir, "ack.txt");
            File.WriteAllText(att, "ACK 123456789012345");
            var run = PortalJob.Run(60000, "SendMail", "gmail", "ca.office@example.in", PortalJob.Password, "client@example.in",
                "ITR filed", body, att + ";;" + Path.Combine(dir, "missing.pdf"));
            Assert.False(run.Result.TimedOut, run.Result.Output);
            Assert.Contains("Mail has been Sent Successfully", run.Result.Output);
            // The newest SMTP mail line is taken, so mails sent earlier into the same record do
            // not match. Its third space-separated field names the .eml file stored in the
            // record's mail folder.
            var log = File.ReadAllLines(Path.Combine(PortalJob.Record, "requests.log")).Last(l => l.StartsWith("SMTP mail "));
            Assert.Contains(" user=ca.office@example.in from=ca.office@example.in to=client@example.in ", log);
            var eml = File.ReadAllText(Path.Combine(PortalJob.Record, "mail", log.Split(' ')[2] + ".eml"));
            Assert.Contains("Subject: ITR filed", eml);
            Assert.Contains("ack.txt", eml);
            Assert.DoesNotContain("missing.pdf", eml);
            // The attachment travels in Base64, which the message may wrap over several lines, so
            // line breaks are removed before the search.
            Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(att)), eml.Replace("\r\n", ""));
            Assert.Contains("Please find the return attached.", eml);
        }

        [Fact]
        public void SendMail_WrongPasswordIsReportedAtTheSendingStep()
        {
            var dir = PortalJob.TempDir();
            var body = Path.Combine(dir, "body.txt");
            File.WriteAllText(body, "x");
            // An empty attachment list is passed, so the only thing that can fail is the rejected
            // login.
            var run = PortalJob.Run(60000, "SendMail", "yahoo", "ca.office@example.in", "wrong", "client@example.in", "s", body, "");
            Assert.False(run.Result.TimedOut, run.Result.Output);
            Assert.Contains("Error in sending mail: Loc-Sending Mail", run.Result.Output);
            // Exit code 1 together with the error text shows the job stopped at the sending step
            // and did not finish normally.
            Assert.Equal(1, run.Result.ExitCode);
            // Only lines starting with "SMTP " are considered, and the last of them must be this
            // user's rejected login.
            Assert.EndsWith("SMTP auth rejected user=ca.office@example.in", File.ReadAllLines(Path.Combine(PortalJob.Record, "requests.log")).Last(l => l.StartsWith("SMTP ")));
        }
    }
}
