// DorriRex.exe's PDF jobs (UnlockPdf, the RTF conversions, the merges and SignPdfFile), run as its users start them:
// `DorriRex.exe Hello.123 <task> ...` from bin/, with the zone set to India. Message boxes and the certificate picker
// are answered by clicking their OK (or Cancel) button through xdotool. Signing uses a certificate the test makes and
// puts, with its private key, into the current user's My store of Mono; pdfsig (poppler) checks the signatures.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Pkcs;
using Xunit;

namespace Tests.DorriRex
{
    /// <summary>
    /// Each test gets its own instance and folder, under which Mono's certificate stores also live,
    /// so certificates one test adds are unseen by the others.
    /// </summary>
    public class PdfJobsTests : IDisposable
    {
        private const string Marker = "Hello.123";
        private readonly string _dir;

        public PdfJobsTests()
        {
            _dir = Path.Combine(Path.GetTempPath(), "dorrirex-pdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
        }

        /// <summary>
        /// Mono keeps its certificate stores under XDG_CONFIG_HOME. Both Run and TestCertificate
        /// point that variable here, so the program and certmgr use the same stores.
        /// </summary>
        private string ConfigHome => Path.Combine(_dir, "config");

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch { }
        }

        // Runs DorriRex.exe in the India zone, with Mono's certificate stores in this test's folder; a background
        // clicker answers the certificate picker with the button captioned `answer` and message boxes with OK.
        // Returns the texts of the message boxes, read from Mono's call trace.
        private List<string> Run(string answer, params string[] args)
        {
            var oldOptions = Environment.GetEnvironmentVariable("MONO_ENV_OPTIONS");
            var oldTz = Environment.GetEnvironmentVariable("TZ");
            // Set on this process so the program inherits them; all three old values are put back
            // in finally, and a null value removes the variable again.
            Environment.SetEnvironmentVariable("MONO_ENV_OPTIONS", "--debug --trace=M:System.Windows.Forms.MessageBox:Show");
            var oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
            var stop = new ManualResetEvent(false);
            var clicker = new Thread(() =>
            {
                while (!stop.WaitOne(300))
                {
                    // OK is looked for first: a picker that shows meanwhile is seen below, so its OK is never clicked for a box's
                    var ok = Windows("OK");
                    // While a picker is visible, only the buttons captioned `answer` are clicked;
                    // otherwise the OK buttons listed above are. Each click moves the pointer to
                    // 10,5 inside the found window and presses button 1.
                    foreach (var id in Windows("Select a certificate").Length > 0 ? Windows(answer) : ok)
                        Tool("xdotool", "mousemove --window " + id + " 10 5 click 1");
                }
            }) { IsBackground = true };
            clicker.Start();
            RunResult r;
            try
            {
                // The marker is put in front of the task and its arguments.
                r = ProgramRunner.Run("DorriRex.exe", null, 90000, new[] { Marker }.Concat(args).ToArray());
            }
            finally
            {
                stop.Set();
                clicker.Join();
                Environment.SetEnvironmentVariable("MONO_ENV_OPTIONS", oldOptions);
                Environment.SetEnvironmentVariable("TZ", oldTz);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            }
            // Checked after the environment is restored; the whole output is the failure message.
            Assert.False(r.TimedOut, r.Output);
            // Group 1 is the first string argument of each MessageBox.Show call, read lazily up to
            // "]" followed by ", " or ")" and a line end; Singleline keeps boxes of several lines
            // whole, and carriage returns are dropped.
            return Regex.Matches(r.Output,
                    @"ENTER: System\.Windows\.Forms\.MessageBox:Show \([^)]*\)\(\[STRING:0x[0-9a-f]+:(.*?)\](?:, |\)\r?\n)",
                    RegexOptions.Singleline)
                .Cast<Match>().Select(m => m.Groups[1].Value.Replace("\r", "")).ToList();
        }

        /// <summary>
        /// Ids of the visible windows named exactly `caption`, one per output line, with blank
        /// lines dropped, so the array is empty when none match. The caption goes into the pattern
        /// unescaped, so it must hold no regex special characters; "OK", "Cancel" and "Select a
        /// certificate" hold none.
        /// </summary>
        private static string[] Windows(string caption) =>
            Tool("xdotool", "search --onlyvisible --name \"^" + caption + "$\"").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();

