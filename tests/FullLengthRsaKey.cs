// The one maker of the tests' RSA keys: a fresh 2048-bit key pair whose private CRT parts all have their full
// length. Mono's store does not show a private key imported with certmgr when D, DP, DQ or InverseQ is a byte
// shorter (a leading zero byte), which happens for about one random key in 60; its certificate then signs nothing.
using System.IO;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace Tests
{
    public static class FullLengthRsaKey
    {
        public static AsymmetricCipherKeyPair Make()
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            while (true)
            {
                var keys = generator.GenerateKeyPair();
                var k = (RsaPrivateCrtKeyParameters)keys.Private;
                if (Full(k.Exponent, 256) && Full(k.DP, 128) && Full(k.DQ, 128) && Full(k.QInv, 128)) return keys;
            }
        }

        // The private key as PEM, for openssl.
        public static void WritePem(AsymmetricCipherKeyPair keys, string path)
        {
            using (var w = new StreamWriter(path)) new PemWriter(w).WriteObject(keys.Private);
        }

        static bool Full(BigInteger value, int bytes) => value.ToByteArrayUnsigned().Length == bytes;
    }
}
