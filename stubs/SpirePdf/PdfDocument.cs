// Stands in for Spire.Pdf.PdfDocument and its pages (Spire.PDF): load, append pages, RTF pages, save, with a pending
// signature. Every page is kept as one page of a PDF held in memory; iTextSharp copies them into the saved file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using iTextSharp.text.pdf;
using PdfSignature = Spire.Pdf.Security.PdfSignature;
using Spire.Pdf.Graphics;
using Spire.Pdf.HtmlConverter;
using Spire.Pdf.Security;

namespace Spire.Pdf
{
    public enum FileFormat { PDF, DOC }

    public class PdfPageSettings
    {
    }

    public static class PdfPageSize
    {
        /// <summary>A4 in points.</summary>
        public static readonly SizeF A4 = new SizeF(595f, 842f);
    }

    public class PdfDocument
    {
        public PdfDocument()
        {
            Pages = new PdfPageCollection(this);
        }

        public PdfPageCollection Pages { get; }

        /// <summary>Set by a PdfSignature made on this document; applied when the document is saved.</summary>
        internal PdfSignature Signature { get; set; }

        /// <summary>Replaces the pages with those of the file, read into memory (the file may be overwritten later).</summary>
        public void LoadFromFile(string fileName)
        {
            LoadFromFile(fileName, null);
        }

        public void LoadFromFile(string fileName, string password)
        {
            byte[] data = File.ReadAllBytes(fileName);
            var reader = password == null ? new PdfReader(data) : new PdfReader(data, Encoding.UTF8.GetBytes(password));
            Pages.List.Clear();
            for (int i = 1; i <= reader.NumberOfPages; i++)
                Pages.List.Add(new PdfPageBase(Pages, data, i, reader.GetPageSize(i), new PdfMargins(), password));
            reader.Close();
        }

        /// <summary>Adds all pages of doc after the pages of this document.</summary>
        public void AppendPage(PdfDocument doc)
        {
            foreach (PdfPageBase page in doc.Pages.List.ToArray())
                Pages.List.Add(page.CopyTo(Pages));
        }

        public void SaveToFile(string fileName)
        {
            byte[] pdf = PdfPageBase.Combine(Pages.List);
            if (Signature != null)
            {
                int index = Pages.List.IndexOf(Signature.Page);
                pdf = Signature.Sign(pdf, (index < 0 ? Pages.Count - 1 : index) + 1);
            }
            File.WriteAllBytes(fileName, pdf);
        }

        public void SaveToFile(string fileName, FileFormat fileFormat)
        {
            if (fileFormat != FileFormat.PDF)
                throw new NotSupportedException("Saving a PDF as " + fileFormat + " is not supported by this stand-in.");
            SaveToFile(fileName);
        }

        public void LoadFromHTML(string htmlSourceCode, bool enableJavaScript, PdfPageSettings setting, PdfHtmlLayoutFormat layoutFormat)
        {
            throw new NotSupportedException("Loading HTML into a PDF is not supported by this stand-in.");
        }
    }

    public class PdfPageCollection
    {
        internal readonly PdfDocument Document;
        internal readonly List<PdfPageBase> List = new List<PdfPageBase>();

        internal PdfPageCollection(PdfDocument doc) { Document = doc; }

        public int Count => List.Count;

        public PdfPageBase this[int index] => List[index];

        /// <summary>Adds an empty page of the given size (points) whose client area lies inside the margins.</summary>
        public PdfPageBase Add(SizeF size, PdfMargins margins)
        {
            var m = new PdfMargins { Left = margins.Left, Top = margins.Top, Right = margins.Right, Bottom = margins.Bottom };
            var rect = new iTextSharp.text.Rectangle(size.Width, size.Height);
            var page = new PdfPageBase(this, RtfLayout.Render(null, rect, m), 1, rect, m, null);
            List.Add(page);
            return page;
        }
    }

    public class PdfPageBase
    {
        PdfPageCollection _owner;
        // The page is page Number of the PDF in Source.
        internal byte[] Source;
        internal int Number;
        internal string Password;
        readonly iTextSharp.text.Rectangle _size;
        readonly PdfMargins _margins;

        internal PdfPageBase(PdfPageCollection owner, byte[] source, int number, iTextSharp.text.Rectangle size, PdfMargins margins, string password)
        {
            _owner = owner;
            Source = source;
            Number = number;
            Password = password;
            _size = size;
            _margins = margins;
            Canvas = new PdfCanvas
            {
                ClientSize = new SizeF(size.Width - margins.Left - margins.Right, size.Height - margins.Top - margins.Bottom)
            };
        }

        public PdfCanvas Canvas { get; }

        internal PdfPageBase CopyTo(PdfPageCollection owner)
        {
            return new PdfPageBase(owner, Source, Number, _size, _margins, Password);
        }

        /// <summary>
        /// Lays the text of the RTF onto this page from its top-left margin corner, width points wide. Text that does
        /// not fit goes on to new pages of the same size and margins, inserted after this one.
        /// </summary>
        public void LoadFromRTF(string rtf, float width, bool isSplitLine)
        {
            var margins = new PdfMargins
            {
                Left = _margins.Left,
                Top = _margins.Top,
                Right = Math.Max(0, _size.Width - _margins.Left - width),
                Bottom = _margins.Bottom
            };
            byte[] pdf = RtfLayout.Render(rtf, _size, margins);
            var reader = new PdfReader(pdf);
            int count = reader.NumberOfPages;
            reader.Close();
            Source = pdf;
            Number = 1;
            int at = _owner.List.IndexOf(this);
            for (int i = 2; i <= count; i++)
                _owner.List.Insert(at + i - 1, new PdfPageBase(_owner, pdf, i, _size, _margins, null));
        }

        /// <summary>Copies the pages, in order, into one PDF.</summary>
        internal static byte[] Combine(IList<PdfPageBase> pages)
        {
            var readers = new Dictionary<byte[], PdfReader>();
            using (var ms = new MemoryStream())
            {
                var doc = new iTextSharp.text.Document();
                var copy = new PdfCopy(doc, ms);
                doc.Open();
                foreach (PdfPageBase page in pages)
                {
                    if (!readers.TryGetValue(page.Source, out PdfReader reader))
                    {
                        reader = page.Password == null ? new PdfReader(page.Source) : new PdfReader(page.Source, Encoding.UTF8.GetBytes(page.Password));
                        readers[page.Source] = reader;
                    }
                    copy.AddPage(copy.GetImportedPage(reader, page.Number));
                }
                doc.Close();
                foreach (PdfReader reader in readers.Values)
                    reader.Close();
                return ms.ToArray();
            }
        }
    }
}
