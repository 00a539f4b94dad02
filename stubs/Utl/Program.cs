// Stands in for the outside helper utl.smart / utl1.smart that TdsAutomation.ProcessZipFile starts
// on a Form 16 / 16A / 27D zip downloaded from TRACES, written from that caller:
//   utl log.txt "<zip>" <zip password> "<output folder>" "<pfx file>" <pfx password>     (soft token)
//   utl log.txt "<zip>" <zip password> "<output folder>" ABC "<subject>" <serial>        (hard token)
//   utl log.txt "<zip>" <zip password> "<output folder>"                                 (unsigned)
// Unpacks the zip (DotNetZip) into the folder and signs each PDF in it (iTextSharp, a PKCS#7
// signature) with the soft token's key, or with the CurrentUser\My certificate of that serial
// (leading zeros aside: the caller takes them off).
// The log file gets one line per file and a last line SUCCESS or ERROR <reason>; a serial not in
// the store gives SELECTSTORECERT, on which the caller tries again with the serial's leading
// zeros taken off.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Ionic.Zip;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;

namespace Utl
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 4) return 2;
            var log = new StreamWriter(args[0]);
            try
            {
                ICipherParameters key = null;
                Org.BouncyCastle.X509.X509Certificate[] chain = null;
                if (args.Length >= 6 && args[4] == "ABC")
                {
                    var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadOnly);
                    var cert = store.Certificates.Cast<X509Certificate2>().FirstOrDefault(c => c.HasPrivateKey &&
                        c.SerialNumber.TrimStart('0').Equals(args[6].TrimStart('0'), StringComparison.OrdinalIgnoreCase));
                    store.Close();
                    if (cert == null)
                    {
                        log.WriteLine("SELECTSTORECERT " + args[6]);
                        return 1;
                    }
                    key = DotNetUtilities.GetKeyPair(cert.PrivateKey).Private;
                    chain = new[] { DotNetUtilities.FromX509Certificate(cert) };
                }
                else if (args.Length >= 6)
                {
                    using (var pfx = File.OpenRead(args[4]))
                    {
                        var store = new Pkcs12StoreBuilder().Build();
                        store.Load(pfx, args[5].ToCharArray());
                        var alias = store.Aliases.Cast<string>().First(store.IsKeyEntry);
                        key = store.GetKey(alias).Key;
                        chain = store.GetCertificateChain(alias).Select(c => c.Certificate).ToArray();
                    }
                }

                Directory.CreateDirectory(args[3]);
                using (var zip = ZipFile.Read(args[1]))
                {
                    zip.Password = args[2];
                    foreach (var e in zip.Entries.Where(e => !e.IsDirectory))
                    {
                        var target = Path.Combine(args[3], Path.GetFileName(e.FileName));
                        if (key == null || !target.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                        {
                            using (var o = File.Create(target)) e.Extract(o);
                            log.WriteLine("EXTRACTED " + Path.GetFileName(target));
                            continue;
                        }
                        var ms = new MemoryStream();
                        e.Extract(ms);
                        using (var o = File.Create(target))
                        {
                            var stamper = PdfStamper.CreateSignature(new PdfReader(ms.ToArray()), o, '\0');
                            var sap = stamper.SignatureAppearance;
                            sap.SetCrypto(key, chain, null, PdfSignatureAppearance.WincerSigned);
                            sap.Reason = "Form issued under section 203";
                            stamper.Close();
                        }
                        log.WriteLine("SIGNED " + Path.GetFileName(target));
                    }
                }
                log.WriteLine("SUCCESS");
                return 0;
            }
            catch (Exception ex)
            {
                log.WriteLine("ERROR " + ex.Message);
                return 1;
            }
            finally
            {
                log.Close();
            }
        }
    }
}
