// Part of the portal stand-in: the local DSC signer service (emBridge) that runs on the user's
// machine at https://localhost.emudhra.com:26769 and signs with the DSC token plugged in. A plain
// stand-in for that device service: one token holding one certificate, a key made when the
// stand-in starts, no PIN. /DSC/ListToken answers the browser-style preflight and lists the
// token, /DSC/ListCertificate the token's certificates, /DSC/PKCSSign returns the data signed
// (CMS, base64). Each signing is logged ("EMBRIDGE signed ...").
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public class EmBridge : IHostRoutes
    {
        public const string Token = "DSC Token 1";
        public string[] Hosts => new[] { "localhost.emudhra.com" };

        static readonly Lazy<X509Certificate2> Cert = new Lazy<X509Certificate2>(() =>
        {
            using var rsa = RSA.Create(2048);
            var req = new CertificateRequest("CN=DSC HOLDER, O=Stand-in, C=IN", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            req.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation, true));
            var c = req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(2));
            return X509CertificateLoader.LoadPkcs12(c.Export(X509ContentType.Pkcs12), null);
        });

        public void Map(WebApplication app)
        {
            var g = app.MapGroup("/DSC").RequireHost(Hosts);
            g.MapMethods("/ListToken", new[] { "OPTIONS" }, (HttpContext ctx) =>
            {
                ctx.Response.Headers["Access-Control-Allow-Origin"] = ctx.Request.Headers["Origin"].ToString();
                ctx.Response.Headers["Access-Control-Allow-Methods"] = "POST";
                ctx.Response.Headers["Access-Control-Allow-Headers"] = "content-type";
                return Results.NoContent();
            });
            g.MapPost("/ListToken", () => Json.Reply(new { tokenList = new[] { Token } }));
            g.MapPost("/ListCertificate", (Func<HttpContext, Task<IResult>>)(async ctx =>
            {
                var b = await Json.Body(ctx.Request);
                if (b.Str("tokenName") != Token) return Json.Reply(new { certificateList = new object[0], errorMessage = "Token not found" });
                return Json.Reply(new { certificateList = new[] { new
                {
                    certificateName = Cert.Value.Subject, certificateId = Cert.Value.SerialNumber,
                    commonName = Cert.Value.GetNameInfo(X509NameType.SimpleName, false), certClass = "Class 3",
                } } });
            }));
            g.MapPost("/PKCSSign", (Func<HttpContext, Task<IResult>>)(async ctx =>
            {
                var b = await Json.Body(ctx.Request);
                if (b.Str("tokenName") != Token || b.Str("certificateId") != Cert.Value.SerialNumber)
                    return Json.Reply(new { signedData = (string)null, errorMessage = "Certificate not found on the token" });
                byte[] data;
                try { data = Convert.FromBase64String(b.Str("data") ?? ""); }
                catch (FormatException) { return Json.Reply(new { signedData = (string)null, errorMessage = "Invalid data" }); }
                var cms = new SignedCms(new ContentInfo(data));
                cms.ComputeSignature(new CmsSigner(Cert.Value));
                Record.Log("EMBRIDGE signed " + data.Length + " bytes with " + Cert.Value.SerialNumber);
                return Json.Reply(new { signedData = Convert.ToBase64String(cms.Encode()), errorMessage = (string)null });
            }));
        }

        // For the portal: the signed data if responseData is a valid signature over it made with
        // the certificate named by certificateId, else null.
        public static string Verify(string responseData, string certificateId)
        {
            try
            {
                var cms = new SignedCms();
                cms.Decode(Convert.FromBase64String(responseData ?? ""));
                cms.CheckSignature(true);
                if (cms.SignerInfos.Count != 1 || cms.SignerInfos[0].Certificate?.SerialNumber != certificateId) return null;
                return System.Text.Encoding.UTF8.GetString(cms.ContentInfo.Content);
            }
            catch (Exception e) when (e is CryptographicException || e is FormatException)
            {
                return null;
            }
        }
    }
}
