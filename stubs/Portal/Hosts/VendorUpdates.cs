// Part of the portal stand-in: the program vendor's update host (www.vendor-portal.example, and
// www.vendor.example as the TRACES jobs name it, www.vendor-site.example as the new-portal jobs do, and their mirror www.vendor-mirror.example), from which DorriRex fetches chromedriver<major>.zip when the
// chromedriver for the installed browser is not beside it. It serves this machine's chromedriver
// (/usr/bin/chromedriver) under the name the program extracts, chromedriver<major>.exe, for the
// major version that chromedriver reports; any other version is not found.
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public class VendorUpdates : IHostRoutes
    {
        const string Driver = "/usr/bin/chromedriver";
        public string[] Hosts => new[] { "www.vendor-portal.example", "www.vendor.example", "www.vendor-site.example", "www.vendor-mirror.example" };

        public void Map(WebApplication app)
        {
            app.MapGet("/updates/chromedriver{ver}.zip", (string ver) =>
            {
                if (!File.Exists(Driver) || ver != MajorVersion()) return Results.NotFound();
                var ms = new MemoryStream();
                using (var z = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    var entry = z.CreateEntryFromFile(Driver, "chromedriver" + ver + ".exe", CompressionLevel.Fastest);
                    entry.ExternalAttributes = 0x81ED << 16;     // unix mode -rwxr-xr-x
                }
                return Results.Bytes(ms.ToArray(), "application/zip");
            }).RequireHost(Hosts);
        }

        static string MajorVersion()
        {
            var psi = new ProcessStartInfo(Driver, "--version") { RedirectStandardOutput = true, UseShellExecute = false };
            using (var p = Process.Start(psi))
            {
                var m = Regex.Match(p.StandardOutput.ReadToEnd(), @"(\d+)\.");
                p.WaitForExit();
                return m.Success ? m.Groups[1].Value : null;
            }
        }
    }
}
