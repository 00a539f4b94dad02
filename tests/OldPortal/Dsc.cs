// The user's side of DorriRex's signing window (FrmGenSignature): a DSC certificate the test made
// with openssl and put in Mono's CurrentUser\My store with certmgr (certificate and private key), as
// a user installs one; picking it in the window's grid and pressing "Select Signature"; and checking
// a signature file with openssl.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Xunit;

namespace Tests.OldPortal
{
    public sealed class DscCertificate : IDisposable
    {
        public const string Pan = "AAAPD5001K";
        public readonly string Serial, Holder = "Dsc Holder " + Guid.NewGuid().ToString("N").Substring(0, 6);
        readonly string _dir, _thumbprint;
        readonly string[] _keyFiles;
        static string KeyPairs => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "keypairs");

        public DscCertificate()
        {
            _dir = OldPortalUser.TempDir();
            FullLengthRsaKey.WritePem(FullLengthRsaKey.Make(), Path.Combine(_dir, "k.pem"));
            Run("openssl", "req -x509 -key k.pem -days 30 -subj \"/CN=" + Holder + "/serialNumber=" + Pan + "\" -out c.pem");
            Run("openssl", "x509 -in c.pem -outform der -out c.cer");
            Run("openssl", "pkcs12 -export -in c.pem -inkey k.pem -out c.pfx -passout pass:x -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
            var before = Directory.Exists(KeyPairs) ? Directory.GetFiles(KeyPairs) : new string[0];
            Run("certmgr", "-add -c My c.cer");
            Run("certmgr", "-importKey -c -p x My c.pfx");
            _keyFiles = Directory.GetFiles(KeyPairs).Except(before).ToArray();
            var cert = new X509Certificate2(Path.Combine(_dir, "c.cer"));
            Serial = cert.SerialNumber;
            _thumbprint = cert.Thumbprint;
        }

        public void Dispose()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            foreach (var c in store.Certificates.Find(X509FindType.FindByThumbprint, _thumbprint, false)) store.Remove(c);
            store.Close();
            foreach (var f in _keyFiles) File.Delete(f);
        }

        // True when sig is a detached CMS signature of the content made with this certificate.
        public bool Signed(string sigFile, byte[] content)
        {
            var data = Path.Combine(_dir, Guid.NewGuid().ToString("N"));
            File.WriteAllBytes(data, content);
            var cert = Path.Combine(_dir, Guid.NewGuid().ToString("N"));
            var ok = Run("openssl", "cms -verify -binary -inform der -in \"" + sigFile + "\" -content \"" + data + "\" -noverify -out /dev/null -certsout \"" + cert + "\"") == 0;
            return ok && File.ReadAllText(cert).Contains(File.ReadAllText(Path.Combine(_dir, "c.pem")).Trim());
        }

        int Run(string file, string args)
        {
            var psi = new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = _dir, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var p = Process.Start(psi))
            {
                p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }
    }

    public static class SigningWindow
    {
        public static GuiProcess Start(params string[] args) => Gui.Start("DorriRex.exe", new[] { "Hello.123" }.Concat(args).ToArray());

        // Waits for the signing window; a message box before it (the time-zone notice) is closed.
        public static string Wait()
        {
            var until = DateTime.Now.AddSeconds(60);
            while (DateTime.Now < until)
            {
                if (Gui.Appears("^Generate Signature File$", 500)) return Gui.WaitWindow("^Generate Signature File$");
                if (Gui.Appears("^OK$", 500)) Gui.ClickButton("OK");
            }
            throw new TimeoutException("no signing window");
        }

        // Searches the holder's name, clicks the first row of the certificate grid, then "Select Signature".
        public static void PickAndSign(DscCertificate dsc)
        {
            var form = Wait();
            Thread.Sleep(1000);
            Gui.Click(form, 200, 60);
            Gui.Type(dsc.Holder);
            Thread.Sleep(500);
            Gui.Click(form, 150, 112);
            Thread.Sleep(500);
            Gui.ClickButton("Select Signature");
        }
    }
}
