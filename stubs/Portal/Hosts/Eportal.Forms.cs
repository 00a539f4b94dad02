// Part of the portal stand-in (e-filing portal): forms filled online through itfweb invoke
// (manageForm get / save / preview / submit, filedFormVerificationService), kept per user, form
// and year; submitting needs the form's ack id verified (Aadhaar OTP or DSC).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace Portal.Hosts
{
    public partial class Eportal
    {
        static readonly Dictionary<string, JsonObject> FormData = new Dictionary<string, JsonObject>();
        static readonly Dictionary<string, string> FormAckId = new Dictionary<string, string>();
        static readonly Dictionary<string, (string arn, string date)> FormFiled = new Dictionary<string, (string, string)>();

        static string FormKey(Call c) => c.User + "|" + c.Body.Str("metadata", "formName") + "|" + c.Body.Str("metadata", "refYear");

        // filedFormVerificationService: the ARN and date of a form already filed, else invalidData
        static object FiledFormCheck(Call c)
        {
            lock (Gate)
                if (FormFiled.TryGetValue(FormKey(c), out var f))
                    return new { allOk = true, data = new { arn = f.arn, submittedDate = f.date } };
            return new { allOk = true, data = new { invalidData = true } };
        }

        // The form as the portal pre-fills it from the profile (a HUF's principal contact is its Karta).
        static JsonObject NewForm(string user)
        {
            var karta = Role(user) == "HUF" ? Karta(user) : null;
            // Every user gets the same fixed name parts and address here, whereas the portal fills
            // these fields from the user's own profile; only the PAN, the role and, for a HUF, the
            // Karta fields change with the user.
            return new JsonObject
            {
                ["entityFirstName"] = "ASSESSEE", ["entityMidName"] = null, ["entityLastName"] = user, ["entityNumber"] = user,
                ["orgName"] = "ASSESSEE " + user, ["pan"] = user,
                ["userRoleCd"] = Role(user), ["userPan"] = user, ["pcPan"] = karta, ["pcFirstName"] = karta == null ? null : "ASSESSEE", ["pcLastName"] = karta,
                ["pcDesig"] = karta == null ? null : "Karta", ["entityDesig"] = "Self", ["entityTaxPayerCatgCd"] = Role(user),
                ["entityAddrLine1Txt"] = "12 MG Road", ["entityAddrLine2Txt"] = "Ashok Nagar", ["entityPostofficeDesc"] = "Bangalore GPO",
                ["entityLocalityDesc"] = "Ashok Nagar", ["entityDistrictDesc"] = "BENGALURU", ["entityPinCd"] = "560001",
                ["entityStateDesc"] = "KARNATAKA", ["entityCountryName"] = "INDIA", ["form10ieSectorDetails"] = new JsonArray(),
                ["registeredAddress"] = "12 MG Road, Ashok Nagar, Bangalore GPO, Ashok Nagar, BENGALURU, 560001, KARNATAKA, INDIA",
            };
        }

        static object ManageForm(Call c)
        {
            var key = FormKey(c);
            var op = c.Body.Str("metadata", "operation");
            if (op == "get")
                lock (Gate)
                {
                    if (FormData.TryGetValue(key, out var d)) return new { allOk = true, messages = new object[0], data = d.DeepClone() };
                    if (c.Body.Str("metadata", "formName") is "F10IE" or "F10E" or "F10-IC") return new { allOk = true, messages = new object[0], data = NewForm(c.User).DeepClone() };
                    return new { allOk = false, messages = new[] { Json.Msg("ERROR", "No return found for this combination") }, data = (JsonObject)null };
                }
            if (op == "save")
            {
                if (c.Body["data"] is not JsonObject data) return new { allOk = false, messages = new[] { Json.Msg("ERROR", "No form data") } };
                lock (Gate) FormData[key] = (JsonObject)data.DeepClone();
                if (c.Body.Str("metadata", "preview") != "Y") return new { allOk = true, messages = new object[0], data = new { } };
                var ackId = Digits(key + DateTime.UtcNow.Ticks, 13) + "31";
                lock (Gate) FormAckId[key] = ackId;
                return new { allOk = true, messages = new object[0], data = new { ackId } };
            }
            if (op == "submit")
            {
                var ackId = c.Body.Str("metadata", "ackId");
                lock (Gate)
                {
                    if (!FormAckId.TryGetValue(key, out var issued) || issued != ackId)
                        return new { allOk = false, messages = new[] { Json.Msg("ERROR", "Form not previewed") }, data = new { formStatus = "D", txId = "" } };
                    if (!AadhaarOtpValidated.Contains(ackId) && !DscVerified.Contains(ackId))
                        return new { allOk = false, messages = new[] { Json.Msg("ERROR", "Form not verified") }, data = new { formStatus = "P", txId = "" } };
                    FormFiled[key] = (ackId, DateTime.UtcNow.ToString("dd-MMM-yyyy"));
                }
                Record.Log("EPORTAL FORM " + key + " filed, ack " + ackId);
                return new { allOk = true, messages = new object[0], data = new { formStatus = "S", txId = Digits(ackId + "tx", 9) } };
            }
            return new { allOk = false, messages = new[] { Json.Msg("ERROR", "Unknown operation " + op) } };
        }
    }
}
