/*
 * Gathers the values of one form save request into a single mutable object that a caller fills
 * property by property and then passes on to be written out. Each public property reads or writes
 * exactly one private backing field. There is no validation, conversion or cross-field logic, so
 * whatever the caller stores is exactly what is read back later. Numbers and booleans start at 0
 * and false. Strings, the nested address objects, the details array and the sector list start as
 * null until assigned. Nested objects, the array and the list are held by reference, so later
 * changes made through a kept reference show up in this request.
 */
namespace DorriRex.IncomeTaxNewSite {
    using System.Collections.Generic;
    
    
    /// <summary>
    /// Only the implicit parameterless constructor exists, so a new instance carries no caller data
    /// until properties are set. No property depends on another, so they can be assigned in any
    /// order. Property names begin lowercase and keep their exact spelling. A serializer that maps
    /// by member name emits them unchanged, so renaming a property changes the key it is written
    /// under.
    /// </summary>
    public class Form10IeSaveRequestData {
        
        /// <summary>
        /// The first four fields hold location values as two strings followed by two ints. The ints
        /// default to 0, so an unset value cannot be told apart from an explicit 0. For example, an
        /// object created with new and given only areaCode still reports rangeCode 0 and aoNumber
        /// 0.
        /// </summary>
        private string areaCodeField;
        
        private string aoTypeField;
        
        private int rangeCodeField;
        
        private int aoNumberField;
        
        /// <summary>
        /// Stored as a string rather than a number, so any characters the caller supplies,
        /// including leading zeros, are kept as given.
        /// </summary>
        private string entityNumberField;
        
        /// <summary>
        /// The entity name is split into three parts with no combined form built here. A middle
        /// name that is never set stays null rather than becoming an empty string.
        /// </summary>
        private string entityFirstNameField;
        
        private string entityMidNameField;
        
        private string entityLastNameField;
        
        /// <summary>
        /// Two free-text address lines. Nothing joins them, so companyFullAddress further down must
        /// be filled on its own if it is needed.
        /// </summary>
        private string entityAddrLine1TxtField;
        
        private string entityAddrLine2TxtField;
        
        /// <summary>
        /// Held as an int, so only a numeric value fits and an unset value reads as 0. A value that
        /// arrives as text must be parsed by the caller before it can be assigned.
        /// </summary>
        private int entityPinCdField;
        
        /// <summary>
        /// Locality, state, country, district and post office each have a code field and a
        /// description field stored separately. Nothing keeps a code and its description in
        /// agreement, so the caller must set both together. State and country codes are ints while
        /// the other codes are strings. For example, a state code is assigned as a number but a
        /// district code as text.
        /// </summary>
        private string entityLocalityCdField;
        
        private string entityLocalityDescField;
        
        private int entityStateCdField;
        
        private string entityStateDescField;
        
        private int entityCountryCdField;
        
        private string entityCountryNameField;
        
        private string entityDistrictCdField;
        
        private string entityDistrictDescField;
        
        private string entityPostOfficeCdField;
        
        /// <summary>
        /// The lowercase o in this name differs from the spelling of entityPostOfficeCd. Its
        /// property keeps the same spelling, so the two names must stay as they are when searched
        /// for or renamed.
        /// </summary>
        private string entityPostofficeDescField;
        
        /// <summary>
        /// The taxpayer category follows the same code and description pattern as the location
        /// fields, with both as strings.
        /// </summary>
        private string entityTaxPayerCatgCdField;
        
        private string entityTaxPayerCatgDescField;
        
        /// <summary>
        /// These four have the same shape as the first four fields (string, string, int, int) but
        /// separate storage. Setting areaCode does not update entityJursdAreaCode, so each group
        /// must be filled on its own, and both int pairs default to 0.
        /// </summary>
        private string entityJursdAreaCodeField;
        
        private string entityJursdAoTypeCodeField;
        
        private int entityJursdRangeCodeField;
        
        private int entityJursdAoNbrField;
        