        /// <summary>
        /// Returns standard output only; stderr is redirected and not returned. Output is read to
        /// the end before the wait, which is capped at 20 s.
        /// </summary>
        private static string Tool(string file, string arguments)
        {
            var psi = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var p = Process.Start(psi))
            {
                var output = p.StandardOutput.ReadToEnd();
                p.WaitForExit(20000);
                return output;
            }
        }

        /// <summary>
        /// Creates the folder under the test folder if it is missing and returns its path.
        /// </summary>
        private string Folder(string name)
        {
            var path = Path.Combine(_dir, name);
            Directory.CreateDirectory(path);
            return path;
        }

        // A PDF with one page per text; optionally encrypted with the same user and owner password.
        private static string MakePdf(string path, string password, params string[] pageTexts)
        {
            // With a null password the PDF is plain. Otherwise the same bytes serve as user and
            // owner password, printing is allowed and 128-bit standard encryption is used, so the
            // file cannot be opened without the password. Each text is one paragraph on its own
            // page, with NewPage before every page but the first; closing the document writes the
            // file.
            using (var fs = new FileStream(path, FileMode.Create))
            {
                var doc = new Document(PageSize.A4);
                var writer = PdfWriter.GetInstance(doc, fs);
                if (password != null)
                    writer.SetEncryption(Encoding.ASCII.GetBytes(password), Encoding.ASCII.GetBytes(password), PdfWriter.ALLOW_PRINTING, PdfWriter.STANDARD_ENCRYPTION_128);
                doc.Open();
                for (int i = 0; i < pageTexts.Length; i++)
                {
                    if (i > 0) doc.NewPage();
                    doc.Add(new Paragraph(pageTexts[i]));
                }
                doc.Close();
            }
            return path;
        }

        private static string MakeRtf(string path, params string[] paragraphs)
        {
            File.WriteAllText(path, @"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\fswiss Arial;}}\f0\fs22 " +
                                    string.Concat(paragraphs.Select(p => p + @"\par ")) + "}");
            return path;
        }

        // The text of each page, by pdftotext.
        private static string[] Pages(string pdf)
        {
            // The page count comes from iTextSharp; each page is then extracted on its own by
            // pdftotext to stdout.
            int count;
            using (var reader = new PdfReader(pdf))
                count = reader.NumberOfPages;
            return Enumerable.Range(1, count)
                .Select(n => Regex.Replace(Tool("pdftotext", "-f " + n + " -l " + n + " \"" + pdf + "\" -"), @"\s+", " ").Trim())
                .ToArray();
        }

        // pdfsig's report plus the page each signature field sits on.
        private static (string Report, int[] SignedPages) Signatures(string pdf)
        {
            // pdfsig's report on every signature in the file, returned as it was printed.
            var report = Tool("pdfsig", "\"" + pdf + "\"");
            using (var reader = new PdfReader(pdf))
            {
                var fields = reader.AcroFields;
                // The first number of a signature field's position is its page, so the array holds
                // one page for each signature field.
                return (report, fields.GetSignatureNames().Cast<string>().Select(n => (int)fields.GetFieldPositions(n)[0]).ToArray());
            }
        }

        /// <summary>
        /// Passes only for exactly one signature, on the given page, that pdfsig reports as valid,
        /// as covering the whole document and as made by the named certificate.
        /// </summary>
        private static void AssertSignedBy(string pdf, string commonName, int page)
        {
            var (report, pages) = Signatures(pdf);
            Assert.Contains("Signer Certificate Common Name: " + commonName, report);
            Assert.Contains("Signature is Valid.", report);
            Assert.Contains("Total document signed", report);
            Assert.Equal(new[] { page }, pages);
        }

        [Fact]
        public void UnlockPdfWritesTheFileWithoutItsOpenPassword()
        {
            var input = MakePdf(Path.Combine(_dir, "locked.pdf"), "Pan@1990", "Statement page");
            var output = Path.Combine(_dir, "open.pdf");
            // Opening without a password must fail, which shows the input really is locked.
            Assert.Throws<BadPasswordException>(() => new PdfReader(input).Close());

            // No box may show, and the output must open without any password, with its one page of
            // text intact.
            Assert.Empty(Run("OK", "UnlockPdf", input, "Pan@1990", output));
            using (var reader = new PdfReader(output))
                Assert.Equal(1, reader.NumberOfPages);
            Assert.Equal(new[] { "Statement page" }, Pages(output));
        }

