// Stands in for Spire.Pdf.Graphics (Spire.PDF): margins, unit conversion and the page canvas size.
using System;
using System.Drawing;

namespace Spire.Pdf.Graphics
{
    public enum PdfGraphicsUnit { Centimeter, Inch, Millimeter, Pixel, Point }

    public class PdfMargins
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
    }

    public class PdfUnitConvertor
    {
        public float ConvertUnits(float value, PdfGraphicsUnit from, PdfGraphicsUnit to) { throw new NotImplementedException(); }
    }

    public class PdfCanvas
    {
        public SizeF ClientSize { get; internal set; }
    }
}
