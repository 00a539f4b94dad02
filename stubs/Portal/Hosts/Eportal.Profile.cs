// Part of the portal stand-in (e-filing portal): the profile address update after sign-in. The
// Aadhaar address request (sa/auth/validateOTP, myProfileAadhaarDetails) issues an OTP and answers
// with the address Aadhaar holds for the PAN; the update (PUT sa/auth/updateEntity) checks the
// address against the master data of its pin code and reports success. Its own route table, so it
// is registered like a host of its own.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;

namespace Portal.Hosts
{
    public partial class Eportal
    {
        public sealed class ProfileRoutes : IHostRoutes
        {
            public string[] Hosts => new[] { "eportal.incometax.gov.in" };

            public void Map(WebApplication app)
            {
                var g = app.MapGroup("/iec").RequireHost(Hosts);
                g.MapPost("/servicesapi/auth/validateOTP", Authed(c => Dispatch(c, new Dictionary<string, Func<Call, object>>
                {
                    ["myProfileAadhaarDetails"] = AadhaarAddress,
                })));
                g.MapPut("/servicesapi/auth/updateEntity", Authed(c => Dispatch(c, new Dictionary<string, Func<Call, object>>
                {
                    ["userProfileService"] = UpdateAddress,
                })));
            }
        }

        static object AadhaarAddress(Call c)
        {
            var pan = c.Body.Str("pan");
            if (string.IsNullOrEmpty(pan))
                return new { status = "FAILURE", messages = new[] { Json.Msg("ERROR", "PAN is required") } };
            Record.Issue("otp");
            return new
            {
                status = "SUCCESS", txnId = Guid.NewGuid().ToString("N"), pan,
                addrLine1Txt = "7 Marine Drive", addrLine3Txt = "Mumbai GPO", addrLine4Txt = "Fort", pinCd = 400001, stateCd = "19",
            };
        }

        static object UpdateAddress(Call c)
        {
            var b = c.Body;
            var pin = Pincode.Find(b.Str("pinCd"));
            var errors = new List<object>();
            if (string.IsNullOrWhiteSpace(b.Str("addrLine1Txt")))
                errors.Add(new { errCd = "EF00101", errDesc = "Flat/Door/Block No. is required" });
            if (pin == null)
                errors.Add(new { errCd = "EF00102", errDesc = "Invalid Pincode" });
            else if (b.Str("addrLine3Txt") != pin.PostOffice || b.Str("addrLine4Txt") != pin.Locality || b.Str("stateCd") != pin.StateCd)
                errors.Add(new { errCd = "EF00103", errDesc = "Post office, locality or state does not match the pincode" });
            if (errors.Count > 0)
                return new { messages = new object[0], errors };
            Record.Log("EPORTAL profile address of " + c.User + ": " + b.Str("addrLine1Txt") + ", " + pin.PostOffice + ", " + pin.Locality + ", " + pin.State + " - " + pin.Pin);
            return new
            {
                messages = new[] { Json.Msg("INFO", "Profile address updated successfully") },
                errors = new object[0], status = "SUCCESS", isMigrated = "N", transactionNo = Digits(c.User + b.ToJsonString(), 9),
            };
        }
    }
}
