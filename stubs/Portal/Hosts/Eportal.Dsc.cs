// Part of the portal stand-in (e-filing portal): DSC services after sign-in (dscservices/auth/
// saveEntity): whether a DSC is registered for the user (userExistsService), its expiry
// (dscExpiry), and registration or verification with a signature from the signer
// (pkcsSignService): responseData must be the user info (PAN) signed with the certificate named
// by certificateId (checked with EmBridge.Verify). Registrations are kept in memory.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;

namespace Portal.Hosts
{
    public partial class Eportal
    {
        static readonly Dictionary<string, string> DscByUser = new Dictionary<string, string>();   // PAN -> certificate id

        public sealed class DscRoutes : IHostRoutes
        {
            public string[] Hosts => new[] { "eportal.incometax.gov.in" };

            public void Map(WebApplication app)
            {
                app.MapGroup("/iec").RequireHost(Hosts).MapPost("/dscservices/auth/saveEntity", Authed(c => Dispatch(c, new Dictionary<string, Func<Call, object>>
                {
                    ["userExistsService"] = DscExists,
                    ["dscExpiry"] = c => new { dscExpired = false, messages = new object[0] },
                    ["pkcsSignService"] = DscSign,
                })));
            }
        }

        static object DscExists(Call c)
        {
            bool known;
            lock (Gate) known = DscByUser.ContainsKey(c.Body.Str("userInfo") ?? "");
            return new { registeredDataResponse = known ? "success" : "failure", messages = new object[0], errors = new object[0] };
        }

        static object DscSign(Call c)
        {
            var b = c.Body;
            var pan = b.Str("userInfo");
            var signedText = EmBridge.Verify(b.Str("responseData"), b.Str("certificateId"));
            if (signedText == null || signedText != pan)
                return new { registeredDataResponse = "failure", messages = new[] { Json.Msg("ERROR", "Invalid signature. Kindly sign with a valid DSC.") } };
            var type = b.Str("requestType");
            if (type == "register" || type == "verifyNew")
                lock (Gate) DscByUser[pan] = b.Str("certificateId");
            Record.Log("EPORTAL DSC " + type + " of " + pan + " with certificate " + b.Str("certificateId") + " (" + b.Str("commonName") + ", token " + b.Str("tokenName") + ")");
            return new { registeredDataResponse = "success", ackNum = b.Str("dscId"), messages = new object[0], errors = new object[0] };
        }
    }
}
