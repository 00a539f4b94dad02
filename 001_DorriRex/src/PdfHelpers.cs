/*
 * Builds filing PDFs with Spire.PDF. RTF files are drawn onto A4 pages with the shared margins and
 * can be placed after an existing PDF. The combined document can then be signed on its last page
 * with a certificate the user picks from the current user's personal store. Single-file methods
 * take one set of inputs. The folder-wise methods walk a folder and pair each file with same-named
 * or prefix-matched files in other folders, writing one output per input under the same name; the
 * certificate is picked once before the loop and reused for every output. Every operation ends
 * with Environment.Exit(0), so each call is the last thing the process does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using Spire.Pdf.HtmlConverter;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Spire.Pdf.Security;
using System.IO.Compression;

namespace DorriRex
{
    /// <summary>
    /// Holds the margins shared by every RTF page; the constructor must run before any conversion
    /// so those margins are filled in.
    /// </summary>
    class PdfHelpers
    {
        PdfUnitConvertor unitCvtr = new PdfUnitConvertor();
        PdfMargins margin = new PdfMargins();
        /// <summary>
        /// Sets a 1.25 cm top margin, about 35.4 points, and a 2.13 cm left margin, about 60.4
        /// points; right and bottom are not set here.
        /// </summary>
        public PdfHelpers()
        {
            // Set the page margins
            margin.Top = unitCvtr.ConvertUnits(1.25f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
            margin.Left = unitCvtr.ConvertUnits(2.13f, PdfGraphicsUnit.Centimeter, PdfGraphicsUnit.Point);
        }

        /// <summary>
        /// Renders one RTF file to a PDF and optionally signs it. signDocument is text, and only a
        /// case-insensitive "true" turns signing on; any other value saves the PDF unsigned.
        /// </summary>
        internal void ConvertRtfToPdf(string rtfFilePath, string outputFilePath, string signDocument)
        {

            PdfDocument pdf = new PdfDocument();
            // Adds the first A4 page with the shared margins; the RTF is laid out to its canvas
            // client width, which is the page width less those margins.
            PdfPageBase page = pdf.Pages.Add(PdfPageSize.A4, margin);
            string rtfContent = File.ReadAllText(rtfFilePath);
            page.LoadFromRTF(rtfContent, page.Canvas.ClientSize.Width, true);

            if (signDocument.Equals("true", StringComparison.CurrentCultureIgnoreCase))
            {
                // Signs whatever page is last in the document, not the page variable from above.
                page = pdf.Pages[pdf.Pages.Count - 1];
                // Opens the current user's personal (My) store.
                // If the picker is cancelled, the collection is empty; the user is told and the
                // process ends before anything is saved.
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);

                // Select a certificate from the local store
                X509Certificate2Collection collection = X509Certificate2UI.SelectFromCollection(store.Certificates, null, null, X509SelectionFlag.SingleSelection);
                if (collection.Count == 0)
                {
                    MessageBox.Show("Error: No certificate selected");
                    Environment.Exit(0);
                }
                X509Certificate2 certificate = collection[0];
                string signName = "";
                // Takes the common name from the subject: "CN=Signer One, O=Firm" splits into
                // "CN=Signer One" and " O=Firm", giving "Signer One". There is no break here, so a
                // later CN part would overwrite an earlier one, and a subject without CN leaves
                // the name empty.
                foreach (string item in collection[0].GetName().Split(','))
                {
                    if (item.Contains("CN="))
                    {
                        signName = item.Replace("CN=", "").Trim();
                    }
                }


                PdfCertificate pdfCert = new PdfCertificate(certificate.RawData);
               
                // The signature is tied to the chosen page here, and the settings below only
                // configure it. It is written out by the SaveToFile call that follows.
                PdfSignature signature = new PdfSignature(pdf, page, pdfCert, signName);

                //Set the bounds of the signature
                signature.Bounds = new RectangleF(new PointF(30, 780), new SizeF(300, 200));
                // The box set just above starts 30 units from the left and 780 from the top and is
                // 300 by 200; the labels and signer name form its visible text.
                signature.DigitalSignerLable = "Digitally signed by ";
                signature.DigitalSigner = signName;
                signature.DateLabel = "Date: ";
                // The date is local time when signing runs, not the time of the source file.
                signature.Date = DateTime.Now;
                signature.Certificated = false;
                signature.DocumentPermissions = PdfCertificationFlags.ForbidChanges;
                signature.IsTag = true;
            }

            pdf.SaveToFile(outputFilePath);
            // Ends the process right after the save, so the caller never gets control back.
            Environment.Exit(0);
        }

        /// <summary>
        /// htmlCode is markup text, not a path. The pages use default PdfPageSettings, so the
        /// shared RTF margins do not apply here.
        /// </summary>
        internal void ConvertHtmlToPdf(string htmlCode, string outputFilePath)
        {
            PdfDocument doc = new PdfDocument();
            //configure html layout setting
            PdfHtmlLayoutFormat format = new PdfHtmlLayoutFormat();

            //Load HTML from a string, and save to pdf
            doc.LoadFromHTML(htmlCode, true, new PdfPageSettings(), format);
            doc.SaveToFile(outputFilePath);
            Environment.Exit(0);
        }

        /// <summary>
        /// Output order is the existing PDF at pdfFilePath, then the pages of the first RTF, then
        /// those of the second RTF when rtfFilePath2 is not empty. The whole result can then be
        /// signed on its last page.
        /// </summary>
        internal void ConvertRtfToPdf(string rtfFilePath, string rtfFilePath2, string pdfFilePath, string outputFilePath, string signDocument)
        {
            PdfDocument pdf1 = new PdfDocument();
            PdfDocument pdf2 = new PdfDocument();
            PdfDocument pdf3 = new PdfDocument();
            PdfDocument finalPdf = new PdfDocument();


            PdfPageBase page = pdf1.Pages.Add(PdfPageSize.A4, margin);
            string rtfContent = File.ReadAllText(rtfFilePath);
            page.LoadFromRTF(rtfContent, page.Canvas.ClientSize.Width, true);

            // Writes the drawn RTF to the output path and reads it back, so its pages enter
            // finalPdf from a loaded file. This interim file is replaced by the final save, which
            // must therefore stay last.
            pdf1.SaveToFile(outputFilePath);
            pdf1.LoadFromFile(outputFilePath);
            pdf2.LoadFromFile(pdfFilePath);

            // Appending pdf2 before pdf1 is what puts the existing PDF ahead of the RTF pages.
            finalPdf.AppendPage(pdf2);
            finalPdf.AppendPage(pdf1);


            if (!string.IsNullOrEmpty(rtfFilePath2))
            {
                page = pdf3.Pages.Add(PdfPageSize.A4, margin);
                rtfContent = File.ReadAllText(rtfFilePath2);
                page.LoadFromRTF(rtfContent, page.Canvas.ClientSize.Width, true);

                // Reuses the output path as a scratch file; pdf1 was already loaded from it, so
                // writing over it here does not change the pages already appended.
                pdf3.SaveToFile(outputFilePath);
                pdf3.LoadFromFile(outputFilePath);
                finalPdf.AppendPage(pdf3);
            }


            if (signDocument.Equals("true", StringComparison.CurrentCultureIgnoreCase))
            {
                // The last page of the merged document belongs to the second RTF when there is
                // one, otherwise to the first.
                page = finalPdf.Pages[finalPdf.Pages.Count - 1];
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);

                // Select a certificate from the local store
                X509Certificate2Collection collection = X509Certificate2UI.SelectFromCollection(store.Certificates, null, null, X509SelectionFlag.SingleSelection);
                if (collection.Count == 0)
                {
                    MessageBox.Show("Error: No certificate selected");
                    Environment.Exit(0);
                }
                X509Certificate2 certificate = collection[0];
                string signName = "";
                foreach (string item in collection[0].GetName().Split(','))
                {
                    if (item.Contains("CN="))
                    {
                        signName = item.Replace("CN=", "").Trim();
                    }
                }

                PdfCertificate pdfCert = new PdfCertificate(certificate.RawData);
               
                PdfSignature signature = new PdfSignature(finalPdf, page, pdfCert, signName);

                //Set the bounds of the signature
                signature.Bounds = new RectangleF(new PointF(30, 780), new SizeF(300, 200));
                signature.DigitalSignerLable = "Digitally signed by ";
                signature.DigitalSigner = signName;
                signature.DateLabel = "Date: ";
                signature.Date = DateTime.Now;
                signature.Certificated = false;
                signature.DocumentPermissions = PdfCertificationFlags.ForbidChanges;
                signature.IsTag = true;
            }

            finalPdf.SaveToFile(outputFilePath);
            Environment.Exit(0);
        }

        /// <summary>
        /// Runs once per PDF in the pdf folder. For "A12.pdf" it looks for "A12.rtf" in both the
        /// rtf1 and rtf2 folders, appends whichever exist after the PDF, and writes
        /// finalPdfPath\A12.pdf.
        /// </summary>
        internal void ConvertRtfToPdfFolderWise(string rtf1, string rtf2, string pdf, string finalPdfPath, string signDocument)
        {
            List<string> files1 = Directory.GetFiles(pdf, "*.pdf").ToList();
            X509Certificate2 certificate = new X509Certificate2();
            string signName = "";
            PdfCertificate pdfCert = null;

            // The certificate is picked once here, before the loop, and reused for every output
            // file.
            if (signDocument.Equals("true", StringComparison.CurrentCultureIgnoreCase))
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);

                // Select a certificate from the local store
                X509Certificate2Collection collection = X509Certificate2UI.SelectFromCollection(store.Certificates, null, null, X509SelectionFlag.SingleSelection);
                if (collection.Count == 0)
                {
                    MessageBox.Show("Error: No certificate selected");
                    Environment.Exit(0);
                }
                certificate = collection[0];

                pdfCert = new PdfCertificate(certificate.RawData);

                foreach (string item in collection[0].GetName().Split(','))
                {
                    if (item.Contains("CN="))
                    {
                        signName = item.Replace("CN=", "").Trim();
                        // Stops at the first CN part, unlike the single-file methods, which keep
                        // the last one.
                        break;
                    }
                }
            }

            foreach (string file in files1)
            { 
                string pdfName = Path.GetFileNameWithoutExtension(file);
                PdfDocument pdf1 = new PdfDocument();
                PdfDocument pdf2 = new PdfDocument();
                PdfDocument pdf3 = new PdfDocument();
                PdfDocument finalPdf = new PdfDocument();


                string rtfContent2 = "";
                PdfPageBase page = null;
                string rtfContent = "";

                // Paths are joined with a literal backslash, so a folder argument that already
                // ends in one gives a doubled separator.
                string rtf1Path = rtf1+"\\"+ pdfName + ".rtf";
                string rtf2Path = rtf2 + "\\" + pdfName + ".rtf";
                string outputFilePath = finalPdfPath+ "\\" + pdfName + ".pdf";

                pdf2.LoadFromFile(file);
                finalPdf.AppendPage(pdf2);

                if (File.Exists(rtf1Path))
                {
                    page = pdf1.Pages.Add(PdfPageSize.A4, margin);
                    rtfContent = File.ReadAllText(rtf1Path);
                    page.LoadFromRTF(rtfContent, page.Canvas.ClientSize.Width, true);

                    // Interim copy at the output path; the save at the end of this iteration
                    // replaces it.
                    pdf1.SaveToFile(outputFilePath);
                    pdf1.LoadFromFile(outputFilePath);
                    finalPdf.AppendPage(pdf1);
                }


                if (File.Exists(rtf2Path))
                {
                    page = pdf3.Pages.Add(PdfPageSize.A4, margin);
                    rtfContent2 = File.ReadAllText(rtf2Path);
                    page.LoadFromRTF(rtfContent2, page.Canvas.ClientSize.Width, true);

                    pdf3.SaveToFile(outputFilePath);
                    pdf3.LoadFromFile(outputFilePath);
                    finalPdf.AppendPage(pdf3);
                }


                if (signDocument.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                {
                    // When neither RTF exists, the last page and the signature belong to the input
                    // PDF itself.
                    page = finalPdf.Pages[finalPdf.Pages.Count - 1];
                    PdfSignature signature = new PdfSignature(finalPdf, page, pdfCert, signName);
                    //Set the bounds of the signature
                    signature.Bounds = new RectangleF(new PointF(30, 780), new SizeF(300, 200));
                    signature.DigitalSignerLable = "Digitally signed by ";
                    signature.DigitalSigner = signName;
                    signature.DateLabel = "Date: ";
                    signature.Date = DateTime.Now;
                    signature.Certificated = false;
                    signature.DocumentPermissions = PdfCertificationFlags.ForbidChanges;
                    signature.IsTag = true;
                }
                finalPdf.SaveToFile(outputFilePath);
            }
            Environment.Exit(0);
        }

        /// <summary>
        /// Converts every RTF in the rtf1 folder to its own PDF of the same name in finalPdfPath,
        /// with no merging.
        /// </summary>
        internal void ConvertRtfToPdfFolderWise(string rtf1, string finalPdfPath, string signDocument)
        {
            List<string> files1 = Directory.GetFiles(rtf1, "*.rtf").ToList();
            X509Certificate2 certificate = new X509Certificate2();
            string signName = "";
            PdfCertificate pdfCert = null;

            if (signDocument.Equals("true", StringComparison.CurrentCultureIgnoreCase))
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);

                // Select a certificate from the local store
                X509Certificate2Collection collection = X509Certificate2UI.SelectFromCollection(store.Certificates, null, null, X509SelectionFlag.SingleSelection);
                if (collection.Count == 0)
                {
                    MessageBox.Show("Error: No certificate selected");
                    Environment.Exit(0);
                }
                certificate = collection[0];

                pdfCert = new PdfCertificate(certificate.RawData);
                foreach (string item in collection[0].GetName().Split(','))
                {
                    if (item.Contains("CN="))
                    {
                        signName = item.Replace("CN=", "").Trim();
                        break;
                    }
                }
            }

            foreach (string file in files1)
            {
                string pdfName = Path.GetFileNameWithoutExtension(file);
                PdfDocument pdf1 = new PdfDocument();
                PdfPageBase page = null;
                string rtfContent = "";

                // Rebuilding the path from the folder and the bare name points back to the same
                // file that GetFiles returned.
                string rtf1Path = rtf1 + "\\" + pdfName + ".rtf";
                string outputFilePath = finalPdfPath + "\\" + pdfName + ".pdf";

                page = pdf1.Pages.Add(PdfPageSize.A4, margin);
                rtfContent = File.ReadAllText(rtf1Path);
                page.LoadFromRTF(rtfContent, page.Canvas.ClientSize.Width, true);


                if (signDocument.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                {
                    page = pdf1.Pages[pdf1.Pages.Count - 1];
                    // This variant places the signature box 750 from the top instead of the 780
                    // used elsewhere.
                    PdfSignature signature = new PdfSignature(pdf1, page, pdfCert, signName);
                    //Set the bounds of the signature
                    signature.Bounds = new RectangleF(new PointF(30, 750), new SizeF(300, 200));
                    signature.DigitalSignerLable = "Digitally signed by ";
                    signature.DigitalSigner = signName;
                    signature.DateLabel = "Date: ";
                    signature.Date = DateTime.Now;
                    signature.Certificated = false;
                    signature.DocumentPermissions = PdfCertificationFlags.ForbidChanges;
                    signature.IsTag = true;
                }
                pdf1.SaveToFile(outputFilePath);
            }
            Environment.Exit(0);
        }

        /// <summary>
        /// Pairs each PDF in pdf1Path with one PDF from pdf2Path and writes the two one after the
        /// other, first file first, under the first file's name.
        /// </summary>
        internal void MergePdfFolderWise(string pdf1Path, string pdf2Path, string finalPdfPath, string signDocument)
        {
            List<string> files1 = Directory.GetFiles(pdf1Path, "*.pdf").ToList();
            List<string> files2 = Directory.GetFiles(pdf2Path, "*.pdf").ToList();
            X509Certificate2 certificate = new X509Certificate2();
            string signName = "";
            PdfCertificate pdfCert = null;

            if (signDocument.Equals("true", StringComparison.CurrentCultureIgnoreCase))
            {
                try
                {
                    X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                    // OpenExistingOnly without a write flag still opens read-only, because
                    // ReadOnly is the zero flag; it also fails if the store does not exist.
                    store.Open(OpenFlags.OpenExistingOnly);

                    // Select a certificate from the local store
                    X509Certificate2Collection collection = X509Certificate2UI.SelectFromCollection(store.Certificates, null, null, X509SelectionFlag.SingleSelection);
                    certificate = collection[0];

                    pdfCert = new PdfCertificate(certificate.RawData);
                    foreach (string item in collection[0].GetName().Split(','))
                    {
                        if (item.Contains("CN="))
                        {
                            signName = item.Replace("CN=", "").Trim();
                            break;
                        }
                    }
                }
                catch (Exception ee)
                {
                    // Any failure while picking, including a cancelled picker that leaves the
                    // collection empty, is shown to the user. The process then exits, so the loop
                    // below never runs without a certificate.
                    MessageBox.Show("Error: " + ee.Message);
                    Environment.Exit(0);
                }
            }

            foreach (string file in files1)
            {
                string pdfName = Path.GetFileNameWithoutExtension(file);
                string path1 = pdf1Path + "\\" + pdfName + ".pdf";
                // Matches on the name part before the first underscore, which must equal that of
                // the second file's name. "1234_main" gives "1234", which matches
                // "…\1234_annex.pdf" only. The first match in GetFiles order wins, no match leaves
                // path2 null and the first file is written alone, and a name without an underscore
                // is used whole.
                string path2 = files2.FirstOrDefault(c => Path.GetFileNameWithoutExtension(c).Split('_')[0] == pdfName.Split('_')[0]);

                PdfDocument pdf1 = new PdfDocument();
                PdfDocument pdf2 = new PdfDocument();
                PdfDocument finalPdf = new PdfDocument();


                PdfPageBase page = null;
                string rtfContent = "";

                string outputFilePath = finalPdfPath + "\\" + pdfName + ".pdf";

                pdf1.LoadFromFile(path1);
                finalPdf.AppendPage(pdf1);
                if (path2 != null)
                {
                    pdf2.LoadFromFile(path2);
                    finalPdf.AppendPage(pdf2);
                }

                if (signDocument.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The last page here comes from the matched second PDF, when there is one.
                    page = finalPdf.Pages[finalPdf.Pages.Count - 1];
                    PdfSignature signature = new PdfSignature(finalPdf, page, pdfCert, signName);
                    //Set the bounds of the signature
                    signature.Bounds = new RectangleF(new PointF(30, 780), new SizeF(300, 200));
                    signature.DigitalSignerLable = "Digitally signed by ";
                    signature.DigitalSigner = signName;
                    signature.DateLabel = "Date: ";
                    signature.Date = DateTime.Now;
                    signature.Certificated = false;
                    signature.DocumentPermissions = PdfCertificationFlags.ForbidChanges;
                    signature.IsTag = true;
                }
                finalPdf.SaveToFile(outputFilePath);
            }
            Environment.Exit(0);
        }

        /// <summary>
        /// Signs an existing PDF. Its pages are copied into a new document, the last page gets the
        /// signature, and the result goes to finalPdfPath; the certificate picker runs first, and a
        /// failure there exits before the input is read.
        /// </summary>
        internal void SignPdf(string pdf1Path, string finalPdfPath)
        {
            X509Certificate2 certificate = new X509Certificate2();
            string signName = "";
            PdfCertificate pdfCert = null;

            try
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly);

                // Select a certificate from the local store
                X509Certificate2Collection collection = X509Certificate2UI.SelectFromCollection(store.Certificates, null, null, X509SelectionFlag.SingleSelection);
                certificate = collection[0];

                pdfCert = new PdfCertificate(certificate.RawData);
                foreach (string item in collection[0].GetName().Split(','))
                {
                    if (item.Contains("CN="))
                    {
                        signName = item.Replace("CN=", "").Trim();
                        break;
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show("Error: " + ee.Message);
                Environment.Exit(0);
            }

            string path1 = pdf1Path;
            string outputFilePath = finalPdfPath;

            PdfDocument pdf1 = new PdfDocument();
            PdfDocument finalPdf = new PdfDocument();

            PdfPageBase page = null;

            pdf1.LoadFromFile(path1);
            // Copying into finalPdf means the signature is built on a new document rather than on
            // the loaded input.
            finalPdf.AppendPage(pdf1);
            page = finalPdf.Pages[finalPdf.Pages.Count - 1];
           
            PdfSignature signature = new PdfSignature(finalPdf, page, pdfCert, signName);
            //Set the bounds of the signature
            signature.Bounds = new RectangleF(new PointF(30, 780), new SizeF(300, 200));
            signature.DigitalSignerLable = "Digitally signed by ";
            signature.DigitalSigner = signName;
            signature.DateLabel = "Date: ";
            signature.Date = DateTime.Now;
            signature.Certificated = false;
            signature.DocumentPermissions = PdfCertificationFlags.ForbidChanges;
            signature.IsTag = true;

            finalPdf.SaveToFile(outputFilePath);
            Environment.Exit(0);
        }

        /// <summary>
        /// Works like the two-folder merge, but after the paired PDFs it appends an RTF from
        /// rtfPath named after the first PDF, when one exists. Output order is first PDF, matched
        /// PDF, then RTF pages. Here a failure while picking the certificate is not caught.
        /// </summary>
        internal void MergePdfFolderWise(string pdf1Path, string pdf2Path, string rtfPath, string finalPdfPath, string signDocument)
        {
            List<string> files1 = Directory.GetFiles(pdf1Path, "*.pdf").ToList();
            List<string> files2 = Directory.GetFiles(pdf2Path, "*.pdf").ToList();
            X509Certificate2 certificate = new X509Certificate2();
            string signName = "";
            PdfCertificate pdfCert = null;

            if (signDocument.Equals("true", StringComparison.CurrentCultureIgnoreCase))
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);

                // Select a certificate from the local store
                X509Certificate2Collection collection = X509Certificate2UI.SelectFromCollection(store.Certificates, null, null, X509SelectionFlag.SingleSelection);
                if (collection.Count == 0)
                {
                    MessageBox.Show("Error: No certificate selected");
                    Environment.Exit(0);
                }
                certificate = collection[0];

                pdfCert = new PdfCertificate(certificate.RawData);
                foreach (string item in collection[0].GetName().Split(','))
                {
                    if (item.Contains("CN="))
                    {
                        signName = item.Replace("CN=", "").Trim();
                        break;
                    }
                }
            }

            foreach (string file in files1)
            {
                string pdfName = Path.GetFileNameWithoutExtension(file);
                string path1 = pdf1Path + "\\" + pdfName + ".pdf";
                string rtfPath1 = rtfPath + "\\" + pdfName + ".rtf";
                // Uses the same prefix match as the two-folder merge: the first file whose name
                // part before the first underscore is the same.
                string path2 = files2.FirstOrDefault(c => Path.GetFileNameWithoutExtension(c).Split('_')[0] == pdfName.Split('_')[0]);

                PdfDocument pdf1 = new PdfDocument();
                PdfDocument pdf2 = new PdfDocument();
                PdfDocument pdf3 = new PdfDocument();
                PdfDocument finalPdf = new PdfDocument();

                PdfPageBase page = null;

                string outputFilePath = finalPdfPath + "\\" + pdfName + ".pdf";

                pdf1.LoadFromFile(path1);
                finalPdf.AppendPage(pdf1);
                if (path2 != null)
                {
                    pdf2.LoadFromFile(path2);
                    finalPdf.AppendPage(pdf2);
                }

                if (System.IO.File.Exists(rtfPath1))
                {
                    page = pdf3.Pages.Add(PdfPageSize.A4, margin);
                    string rtfContent;
                    rtfContent = System.IO.File.ReadAllText(rtfPath1);
                    page.LoadFromRTF(rtfContent, page.Canvas.ClientSize.Width, true);

                    // Interim copy at the output path, replaced by the final save of this
                    // iteration.
                    pdf3.SaveToFile(outputFilePath);
                    pdf3.LoadFromFile(outputFilePath);
                    finalPdf.AppendPage(pdf3);
                }


                if (signDocument.Equals("true", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The signature goes on the last RTF page when an RTF was found, otherwise on
                    // the last page of the matched PDF, or of the first PDF when none matched.
                    page = finalPdf.Pages[finalPdf.Pages.Count - 1];
                    PdfSignature signature = new PdfSignature(finalPdf, page, pdfCert, signName);
                    //Set the bounds of the signature
                    signature.Bounds = new RectangleF(new PointF(30, 780), new SizeF(300, 200));
                    signature.DigitalSignerLable = "Digitally signed by ";
                    signature.DigitalSigner = signName;
                    signature.DateLabel = "Date: ";
                    signature.Date = DateTime.Now;
                    signature.Certificated = false;
                    signature.DocumentPermissions =PdfCertificationFlags.ForbidChanges;
                    signature.IsTag = true;
                }

                finalPdf.SaveToFile(outputFilePath);
            }
            Environment.Exit(0);
        }

        /// <summary>
        /// Opens the PDF, passing the password when password.IsNotNull() holds, and saves it in
        /// Word DOC format to the given path.
        /// </summary>
        internal void ConvertPdfToDoc(string pdfPath, string password, string finalXlsPath)
        {
            PdfDocument pdf = new PdfDocument();
            if (password.IsNotNull())
                pdf.LoadFromFile(pdfPath, password);
            else
                pdf.LoadFromFile(pdfPath);

            pdf.SaveToFile(finalXlsPath, FileFormat.DOC);

            Environment.Exit(0);
        }

        /// <summary>
        /// Mono has no certificate picker (its X509Certificate2UI.SelectFromCollection throws), so there the
        /// certificates are listed in a small dialog; the chosen one is returned, or an empty collection when the
        /// dialog is cancelled. Elsewhere the system picker is used.
        /// </summary>
        static class X509Certificate2UI
        {
            internal static X509Certificate2Collection SelectFromCollection(X509Certificate2Collection certificates, string title, string message, X509SelectionFlag selectionFlag)
            {
                if (Type.GetType("Mono.Runtime") == null)
                    return System.Security.Cryptography.X509Certificates.X509Certificate2UI.SelectFromCollection(certificates, title, message, selectionFlag);
                ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = selectionFlag == X509SelectionFlag.MultiSelection };
                list.Columns.Add("Issued to", 170);
                list.Columns.Add("Issued by", 170);
                list.Columns.Add("Expiration date", 100);
                foreach (X509Certificate2 cert in certificates)
                    list.Items.Add(new ListViewItem(new[] { cert.GetNameInfo(X509NameType.SimpleName, false), cert.GetNameInfo(X509NameType.SimpleName, true), cert.NotAfter.ToShortDateString() }) { Tag = cert });
                if (list.Items.Count > 0)
                    list.Items[0].Selected = true;
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
                buttons.Controls.Add(ok);
                buttons.Controls.Add(cancel);
                Form form = new Form { Text = title ?? "Select a certificate", Width = 470, Height = 280, StartPosition = FormStartPosition.CenterScreen, AcceptButton = ok, CancelButton = cancel };
                form.Controls.Add(list);
                form.Controls.Add(new Label { Text = message ?? "Select a certificate", Dock = DockStyle.Top });
                form.Controls.Add(buttons);
                X509Certificate2Collection selected = new X509Certificate2Collection();
                if (form.ShowDialog() == DialogResult.OK)
                    foreach (ListViewItem item in list.SelectedItems)
                        selected.Add((X509Certificate2)item.Tag);
                return selected;
            }
        }
    }
}
