// Part of the portal stand-in (e-filing portal): the e-Pay Tax API behind EtaxPanPayment /
// EtaxTanPayment: the challan tiles, the minor and major heads of a tile (minorHead/majorMapping
// for PAN users, tanMinorMapping/tanMajorMapping for TAN users) and the draft save, which checks
// that the tax breakup adds up to the total and keeps the draft (logged as "PAYMENT draft ...").
// Its own route table, so it is registered like a host of its own.
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace Portal.Hosts
{
    public partial class Eportal
    {
        public sealed class PaymentRoutes : IHostRoutes
        {
            public string[] Hosts => new[] { "eportal.incometax.gov.in" };

            public void Map(WebApplication app)
            {
                var g = app.MapGroup("/iec/paymentapi/auth").RequireHost(Hosts);   // routes match without regard to case (PaymentAPI)
                g.MapPost("/tilesapi/challanTiles/getTiles", Authed(c => Json.Reply(new
                {
                    messages = new object[0],
                    errors = new object[0],
                    tileDetails = new[]
                    {
                        new { tileName = "INCOME TAX", tileId = 1, tileDesc = "Income Tax (Other than Companies) / Corporation Tax" },
                        new { tileName = "TDS/TCS", tileId = 2, tileDesc = "TDS/TCS payable by taxpayer" },
                        new { tileName = "FEE FOR DELAY", tileId = 3, tileDesc = "Fee for delay in filing" },
                    },
                })));
                g.MapPost("/challan/fetchheaddetail", Authed(c => Json.Reply(new
                {
                    messages = new object[0],
                    errors = new object[0],
                    majorMinorHeadList = Heads(c.Body.Str("formData", "service"), Role(c.User)).Select(h => new { slNo = h[0], code = h[1], description = h[2] }),
                })));
                g.MapPost("/challan/savedraft", Authed(c =>
                {
                    var f = c.Body["formData"] as System.Text.Json.Nodes.JsonObject ?? new System.Text.Json.Nodes.JsonObject();
                    long N(string k) => long.TryParse(f.Str(k), out var v) ? v : 0;
                    var parts = new[] { "basicTax", "surCharge", "eduCess", "interest", "penalty", "others" };
                    if (f.Str("pan") != c.User || N("totalAmt") <= 0 || parts.Sum(N) != N("totalAmt"))
                        return Json.Reply(new { successFlag = false, messages = new object[0], errors = new[] { new { code = "EPAY01", desc = "Total amount does not match the tax breakup" } } });
                    Record.Log("PAYMENT draft user=" + c.User + " tileId=" + f.Str("tileId") + " minorHead=" + f.Str("minorHead") + " majorHead=" + f.Str("majorHead") +
                               " ay=" + f.Str("assmentYear") + (f.Str("secCd") != null ? " secCd=" + f.Str("secCd") : "") + " " +
                               string.Join(" ", parts.Select(k => k + "=" + N(k))) + " totalAmt=" + N("totalAmt"));
                    return Json.Reply(new { successFlag = true, messages = new[] { Json.Msg("INFO", "Challan saved as draft") }, errors = new object[0] });
                }));
            }

            // slNo, code, description
            static IEnumerable<string[]> Heads(string service, string role) => service switch
            {
                "minorHead" => new[] { new[] { "1", "100", "Advance Tax (100)" }, new[] { "2", "300", "Self-Assessment Tax (300)" }, new[] { "3", "400", "Tax on Regular Assessment (400)" } },
                "majorMapping" => role == "ORG"
                    ? new[] { new[] { "1", "0020", "Corporation Tax (0020)" } }
                    : new[] { new[] { "1", "0021", "Income Tax (Other than Companies) (0021)" } },
                "tanMinorMapping" => new[] { new[] { "1", "200", "TDS/TCS Payable by Taxpayer (200)" }, new[] { "2", "400", "TDS/TCS Regular Assessment (400)" } },
                "tanMajorMapping" => new[] { new[] { "1", "0020", "Corporation Tax (0020)" }, new[] { "2", "0021", "Income Tax (Other than Companies) (0021)" } },
                _ => new string[0][],
            };
        }
    }
}
