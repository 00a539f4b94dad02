/*
 * Extracts the text of a PDF into a text file, page after page, with PdfPig. The arguments follow
 * DecryptPdf: the PDF, its open password (empty when it has none) and the file to write.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
using UglyToad.PdfPig.Exceptions;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation
    {
        public void ConvertPdfToText(string fileName, string password, string filePath)
        {
            ParsingOptions options = new ParsingOptions();
            if (!string.IsNullOrEmpty(password))
                options.Password = password;
            try
            {
                StringBuilder text = new StringBuilder();
                using (PdfDocument document = PdfDocument.Open(fileName, options))
                {
                    // Each page's words in reading order, lines kept; pages are parted by a
                    // blank line.
                    foreach (var page in document.GetPages())
                    {
                        text.AppendLine(ContentOrderTextExtractor.GetText(page));
                        text.AppendLine();
                    }
                }
                File.WriteAllText(filePath, text.ToString());
            }
            catch (PdfDocumentEncryptedException)
            {
                MessageBox.Show("Not able to open PDF...Kindly check the PDF password...");
            }
        }
    }
}
