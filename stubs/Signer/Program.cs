// Stands in for the outside DSC signer sf.exe, written from its caller (DorriRex FrmGenSignature):
//   sf.exe HackIt!!! <ZIP|OL|XML> "<input>" STORE <certSerial> "<output>" "<errFile>" <userId> <pan>
// It takes the certificate with that serial number from the CurrentUser\My store and writes to
// <output> a detached CMS/PKCS#7 signature (DER): of the input file for ZIP and XML, and for OL
// (no input) of the PAN, or of the user id when no PAN is given. A certificate whose subject does not
// carry the PAN is refused with "error.pan.dsc.invalid". Any failure is written to <errFile>, which
// the caller shows, and ends with exit code 1.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Signer
{
    static class Program
    {
        static int Main(string[] args)
        {
            string errFile = args.Length > 6 ? args[6] : "sf_ERR.txt";
            try
            {
                if (args.Length < 7 || args[3] != "STORE")
                    throw new SignerException("error.args: sf.exe HackIt!!! <ZIP|OL|XML> <input> STORE <serial> <output> <errFile> <userId> <pan>");
                string mode = args[1], input = args[2], serial = args[4], output = args[5];
                string userId = args.Length > 7 ? args[7] : "", pan = args.Length > 8 ? args[8] : "";

                var cert = FindCertificate(serial);
                if (!string.IsNullOrEmpty(pan) && cert.Subject.IndexOf(pan, StringComparison.OrdinalIgnoreCase) < 0)
                    throw new SignerException("error.pan.dsc.invalid: the certificate of " + cert.GetNameInfo(X509NameType.SimpleName, false) + " is not issued to PAN " + pan);

                byte[] content;
                if (mode == "ZIP" || mode == "XML")
                {
                    if (!File.Exists(input)) throw new SignerException("error.input.notfound: " + input);
                    content = File.ReadAllBytes(input);
                }
                else if (mode == "OL")
                    content = Encoding.UTF8.GetBytes(string.IsNullOrEmpty(pan) ? userId : pan);
                else
                    throw new SignerException("error.mode: " + mode);

                var cms = new SignedCms(new ContentInfo(content), true);
                cms.ComputeSignature(new CmsSigner(SubjectIdentifierType.IssuerAndSerialNumber, cert));
                File.WriteAllBytes(output, cms.Encode());
                return 0;
            }
            catch (Exception ex)
            {
                File.WriteAllText(errFile, ex is SignerException ? ex.Message : "error.sign: " + ex.Message);
                return 1;
            }
        }

        static X509Certificate2 FindCertificate(string serial)
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                var cert = store.Certificates.Cast<X509Certificate2>()
                    .FirstOrDefault(c => string.Equals(c.SerialNumber.TrimStart('0'), serial.TrimStart('0'), StringComparison.OrdinalIgnoreCase));
                if (cert == null) throw new SignerException("error.dsc.notfound: no certificate with serial " + serial + " in the store");
                if (!cert.HasPrivateKey) throw new SignerException("error.dsc.nokey: the certificate " + serial + " has no private key");
                return cert;
            }
            finally { store.Close(); }
        }

        sealed class SignerException : Exception
        {
            public SignerException(string message) : base(message) { }
        }
    }
}