        [Fact]
        public void UnlockPdfWithAWrongPasswordShowsTheErrorAndMovesTheFileToTheOutput()
        {
            var input = MakePdf(Path.Combine(_dir, "locked.pdf"), "Pan@1990", "Statement page");
            var bytes = File.ReadAllBytes(input);
            var output = Path.Combine(_dir, "open.pdf");

            // Exactly one box, mentioning the password. The input path no longer exists, and the
            // output holds the input's bytes unchanged.
            var boxes = Run("OK", "UnlockPdf", input, "wrong", output);
            Assert.Single(boxes);
            Assert.Contains("password", boxes[0], StringComparison.OrdinalIgnoreCase);
            Assert.False(File.Exists(input));
            Assert.Equal(bytes, File.ReadAllBytes(output));
        }

        [Fact]
        public void RtfToPdfSingleLaysTheRtfOntoA4PagesWithinTheMargins()
        {
            // Bold on and off, a tab, an escaped code page byte and a Unicode escape with "?" as
            // its fallback character.
            var rtf = MakeRtf(Path.Combine(_dir, "a.rtf"), @"\b Computation\b0  of income", @"Salary\tab 5,00,000", @"Caf\'e9 \u8377? rupee");
            var pdf = Path.Combine(_dir, "a.pdf");

            Assert.Empty(Run("OK", "RtfToPdfSingle", rtf, pdf, "no"));
            Assert.Equal(new[] { "Computation of income Salary 5,00,000 Café ₹ rupee" }, Pages(pdf));
            using (var reader = new PdfReader(pdf))
            {
                // 595 × 842 points is A4.
                Assert.Equal(595f, reader.GetPageSize(1).Width);
                Assert.Equal(842f, reader.GetPageSize(1).Height);
            }
            // pdftotext -bbox gives each word's box in points from the top left of the page. The
            // first word must start 60 to 62 pt from the left edge and 35 to 50 pt from the top.
            var box = Tool("pdftotext", "-bbox \"" + pdf + "\" -");
            var first = Regex.Match(box, "<word xMin=\"([0-9.]+)\" yMin=\"([0-9.]+)\"");
            Assert.InRange(double.Parse(first.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), 60, 62);
            Assert.InRange(double.Parse(first.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture), 35, 50);
        }

        [Fact]
        public void RtfToPdfSingleWithSigningFlowsLongTextOnAndSignsTheLastPage()
        {
            // 80 one-line paragraphs, more than one page holds, so the text has to flow onto a
            // second page.
            var rtf = MakeRtf(Path.Combine(_dir, "long.rtf"), Enumerable.Range(1, 80).Select(i => "Line " + i).ToArray());
            var pdf = Path.Combine(_dir, "long.pdf");
            // The certificate is put in the store before the run, so the picker lists it; "TRUE"
            // in capitals turns signing on.
            var cert = new TestCertificate(ConfigHome);
            Assert.Empty(Run("OK", "RtfToPdfSingle", rtf, pdf, "TRUE"));
            var pages = Pages(pdf);
            Assert.Equal(2, pages.Length);
            Assert.StartsWith("Line 1 Line 2 ", pages[0]);
            Assert.Contains("Line 80", pages[1]);
            Assert.Contains("Digitally signed by " + cert.Name, pages[1]);
            AssertSignedBy(pdf, cert.Name, 2);

            // the picker cancelled: the user is told, and nothing is written
            var cancelled = Path.Combine(_dir, "cancelled.pdf");
            Assert.Equal(new[] { "Error: No certificate selected" }, Run("Cancel", "RtfToPdfSingle", rtf, cancelled, "TRUE"));
            Assert.False(File.Exists(cancelled));
        }

        /// <summary>
        /// The RTF paths come first, then the base PDF, the output and the signing flag, yet the
        /// output runs base pages, first RTF, second RTF.
        /// </summary>
        [Fact]
        public void RtfToPdfPutsTheBasePdfFirstThenTheFirstAndTheSecondRtf()
        {
            var basePdf = MakePdf(Path.Combine(_dir, "base.pdf"), null, "Base one", "Base two");
            var rtf1 = MakeRtf(Path.Combine(_dir, "one.rtf"), "First annexure");
            var rtf2 = MakeRtf(Path.Combine(_dir, "two.rtf"), "Second annexure");
            var output = Path.Combine(_dir, "out.pdf");

            Assert.Empty(Run("OK", "RtfToPdf", rtf1, rtf2, basePdf, output, "false"));
            Assert.Equal(new[] { "Base one", "Base two", "First annexure", "Second annexure" }, Pages(output));

            // An empty second RTF path is skipped; the output of the first run is replaced.
            Assert.Empty(Run("OK", "RtfToPdf", rtf1, "", basePdf, output, "false"));
            Assert.Equal(new[] { "Base one", "Base two", "First annexure" }, Pages(output));
        }

