/*
 * Plain data classes with public get/set properties and no behaviour: a filed-form record that
 * carries a list of activity entries, a receipt request that wraps a form name around a flat set
 * of fields, and a nested audit-form chain in which FORM3CB holds two F3CB-shaped branches, each
 * with PartA (address and assessee name) and form details. Nothing is validated or converted, and
 * dates and codes stay strings, so any parsing or formatting belongs to the code that fills or
 * reads these objects.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// Each instance describes one filed form. If never set, formPanId, refYear and refMonth read 0
    /// and enableWithdrawFlag reads false, so a real zero or false cannot be told apart from a
    /// missing value.
    /// </summary>
    public class ViewFiledItrForms
    {
        public string status { get; set; }
        public int formPanId { get; set; }
        public string entityNum { get; set; }
        public string fillingMode { get; set; }
        public string reportingPan { get; set; }
        public string entityType { get; set; }
        public int refYear { get; set; }
        /// <summary>
        /// Members typed object accept whatever value is assigned, including null, so readers must
        /// check or cast before use.
        /// </summary>
        public object rejectionReason { get; set; }
        public string refYearType { get; set; }
        public string formTypeCd { get; set; }
        public string filingTypeCd { get; set; }
        public string submitUserId { get; set; }
        public string ackNum { get; set; }
        /// <summary>
        /// ackDt keeps the date as text exactly as assigned; no parsing happens here.
        /// </summary>
        public string ackDt { get; set; }

        public string formStatus { get; set; }
        public string origAckNum { get; set; }
        public string verStatus { get; set; }
        public string isMigrated { get; set; }
        public string entityLastChar { get; set; }
        public object aadhaarNum { get; set; }
        public string formVersion { get; set; }
        public string schemaVersion { get; set; }
        public string submitBy { get; set; }
        public string financialQrtr { get; set; }

        public string mode { get; set; }

        public object remitteeName { get; set; }
        public object remitteePan { get; set; }
        public object payeeName { get; set; }
        public object payeePan { get; set; }
        public object caMembershipNo { get; set; }
        public object caName { get; set; }
        public string transactionNo { get; set; }
        /// <summary>
        /// activities stays null until assigned, so loop over it only after a null check.
        /// </summary>
        public List<ViewFiledItrFormsActivity> activities { get; set; }
        public object submitAuthPan { get; set; }
        public string tempAckNo { get; set; }
        public object processingStatus { get; set; }
        public object remarks { get; set; }
        public object rejectStatus { get; set; }
        public object reasonFlags { get; set; }
        public object reasonDesc { get; set; }
        public object form5AllowFlag { get; set; }
        public object formPath { get; set; }
        public object submitTmStamp { get; set; }
        public object vsvId { get; set; }
        public object docId { get; set; }
        public object updatedTmStamp { get; set; }
        public bool enableWithdrawFlag { get; set; }
        public object countryOfRemittance { get; set; }
        public object formPart { get; set; }
        public int refMonth { get; set; }
    }

    /// <summary>
    /// One history entry, linked to its form through the shared entityNum and ackNum values;
    /// activityDt is text, like ackDt.
    /// </summary>
    public class ViewFiledItrFormsActivity
    {
        public string entityNum { get; set; }
        public string entityType { get; set; }
        public string ackNum { get; set; }
        public string formActivityCd { get; set; }
        public string formActivitySubCd { get; set; }
        public string activityDt { get; set; }
        public string isMigrated { get; set; }
        public string entityLastChar { get; set; }
        public object aadhaarNum { get; set; }
        public string formVersion { get; set; }
        public string schemaVersion { get; set; }
        public string activityTxt { get; set; }
    }


    /// <summary>
    /// The request pairs formName with a data block; data is null until set, so it must be filled
    /// before the request is used.
    /// </summary>
    public class AuditReceiptPdfRequest
    {
        public string formName { get; set; }
        public AuditReceiptPdfRequestData data { get; set; }
    }

    /// <summary>
    /// Every field is a string, so values such as the assessment year or filing date must be
    /// formatted by the caller before assignment.
    /// </summary>
    public class AuditReceiptPdfRequestData
    {
        public string dateOfEfiling { get; set; }
        public string arn { get; set; }
        public string name { get; set; }
        public string entityNum { get; set; }
        public string address { get; set; }
        public string formNo { get; set; }
        public string formdescription { get; set; }
        public string assessmentYear { get; set; }
        public string financialYear { get; set; }
        public string financialQtr { get; set; }
        public string filingType { get; set; }
        public string entityType { get; set; }
        public string verifiedBy { get; set; }
        public string rrrNumber { get; set; }
    }

    public class AuditFormResponseDataAddressDetail
    {
        public string AddrDetail2 { get; set; }
        public string StateCode { get; set; }
        public string LocalityOrAreaName { get; set; }
        public string AddrDetail1 { get; set; }
        public string CountryCode { get; set; }
        public string CityOrTownOrDistrict { get; set; }
        public string PinCode { get; set; }
    }

    /// <summary>
    /// Only LastName is carried for the assessee.
    /// </summary>
    public class AuditFormResponseDataAssesseeName
    {
        public string LastName { get; set; }
    }

    public class AuditFormResponseDataPartA
    {
        /// <summary>
        /// Status is an int and reads 0 when unset.
        /// </summary>
        public int Status { get; set; }
        public AuditFormResponseDataAddressDetail AddressDetail { get; set; }
        public string PartAStartDate { get; set; }
        public string PartAEndDate { get; set; }
        public AuditFormResponseDataAssesseeName AssesseeName { get; set; }
        public string AssessmentYear { get; set; }
        public string PAN { get; set; }
        public string IndirectTaxFlag { get; set; }
    }

    public class AuditFormResponseDataFormDetails
    {
        public string SchemaVer { get; set; }
        public string Description { get; set; }
        public string FormVer { get; set; }
        public string AssessmentYear { get; set; }
        public string FormName { get; set; }
    }

    public class AuditFormResponseDataF3CB
    {
        public AuditFormResponseDataPartA PartA { get; set; }
        public AuditFormResponseDataFormDetails Form_Details { get; set; }
    }

    /// <summary>
    /// F3CB and F3CA share one type, so code that reads PartA or Form_Details works the same
    /// whichever branch is set; either one may be null.
    /// </summary>
    public class AuditFormResponseDataFORM3CB
    {
        public AuditFormResponseDataF3CB F3CB { get; set; }
        public AuditFormResponseDataF3CB F3CA { get; set; }
    }
}
