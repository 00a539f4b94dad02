// Part of the portal stand-in (e-filing portal): OTPs. Mobile OTP (pre-login e-verification) and
// Aadhaar OTP (verificationservices); each OTP issued is also kept in PORTAL_RECORD/otp.txt.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Portal.Hosts
{
    public partial class Eportal
    {
        static readonly Dictionary<string, string> OtpByTxn = new Dictionary<string, string>();   // txn id / user -> OTP
        static readonly HashSet<string> AadhaarOtpValidated = new HashSet<string>();          // ack numbers
        static readonly HashSet<string> MobileOtpValidated = new HashSet<string>();           // PANs

        static string NewOtp(string key)
        {
            var otp = Record.Issue("otp");
            lock (Gate) OtpByTxn[key] = otp;
            return otp;
        }

        static bool TakeOtp(string key, string otp)
        {
            lock (Gate)
            {
                if (key == null || otp == null || !OtpByTxn.TryGetValue(key, out var issued) || issued != otp) return false;
                OtpByTxn.Remove(key);
                return true;
            }
        }

        // verificationservices getEntity verifyOtpUsingAadhar
        static object AadhaarOtpCheck(JsonObject b) =>
            new { messages = new[] { Json.Msg("INFO", "Aadhar pan linking is present") }, errors = new object[0] };

        // verificationservices saveEntity verifyOtpUsingAadhar: sends the Aadhaar OTP
        static object AadhaarOtpSend(JsonObject b)
        {
            var txn = "TXN" + Digits(System.Guid.NewGuid().ToString(), 12);
            // Nothing is sent here. The OTP is only stored under the new transaction id, whereas
            // the real service delivers it by SMS to the mobile linked with Aadhaar.
            NewOtp(txn);
            return new { status = "SUCCESS", aadhaarTxnId = txn, messages = new[] { Json.Msg("INFO", "OTP sent to the mobile number linked with Aadhaar") }, errors = new object[0] };
        }

        // verificationservices validateOTP {otp, aadhaarTxnId, ackNum}
        static object AadhaarOtpValidate(JsonObject b)
        {
            if (!TakeOtp(b.Str("aadhaarTxnId"), b.Str("otp")))
                return new { messages = new[] { Json.Msg("ERROR", "Invalid OTP. Please retry.") }, errors = new object[0] };
            lock (Gate) if (b.Str("ackNum") != null) AadhaarOtpValidated.Add(b.Str("ackNum"));
            return new { messages = new[] { Json.Msg("INFO", "OTP VALIDATED") }, errors = new object[0] };
        }

        // ---- e-verify before login: PAN, AY, ack number and mobile ----

        static object PreLoginValidate(JsonObject b)
        {
            var pan = b.Str("entityNum") ?? "";
            var ay = b.Str("assmentYear");
            if (b.Str("ackNum") != AckNum(pan, ay ?? "") || !Years.Contains(ay))
                return new { messages = new object[0], errors = new[] { new { errCd = "EF500041", errFld = "ackNum", errCtg = "V", errDesc = "Acknowledgement number does not match the PAN and assessment year" } } };
            if (IsVerified(pan, ay))
                return new { messages = new object[0], errors = new[] { new { errCd = "EF500042", errFld = "ackNum", errCtg = "V", errDesc = "Return is already e-verified" } } };
            return new { messages = new[] { Json.Msg("INFO", "Details validated") }, errors = new object[0] };
        }

        // servicesapi/saveEntity eVerifyReturnOtpService {userId, mobileNum}
        static object PreLoginOtpSend(JsonObject b)
        {
            var mobile = b.Str("mobileNum") ?? "";
            if (b.Str("serviceName") != "eVerifyReturnOtpService" || mobile.Length != 10 || !mobile.All(char.IsDigit))
                return new { errorRemarks = "Invalid mobile number", result = (string)null };
            // No SMS goes out here either. The OTP is only stored under the user id, unlike the
            // real portal, which texts it to the registered mobile.
            NewOtp("mobile:" + b.Str("userId"));
            return new { errorRemarks = (string)null, result = "OTP sent to mobile number ******" + mobile.Substring(6) };
        }

        // servicesapi/validateOTP {userId, otpValue}
        static object PreLoginOtpValidate(JsonObject b)
        {
            if (!TakeOtp("mobile:" + b.Str("userId"), b.Str("otpValue")))
                return new { result = "INVALID OTP", errorRemarks = "Invalid OTP. Please retry." };
            lock (Gate) MobileOtpValidated.Add(b.Str("userId"));
            return new { result = "OTP VALIDATED", errorRemarks = (string)null };
        }

        // servicesapi/getEntity eVerifyReturnPreLoginService: after the mobile OTP
        static object PreLoginEverify(JsonObject b)
        {
            lock (Gate)
                if (!MobileOtpValidated.Contains(b.Str("entityNum") ?? ""))
                    return new { messages = new[] { Json.Msg("ERROR", "Mobile OTP not validated") } };
            return new { messages = new[] { Json.Msg("INFO", "Details validated successfully") } };
        }

        // PUT servicesapi/updateEntity eVerifyReturnPreLoginService {ackNum, entityNum}
        static object PreLoginUpdate(JsonObject b)
        {
            lock (Gate)
                if (!Verified.Contains(b.Str("ackNum") ?? ""))
                    return new { messages = new[] { Json.Msg("ERROR", "Return is not e-verified") } };
            return new { messages = new[] { Json.Msg("INFO", "Return e-Verifed SuccessFully") } };
        }
    }
}