        /// <summary>
        /// Emails and mobile numbers are all plain strings with no format check. A mobile number
        /// kept as text keeps any prefix or leading zero exactly as supplied.
        /// </summary>
        private string entityPrimaryEmailField;
        
        private string entitySecondaryEmailField;
        
        private string entityPrimaryMobileField;
        
        private string entitySecondaryMobileField;
        
        private string entityDesigField;
        
        /// <summary>
        /// A second set of name parts plus a designation, kept apart from the entity and user
        /// names. Null parts stay null.
        /// </summary>
        private string pcFirstNameField;
        
        private string pcMidNameField;
        
        private string pcLastNameField;
        
        private string pcDesigField;
        
        private string arnField;
        
        /// <summary>
        /// An int, so it defaults to 0 when the caller never assigns it.
        /// </summary>
        private int citIdField;
        
        private string pcPanField;
        
        /// <summary>
        /// Both versions are ints that nothing here initialises. A request sent without assigning
        /// them carries 0 for each rather than omitting them.
        /// </summary>
        private int formVersionField;
        
        private int schemaVersionField;
        
        /// <summary>
        /// A single string with no link to the entity, user or representative email fields.
        /// </summary>
        private string foreignEmailField;
        
        /// <summary>
        /// The user group repeats the name, email and mobile pattern for another party. Each field
        /// is independent and may be left null.
        /// </summary>
        private string userIdField;
        
        private string userFirstNameField;
        
        private string userMidNameField;
        
        private string userLastNameField;
        
        private string userRoleCdField;
        
        private string userPanField;
        
        private string userEmailField;
        
        private string userMobileField;
        
        /// <summary>
        /// The representative group is again independent strings, with the name held as one string
        /// instead of being split like the other names.
        /// </summary>
        private string repPanField;
        
        private string repMobileField;
        
        private string repEmailField;
        
        private string repRoleField;
        
        private string repNameField;
        
        private string payeePanField;
        
        /// <summary>
        /// A string key for the form's detail record, null until the caller assigns one. Nothing
        /// here generates or checks it.
        /// </summary>
        private string form10IEDtlsPKField;
        
        /// <summary>
        /// A single string held alongside the structured location codes above and never derived
        /// from them. Changing one does not alter the other.
        /// </summary>
        private string jurisdictionField;
        
        /// <summary>
        /// The numeric suffix pairs each name with its number field: nameOfIndividual1 with pan1
        /// here, and onBehalfOfName with pan2 further down.
        /// </summary>
        private string nameOfIndividual1Field;
        
        private string pan1Field;
        
        private string incomeUnderHeadProfitOrGainsField;
        
        /// <summary>
        /// The date is carried as text with no parsing, so its format is whatever the caller
        /// supplies. The same holds for optionExercisedDate and signedDate.
        /// </summary>
        private string dateOfBirthOrIncorporationField;
        
        /// <summary>
        /// The sector and sub-sector strings are stored separately from the form10ieSectorDetails
        /// list. Filling one does not populate the other.
        /// </summary>
        private string sectorField;
        
        private string subSectorField;
        
        private string unitInIFSCField;
        
        /// <summary>
        /// The four option fields are all strings, including the year and the date, so none of them
        /// is range-checked or compared with the others.
        /// </summary>
        private string optionExercisedField;
        
        private string optionExercisedYearField;
        
        private string optionExercisedDateField;
        
        private string optionExercisedNameField;
        
        private string onBehalfOfNameField;
        
        private string pan2Field;
        
        /// <summary>
        /// Holds whatever string the caller puts there for the dropdown. No fixed set of values is
        /// enforced.
        /// </summary>
        private string doHerebyDropdownField;
        
        private string optionReferredYearField;
        
        /// <summary>
        /// A bool that defaults to false, so a request whose caller never sets it reports the
        /// declaration as not made.
        /// </summary>
        private bool iDeclarationField;
        
        /// <summary>
        /// The bool and its companion string are independent. Setting understandingDeclaration to
        /// false does not clear understandingDeclarationAs, so the string is sent as last assigned.
        /// </summary>
        private bool understandingDeclarationField;
        
