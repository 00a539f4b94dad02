// Part of the portal stand-in: the PDF documents it hands out (ITR-V, receipts, intimations),
// a page of text lines, optionally protected by an open password (PDFsharp).
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Portal
{
    public static class Pdf
    {
        sealed class DejaVu : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic) => new FontResolverInfo("DejaVuSans");
            public byte[] GetFont(string faceName) => File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf");
        }

        static Pdf()
        {
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new DejaVu();
        }

        public static byte[] Make(string title, string[] lines, string openPassword = null)
        {
            var doc = new PdfDocument();
            doc.Info.Title = title;
            var page = doc.AddPage();
            using (var g = XGraphics.FromPdfPage(page))
            {
                var font = new XFont("DejaVu Sans", 11);
                g.DrawString(title, new XFont("DejaVu Sans", 14), XBrushes.Black, 40, 50);
                for (int i = 0; i < lines.Length; i++) g.DrawString(lines[i], font, XBrushes.Black, 40, 80 + 16 * i);
            }
            if (openPassword != null)
            {
                // no owner password of its own: as the PDF rules say, the open password then stands for both
                doc.SecuritySettings.UserPassword = openPassword;
                doc.SecuritySettings.OwnerPassword = openPassword;
                doc.SecurityHandler.SetEncryptionToV4UsingAES();
            }
            var ms = new MemoryStream();
            doc.Save(ms);
            return ms.ToArray();
        }
    }
}
