/*
 * The values typed into the portal's registration form, one property per field of the form.
 */
namespace DorriRex
{
    /// <summary>
    /// Every member is a string with no checks, so numbers, dates and the signature file are kept
    /// exactly as typed, empty or null included.
    /// </summary>
    public class RegistrationParams
    {
        public string altEmailId { get; set; }
        public string altMobileNo { get; set; }
        public string captchaCode { get; set; }
        public string contactMobNo { get; set; }
        public string contactPAN { get; set; }
        public string curCity { get; set; }
        public string curDoorNo { get; set; }
        public string curLocality { get; set; }
        /// <summary>
        /// curPincode is text while the profile classes hold pinCd as an int, so moving it across
        /// needs int.Parse: "560001" gives 560001, and an empty or non-digit value throws.
        /// </summary>
        public string curPincode { get; set; }
        public string curState { get; set; }
        public string curStreetName { get; set; }
        public string dateField1 { get; set; }
        public string designation { get; set; }
        public string emailId { get; set; }
        public string faxNumber { get; set; }
        public string faxNumberCode { get; set; }
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string orgPan { get; set; }
        public string panNotAvailReason { get; set; }
        public string panOrgName { get; set; }
        public string password { get; set; }
        public string phoneNumber { get; set; }
        /// <summary>
        /// phoneNumberCode and faxNumberCode are held apart from phoneNumber and faxNumber, so a
        /// full number takes two fields.
        /// </summary>
        public string phoneNumberCode { get; set; }
        public string primaryQuestionSec { get; set; }
        public string secretAnswerPri { get; set; }
        public string secretAnswerSec { get; set; }
        public string secretQuestionSec { get; set; }
        public string signFileUpload { get; set; }
        public string surName { get; set; }
        public string tdsPanAvailability { get; set; }
    }
}
