// Part of the portal stand-in: the update host (updates.example) that serves the ITR error list.
using System.IO;
using System.IO.Compression;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public class Updates : IHostRoutes
    {
        public string[] Hosts => new[] { "updates.example" };

        // ItrErrList.txt: one "pdm.<error code>^<text>" line per error the return upload reports
        const string ItrErrList =
            "pdm.ITR0001^Invalid return file: the JSON could not be read\n" +
            "pdm.ITR0002^Assessment year in the return does not match the year selected\n" +
            "pdm.ITR0009^Return not uploaded\n";

        public void Map(WebApplication app)
        {
            app.MapGet("/updates/ItrErrList.zip", () =>
            {
                var ms = new MemoryStream();
                using (var z = new ZipArchive(ms, ZipArchiveMode.Create, true))
                using (var s = z.CreateEntry("ItrErrList.txt").Open())
                {
                    var b = Encoding.UTF8.GetBytes(ItrErrList);
                    s.Write(b, 0, b.Length);
                }
                return Results.File(ms.ToArray(), "application/zip");
            }).RequireHost(Hosts);
        }
    }
}
