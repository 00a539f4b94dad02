// Stands in for Spire.Pdf.PdfDocument (Spire.PDF): load, append pages, save, with a pending signature.
using System;
using System.Collections.Generic;
using System.Drawing;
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

        public void LoadFromFile(string fileName) { throw new NotImplementedException(); }

        public void LoadFromFile(string fileName, string password) { throw new NotImplementedException(); }

        public void AppendPage(PdfDocument doc) { throw new NotImplementedException(); }

        public void SaveToFile(string fileName) { throw new NotImplementedException(); }

        public void SaveToFile(string fileName, FileFormat fileFormat)
        {
            throw new NotSupportedException("Saving a PDF as " + fileFormat + " is not supported by this stand-in.");
        }

        public void LoadFromHTML(string htmlSourceCode, bool enableJavaScript, PdfPageSettings setting, PdfHtmlLayoutFormat layoutFormat)
        {
            throw new NotSupportedException("Loading HTML into a PDF is not supported by this stand-in.");
        }
    }

    public class PdfPageCollection
    {
        readonly PdfDocument _doc;
        internal readonly List<PdfPageBase> List = new List<PdfPageBase>();

        internal PdfPageCollection(PdfDocument doc) { _doc = doc; }

        public int Count => List.Count;

        public PdfPageBase this[int index] => List[index];

        public PdfPageBase Add(SizeF size, PdfMargins margins) { throw new NotImplementedException(); }
    }

    public class PdfPageBase
    {
        public PdfCanvas Canvas { get; internal set; }

        public void LoadFromRTF(string rtf, float width, bool isSplitLine) { throw new NotImplementedException(); }
    }
}