        private string understandingDeclarationAsField;
        
        /// <summary>
        /// The checkbox bool and conditionsSatisfiedAs follow the same pattern as the understanding
        /// pair: neither field changes the other.
        /// </summary>
        private bool conditionsSatisfiedByCheckboxField;
        
        private string conditionsSatisfiedAsField;
        
        /// <summary>
        /// Signee name, designation, place and date are four strings with no required order. They
        /// are not tied to the signee address object stored below.
        /// </summary>
        private string signeeNameField;
        
        private string signeeDesignationField;
        
        private string signedPlaceField;
        
        private string signedDateField;
        
        /// <summary>
        /// Three full-address strings stored in addition to the structured address objects below.
        /// Nothing builds one from the other, so each must be set separately.
        /// </summary>
        private string companyFullAddressField;
        
        private string signatoryFullAddressField;
        
        private string registeredFullAddressField;
        
        /// <summary>
        /// A single string with no structure imposed by this class.
        /// </summary>
        private string selectedMapDataField;
        
        /// <summary>
        /// Three sets of four panel bools (flag, Fl and Save), each backed by its own field.
        /// Setting panel1flag leaves panel1Fl and panel1Save untouched. All twelve start false, so
        /// a request with none set reports every panel as false in all three sets.
        /// </summary>
        private bool panel1flagField;
        
        private bool panel2flagField;
        
        private bool panel3flagField;
        
        private bool panel4flagField;
        
        private bool panel1FlField;
        
        private bool panel2FlField;
        
        private bool panel3FlField;
        
        private bool panel4FlField;
        
        private bool panel1SaveField;
        
        private bool panel2SaveField;
        
        private bool panel3SaveField;
        
        private bool panel4SaveField;
        
        /// <summary>
        /// Nested address objects that stay null until assigned. The caller creates and owns them,
        /// and this class only stores the reference.
        /// </summary>
        private Form10ieresidenceaddress form10ieResidenceAddressField;
        
        private Form10ieregisteredaddress form10ieRegisteredAddressField;
        
        private Form10iesigneeaddress form10ieSigneeAddressField;
        
        /// <summary>
        /// Typed as object[], so elements of any type are accepted without checking. A null array
        /// and an empty array are different values and may be written out differently.
        /// </summary>
        private object[] form10ieIfscDetailsField;
        
        /// <summary>
        /// The sector list is null by default. It is not created here, so it must be assigned
        /// before anything is added to it.
        /// </summary>
        private System.Collections.Generic.List<Form10iesectordetails> form10ieSectorDetailsField;
        
        /// <summary>
        /// Plain accessor pair. Every property below follows the same pattern of returning and
        /// replacing one backing field, with no null, empty or range check.
        /// </summary>
        public string areaCode {
            get {
                return this.areaCodeField;
            }
            set {
                this.areaCodeField = value;
            }
        }
        
        public string aoType {
            get {
                return this.aoTypeField;
            }
            set {
                this.aoTypeField = value;
            }
        }
        
        /// <summary>
        /// Assigning any int, including a negative one, is accepted, because the setter stores the
        /// value directly.
        /// </summary>
        public int rangeCode {
            get {
                return this.rangeCodeField;
            }
            set {
                this.rangeCodeField = value;
            }
        }
        
        public int aoNumber {
            get {
                return this.aoNumberField;
            }
            set {
                this.aoNumberField = value;
            }
        }
        
        public string entityNumber {
            get {
                return this.entityNumberField;
            }
            set {
                this.entityNumberField = value;
            }
        }
        
        public string entityFirstName {
            get {
                return this.entityFirstNameField;
            }
            set {
                this.entityFirstNameField = value;
            }
        }
        
        public string entityMidName {
            get {
                return this.entityMidNameField;
            }
            set {
                this.entityMidNameField = value;
            }
        }
        
        public string entityLastName {
            get {
                return this.entityLastNameField;
            }
            set {
                this.entityLastNameField = value;
            }
        }
        
        public string entityAddrLine1Txt {
            get {
                return this.entityAddrLine1TxtField;
            }
            set {
                this.entityAddrLine1TxtField = value;
            }
        }
        
