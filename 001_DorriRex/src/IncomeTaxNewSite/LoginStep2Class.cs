/*
 * Second login request: the values of the first login reply, the Base64 password and the OTP
 * fields, which stay null for a password login.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// No attribute renames any member, so a serializer that keeps member names sends each key
    /// spelled exactly as here; renaming a property changes the key it reads or writes.
    /// </summary>
    public class LoginStep2Class
    {
        /// <summary>
        /// errors is the only member that is not a string: every flag, the password and the OTP are
        /// set and read as text.
        /// </summary>
        public List<Error> errors { get; set; }
        public string reqId { get; set; }
        public string entity { get; set; }
        public string entityType { get; set; }
        public string role { get; set; }
        public string uidValdtnFlg { get; set; }
        public string aadhaarMobileValidated { get; set; }
        public string secAccssMsg { get; set; }
        public string imagePath { get; set; }
        public string secLoginOptions { get; set; }
        public string aadhaarLinkedWithUserId { get; set; }
        public string exemptedPan { get; set; }
        public string userConsent { get; set; }
        public string imgByte { get; set; }
        public string pass { get; set; }
        public string passValdtnFlg { get; set; }
        public string otpGenerationFlag { get; set; }
        public string otp { get; set; }
        public string otpValdtnFlg { get; set; }
        public string otpSourceFlag { get; set; }
        public string contactPan { get; set; }
        public string contactMobile { get; set; }
        public string contactEmail { get; set; }
        /// <summary>
        /// email and mobileNo sit beside contactEmail and contactMobile as separate members, so
        /// filling one pair leaves the other null.
        /// </summary>
        public string email { get; set; }
        public string mobileNo { get; set; }
        public string forgnDirEmailId { get; set; }
        public string serviceName { get; set; }
    }
}