        /// <summary>
        /// Files are matched by name without the extension. B34 has no file in rtf1, so only its
        /// rtf2 text is appended; every output is named after its PDF.
        /// </summary>
        [Fact]
        public void RtfToPdfFolderWiseAppendsTheSameNamedRtfsThatExistToEachPdf()
        {
            var pdfs = Folder("pdf");
            var rtf1 = Folder("rtf1");
            var rtf2 = Folder("rtf2");
            var output = Folder("out");
            MakePdf(Path.Combine(pdfs, "A12.pdf"), null, "Return A12");
            MakePdf(Path.Combine(pdfs, "B34.pdf"), null, "Return B34");
            MakeRtf(Path.Combine(rtf1, "A12.rtf"), "Computation A12");
            MakeRtf(Path.Combine(rtf2, "A12.rtf"), "Notes A12");
            MakeRtf(Path.Combine(rtf2, "B34.rtf"), "Notes B34");

            Assert.Empty(Run("OK", "RtfToPdfFolderWise", rtf1, rtf2, pdfs, output, "false"));
            Assert.Equal(new[] { "Return A12", "Computation A12", "Notes A12" }, Pages(Path.Combine(output, "A12.pdf")));
            Assert.Equal(new[] { "Return B34", "Notes B34" }, Pages(Path.Combine(output, "B34.pdf")));
        }

        /// <summary>
        /// Each RTF becomes a PDF of the same name in the output folder, signed on its single page
        /// by the certificate picked.
        /// </summary>
        [Fact]
        public void RtfToPdfFolderConvertsEveryRtfAndSignsEachWithTheOneCertificatePicked()
        {
            var rtfs = Folder("rtf");
            var output = Folder("out");
            MakeRtf(Path.Combine(rtfs, "X1.rtf"), "Letter X1");
            MakeRtf(Path.Combine(rtfs, "X2.rtf"), "Letter X2");
            var cert = new TestCertificate(ConfigHome);
            Assert.Empty(Run("OK", "RtfToPdfFolder", rtfs, output, "true"));
            foreach (var name in new[] { "X1", "X2" })
            {
                var pdf = Path.Combine(output, name + ".pdf");
                Assert.StartsWith("Letter " + name, Pages(pdf)[0]);
                AssertSignedBy(pdf, cert.Name, 1);
            }

            // the picker cancelled: the user is told, and nothing is written
            var cancelled = Folder("cancelled");
            Assert.Equal(new[] { "Error: No certificate selected" }, Run("Cancel", "RtfToPdfFolder", rtfs, cancelled, "true"));
            // After Cancel the one box reports the error and the folder is left empty.
            Assert.Empty(Directory.GetFiles(cancelled));
        }

        /// <summary>
        /// Files are paired on the text before the first underscore, compared whole: "12" does not
        /// pair with "1234". A file without a pair is written as it is, and every output takes the
        /// name of the file from the first folder.
        /// </summary>
        [Fact]
        public void PdfMergeFolderPairsFilesByTheNameBeforeTheUnderscore()
        {
            var dir1 = Folder("main");
            var dir2 = Folder("annex");
            var output = Folder("out");
            MakePdf(Path.Combine(dir1, "1234_main.pdf"), null, "Main 1234");
            MakePdf(Path.Combine(dir1, "5678_main.pdf"), null, "Main 5678", "Main 5678 end");
            MakePdf(Path.Combine(dir2, "5678_annex.pdf"), null, "Annex 5678");
            MakePdf(Path.Combine(dir2, "1234_annex.pdf"), null, "Annex 1234");
            MakePdf(Path.Combine(dir1, "12_main.pdf"), null, "Main 12");        // no annex: "1234_annex" is not its pair
            MakePdf(Path.Combine(dir1, "9999_main.pdf"), null, "Main 9999");    // no annex at all

            Assert.Empty(Run("OK", "PdfMergeFolder", dir1, dir2, output, "false"));
            Assert.Equal(new[] { "Main 1234", "Annex 1234" }, Pages(Path.Combine(output, "1234_main.pdf")));
            Assert.Equal(new[] { "Main 5678", "Main 5678 end", "Annex 5678" }, Pages(Path.Combine(output, "5678_main.pdf")));
            Assert.Equal(new[] { "Main 12" }, Pages(Path.Combine(output, "12_main.pdf")));
            Assert.Equal(new[] { "Main 9999" }, Pages(Path.Combine(output, "9999_main.pdf")));
        }