        public string entityAddrLine2Txt {
            get {
                return this.entityAddrLine2TxtField;
            }
            set {
                this.entityAddrLine2TxtField = value;
            }
        }
        
        /// <summary>
        /// Returns 0 until assigned, so a caller that reads this property back cannot tell whether
        /// a value was ever given.
        /// </summary>
        public int entityPinCd {
            get {
                return this.entityPinCdField;
            }
            set {
                this.entityPinCdField = value;
            }
        }
        
        public string entityLocalityCd {
            get {
                return this.entityLocalityCdField;
            }
            set {
                this.entityLocalityCdField = value;
            }
        }
        
        public string entityLocalityDesc {
            get {
                return this.entityLocalityDescField;
            }
            set {
                this.entityLocalityDescField = value;
            }
        }
        
        /// <summary>
        /// Because this is an int and the description is a string, setting entityStateCd to 5
        /// leaves entityStateDesc unchanged, which may be null.
        /// </summary>
        public int entityStateCd {
            get {
                return this.entityStateCdField;
            }
            set {
                this.entityStateCdField = value;
            }
        }
        
        public string entityStateDesc {
            get {
                return this.entityStateDescField;
            }
            set {
                this.entityStateDescField = value;
            }
        }
        
        public int entityCountryCd {
            get {
                return this.entityCountryCdField;
            }
            set {
                this.entityCountryCdField = value;
            }
        }
        
        public string entityCountryName {
            get {
                return this.entityCountryNameField;
            }
            set {
                this.entityCountryNameField = value;
            }
        }
        
        public string entityDistrictCd {
            get {
                return this.entityDistrictCdField;
            }
            set {
                this.entityDistrictCdField = value;
            }
        }
        
        public string entityDistrictDesc {
            get {
                return this.entityDistrictDescField;
            }
            set {
                this.entityDistrictDescField = value;
            }
        }
        
        public string entityPostOfficeCd {
            get {
                return this.entityPostOfficeCdField;
            }
            set {
                this.entityPostOfficeCdField = value;
            }
        }
        
        public string entityPostofficeDesc {
            get {
                return this.entityPostofficeDescField;
            }
            set {
                this.entityPostofficeDescField = value;
            }
        }
        
        public string entityTaxPayerCatgCd {
            get {
                return this.entityTaxPayerCatgCdField;
            }
            set {
                this.entityTaxPayerCatgCdField = value;
            }
        }
        
        public string entityTaxPayerCatgDesc {
            get {
                return this.entityTaxPayerCatgDescField;
            }
            set {
                this.entityTaxPayerCatgDescField = value;
            }
        }
        
        public string entityJursdAreaCode {
            get {
                return this.entityJursdAreaCodeField;
            }
            set {
                this.entityJursdAreaCodeField = value;
            }
        }
        
        public string entityJursdAoTypeCode {
            get {
                return this.entityJursdAoTypeCodeField;
            }
            set {
                this.entityJursdAoTypeCodeField = value;
            }
        }
        
        /// <summary>
        /// Independent of rangeCode. Assigning rangeCode 3 leaves this at 0 until it is set on its
        /// own.
        /// </summary>
        public int entityJursdRangeCode {
            get {
                return this.entityJursdRangeCodeField;
            }
            set {
                this.entityJursdRangeCodeField = value;
            }
        }
        
        public int entityJursdAoNbr {
            get {
                return this.entityJursdAoNbrField;
            }
            set {
                this.entityJursdAoNbrField = value;
            }
        }
        
        public string entityPrimaryEmail {
            get {
                return this.entityPrimaryEmailField;
            }
            set {
                this.entityPrimaryEmailField = value;
            }
        }
        
        public string entitySecondaryEmail {
            get {
                return this.entitySecondaryEmailField;
            }
            set {
                this.entitySecondaryEmailField = value;
            }
        }
        
        public string entityPrimaryMobile {
            get {
                return this.entityPrimaryMobileField;
            }
            set {
                this.entityPrimaryMobileField = value;
            }
        }
        
