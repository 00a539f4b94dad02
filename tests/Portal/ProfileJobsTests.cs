// DorriRex jobs on the user's profile, CA links and return upload, against the stand-in.
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Portal
{
    public class ProfileJobsTests
    {
        /// <summary>
        /// Fails with the job's output and dialog texts when the run hit its time limit; the exit
        /// code is not checked.
        /// </summary>
        static void Ended(JobRun run) => Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);

        /// <summary>
        /// Builds the smallest return these tests upload, an ITR-1 form with its assessment year
        /// and the PAN under PersonalInfo; for example, ItrJson("AAAPU4001A", "2025") puts "2025"
        /// in AssessmentYear and "AAAPU4001A" in PAN.
        /// </summary>
        static string ItrJson(string pan, string ay) =>
            "{\"ITR\":{\"ITR1\":{\"Form_ITR1\":{\"FormName\":\"ITR-1\",\"AssessmentYear\":\"" + ay + "\"},\"PersonalInfo\":{\"PAN\":\"" + pan + "\"}}}}";

        [Fact]
        public void UploadItrOiginalNonEvc_FilesTheReturnAndSavesItsItrV()
        {
            var dir = PortalJob.TempDir();
            var json = Path.Combine(dir, "itr.json");
            File.WriteAllText(json, ItrJson("AAAPU4001A", "2025"));
            var result = Path.Combine(dir, "result.txt");
            // After the user and password come the form name, the year, the PAN, "11", "N", the
            // verification choice, the return file and the result file.
            var run = PortalJob.Run(180000, "UploadItrOiginalNonEvc", "None", "AAAPU4001A", PortalJob.Password, "ITR-1", "2025", "AAAPU4001A", "11", "N", "everifyLater", json, result);
            Ended(run);
            var ack = File.ReadAllText(result);
            // The result file holds the acknowledgement number, which must be 15 characters long.
            Assert.Equal(15, ack.Length);
            Assert.Contains(run.Messages, m => m.StartsWith("Return Filed Successfully. TransactionNo:"));
            // The escaped quotes show that formData carries the return as a JSON string rather
            // than as a nested object.
            Assert.Contains("\"formData\":\"{\\\"ITR\\\"", PortalJob.LastBody(run, "/returns/submit/wzrd/xml"));
            // The ITR-V is saved beside the return file with a .pdf extension, and its text must
            // show the same acknowledgement number.
            Assert.Contains("Acknowledgement Number: " + ack, PortalJob.PdfText(Path.ChangeExtension(json, ".pdf")));
        }

        [Fact]
        public void UploadItrOiginalNonEvc_VerifiedWithTheDsc_SignsThroughTheLocalSignerAndFiles()
        {
            var dir = PortalJob.TempDir();
            var json = Path.Combine(dir, "itr.json");
            // Each comma is followed by CR LF and two spaces, so the job receives a multi-line
            // return instead of a single line.
            File.WriteAllText(json, ItrJson("AAAPU4012A", "2024").Replace(",", ",\r\n  "));   // a formatted file
            var result = Path.Combine(dir, "result.txt");
            var run = PortalJob.Run(180000, "UploadItrOiginalNonEvc", "None", "AAAPU4012A", PortalJob.Password, "ITR-1", "2024", "AAAPU4012A", "11", "N", "verifyUsingDsc", json, result);
            Ended(run);
            var ack = File.ReadAllText(result);
            Assert.Contains(run.Messages, m => m.StartsWith("Return Filed Successfully. TransactionNo:"));
            // The DSC validation request must carry the acknowledgement number that was written to
            // the result file.
            Assert.Contains("\"ackNum\":\"" + ack + "\"", PortalJob.LastBody(run, "/returns/validation/dsc"));
            // This reads requests.log directly because Run keeps only lines starting with a digit,
            // so this log line never reaches run.Requests.
            Assert.Contains(File.ReadAllLines(Path.Combine(PortalJob.Record, "requests.log")), l => l.StartsWith("EPORTAL DSC verify of AAAPU4012A with certificate "));
            Assert.Contains("Assessment Year: 2024", PortalJob.PdfText(Path.ChangeExtension(json, ".pdf")));
        }

        [Fact]
        public void UploadItrOiginalNonEvc_RejectedFileShowsTheErrorTextFromTheUpdateHost()
        {
            var dir = PortalJob.TempDir();
            var json = Path.Combine(dir, "itr.json");
            // A JSON file that is not a return, so validation rejects it.
            File.WriteAllText(json, "{\"NotAReturn\":1}");
            // Deleting the error list kept in the bin folder makes the job download ItrErrList.zip
            // again, which the request assertion below checks.
            File.Delete(Path.Combine(ProgramRunner.BinDir, "ItrErrList.txt"));   // the error list kept from an earlier run
            var result = Path.Combine(dir, "result.txt");
            var run = PortalJob.Run(180000, "UploadItrOiginalNonEvc", "None", "AAAPU4002A", PortalJob.Password, "ITR-1", "2025", "AAAPU4002A", "11", "N", "everifyLater", json, result);
            Ended(run);
            Assert.Contains(run.Messages, m => m.Contains("Invalid return file: the JSON could not be read"));
            Assert.Contains(run.Requests, r => r.EndsWith("https://updates.example/updates/ItrErrList.zip"));
            // A rejected return leaves no result file.
            Assert.False(File.Exists(result));
        }

        [Fact]
        public void UploadItrOiginalNonEvc_ADefectOfCategoryBIsFiledOnceTheUserAgreesButNotBesideAnErrorOfCategoryA()
        {
            var dir = PortalJob.TempDir();
            var json = Path.Combine(dir, "itr.json");
            // A Deductions object with 200000 under 80C is inserted before the closing braces;
            // this is more than the 150000 named in the expected ITR0101 message.
            File.WriteAllText(json, ItrJson("AAAPU4013A", "2025").Replace("}}}}", "},\"Deductions\":{\"Deduction80C\":200000}}}}"));
            var result = Path.Combine(dir, "result.txt");
            var run = PortalJob.Run(180000, "UploadItrOiginalNonEvc", "None", "AAAPU4013A", PortalJob.Password, "ITR-1", "2025", "AAAPU4013A", "11", "N", "everifyLater", json, result);
            Ended(run);
            // PortalJob answers Yes to this question because AnswerNoTo is not set, so filing
            // continues to the success message.
            Assert.Contains(run.Messages, m => m.EndsWith("Do you want to continue filing return ???"));
            Assert.Contains(run.Messages, m => m.StartsWith("ITR0101: Deduction under section 80C is more than 150000"));
            Assert.Contains(run.Messages, m => m.StartsWith("Return Filed Successfully. TransactionNo:"));
            Assert.Equal(15, File.ReadAllText(result).Length);

            // the same return for another year: its error of category A ends the run at the upload
            var result2 = Path.Combine(dir, "result2.txt");
            // The file still says 2025 while this run asks for 2024; the test expects an upload
            // error, no question about continuing, and no result file.
            run = PortalJob.Run(180000, "UploadItrOiginalNonEvc", "None", "AAAPU4013A", PortalJob.Password, "ITR-1", "2024", "AAAPU4013A", "11", "N", "everifyLater", json, result2);
            Ended(run);
            Assert.Contains(run.Messages, m => m.StartsWith("Error in Uploading Return:"));
            Assert.DoesNotContain(run.Messages, m => m.EndsWith("Do you want to continue filing return ???"));
            Assert.False(File.Exists(result2));
        }

        [Fact]
        public void UploadItrOiginalNonEvcWithSubmittedBy_SendsWhoSubmits()
        {
            var dir = PortalJob.TempDir();
            var json = Path.Combine(dir, "itr.json");
            File.WriteAllText(json, ItrJson("AAAPU4003A", "2024"));
            var result = Path.Combine(dir, "result.txt");
            // This job takes one more argument, "ERI", before the verification choice, and the
            // submit body must carry it as submittedBy.
            var run = PortalJob.Run(180000, "UploadItrOiginalNonEvcWithSubmittedBy", "None", "AAAPU4003A", PortalJob.Password, "ITR-1", "2024", "AAAPU4003A", "11", "N", "ERI", "verifyThroughITRV", json, result);
            Ended(run);
            Assert.Equal(15, File.ReadAllText(result).Length);
            Assert.Contains("\"submittedBy\":\"ERI\"", PortalJob.LastBody(run, "/returns/submit/wzrd"));
        }

        [Fact]
        public void UploadItrOiginalNonEvc_ForAFirm_ChecksTheUserFirst()
        {
            var dir = PortalJob.TempDir();
            var json = Path.Combine(dir, "itr.json");
            File.WriteAllText(json, ItrJson("AAAFU4010A", "2025"));
            var result = Path.Combine(dir, "result.txt");
            // A PAN with F where the other tests have P, form ITR-5 and the flag "Y"; the last
            // saveEntity body must name userExistsService.
            var run = PortalJob.Run(180000, "UploadItrOiginalNonEvc", "None", "AAAFU4010A", PortalJob.Password, "ITR-5", "2025", "AAAFU4010A", "11", "Y", "verifyThroughITRV", json, result);
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            Assert.Equal(15, File.ReadAllText(result).Length);
            Assert.Contains("userExistsService", PortalJob.LastBody(run, "/dscservices/auth/saveEntity"));
        }

        [Fact]
        public void GetMasterData_WritesProfileJurisdictionAndBankLines()
        {
            var outFile = Path.Combine(PortalJob.TempDir(), "master.txt");
            var run = PortalJob.Run(120000, "GetMasterData", "None", "AAAPU4004A", PortalJob.Password, outFile);
            Ended(run);
            var lines = File.ReadAllLines(outFile);
            Assert.Contains("pinCd^560001", lines);
            Assert.Contains("aoNo^5", lines);   // the user id's last digit + 1
            // Lines are key^value; the bank line must start with the account field and contain the
            // IFSC between carets.
            Assert.Contains(lines, l => l.StartsWith("BankAccount^5010") && l.Contains("^HDFC0000001^"));
        }

        [Fact]
        public void GetJurisdictionDetails_WritesTheAssessingOfficer()
        {
            var outFile = Path.Combine(PortalJob.TempDir(), "jd.txt");
            var run = PortalJob.Run(120000, "GetJurisdictionDetails", "None", "AAAPU4005A", PortalJob.Password, outFile);
            Ended(run);
            var text = File.ReadAllText(outFile);
            Assert.Contains("WARD 5(6), BENGALURU", text);   // a person's ward: the user id's first and last digits + 1
        }

        [Fact]
        public void AddPrincipalContact_AddsThePersonAfterConfirmation()
        {
            // The firm signs in and names a person's PAN; the confirmation dialog is answered Yes,
            // so the contact is saved.
            var run = PortalJob.Run(120000, "AddPrincipalContact", "None", "AAAFU4006A", PortalJob.Password, "AAAPU4006B");
            Ended(run);
            Assert.Contains(run.Messages, m => m.StartsWith("PAN: AAAPU4006B") && m.EndsWith("Are you sure you want to add this person as Principal Contact"));
            Assert.Contains(run.Messages, m => m.StartsWith("Principal contact details updated successfully"));
            // The last saveEntity body must mark the person with contactFlag Y.
            Assert.Contains("\"contactFlag\":\"Y\"", PortalJob.LastBody(run, "/servicesapi/auth/saveEntity"));
        }

        [Fact]
        public void AadhaarStatus_New_WritesTheStatusOfEachPair()
        {
            var file = Path.Combine(PortalJob.TempDir(), "pairs.txt");
            File.WriteAllLines(file, new[] { "AAAPU4007A,111122224007", "AAAPU4008A,111122229999" });
            // This job takes only the file, with no user or password; it rewrites the same file
            // and adds each pair's status after the PAN and Aadhaar number.
            var run = PortalJob.Run(120000, "AadhaarStatus_New", file);
            Ended(run);
            var lines = File.ReadAllLines(file);
            Assert.StartsWith("AAAPU4007A,111122224007,Your PAN AAAPU4007A is already linked", lines[0]);
            Assert.StartsWith("AAAPU4008A,111122229999,PAN AAAPU4008A is not linked", lines[1]);
        }

        [Fact]
        public void LinkNewCa_ThenSendRequestToCa_ThenTheCaSeesItInGetCaWorkList()
        {
            // These jobs have no "None" argument before the user id; the number 400009 links the
            // CA, whose user id then appears as ARCA400009.
            var run = PortalJob.Run(120000, "LinkNewCa", "AAAPU4009A", PortalJob.Password, "400009");
            Ended(run);
            Assert.Contains("CA Linked successfully !!!", run.Messages);

            run = PortalJob.Run(120000, "SendRequestToCa", "AAAPU4009A", PortalJob.Password, "AAAPU4009A", "2025", "O", "3CA");
            Ended(run);
            // The request to the CA must name the CA linked in the previous run.
            Assert.Contains("\"caUserId\":\"ARCA400009\"", PortalJob.LastBody(run, "/itfweb/auth/invoke"));

            var csv = Path.Combine(PortalJob.TempDir(), "work.csv");
            // The CA signs in as ARCA400009 and lists the work for 2025; the single CSV line must
            // show the form, the PAN, "O" and status PEND.
            run = PortalJob.Run(120000, "GetCaWorkList", "ARCA400009", PortalJob.Password, "2025", csv);
            Ended(run);
            Assert.StartsWith("3CA,AAAPU4009A,O,PEND,", File.ReadAllLines(csv).Single());
        }

        [Fact]
        public void SaveForm3CbCdByCa_ThenAcceptForm3CbCdByAssessee_FilesTheAuditFormWithItsAttachments()
        {
            // Setup runs whose results are not checked; a failure here shows up in the assertions
            // after the CA's save.
            PortalJob.Run(120000, "LinkNewCa", "AAAPU4011A", PortalJob.Password, "400011");
            PortalJob.Run(120000, "SendRequestToCa", "AAAPU4011A", PortalJob.Password, "AAAPU4011A", "2025", "O", "3CA");
            var dir = PortalJob.TempDir();
            var form = Path.Combine(dir, "form3ca.json");
            // A minimal Form 3CA for the same PAN and year; the two attachments are small files
            // that begin with a PDF header.
            File.WriteAllText(form, "{\"metadata\":{\"formName\":\"3CA\"},\"data\":{\"F3CA\":{\"PAN\":\"AAAPU4011A\",\"Place\":\"Pune\",\"AssessmentYear\":\"2025\"},\"Verification\":{\"FirmRegNum\":\"123456W\"}}}");
            File.WriteAllText(Path.Combine(dir, "bs.pdf"), "%PDF-1.4 balance sheet");
            File.WriteAllText(Path.Combine(dir, "pl.pdf"), "%PDF-1.4 profit and loss");
            // The CA signs in, names a PAN of its own and the assessee's PAN, then the year, "O",
            // form, "UDIN0001", the form file, the two attachments and two empty arguments.
            var run = PortalJob.Run(180000, "SaveForm3CbCdByCa", "ARCA400011", PortalJob.Password, "AAAPC4011A", "AAAPU4011A", "2025", "O", "3CA", "UDIN0001",
                form, Path.Combine(dir, "bs.pdf"), Path.Combine(dir, "pl.pdf"), "", "");
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            Assert.Contains(run.Messages, m => m.StartsWith("Return Submitted successfully. TXN ID - "));
            Assert.Contains("\"attachmentDocument\":[{", PortalJob.LastBody(run, "/itfweb/auth/invoke"));
            // Uploaded documents are kept in the record folder as document-*-<name>, and the
            // profit-and-loss file must arrive byte for byte.
            Assert.Equal("%PDF-1.4 profit and loss", File.ReadAllText(Directory.GetFiles(PortalJob.Record, "document-*-pl.pdf").Last()));

            // The assessee accepts the form only after the CA has submitted it in the run above.
            run = PortalJob.Run(180000, "AcceptForm3CbCdByAssessee", "AAAPU4011A", PortalJob.Password, "AAAPU4011A", "2025", "O", "3CA");
            Assert.False(run.Result.TimedOut, run.Result.Output + run.AllMessages);
            Assert.Contains(run.Messages, m => m.StartsWith("Return Accepted successfully. TXN ID - "));
        }
    }
}