        /// <summary>
        /// Order per file: main PDF, then the annex paired on the text before the underscore, then
        /// the RTF named like the main file. Either addition is skipped when missing, as with
        /// 9999's annex and 5678's RTF.
        /// </summary>
        [Fact]
        public void PdfPdfRtfMergeFolderAppendsTheMatchedPdfAndTheRtfAndSignsTheLastPage()
        {
            var dir1 = Folder("main");
            var dir2 = Folder("annex");
            var rtfs = Folder("rtf");
            var output = Folder("out");
            MakePdf(Path.Combine(dir1, "1234_main.pdf"), null, "Main 1234");
            MakePdf(Path.Combine(dir1, "5678_main.pdf"), null, "Main 5678");
            MakePdf(Path.Combine(dir2, "1234_annex.pdf"), null, "Annex 1234");
            MakePdf(Path.Combine(dir2, "5678_annex.pdf"), null, "Annex 5678");
            MakeRtf(Path.Combine(rtfs, "1234_main.rtf"), "Computation 1234");
            MakePdf(Path.Combine(dir1, "9999_main.pdf"), null, "Main 9999");    // no annex
            MakeRtf(Path.Combine(rtfs, "9999_main.rtf"), "Computation 9999");

            Assert.Empty(Run("OK", "PdfPdfRtfMergeFolder", dir1, dir2, rtfs, output, "false"));
            Assert.Equal(new[] { "Main 9999", "Computation 9999" }, Pages(Path.Combine(output, "9999_main.pdf")));
            Assert.Equal(new[] { "Main 1234", "Annex 1234", "Computation 1234" }, Pages(Path.Combine(output, "1234_main.pdf")));
            Assert.Equal(new[] { "Main 5678", "Annex 5678" }, Pages(Path.Combine(output, "5678_main.pdf")));
            // With "false" no signature field is written.
            Assert.Empty(Signatures(Path.Combine(output, "1234_main.pdf")).SignedPages);

            var cert = new TestCertificate(ConfigHome);
            // The second run writes into the same folder and replaces its files. The signature
            // goes on each file's last page: page 3 for 1234 and page 2 for 5678.
            Assert.Empty(Run("OK", "PdfPdfRtfMergeFolder", dir1, dir2, rtfs, output, "true"));
            AssertSignedBy(Path.Combine(output, "1234_main.pdf"), cert.Name, 3);
            AssertSignedBy(Path.Combine(output, "5678_main.pdf"), cert.Name, 2);
        }

        [Fact]
        public void SignPdfFileSignsTheLastPageWithThePickedCertificate()
        {
            var input = MakePdf(Path.Combine(_dir, "return.pdf"), null, "Page one", "Page two");
            var output = Path.Combine(_dir, "signed.pdf");
            var cert = new TestCertificate(ConfigHome);
            // The picker is answered with OK and no box may show.
            Assert.Empty(Run("OK", "SignPdfFile", input, output));
            var pages = Pages(output);
            Assert.Equal("Page one", pages[0]);
            // StartsWith, because the last page also carries the signature's visible text.
            Assert.StartsWith("Page two", pages[1]);
            AssertSignedBy(output, cert.Name, 2);
        }

