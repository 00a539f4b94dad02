/*
 * The Windows CryptoAPI calls that X509Certificate2Extension.SetPinForPrivateKey makes to set a
 * key container's PIN (advapi32 and crypt32; Windows only). Execute turns a failed call into a
 * Win32Exception carrying the last error.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace DorriRex
{
    internal static class SafeNativeMethods
    {
        internal enum CryptContextFlags
        {
            None = 0,
            Silent = 0x40
        }

        internal enum CertificateProperty
        {
            None = 0,
            CryptoProviderHandle = 0x1
        }

        internal enum CryptParameter
        {
            None = 0,
            KeyExchangePin = 0x20
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool CryptAcquireContext(ref IntPtr hProv, string containerName, string providerName,
            int providerType, CryptContextFlags flags);

        [DllImport("advapi32.dll", SetLastError = true, ExactSpelling = true)]
        internal static extern bool CryptSetProvParam(IntPtr hProv, CryptParameter dwParam, [In] byte[] pbData, uint dwFlags);

        [DllImport("crypt32.dll", SetLastError = true)]
        internal static extern bool CertSetCertificateContextProperty(IntPtr pCertContext, CertificateProperty propertyId,
            uint dwFlags, IntPtr pvData);

        internal static void Execute(Func<bool> action)
        {
            if (!action())
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }
}
