/*
 * The data part of the Form 10-IC save request: the panel flags, the declarations, the company's
 * addresses, sector and jurisdiction, and the signatory.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// Holds values only, with no checks or defaults. Flags are bools, most text and codes are
    /// strings, and the address and sector parts are nested objects. Reference properties that are
    /// never set stay null.
    /// </summary>
    public class Form10IcSaveRequestData
    {
        public bool checkboxDeclaration { get; set; }
        public bool checkboxDeclarationAuthorizedSignatory { get; set; }
        public bool checkboxDeclarationForSubSection { get; set; }
        public bool checkboxDeclarationForSubSection115BAA { get; set; }
        /// <summary>
        /// Each of the four panels has a flag, an Fl value and a Save value, and all of them are
        /// bools here.
        /// </summary>
        public bool panel1flag { get; set; }
        public bool panel1Fl { get; set; }
        public bool panel1Save { get; set; }
        public bool panel2flag { get; set; }
        public bool panel2Fl { get; set; }
        public bool panel2Save { get; set; }
        public bool panel3flag { get; set; }
        public bool panel3Fl { get; set; }
        public bool panel3Save { get; set; }
        public bool panel4flag { get; set; }
        public bool panel4Fl { get; set; }
        public bool panel4Save { get; set; }
        /// <summary>
        /// Typed as object[], so the elements have no declared shape.
        /// </summary>
        public object[] form10icIfscDetails { get; set; }
        /// <summary>
        /// Form10icprincipaladdress extends Form10icregisteredaddress, so the principal address
        /// carries every registered-address field plus a one-line address.
        /// </summary>
        public Form10icprincipaladdress form10icPrincipalAddress { get; set; }
        public Form10icregisteredaddress form10icRegisteredAddress { get; set; }
        public List<Form10icsectordetails> form10icSectorDetails { get; set; }
        /// <summary>
        /// These four jurisdiction codes sit beside the entityJursd fields below. This class does
        /// not keep the two sets in step, so whoever fills it must set both.
        /// </summary>
        public string aoNumber { get; set; }
        public string aoType { get; set; }
        public string areaCode { get; set; }
        public string rangeCode { get; set; }
        public string authorizedSignatory { get; set; }
        public string authorizedSignatoryPan { get; set; }
        public string companyFullAddress { get; set; }
        /// <summary>
        /// The date is a plain string, so its format is whatever the caller writes.
        /// </summary>
        public string date { get; set; }
        public string entityAddrLine1Txt { get; set; }
        public string entityAddrLine2Txt { get; set; }
        public string entityCountryName { get; set; }
        public string entityDesig { get; set; }
        public string entityDistrictDesc { get; set; }
        public string entityJursdAoNbr { get; set; }
        public string entityJursdAoTypeCode { get; set; }
        public string entityJursdAreaCode { get; set; }
        public string entityJursdRangeCode { get; set; }
        public string entityLocalityDesc { get; set; }
        public string entityPinCd { get; set; }
        public string entityPostofficeDesc { get; set; }
        public string entityStateDesc { get; set; }
        /// <summary>
        /// isCompanyIfsc, isDomesticCompany and whetherExercisedinForm10Ib are strings, unlike the
        /// bool flags above.
        /// </summary>
        public string isCompanyIfsc { get; set; }
        public string isDomesticCompany { get; set; }
        public string orgName { get; set; }
        public string pan { get; set; }
        public string pcFirstName { get; set; }
        public string pcLastName { get; set; }
        public string pcMidName { get; set; }
        public string pcPan { get; set; }
        public string place { get; set; }
        public string previousFinancialYear10IC { get; set; }
        public string registeredAddress { get; set; }
        public string sector { get; set; }
        public string whetherExercisedinForm10Ib { get; set; }
    }
}
