// Form 10BB report, Form 10BB PDF and Form 10B report, each run as `renlevik.exe <job> <file>` under Xvfb.
// A report is read as a user copies it: a click into the viewer, Ctrl+A, Ctrl+C, then the X clipboard. Message boxes
// (the first run's database update) are answered by clicking OK; the report window is then killed.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Tests.Renlevik
{
    /// <summary>
    /// Each test writes an input file to its own folder and runs one job: XML for the Form 10BB
    /// jobs, the editor's JSON for Form 10B.
    /// </summary>
    public class ReportsTests : IDisposable
    {
        /// <summary>
        /// Shared by the report and PDF tests. The asserted text maps some values, e.g. IWe1 2 is
        /// expected as "IWe = We" and NotExc15Percnt Y as "Yes". The two Notification elements
        /// check that each repeated entry appears.
        /// </summary>
        const string Form10BBXml = @"<FORM10BB xmlns=""http://incometaxindiaefiling.gov.in/Form10BB""><Declaration>
<Point1><IWe1>2</IWe1><AcctPrepr>2024-03-31</AcctPrepr><TrustName>Asha Seva Trust</TrustName><TrustPAN>AAATA1234B</TrustPAN></Point1>
<Point2><HeadOfficeLocation>Pune</HeadOfficeLocation><BranchLocation>Nashik</BranchLocation></Point2>
<Point3><AcctPrep>2024-03-31</AcctPrep><placeofSign>Mumbai</placeofSign><dateofSign>2024-09-15</dateofSign><MemberShpNo>123456</MemberShpNo>
<CAAddress>12 Park Road, Mumbai</CAAddress><Comments>No qualifications</Comments><Name>Meera Joshi</Name><FirmRegNum>104567W</FirmRegNum></Point3>
</Declaration><Annexture>
<partA><Address><FlatDoorBuildng>Plot 7</FlatDoorBuildng><Premises>Seva Bhavan</Premises><Street>MG Road</Street><Area>Camp</Area><Town>Pune</Town>
<State>Maharashtra</State><Pincode>411001</Pincode></Address><TrustPAN>AAATA1234B</TrustPAN><AssYear>2024-25</AssYear><SubClause>vi</SubClause>
<Notification><NoOfApprval>CIT-E/123</NoOfApprval><DateOfApprval>2019-05-10</DateOfApprval></Notification>
<Notification><NoOfApprval>CIT-E/456</NoOfApprval><DateOfApprval>2021-06-01</DateOfApprval></Notification></partA>
<partB><TrustNature>Education</TrustNature><TotalIncome>950000</TotalIncome><IncomePreviousYear>900000</IncomePreviousYear>
<IncomePYNot15percnt>765000</IncomePYNot15percnt><IncomePYExceeds15percnt>0</IncomePYExceeds15percnt><NotExc15Percnt>Y</NotExc15Percnt>
<NotExc15PercntDtl>Held in bank deposits</NotExc15PercntDtl><Exceed15Percnt>N</Exceed15Percnt><Accumltd1023C>N</Accumltd1023C></partB>
<partC><OthervoluntryContribn>Y</OthervoluntryContribn><OthervoluntryContribnDtl><NatureInvestmnt>Fixed deposit</NatureInvestmnt>
<AmountInvstd>250000</AmountInvstd><PeriodInvstmnt>3 years</PeriodInvstmnt></OthervoluntryContribnDtl><Incidental>Y</Incidental>
<BooksForAccnt>N</BooksForAccnt><AmountIncBook>40000</AmountIncBook><UnderSection12AA>N</UnderSection12AA><OtherVoluntary>Y</OtherVoluntary>
<OtherVoluntaryDtl>Corpus donation</OtherVoluntaryDtl><Anonymous>Y</Anonymous><AnonymousDtl>5000</AnonymousDtl><dateofSign>2024-09-15</dateofSign>
<placeofSign>Thane</placeofSign></partC></Annexture></FORM10BB>";

        // Keys as the 10B editor writes them (Form10B2021, whole numbers without ".0").
        const string Form10BJson = @"{""CreationInfo"":{""SWVersionNo"":""1.0""},""trustName"":""Asha Seva Trust"",""trustPan"":""AAATA1234B"",
""trustInst1Flag"":""T"",""verSalut1"":""We"",""verSalut2"":""our"",""verSalut3"":""us"",""verName"":""Meera Joshi"",""verRegNum"":""123456"",
""verFirmRegNum"":""104567W"",""verPlace"":""Mumbai"",""auditDt"":""2024-09-15"",""accDt"":""2024-09-15"",""plaDt"":2024,""comments"":""Cash basis"",
""prevYrAmt"":820000,""expSecFlag"":""Y"",""charityType"":1,""charitypartType"":1,""setRegAmt"":123000,""eligExmptIncmFlag"":""Y"",
""form10bApplnIncmEligexmptincmDetails"":[{""incomeDetails"":""School fees"",""incomeAmount"":150000}],
""deemIncmFlag"":""Y"",""deemIncmAmt"":30000,""deemIncmTxt"":""Deemed application"",""divFlag"":""Y"",
""form10bApplnIncmDivDetails"":[{""perName"":""Ravi Kulkarni"",""incomeAmount"":2500,""remarks"":""Rent waived""}],""incmPropAppFlag"":""Y"",
""form10bApplnIncmIncmpropappDetails"":[{""perName"":""Sunil Patil"",""incomeAmount"":7000,""incomeDetails"":""Hall used free""}]}";

        /// <summary>
        /// A fresh folder per test instance; Dispose deletes it recursively.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "renlevik-reports-" + Guid.NewGuid().ToString("N"));

        public ReportsTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void Form10BBReportShowsTheXmlValues()
        {
            var text = RunShowing("FrmRpt10BB", "10BBReport", Write("f10bb.xml", Form10BBXml));
            foreach (var v in new[] { "TrustName = Asha Seva Trust", "TrustPAN = AAATA1234B", "IWe = We", "HeadOfficeLocation = Pune",
                "Name = Meera Joshi", "MembNo = 123456", "FRegNo = 104567W", "Pincode = 411001", "TotalIncome = 950000",
                "NotExc15Percnt = Yes", "Exceed15Percnt = No", "NoOfApprval: CIT-E/123", "NoOfApprval: CIT-E/456",
                "OthervoluntryContribn = Yes", "NatureInvestmnt: Fixed deposit", "AmountInvstd: 250000", "OtherVoluntaryDtl = Corpus donation" })
                Assert.Contains(v, text);
        }

        [Fact]
        public void Form10BBPdfHoldsTheXmlValues()
        {
            var pdf = Path.Combine(dir, "f10bb.pdf");
            // A null title makes RunShowing wait for the program to exit rather than copy a
            // window; the PDF path goes as a second argument.
            var r = RunShowing(null, "10BBPdf", Write("f10bb.xml", Form10BBXml), pdf);
            Assert.True(File.Exists(pdf), r);
            // pdftotext with "-" writes to standard output; runs of whitespace collapse to single
            // spaces so phrases broken across lines still match.
            var text = Regex.Replace(Tool("pdftotext", pdf, "-"), @"\s+", " ");
            Assert.DoesNotContain("##", text);
            foreach (var v in new[] { "We have examined the balance sheet of Asha Seva Trust (PAN AAATA1234B)", "head office at Pune",
                "Name: Meera Joshi", "Place: Mumbai", "Endorsement Place: Thane", "Membership No.: 123456", "Firm Registration No.: 104567W", "Maharashtra - 411001",
                "Total income 950000", "Held in bank deposits", "Amount of the business income 40000", "Corpus donation", "Amount 5000" })
                Assert.Contains(v, text);
        }

        [Fact]
        public void Form10BReportShowsTheEditorsJsonValues()
        {
            // The editor's keys appear under other names, e.g. prevYrAmt 820000 is expected as
            // "IncomePrvs = 820000" and setRegAmt as IncmAcuumulatedDtl.
            var text = RunShowing("10B-Report", "10BReport", Write("f10b.json", Form10BJson));
            foreach (var v in new[] { "TrustName = Asha Seva Trust", "TrustPAN = AAATA1234B", "IWe = We", "Name = Meera Joshi",
                "MembershipNo = 123456", "FirmRegNo = 104567W", "IncomePrvs = 820000", "Section11_1 = Y", "IncmAcuumulatedDtl = 123000",
                "Section11_1_b_Amt = 30000", "IncomeDetails: School fees", "PerName: Ravi Kulkarni", "PerName: Sunil Patil", "Remarks: Hall used free" })
                Assert.Contains(v, text);
        }

        /// <summary>
        /// Returns the path so it can be passed directly as a program argument.
        /// </summary>
        string Write(string name, string content)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, content);
            return path;
        }

        // Runs renlevik with args, clicking OK on any message box. With a window title, copies that window's
        // text and kills it, returning the text; without one, waits for the program to end and returns its output.
        static string RunShowing(string title, params string[] args)
        {
            // Runs on a worker task so this thread can poll the screen; the 110-second polling
            // deadline ends before the 120-second run limit.
            var run = Task.Run(() => ProgramRunner.Run("renlevik.exe", null, 120000, args));
            var until = DateTime.Now.AddSeconds(110);
            while (!run.IsCompleted && DateTime.Now < until)
            {
                Thread.Sleep(500);
                // Any visible window titled exactly OK is clicked every half second, answering
                // boxes such as the first run's database update.
                var ok = Tool("xdotool", "search", "--onlyvisible", "--name", "^OK$");
                if (ok.Length > 0) Tool("xdotool", "mousemove", "--window", ok, "5", "5", "click", "1");
                // With no title, win stays empty and the loop only answers boxes until the program
                // exits.
                var win = title == null ? "" : Tool("xdotool", "search", "--onlyvisible", "--name", "^" + title + "$");
                if (win.Length == 0) continue;
                // Clicking into the viewer gives it focus, so Ctrl+A selects its text rather than
                // another window's.
                Tool("xdotool", "mousemove", "--window", win, "60", "60", "click", "1");
                Thread.Sleep(500);
                Tool("xdotool", "key", "--clearmodifiers", "ctrl+a", "ctrl+c");
                Thread.Sleep(1000);
                string text = null;
                // Windows Forms clipboard access needs a single-threaded apartment, so the read
                // runs on its own STA thread.
                var reader = new Thread(() => text = Clipboard.GetText());
                reader.SetApartmentState(ApartmentState.STA);
                reader.Start();
                reader.Join();
                // An empty clipboard means the report has not rendered yet, so the next pass
                // clicks and copies again.
                if (string.IsNullOrEmpty(text)) continue;
                // The window is killed rather than closed, after which run.Wait lets the process
                // finish.
                Tool("xdotool", "windowkill", win);
                run.Wait();
                return text;
            }
            // Reached on exit or deadline. With a title, this always fails, since no text was
            // copied. Without one, it passes only if the run did not time out.
            var r = run.Result;
            Assert.True(title == null && !r.TimedOut, "no " + title + " window: " + r.Output);
            return r.Output;
        }

        // Runs a tool and returns the first line it prints (all of it for pdftotext).
        static string Tool(string exe, params string[] args)
        {
            // Each argument is wrapped in double quotes and the arguments are joined with spaces.
            var psi = new ProcessStartInfo(exe, string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var p = Process.Start(psi))
            {
                var output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // For xdotool search this gives the first matching window id, or an empty string
                // when nothing matched, since splitting empty output yields one empty element.
                return exe == "pdftotext" ? output : output.Split('\n')[0].Trim();
            }
        }
    }
}
