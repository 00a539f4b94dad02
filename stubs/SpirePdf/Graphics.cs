// Stands in for Spire.Pdf.Graphics (Spire.PDF): margins, unit conversion and the page canvas size.
using System;
using System.Drawing;

namespace Spire.Pdf.Graphics
{
    public enum PdfGraphicsUnit { Centimeter, Inch, Millimeter, Pixel, Point }

    /// <summary>Page margins in points.</summary>
    public class PdfMargins
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
    }

    public class PdfUnitConvertor
    {
        public float ConvertUnits(float value, PdfGraphicsUnit from, PdfGraphicsUnit to)
        {
            return value * PointsPer(from) / PointsPer(to);
        }

        static float PointsPer(PdfGraphicsUnit unit)
        {
            switch (unit)
            {
                case PdfGraphicsUnit.Centimeter: return 72f / 2.54f;
                case PdfGraphicsUnit.Millimeter: return 72f / 25.4f;
                case PdfGraphicsUnit.Inch: return 72f;
                case PdfGraphicsUnit.Pixel: return 72f / 96f;
                default: return 1f;
            }
        }
    }

    public class PdfCanvas
    {
        /// <summary>The page size less its margins, in points.</summary>
        public SizeF ClientSize { get; internal set; }
    }
}