        public string entitySecondaryMobile {
            get {
                return this.entitySecondaryMobileField;
            }
            set {
                this.entitySecondaryMobileField = value;
            }
        }
        
        public string entityDesig {
            get {
                return this.entityDesigField;
            }
            set {
                this.entityDesigField = value;
            }
        }
        
        public string pcFirstName {
            get {
                return this.pcFirstNameField;
            }
            set {
                this.pcFirstNameField = value;
            }
        }
        
        public string pcMidName {
            get {
                return this.pcMidNameField;
            }
            set {
                this.pcMidNameField = value;
            }
        }
        
        public string pcLastName {
            get {
                return this.pcLastNameField;
            }
            set {
                this.pcLastNameField = value;
            }
        }
        
        public string pcDesig {
            get {
                return this.pcDesigField;
            }
            set {
                this.pcDesigField = value;
            }
        }
        
        public string arn {
            get {
                return this.arnField;
            }
            set {
                this.arnField = value;
            }
        }
        
        public int citId {
            get {
                return this.citIdField;
            }
            set {
                this.citIdField = value;
            }
        }
        
        public string pcPan {
            get {
                return this.pcPanField;
            }
            set {
                this.pcPanField = value;
            }
        }
        
        /// <summary>
        /// The getter returns the stored int. Nothing increments or derives it from schemaVersion.
        /// </summary>
        public int formVersion {
            get {
                return this.formVersionField;
            }
            set {
                this.formVersionField = value;
            }
        }
        
        public int schemaVersion {
            get {
                return this.schemaVersionField;
            }
            set {
                this.schemaVersionField = value;
            }
        }
        
        public string foreignEmail {
            get {
                return this.foreignEmailField;
            }
            set {
                this.foreignEmailField = value;
            }
        }
        
        public string userId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }
        
        public string userFirstName {
            get {
                return this.userFirstNameField;
            }
            set {
                this.userFirstNameField = value;
            }
        }
        
        public string userMidName {
            get {
                return this.userMidNameField;
            }
            set {
                this.userMidNameField = value;
            }
        }
        
        public string userLastName {
            get {
                return this.userLastNameField;
            }
            set {
                this.userLastNameField = value;
            }
        }
        
        public string userRoleCd {
            get {
                return this.userRoleCdField;
            }
            set {
                this.userRoleCdField = value;
            }
        }
        
        public string userPan {
            get {
                return this.userPanField;
            }
            set {
                this.userPanField = value;
            }
        }
        
        public string userEmail {
            get {
                return this.userEmailField;
            }
            set {
                this.userEmailField = value;
            }
        }
        
        public string userMobile {
            get {
                return this.userMobileField;
            }
            set {
                this.userMobileField = value;
            }
        }
        
        public string repPan {
            get {
                return this.repPanField;
            }
            set {
                this.repPanField = value;
            }
        }
        
        public string repMobile {
            get {
                return this.repMobileField;
            }
            set {
                this.repMobileField = value;
            }
        }
        
        public string repEmail {
            get {
                return this.repEmailField;
            }
            set {
                this.repEmailField = value;
            }
        }
        
        public string repRole {
            get {
                return this.repRoleField;
            }
            set {
                this.repRoleField = value;
            }
        }
        
        public string repName {
            get {
                return this.repNameField;
            }
            set {
                this.repNameField = value;
            }
        }
        
        public string payeePan {
            get {
                return this.payeePanField;
            }
            set {
                this.payeePanField = value;
            }
        }
        
        public string form10IEDtlsPK {
            get {
                return this.form10IEDtlsPKField;
            }
            set {
                this.form10IEDtlsPKField = value;
            }
        }
        
        public string jurisdiction {
            get {
                return this.jurisdictionField;
            }
            set {
                this.jurisdictionField = value;
            }
        }
        
        public string nameOfIndividual1 {
            get {
                return this.nameOfIndividual1Field;
            }
            set {
                this.nameOfIndividual1Field = value;
            }
        }
        