        [Fact]
        public void SignPdfFileWithThePickerCancelledShowsTheErrorAndWritesNothing()
        {
            var input = MakePdf(Path.Combine(_dir, "return.pdf"), null, "Page one");
            var output = Path.Combine(_dir, "signed.pdf");
            // Made only so that the picker has a certificate to offer; its name is not needed.
            new TestCertificate(ConfigHome);
            var boxes = Run("Cancel", "SignPdfFile", input, output);
            // After Cancel, one box starting "Error: ", and no output file.
            Assert.Single(boxes);
            Assert.StartsWith("Error: ", boxes[0]);
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void SigningWithACertificateWhosePrivateKeyIsMissingShowsTheErrorAndWritesNothing()
        {
            var pdfs = Folder("main");
            var annex = Folder("annex");
            var output = Folder("out");
            MakePdf(Path.Combine(pdfs, "1_a.pdf"), null, "Main");
            MakePdf(Path.Combine(annex, "1_b.pdf"), null, "Annex");
            // Only the certificate enters the store, without its private key, so the picker can
            // still offer it but signing cannot complete.
            new TestCertificate(ConfigHome, withKey: false);
            // One box starting "Error: " is expected, and no merged file, not even an unsigned
            // one, may be left in the output folder.
            var boxes = Run("OK", "PdfMergeFolder", pdfs, annex, output, "true");
            Assert.Single(boxes);
            Assert.StartsWith("Error: ", boxes[0]);
            Assert.Empty(Directory.GetFiles(output));
        }

        /// <summary>
        /// A self-signed RSA certificate put, with its private key unless withKey is false, into the current user's My
        /// store of Mono the way a user does it, with Mono's certmgr. The store lives in its own configuration folder
        /// (XDG_CONFIG_HOME, passed on to the program by Run), so the test neither sees nor changes other certificates.
        /// </summary>
        private sealed class TestCertificate
        {
            /// <summary>
            /// An 8-hex-digit suffix from a new GUID makes the name unique, so pdfsig's "Common
            /// Name" line can only match this test's certificate.
            /// </summary>
            public readonly string Name = "PdfJobs Test " + Guid.NewGuid().ToString("N").Substring(0, 8);
            /// <summary>
            /// The folder whose stores certmgr writes to; Run must be given the same one.
            /// </summary>
            public readonly string ConfigHome;

            public TestCertificate(string configHome, bool withKey = true)
            {
                ConfigHome = configHome;
                // A "signer" folder beside the config folder, under the test folder;
                // CreateDirectory also returns the existing folder, so a second certificate in one
                // test reuses it.
                var dir = Directory.CreateDirectory(Path.Combine(configHome, "..", "signer")).FullName;
                // The key pair both signs the certificate and goes into the PFX.
                var keys = FullLengthRsaKey.Make();
                var subject = new Org.BouncyCastle.Asn1.X509.X509Name("CN=" + Name + ", O=Firm");
                var builder = new Org.BouncyCastle.X509.X509V3CertificateGenerator();
                // The current tick count as serial number, so two certificates made in one test
                // differ in serial as well.
                builder.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.ValueOf(DateTime.UtcNow.Ticks));
                builder.SetIssuerDN(subject);
                builder.SetSubjectDN(subject);
                // Valid from a day back to a year ahead, so the certificate is already valid when
                // the program signs.
                builder.SetNotBefore(DateTime.UtcNow.AddDays(-1));
                builder.SetNotAfter(DateTime.UtcNow.AddYears(1));
                builder.SetPublicKey(keys.Public);
                // Self-signed: issuer and subject are the same name, and the certificate is signed
                // with SHA-256 and RSA by its own private key.
                var cert = builder.Generate(new Asn1SignatureFactory("SHA256WithRSA", keys.Private));

                var cer = Path.Combine(dir, "signer.cer");
                // DER bytes of the certificate, which the -add below reads.
                File.WriteAllBytes(cer, cert.GetEncoded());
                if (withKey)
                {
                    var pfx = Path.Combine(dir, "signer.pfx");
                    // A DER-encoded PKCS#12 file holding the private key under the alias "signer",
                    // with this one certificate as its chain. Its password "pw" is the one passed
                    // to certmgr by -p.
                    var p12 = new Pkcs12StoreBuilder().SetUseDerEncoding(true).Build();
                    p12.SetKeyEntry("signer", new AsymmetricKeyEntry(keys.Private), new[] { new X509CertificateEntry(cert) });
                    using (var fs = File.Create(pfx))
                        p12.Save(fs, "pw".ToCharArray(), new Org.BouncyCastle.Security.SecureRandom());
                    CertMgr("-importKey -c -p pw My \"" + pfx + "\"");
                }
                // Runs in both cases, so without the key the store holds the certificate alone.
                CertMgr("-add -c My \"" + cer + "\"");
            }

            private void CertMgr(string arguments)
            {
                var psi = new ProcessStartInfo("certmgr", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
                // Set in the child's own environment, because the certificate is made outside Run,
                // where the variable is not yet set.
                psi.EnvironmentVariables["XDG_CONFIG_HOME"] = ConfigHome;
                using (var p = Process.Start(psi))
                {
                    // Stdout and stderr together serve both for the success check and as the
                    // failure message.
                    var output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                    p.WaitForExit(30000);
                    Assert.True(p.ExitCode == 0 && output.Contains(" added to ") || output.Contains(" imported to "), output);
                }
            }
        }
    }
}
