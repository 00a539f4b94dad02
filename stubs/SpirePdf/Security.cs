// Stands in for Spire.Pdf.Security (Spire.PDF): a certificate and a visible digital signature on a page. The signature is
// a real PDF signature (adbe.pkcs7.detached, SHA-256) made with iTextSharp; the RSA signing is done by the certificate's
// private key, taken from the given PFX data or from the CurrentUser/LocalMachine My store.
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using iTextSharp.text.pdf;

namespace Spire.Pdf.Security
{
    public enum PdfCertificationFlags { ForbidChanges = 1, AllowFormFill = 2, AllowComments = 3 }

    public class PdfCertificate
    {
        internal readonly X509Certificate2 Certificate;

        /// <summary>
        /// certificateData is a PFX with its private key, or the certificate alone (DER), whose private key is then
        /// looked up in the personal stores by thumbprint.
        /// </summary>
        public PdfCertificate(byte[] certificateData)
        {
            var cert = new X509Certificate2(certificateData, (string)null, X509KeyStorageFlags.Exportable);
            if (!cert.HasPrivateKey)
                cert = FindWithKey(cert.Thumbprint, StoreLocation.CurrentUser) ?? FindWithKey(cert.Thumbprint, StoreLocation.LocalMachine)
                    ?? throw new CryptographicException("The private key of certificate " + cert.Subject + " was not found.");
            Certificate = cert;
        }

        static X509Certificate2 FindWithKey(string thumbprint, StoreLocation location)
        {
            var store = new X509Store(StoreName.My, location);
            try
            {
                store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                foreach (X509Certificate2 c in store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false))
                    if (c.HasPrivateKey)
                        return c;
            }
            catch (CryptographicException)
            {
            }
            finally
            {
                store.Close();
            }
            return null;
        }
    }

    public class PdfSignature
    {
        const int ContentsSize = 8192;

        internal readonly PdfPageBase Page;
        readonly PdfCertificate _certificate;
        readonly string _name;

        /// <summary>Marks the document to be signed on the page when it is saved.</summary>
        public PdfSignature(PdfDocument document, PdfPageBase page, PdfCertificate certificate, string signatureName)
        {
            Page = page;
            _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            _name = signatureName;
            document.Signature = this;
        }

        /// <summary>The signature box: x and y from the top-left corner of the page, in points.</summary>
        public RectangleF Bounds { get; set; }
        public string DigitalSignerLable { get; set; }
        public string DigitalSigner { get; set; }
        public string DateLabel { get; set; }
        public DateTime Date { get; set; } = DateTime.Now;
        /// <summary>True makes a certification signature with DocumentPermissions; false an approval signature.</summary>
        public bool Certificated { get; set; }
        public PdfCertificationFlags DocumentPermissions { get; set; }
        public bool IsTag { get; set; }

        /// <summary>Signs the PDF on page pageNumber (1-based) and returns the signed PDF.</summary>
        internal byte[] Sign(byte[] pdf, int pageNumber)
        {
            var reader = new PdfReader(pdf);
            using (var output = new MemoryStream())
            {
                var stamper = PdfStamper.CreateSignature(reader, output, '\0');
                var appearance = stamper.SignatureAppearance;
                iTextSharp.text.Rectangle page = reader.GetPageSize(pageNumber);
                float top = page.Height - Bounds.Top;
                float bottom = Math.Max(0, top - Bounds.Height);
                appearance.SetVisibleSignature(new iTextSharp.text.Rectangle(Bounds.Left, bottom, Math.Min(page.Width, Bounds.Right), Math.Max(bottom + 1, top)),
                    pageNumber, string.IsNullOrEmpty(_name) ? null : _name.Replace('.', '_'));
                appearance.SignDate = Date;
                appearance.Layer2Text = DigitalSignerLable + DigitalSigner + "\n" + DateLabel + Date.ToString("yyyy.MM.dd HH:mm:ss zzz");
                appearance.Acro6Layers = true;
                if (Certificated)
                    appearance.CertificationLevel = DocumentPermissions == PdfCertificationFlags.ForbidChanges ? PdfSignatureAppearance.CERTIFIED_NO_CHANGES_ALLOWED
                        : DocumentPermissions == PdfCertificationFlags.AllowFormFill ? PdfSignatureAppearance.CERTIFIED_FORM_FILLING
                        : PdfSignatureAppearance.CERTIFIED_FORM_FILLING_AND_ANNOTATIONS;

                var cert = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(_certificate.Certificate.RawData);
                var dictionary = new iTextSharp.text.pdf.PdfSignature(PdfName.AdobePpklite, PdfName.AdbePkcs7Detached)
                {
                    Date = new PdfDate(Date),
                    Name = DigitalSigner ?? _name
                };
                appearance.CryptoDictionary = dictionary;
                var exclusions = new System.util.NullValueDictionary<PdfName, int>();
                exclusions[PdfName.Contents] = ContentsSize * 2 + 2;
                appearance.PreClose(exclusions);

                byte[] hash;
                using (var sha = SHA256.Create())
                    hash = sha.ComputeHash(appearance.RangeStream);
                var pkcs7 = new PdfPkcs7(null, new[] { cert }, null, "SHA256", false);
                byte[] attributes = PdfPkcs7.GetAuthenticatedAttributeBytes(hash, Date, null);
                byte[] signature;
                using (RSA rsa = _certificate.Certificate.GetRSAPrivateKey())
                    signature = rsa.SignData(attributes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                pkcs7.SetExternalDigest(signature, null, "RSA");
                byte[] encoded = pkcs7.GetEncodedPkcs7(hash, Date, null, null);
                if (encoded.Length > ContentsSize)
                    throw new InvalidOperationException("The signature does not fit its reserved space.");
                var contents = new byte[ContentsSize];
                Array.Copy(encoded, contents, encoded.Length);
                var update = new PdfDictionary();
                update.Put(PdfName.Contents, new PdfString(contents).SetHexWriting(true));
                appearance.Close(update);
                return output.ToArray();
            }
        }
    }
}