        public string pan1 {
            get {
                return this.pan1Field;
            }
            set {
                this.pan1Field = value;
            }
        }
        
        public string incomeUnderHeadProfitOrGains {
            get {
                return this.incomeUnderHeadProfitOrGainsField;
            }
            set {
                this.incomeUnderHeadProfitOrGainsField = value;
            }
        }
        
        public string dateOfBirthOrIncorporation {
            get {
                return this.dateOfBirthOrIncorporationField;
            }
            set {
                this.dateOfBirthOrIncorporationField = value;
            }
        }
        
        public string sector {
            get {
                return this.sectorField;
            }
            set {
                this.sectorField = value;
            }
        }
        
        public string subSector {
            get {
                return this.subSectorField;
            }
            set {
                this.subSectorField = value;
            }
        }
        
        public string unitInIFSC {
            get {
                return this.unitInIFSCField;
            }
            set {
                this.unitInIFSCField = value;
            }
        }
        
        public string optionExercised {
            get {
                return this.optionExercisedField;
            }
            set {
                this.optionExercisedField = value;
            }
        }
        
        public string optionExercisedYear {
            get {
                return this.optionExercisedYearField;
            }
            set {
                this.optionExercisedYearField = value;
            }
        }
        
        public string optionExercisedDate {
            get {
                return this.optionExercisedDateField;
            }
            set {
                this.optionExercisedDateField = value;
            }
        }
        
        public string optionExercisedName {
            get {
                return this.optionExercisedNameField;
            }
            set {
                this.optionExercisedNameField = value;
            }
        }
        
        public string onBehalfOfName {
            get {
                return this.onBehalfOfNameField;
            }
            set {
                this.onBehalfOfNameField = value;
            }
        }
        
        public string pan2 {
            get {
                return this.pan2Field;
            }
            set {
                this.pan2Field = value;
            }
        }
        
        public string doHerebyDropdown {
            get {
                return this.doHerebyDropdownField;
            }
            set {
                this.doHerebyDropdownField = value;
            }
        }
        
        public string optionReferredYear {
            get {
                return this.optionReferredYearField;
            }
            set {
                this.optionReferredYearField = value;
            }
        }
        
        /// <summary>
        /// Reading this on a new instance yields false, the default for bool.
        /// </summary>
        public bool iDeclaration {
            get {
                return this.iDeclarationField;
            }
            set {
                this.iDeclarationField = value;
            }
        }
        
        /// <summary>
        /// Flipping this to false leaves understandingDeclarationAs as it was.
        /// </summary>
        public bool understandingDeclaration {
            get {
                return this.understandingDeclarationField;
            }
            set {
                this.understandingDeclarationField = value;
            }
        }
        
        public string understandingDeclarationAs {
            get {
                return this.understandingDeclarationAsField;
            }
            set {
                this.understandingDeclarationAsField = value;
            }
        }
        
        public bool conditionsSatisfiedByCheckbox {
            get {
                return this.conditionsSatisfiedByCheckboxField;
            }
            set {
                this.conditionsSatisfiedByCheckboxField = value;
            }
        }
        
        public string conditionsSatisfiedAs {
            get {
                return this.conditionsSatisfiedAsField;
            }
            set {
                this.conditionsSatisfiedAsField = value;
            }
        }
        
        public string signeeName {
            get {
                return this.signeeNameField;
            }
            set {
                this.signeeNameField = value;
            }
        }
        
        public string signeeDesignation {
            get {
                return this.signeeDesignationField;
            }
            set {
                this.signeeDesignationField = value;
            }
        }
        
        public string signedPlace {
            get {
                return this.signedPlaceField;
            }
            set {
                this.signedPlaceField = value;
            }
        }
        
        public string signedDate {
            get {
                return this.signedDateField;
            }
            set {
                this.signedDateField = value;
            }
        }
        
        public string companyFullAddress {
            get {
                return this.companyFullAddressField;
            }
            set {
                this.companyFullAddressField = value;
            }
        }
        
        public string signatoryFullAddress {
            get {
                return this.signatoryFullAddressField;
            }
            set {
                this.signatoryFullAddressField = value;
            }
        }
        
