// Stands in for Spire.Pdf.Security (Spire.PDF): a certificate and a visible digital signature on a page.
using System;
using System.Drawing;

namespace Spire.Pdf.Security
{
    public enum PdfCertificationFlags { ForbidChanges = 1, AllowFormFill = 2, AllowComments = 3 }

    public class PdfCertificate
    {
        public PdfCertificate(byte[] certificateData) { throw new NotImplementedException(); }
    }

    public class PdfSignature
    {
        public PdfSignature(PdfDocument document, PdfPageBase page, PdfCertificate certificate, string signatureName)
        {
            throw new NotImplementedException();
        }

        public RectangleF Bounds { get; set; }
        public string DigitalSignerLable { get; set; }
        public string DigitalSigner { get; set; }
        public string DateLabel { get; set; }
        public DateTime Date { get; set; }
        public bool Certificated { get; set; }
        public PdfCertificationFlags DocumentPermissions { get; set; }
        public bool IsTag { get; set; }
    }
}
