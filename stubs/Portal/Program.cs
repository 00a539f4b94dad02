// Stands in for the portal servers the programs talk to (e-filing portal, AIS, update host, ...):
// one local ASP.NET Core server. Each host is one class under Hosts/ implementing IHostRoutes;
// they are found by reflection, so a new host or page set is one more file.
// Env: PORTAL_RECORD (folder for what the programs send and what the stand-in issues),
//      PORTAL_CERT / PORTAL_KEY (PEM certificate and key for HTTPS).
// `Portal --hosts` prints the host names (the start script maps them to 127.0.0.1).
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Portal
{
    public interface IHostRoutes
    {
        string[] Hosts { get; }
        void Map(WebApplication app);
    }

    public static class Program
    {
        static IHostRoutes[] AllHosts() =>
            typeof(Program).Assembly.GetTypes()
                .Where(t => typeof(IHostRoutes).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract)
                .OrderBy(t => t.Name)
                .Select(t => (IHostRoutes)Activator.CreateInstance(t)).ToArray();

        public static void Main(string[] args)
        {
            var hosts = AllHosts();
            if (args.Contains("--hosts"))
            {
                foreach (var h in hosts.SelectMany(h => h.Hosts).Distinct()) Console.WriteLine(h);
                return;
            }

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = new string[0] });
            builder.Logging.ClearProviders();
            var certFile = Environment.GetEnvironmentVariable("PORTAL_CERT");
            var keyFile = Environment.GetEnvironmentVariable("PORTAL_KEY");
            var cert = X509Certificate2.CreateFromPemFile(certFile, keyFile);
            cert = X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pkcs12), null);
            builder.WebHost.ConfigureKestrel(k =>
            {
                k.ListenAnyIP(80);
                k.ListenAnyIP(443, o => o.UseHttps(cert));
                k.ListenAnyIP(26769, o => o.UseHttps(cert));   // the local DSC signer (Hosts/EmBridge.cs)
                k.Limits.MaxRequestBodySize = null;
            });

            var app = builder.Build();
            app.Use(async (ctx, next) =>
            {
                await Record.Request(ctx);
                await next();
            });
            foreach (var h in hosts) h.Map(app);
            app.MapFallback((HttpContext ctx) =>
            {
                Record.Log("NO ROUTE " + ctx.Request.Method + " " + ctx.Request.Host + ctx.Request.Path);
                return Results.NotFound();
            });
            app.Lifetime.ApplicationStarted.Register(() => Record.Log("READY"));
            app.Run();
        }
    }
}