        public string registeredFullAddress {
            get {
                return this.registeredFullAddressField;
            }
            set {
                this.registeredFullAddressField = value;
            }
        }
        
        public string selectedMapData {
            get {
                return this.selectedMapDataField;
            }
            set {
                this.selectedMapDataField = value;
            }
        }
        
        /// <summary>
        /// The setter affects only panel1flagField. For example, setting panel1flag to true while
        /// panel1Save stays false produces a request with the two values disagreeing.
        /// </summary>
        public bool panel1flag {
            get {
                return this.panel1flagField;
            }
            set {
                this.panel1flagField = value;
            }
        }
        
        public bool panel2flag {
            get {
                return this.panel2flagField;
            }
            set {
                this.panel2flagField = value;
            }
        }
        
        public bool panel3flag {
            get {
                return this.panel3flagField;
            }
            set {
                this.panel3flagField = value;
            }
        }
        
        public bool panel4flag {
            get {
                return this.panel4flagField;
            }
            set {
                this.panel4flagField = value;
            }
        }
        
        public bool panel1Fl {
            get {
                return this.panel1FlField;
            }
            set {
                this.panel1FlField = value;
            }
        }
        
        public bool panel2Fl {
            get {
                return this.panel2FlField;
            }
            set {
                this.panel2FlField = value;
            }
        }
        
        public bool panel3Fl {
            get {
                return this.panel3FlField;
            }
            set {
                this.panel3FlField = value;
            }
        }
        
        public bool panel4Fl {
            get {
                return this.panel4FlField;
            }
            set {
                this.panel4FlField = value;
            }
        }
        
        /// <summary>
        /// The save flags are set independently of the flag and Fl sets above.
        /// </summary>
        public bool panel1Save {
            get {
                return this.panel1SaveField;
            }
            set {
                this.panel1SaveField = value;
            }
        }
        
        public bool panel2Save {
            get {
                return this.panel2SaveField;
            }
            set {
                this.panel2SaveField = value;
            }
        }
        
        public bool panel3Save {
            get {
                return this.panel3SaveField;
            }
            set {
                this.panel3SaveField = value;
            }
        }
        
        public bool panel4Save {
            get {
                return this.panel4SaveField;
            }
            set {
                this.panel4SaveField = value;
            }
        }
        
        /// <summary>
        /// Returns the stored reference, or null when none was set. Assigning null removes the
        /// residence address from this request.
        /// </summary>
        public Form10ieresidenceaddress form10ieResidenceAddress {
            get {
                return this.form10ieResidenceAddressField;
            }
            set {
                this.form10ieResidenceAddressField = value;
            }
        }
        
        public Form10ieregisteredaddress form10ieRegisteredAddress {
            get {
                return this.form10ieRegisteredAddressField;
            }
            set {
                this.form10ieRegisteredAddressField = value;
            }
        }
        
        /// <summary>
        /// Stores the signee address reference as given. Edits made later through the caller's own
        /// reference appear here too.
        /// </summary>
        public Form10iesigneeaddress form10ieSigneeAddress {
            get {
                return this.form10ieSigneeAddressField;
            }
            set {
                this.form10ieSigneeAddressField = value;
            }
        }
        
        /// <summary>
        /// The getter returns the same array instance it holds. Replacing an element in it changes
        /// this request without the setter being called.
        /// </summary>
        public object[] form10ieIfscDetails {
            get {
                return this.form10ieIfscDetailsField;
            }
            set {
                this.form10ieIfscDetailsField = value;
            }
        }
        
        /// <summary>
        /// The getter returns the stored list itself, so callers can Add to it directly, but only
        /// after a list has been assigned. Calling Add on a new instance's null result throws a
        /// NullReferenceException.
        /// </summary>
        public System.Collections.Generic.List<Form10iesectordetails> form10ieSectorDetails {
            get {
                return this.form10ieSectorDetailsField;
            }
            set {
                this.form10ieSectorDetailsField = value;
            }
        }
    }
}
