/*
 * The profile record of the signed-in user as the portal's userProfileService returns it.
 * Timestamps are milliseconds since 1970 and stateCd is a numeric state code held as text.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class UserProfile
    {
        /// <summary>
        /// pinCd is an int here and in UpdateProfileAddressRequest, so it copies across without
        /// parsing; stateCd is a string in both and copies as text.
        /// </summary>
        public int pinCd { get; set; }
        /// <summary>
        /// To turn a timestamp into a date, pass it to DateTimeOffset.FromUnixTimeMilliseconds;
        /// 86400000, for example, falls exactly one day after the epoch.
        /// </summary>
        public long createdTmstmp { get; set; }
        public long incorpDt { get; set; }
        public long lastLoginTmstmp { get; set; }
        public long lastUpdatedTmstmp { get; set; }
        public string aadhaarLinkFlag { get; set; }
        public string aadhaarNum { get; set; }
        /// <summary>
        /// Neither this class nor UpdateProfileAddressRequest has an addrLine2Txt, so an address
        /// read here maps member for member onto the update request.
        /// </summary>
        public string addrLine1Txt { get; set; }
        public string addrLine3Txt { get; set; }
        public string addrLine4Txt { get; set; }
        public string contactFirstName { get; set; }
        public string contactLastName { get; set; }
        public string contanctPanNo { get; set; }
        public string createdBy { get; set; }
        public string createdByUser { get; set; }
        public string dscFlag { get; set; }
        public string faxNo { get; set; }
        public string faxStdCd { get; set; }
        public string isMigrated { get; set; }
        public string landlineNo { get; set; }
        /// <summary>
        /// Unlike the four long timestamps above, lastLogoutTmstmp is text, so it has to be parsed
        /// before it can take the same conversion.
        /// </summary>
        public string lastLogoutTmstmp { get; set; }
        public string lastUpdatedBy { get; set; }
        public string logoutCapturedFlg { get; set; }
        public string oldTranId { get; set; }
        public string orgName { get; set; }
        public string pan { get; set; }
        public string panAvailabityFlag { get; set; }
        public string panOrdName { get; set; }
        public string panStatus { get; set; }
        public string priEmailId { get; set; }
        public string priMobileNum { get; set; }
        public string roleCd { get; set; }
        public string roleDesc { get; set; }
        public string stateCd { get; set; }
        public string status { get; set; }
        public string stdCd { get; set; }
        public string tan { get; set; }
        /// <summary>
        /// tanAllotDt is also text, where incorpDt is a long.
        /// </summary>
        public string tanAllotDt { get; set; }
        public string transactionNo { get; set; }
        public string updatedByUser { get; set; }
        public string userId { get; set; }
        public string userType { get; set; }
    }
}
