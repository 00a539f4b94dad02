/*
 * Login request sent when the portal reports that a session is already active; remark Continue
 * ends the old session.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// Carries request fields only and has no logic. The property names keep their lower-case
    /// spelling, so renaming one changes the name a serializer that works by property name would
    /// write out.
    /// </summary>
    public class ForceLoginClass
    {
        /// <summary>
        /// errors is the only property that is not a string; it holds a list of Error objects and
        /// stays null until it is set.
        /// </summary>
        public List<Error> errors { get; set; }
        public string aadhaarLinkedWithUserId { get; set; }
        public string aadhaarMobileValidated { get; set; }
        public string clientIp { get; set; }
        public string email { get; set; }
        public string entity { get; set; }
        public string entityType { get; set; }
        public string exemptedPan { get; set; }
        public string imagePath { get; set; }
        public string imgByte { get; set; }
        public string lastLoginSuccessFlag { get; set; }
        public string mobileNo { get; set; }
        public string otpGenerationFlag { get; set; }
        public string otpValdtnFlg { get; set; }
        public string pass { get; set; }
        public string passValdtnFlg { get; set; }
        public string remark { get; set; }
        public string reqId { get; set; }
        public string role { get; set; }
        public string secAccssMsg { get; set; }
        public string secLoginOptions { get; set; }
        public string serviceName { get; set; }
        public string uidValdtnFlg { get; set; }
        public string userConsent { get; set; }
    }
}
