// Chromeapp.exe's jobs on the old e-filing portal stand-in, run as users run them: the program drives
// Chromium, the user (this test, through xdotool) types the captcha and, for the uploads, presses
// Submit on the form the program filled.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests.OldPortal
{
    public class ChromeappJobsTests : IDisposable
    {
        const string Password = "Portal@123";

        public void Dispose() => OldPortalUser.CloseBrowser();

        static Task<RunResult> Start(string stdin, params string[] args) => OldPortalUser.Start("Chromeapp.exe", stdin, 150000, args);

        [Fact]
        public async Task Upload_FillsTheReturnFormWithTheXmlForTheUserToSubmit()
        {
            var dir = OldPortalUser.TempDir();
            var xml = Path.Combine(dir, "itr4.xml");
            File.WriteAllText(xml, "<ITR><PAN>AAAPC2001A</PAN><AY>2020</AY></ITR>");
            var run = Start(null, "upload", "/usr/bin", "Hello.123", "AAAPC2001A", Password, "01/01/1980", "ITR-4", "2020-21", xml);
            OldPortalUser.TypeCaptcha();
            var r = await run;
            Assert.False(r.TimedOut, r.Output);
            Assert.Contains("After completing logout from account", r.Output);
            OldPortalUser.PressSubmit("Upload Return");
            var line = OldPortalUser.WaitLogLine("OLDPORTAL UploadReturn user=AAAPC2001A");
            Assert.Equal("OLDPORTAL UploadReturn user=AAAPC2001A returnType=ITR-4 finYear=2020-21 section44AB=Y uploadFile=file:itr4.xml", line);
            Assert.Equal(File.ReadAllText(xml), File.ReadAllText(Path.Combine(OldPortalUser.Record, "oldportal", "UploadReturn", "itr4.xml")));
        }

        [Fact]
        public async Task Upload3cd_FillsTheAuditFormUploadForTheUserToSubmit()
        {
            var dir = OldPortalUser.TempDir();
            var xml = Path.Combine(dir, "form3cd.xml");
            File.WriteAllText(xml, "<FORM3CA><PAN>AAAFC2002A</PAN></FORM3CA>");
            var run = Start(null, "upload3cd", "/usr/bin", "Hello.123", "ARCA200201", Password, "01/01/1980", "FORM3CA", "AAAFC2002A", "AAAPC2002C", "2019-20", xml);
            OldPortalUser.TypeCaptcha();
            var r = await run;
            Assert.False(r.TimedOut, r.Output);
            OldPortalUser.PressSubmit("Upload Form");
            var line = OldPortalUser.WaitLogLine("OLDPORTAL UploadForms user=ARCA200201");
            Assert.Equal("OLDPORTAL UploadForms user=ARCA200201 panNumber=AAAFC2002A caPanNumber=AAAPC2002C formName=FORM3CA finYear=2019-20 filingType=Original uploadFile=file:form3cd.xml", line);
            Assert.Equal(File.ReadAllText(xml), File.ReadAllText(Path.Combine(OldPortalUser.Record, "oldportal", "UploadForms", "form3cd.xml")));
        }

        [Fact]
        public async Task Download_MovesTheItrVPdfAndWritesTheAckAndReceiptFiles()
        {
            var dir = OldPortalUser.TempDir();
            string pdf = Path.Combine(dir, "itrv.pdf"), ack = Path.Combine(dir, "ack.txt"), rcpt = Path.Combine(dir, "rcpt.txt");
            var run = Start("\n", "download", dir, "/usr/bin", "Hello.123", "AAAPC2003A", Password, "01/01/1980", "2019-20", pdf, ack, rcpt, "yes");
            OldPortalUser.TypeCaptcha();
            var r = await run;
            Assert.False(r.TimedOut, r.Output);
            // row 2019-20 of the stand-in's list: ITR-V received
            var ackNo = File.ReadAllText(ack).Split(' ')[1];
            Assert.Matches("^[0-9]{9} [0-9]{15}$", File.ReadAllText(ack));
            Assert.Matches("^05/08/2019 [0-9]{8}$", File.ReadAllText(rcpt));
            Assert.Contains("ITR-V Acknowledgement " + ackNo + " AAAPC2003A", File.ReadAllText(pdf));
            Assert.Contains("File downloaded Successfully", r.Output);
        }

        [Fact]
        public async Task Download_WrongCaptchaIsRetypedByTheUserAndTheJobGoesOn()
        {
            var dir = OldPortalUser.TempDir();
            string pdf = Path.Combine(dir, "itrv.pdf"), ack = Path.Combine(dir, "ack.txt"), rcpt = Path.Combine(dir, "rcpt.txt");
            var run = Start("\n", "download", dir, "/usr/bin", "Hello.123", "AAAPC2004A", Password, "01/01/1980", "2020-21", pdf, ack, rcpt, "no");
            OldPortalUser.TypeCaptcha("0000000");
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL Login rejected captcha user=AAAPC2004A"));
            // the page comes back with the password focused: password, then Tab past the date of birth to the captcha
            System.Threading.Thread.Sleep(1500);
            Gui.Type(Password);
            Gui.Key("Tab", "Tab");
            Gui.Type(OldPortalUser.Captcha());
            Gui.Key("Return");
            var r = await run;
            Assert.False(r.TimedOut, r.Output);
            // row 2020-21: no ITR-V yet, so the receipt file keeps its blank defaults; no PDF is fetched
            Assert.Matches("^[0-9]{9} [0-9]{15}$", File.ReadAllText(ack));
            Assert.Equal("  /  /     na", File.ReadAllText(rcpt));
            Assert.False(File.Exists(pdf));
            Assert.NotNull(OldPortalUser.WaitLogLine("OLDPORTAL Logout"));
        }
    }
}
