/*
 * Holds, as plain get/set properties with no logic of their own, the data for a withholding-tax
 * return request with its attachment list, the reply to that request, the years a return may be
 * filed for, an account-check reply and an upload request. The objects nest rather than share
 * state: a ReturnTdsRequestData owns its list of Attachmentdocument entries, and a
 * ReturnTdsResponse owns one ReturnTdsResponseData. Nothing here sets defaults, so reference and
 * list properties stay null, and numeric properties stay zero, until a caller fills them.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// The entity fields describe the filer, while the pc, user and rep groups each hold a separate
    /// person's name and contact fields, so filling one group leaves the others empty.
    /// </summary>
    public class ReturnTdsRequestData
    {
        public string entityNumber { get; set; }
        public string entityFirstName { get; set; }
        public string entityMidName { get; set; }
        public string entityLastName { get; set; }
        public string entityAddrLine1Txt { get; set; }
        public string entityAddrLine2Txt { get; set; }
        /// <summary>
        /// Codes held as int lose any leading zeros and read as 0 when never set, which cannot be
        /// told apart from a real code of zero.
        /// </summary>
        public int entityPinCd { get; set; }
        public int entityLocalityCd { get; set; }
        public string entityLocalityDesc { get; set; }
        public int entityStateCd { get; set; }
        public string entityStateDesc { get; set; }
        public string entityCountryCd { get; set; }
        public string entityCountryName { get; set; }
        public int entityDistrictCd { get; set; }
        public string entityDistrictDesc { get; set; }
        public int entityPostOfficeCd { get; set; }
        public string entityPostofficeDesc { get; set; }
        public string entityTaxPayerCatgCd { get; set; }
        public string entityTaxPayerCatgDesc { get; set; }
        public string entityJursdAreaCode { get; set; }
        public string entityJursdAoTypeCode { get; set; }
        public string entityJursdRangeCode { get; set; }
        public string entityJursdAoNbr { get; set; }
        public string entityPrimaryEmail { get; set; }
        public string entitySecondaryEmail { get; set; }
        public string entityPrimaryMobile { get; set; }
        public string entitySecondaryMobile { get; set; }
        public string entityDesig { get; set; }
        public string pcFirstName { get; set; }
        public string pcMidName { get; set; }
        public string pcLastName { get; set; }
        public string pcDesig { get; set; }
        public string arn { get; set; }
        public int citId { get; set; }
        public string pcPan { get; set; }
        public int formVersion { get; set; }
        public int schemaVersion { get; set; }
        public string foreignEmail { get; set; }
        public string userId { get; set; }
        public string userFirstName { get; set; }
        public string userMidName { get; set; }
        public string userLastName { get; set; }
        public string userRoleCd { get; set; }
        public string userPan { get; set; }
        public string userEmail { get; set; }
        public string userMobile { get; set; }
        public string repPan { get; set; }
        public string repMobile { get; set; }
        public string repEmail { get; set; }
        public string repRole { get; set; }
        public string repName { get; set; }
        public string payeePan { get; set; }
        public string formtdsDetPK { get; set; }
        public string tan { get; set; }
        /// <summary>
        /// The year is an int but the quarter is a string here, whereas
        /// ReturnTdsResponseData.financialQtr is an int, so copying a quarter between request and
        /// reply needs a conversion.
        /// </summary>
        public int financialYear { get; set; }
        public string financialQrtr { get; set; }
        public string formTypeCode { get; set; }
        public string fvuVersion { get; set; }
        public string filingTypeCode { get; set; }
        public string origRrrNo { get; set; }
        public string prevRrrNo { get; set; }
        public int docId { get; set; }
        /// <summary>
        /// The list is null until assigned, so a caller must create it before adding attachments.
        /// </summary>
        public List<Attachmentdocument> attachmentDocument { get; set; }
    }

    public class Attachmentdocument
    {
        public int docId { get; set; }
        public string docType { get; set; }
        public string contentType { get; set; }
        public string docName { get; set; }
        /// <summary>
        /// As an int, the size cannot exceed int.MaxValue, 2,147,483,647.
        /// </summary>
        public int docSize { get; set; }
        public string docHash { get; set; }
    }


    public class ReturnTdsResponse
    {
        /// <summary>
        /// The flag and the payload are set independently, so a true allOk does not by itself
        /// guarantee that data is non-null.
        /// </summary>
        public bool allOk { get; set; }
        public ReturnTdsResponseData data { get; set; }
    }

    public class ReturnTdsResponseData
    {
        public string entityNum { get; set; }
        public string formName { get; set; }
        public string entityType { get; set; }
        public string filingType { get; set; }
        public int refYear { get; set; }
        public string refYearType { get; set; }
        public int financialQtr { get; set; }
        public string formData { get; set; }
        public string ackId { get; set; }
        public string operation { get; set; }
        public string sn { get; set; }
        public string preview { get; set; }
        public string returnUrl { get; set; }
        public string workList { get; set; }
    }

    // Return Tds Response Ends Here //

    public class ItrAllowedStatus
    {
        /// <summary>
        /// The list is null when never assigned, so callers should check it before iterating.
        /// </summary>
        public List<ItrAllowedStatusData> data { get; set; }
    }

    public class ItrAllowedStatusData
    {
        public int assment_year_cd { get; set; }
        public string assment_year_desc { get; set; }
        public string itr_mode { get; set; }
    }
    public class UserExistsServiceResponse
    {
        public Header header { get; set; }
        public List<Message> messages { get; set; }
        public List<Error> errors { get; set; }
        /// <summary>
        /// These object-typed properties accept any value, so reading one needs a type check or
        /// cast before use.
        /// </summary>
        public object reqId { get; set; }
        public object txnId { get; set; }
        public object dataToSign { get; set; }
        public object returnURL { get; set; }
        public bool showPopUp { get; set; }
        public bool dscCommenced { get; set; }
        public object ackNum { get; set; }
        public string registeredDataResponse { get; set; }
    }

    public class UploadItrFileRequest
    {
        public UploadItrFileRequestHeader header { get; set; }
        public string formData { get; set; }
    }
}
