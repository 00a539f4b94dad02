/*
 * Mutable property bags that hold form values until other code reads or writes them; none of the
 * setters checks, trims or converts what it is given. Form10eRequest is the root and pairs one
 * Form10eRequestMetadata with one Form10eRequestData, while Form10iesectordetails owns a list of
 * Form10iesubsectordetails. The three address classes repeat the same fourteen string members but
 * share no base type or interface, so a copy from one to another has to go property by property.
 * Every reference member starts as null and the one numeric member starts at zero until a caller
 * assigns it, and nothing here requires the assignments to happen in any order.
 */
using System;
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    #region Common for all types of 10ie

    /// <summary>
    /// Each property reads and writes its own private backing field directly, so a value comes back
    /// exactly as it was stored, including null or an empty string. The address parts come in
    /// parallel groups: pincode beside zipcode, and postOffice, locality, district and state beside
    /// their foreign counterparts. The class does not choose between the groups based on country,
    /// so callers decide which group to fill and which to leave null.
    /// </summary>
    public class Form10ieresidenceaddress
    {
        /// <summary>
        /// The fields have no initializers, so an address created with new and left unset has every
        /// member null.
        /// </summary>
        string _country;
        string _addrLine1;
        string _addrLine2;
        string _pincode;
        string _postOffice;
        string _locality;
        string _district;
        string _state;
        string _zipcode;
        string _foreignPostOffice;
        string _foreignLocality;
        string _foreignDistrict;
        string _foreignState;
        /// <summary>
        /// address is stored apart from addrLine1, addrLine2 and the other parts, and no member
        /// builds it from them or splits it into them; setting one never changes the others.
        /// </summary>
        string _address;





        /// <summary>
        ///Country 
        /// </summary>
        public string country
        {
            get { return this._country; }
            set { this._country = value; }
        }


        /// <summary>
        ///addrLine1 
        /// </summary>
        public string addrLine1
        {
            get { return this._addrLine1; }
            set { this._addrLine1 = value; }
        }


        /// <summary>
        ///addrLine2 
        /// </summary>
        public string addrLine2
        {
            get { return this._addrLine2; }
            set { this._addrLine2 = value; }
        }


        /// <summary>
        ///pincode 
        /// </summary>
        public string pincode
        {
            get { return this._pincode; }
            set { this._pincode = value; }
        }


        /// <summary>
        ///postOffice 
        /// </summary>
        public string postOffice
        {
            get { return this._postOffice; }
            set { this._postOffice = value; }
        }


        /// <summary>
        ///locality 
        /// </summary>
        public string locality
        {
            get { return this._locality; }
            set { this._locality = value; }
        }


        /// <summary>
        ///district 
        /// </summary>
        public string district
        {
            get { return this._district; }
            set { this._district = value; }
        }


        /// <summary>
        ///state 
        /// </summary>
        public string state
        {
            get { return this._state; }
            set { this._state = value; }
        }


        /// <summary>
        ///zipcode 
        /// </summary>
        public string zipcode
        {
            // zipcode is a string like pincode, so leading zeros survive, e.g. "012345" stays six
            // characters instead of becoming the number 12345.
            get { return this._zipcode; }
            set { this._zipcode = value; }
        }


        /// <summary>
        ///foreignPostOffice 
        /// </summary>
        public string foreignPostOffice
        {
            get { return this._foreignPostOffice; }
            set { this._foreignPostOffice = value; }
        }


        /// <summary>
        ///foreignLocality 
        /// </summary>
        public string foreignLocality
        {
            get { return this._foreignLocality; }
            set { this._foreignLocality = value; }
        }


        /// <summary>
        ///foreignDistrict 
        /// </summary>
        public string foreignDistrict
        {
            get { return this._foreignDistrict; }
            set { this._foreignDistrict = value; }
        }


        /// <summary>
        ///foreignState 
        /// </summary>
        public string foreignState
        {
            get { return this._foreignState; }
            set { this._foreignState = value; }
        }


        /// <summary>
        ///address 
        /// </summary>
        public string address
        {
            get { return this._address; }
            set { this._address = value; }
        }


    }

    /// <summary>
    /// Holds the same fourteen members, with the same names and types, as Form10ieresidenceaddress,
    /// yet the two types are unrelated, so one cannot be assigned or cast to the other. A change to
    /// this member list must be repeated in the other two address classes if the three are to stay
    /// aligned.
    /// </summary>
    public class Form10ieregisteredaddress
    {
        string _country;
        string _addrLine1;
        string _addrLine2;
        string _pincode;
        string _postOffice;
        string _locality;
        string _district;
        string _state;
        string _zipcode;
        string _foreignPostOffice;
        string _foreignLocality;
        string _foreignDistrict;
        string _foreignState;
        string _address;





        /// <summary>
        ///Country 
        /// </summary>
        public string country
        {
            get { return this._country; }
            set { this._country = value; }
        }


        /// <summary>
        ///addrLine1 
        /// </summary>
        public string addrLine1
        {
            get { return this._addrLine1; }
            set { this._addrLine1 = value; }
        }


        /// <summary>
        ///addrLine2 
        /// </summary>
        public string addrLine2
        {
            get { return this._addrLine2; }
            set { this._addrLine2 = value; }
        }


        /// <summary>
        ///pincode 
        /// </summary>
        public string pincode
        {
            get { return this._pincode; }
            set { this._pincode = value; }
        }


        /// <summary>
        ///postOffice 
        /// </summary>
        public string postOffice
        {
            get { return this._postOffice; }
            set { this._postOffice = value; }
        }


        /// <summary>
        ///locality 
        /// </summary>
        public string locality
        {
            get { return this._locality; }
            set { this._locality = value; }
        }


        /// <summary>
        ///district 
        /// </summary>
        public string district
        {
            get { return this._district; }
            set { this._district = value; }
        }


        /// <summary>
        ///state 
        /// </summary>
        public string state
        {
            get { return this._state; }
            set { this._state = value; }
        }


        /// <summary>
        ///zipcode 
        /// </summary>
        public string zipcode
        {
            get { return this._zipcode; }
            set { this._zipcode = value; }
        }


        /// <summary>
        ///foreignPostOffice 
        /// </summary>
        public string foreignPostOffice
        {
            get { return this._foreignPostOffice; }
            set { this._foreignPostOffice = value; }
        }


        /// <summary>
        ///foreignLocality 
        /// </summary>
        public string foreignLocality
        {
            get { return this._foreignLocality; }
            set { this._foreignLocality = value; }
        }


        /// <summary>
        ///foreignDistrict 
        /// </summary>
        public string foreignDistrict
        {
            get { return this._foreignDistrict; }
            set { this._foreignDistrict = value; }
        }


        /// <summary>
        ///foreignState 
        /// </summary>
        public string foreignState
        {
            get { return this._foreignState; }
            set { this._foreignState = value; }
        }


        /// <summary>
        ///address 
        /// </summary>
        public string address
        {
            get { return this._address; }
            set { this._address = value; }
        }


    }

    /// <summary>
    /// Third copy of the same member set. Because nothing is inherited, a setter here affects only
    /// this instance and never the residence or registered address objects, even when callers fill
    /// them with equal values.
    /// </summary>
    public class Form10iesigneeaddress
    {
        string _country;
        string _addrLine1;
        string _addrLine2;
        string _pincode;
        string _postOffice;
        string _locality;
        string _district;
        string _state;
        string _zipcode;
        string _foreignPostOffice;
        string _foreignLocality;
        string _foreignDistrict;
        string _foreignState;
        string _address;





        /// <summary>
        ///Country 
        /// </summary>
        public string country
        {
            get { return this._country; }
            set { this._country = value; }
        }


        /// <summary>
        ///addrLine1 
        /// </summary>
        public string addrLine1
        {
            get { return this._addrLine1; }
            set { this._addrLine1 = value; }
        }


        /// <summary>
        ///addrLine2 
        /// </summary>
        public string addrLine2
        {
            get { return this._addrLine2; }
            set { this._addrLine2 = value; }
        }


        /// <summary>
        ///pincode 
        /// </summary>
        public string pincode
        {
            get { return this._pincode; }
            set { this._pincode = value; }
        }


        /// <summary>
        ///postOffice 
        /// </summary>
        public string postOffice
        {
            get { return this._postOffice; }
            set { this._postOffice = value; }
        }


        /// <summary>
        ///locality 
        /// </summary>
        public string locality
        {
            get { return this._locality; }
            set { this._locality = value; }
        }


        /// <summary>
        ///district 
        /// </summary>
        public string district
        {
            get { return this._district; }
            set { this._district = value; }
        }


        /// <summary>
        ///state 
        /// </summary>
        public string state
        {
            get { return this._state; }
            set { this._state = value; }
        }


        /// <summary>
        ///zipcode 
        /// </summary>
        public string zipcode
        {
            get { return this._zipcode; }
            set { this._zipcode = value; }
        }


        /// <summary>
        ///foreignPostOffice 
        /// </summary>
        public string foreignPostOffice
        {
            get { return this._foreignPostOffice; }
            set { this._foreignPostOffice = value; }
        }


        /// <summary>
        ///foreignLocality 
        /// </summary>
        public string foreignLocality
        {
            get { return this._foreignLocality; }
            set { this._foreignLocality = value; }
        }


        /// <summary>
        ///foreignDistrict 
        /// </summary>
        public string foreignDistrict
        {
            get { return this._foreignDistrict; }
            set { this._foreignDistrict = value; }
        }


        /// <summary>
        ///foreignState 
        /// </summary>
        public string foreignState
        {
            get { return this._foreignState; }
            set { this._foreignState = value; }
        }


        /// <summary>
        ///address 
        /// </summary>
        public string address
        {
            get { return this._address; }
            set { this._address = value; }
        }


    }

    /// <summary>
    /// Represents one sector row, with its sub-sector choices nested inside it rather than kept in
    /// a flat list beside it.
    /// </summary>
    public class Form10iesectordetails
    {
        /// <summary>
        /// form10IESectorPK and form10IEDtlsFK are plain strings that this class never generates or
        /// checks, so a null or duplicate value is stored as given.
        /// </summary>
        string _form10IESectorPK;
        string _form10IEDtlsFK;
        /// <summary>
        /// selectedCheckbox1 is a string, not a bool, so it accepts any text; which values count as
        /// ticked is settled by whatever code fills or reads it.
        /// </summary>
        string _selectedCheckbox1;
        string _sector;
        /// <summary>
        /// The list starts as null, not as an empty list, so calling Add on
        /// form10ieSubSectorDetails before a List is assigned throws NullReferenceException.
        /// Callers create the list first, e.g. new List&lt;Form10iesubsectordetails&gt;(), and then
        /// add each sub-sector.
        /// </summary>
        List<Form10iesubsectordetails> _form10ieSubSectorDetails;


        /// <summary>
        ///form10IESectorPK 
        /// </summary>
        public string form10IESectorPK
        {
            get { return this._form10IESectorPK; }
            set { this._form10IESectorPK = value; }
        }


        /// <summary>
        ///form10IEDtlsFK 
        /// </summary>
        public string form10IEDtlsFK
        {
            get { return this._form10IEDtlsFK; }
            set { this._form10IEDtlsFK = value; }
        }


        /// <summary>
        ///selectedCheckbox1 
        /// </summary>
        public string selectedCheckbox1
        {
            get { return this._selectedCheckbox1; }
            set { this._selectedCheckbox1 = value; }
        }


        /// <summary>
        ///sector 
        /// </summary>
        public string sector
        {
            get { return this._sector; }
            set { this._sector = value; }
        }


        /// <summary>
        ///form10ieSubSectorDetails 
        /// </summary>
        public List<Form10iesubsectordetails> form10ieSubSectorDetails
        {
            // The getter returns the stored List itself, so adding or removing through the
            // returned reference changes this object's contents. The setter keeps whatever
            // reference it is given, so two sector objects that share one list see each other's
            // changes.
            get { return this._form10ieSubSectorDetails; }
            set { this._form10ieSubSectorDetails = value; }
        }


    }

    /// <summary>
    /// Holds one sub-sector choice. form10IESectorFK is a string that nothing ties to a parent's
    /// form10IESectorPK, so the two match only when the caller copies the value across; sector here
    /// is also stored separately from the parent's sector.
    /// </summary>
    public class Form10iesubsectordetails
    {
        string _form10IESectorFK;
        /// <summary>
        /// selectedCheckbox2 follows the same pattern as selectedCheckbox1: any string is accepted
        /// and none is interpreted here.
        /// </summary>
        string _selectedCheckbox2;
        string _sector;
        /// <summary>
        /// subSector is typed object, so it can hold a string, a number, a nested object or null.
        /// Code that reads it must test or cast the runtime type, and a wrong cast throws
        /// InvalidCastException.
        /// </summary>
        object _subSector;
        /// <summary>
        /// subSectorTemp is a separate string; setting subSector does not update it, and setting it
        /// does not update subSector.
        /// </summary>
        string _subSectorTemp;



        /// <summary>
        ///form10IESectorFK 
        /// </summary>
        public string form10IESectorFK
        {
            get { return this._form10IESectorFK; }
            set { this._form10IESectorFK = value; }
        }


        /// <summary>
        ///selectedCheckbox2 
        /// </summary>
        public string selectedCheckbox2
        {
            get { return this._selectedCheckbox2; }
            set { this._selectedCheckbox2 = value; }
        }


        /// <summary>
        ///sector 
        /// </summary>
        public string sector
        {
            get { return this._sector; }
            set { this._sector = value; }
        }


        /// <summary>
        ///subSector 
        /// </summary>
        public object subSector
        {
            get { return this._subSector; }
            set { this._subSector = value; }
        }


        /// <summary>
        ///subSectorTemp 
        /// </summary>
        public string subSectorTemp
        {
            get { return this._subSectorTemp; }
            set { this._subSectorTemp = value; }
        }


    }
    #endregion

    /// <summary>
    /// Root of the request: metadata and data are two independent references, both null after
    /// construction, so a request created with new must have both assigned before anything
    /// dereferences them.
    /// </summary>
    public class Form10eRequest
    {
        Form10eRequestMetadata _metadata;
        Form10eRequestData _data;



        /// <summary>
        ///Object 
        /// </summary>
        public Form10eRequestMetadata metadata
        {
            // The getter returns the stored instance, not a copy, so request.metadata.refYear = x
            // changes the metadata this request already holds.
            get { return this._metadata; }
            set { this._metadata = value; }
        }


        /// <summary>
        ///JSON object 
        /// </summary>
        public Form10eRequestData data
        {
            get { return this._data; }
            set { this._data = value; }
        }


    }

    /// <summary>
    /// Describes the filing rather than the form contents; every member except refYear is a string
    /// stored without validation.
    /// </summary>
    public class Form10eRequestMetadata
    {
        /// <summary>
        /// An empty string and null are different values here, and the setter keeps whichever one
        /// it receives for filingType, refYearType and financialQtr.
        /// </summary>
        string _filingType;
        string _refYearType;
        string _financialQtr;
        /// <summary>
        /// refYear is the only value-type member, so it can never be null. An unset request carries
        /// 0, and code that reads it cannot tell "not set" from an assigned zero.
        /// </summary>
        int _refYear;
        string _operation;
        string _subMode;
        string _formName;
        string _sn;
        string _preview;
        /// <summary>
        /// returnUrl and ackId are kept as plain strings; nothing here parses the URL or checks the
        /// format of the id.
        /// </summary>
        string _returnUrl;
        string _ackId;
        string _workList;
        /// <summary>
        /// hash is stored as given, and no member computes it from the other fields. Changing
        /// filingType, refYear or formName after hash has been set leaves hash unchanged.
        /// </summary>
        string _hash;



        /// <summary>
        ///filingType 
        /// </summary>
        public string filingType
        {
            get { return this._filingType; }
            set { this._filingType = value; }
        }


        /// <summary>
        ///refYearType 
        /// </summary>
        public string refYearType
        {
            get { return this._refYearType; }
            set { this._refYearType = value; }
        }


        /// <summary>
        ///financialQtr 
        /// </summary>
        public string financialQtr
        {
            get { return this._financialQtr; }
            set { this._financialQtr = value; }
        }


        /// <summary>
        ///refYear 
        /// </summary>
        public int refYear
        {
            // Setting refYear replaces the whole int value, and reading it returns a copy, because
            // int is a value type.
            get { return this._refYear; }
            set { this._refYear = value; }
        }


        /// <summary>
        ///operation 
        /// </summary>
        public string operation
        {
            get { return this._operation; }
            set { this._operation = value; }
        }


        /// <summary>
        ///subMode 
        /// </summary>
        public string subMode
        {
            get { return this._subMode; }
            set { this._subMode = value; }
        }


        /// <summary>
        ///formName 
        /// </summary>
        public string formName
        {
            get { return this._formName; }
            set { this._formName = value; }
        }


        /// <summary>
        ///sn 
        /// </summary>
        public string sn
        {
            get { return this._sn; }
            set { this._sn = value; }
        }


        /// <summary>
        ///preview 
        /// </summary>
        public string preview
        {
            get { return this._preview; }
            set { this._preview = value; }
        }


        /// <summary>
        ///returnUrl 
        /// </summary>
        public string returnUrl
        {
            get { return this._returnUrl; }
            set { this._returnUrl = value; }
        }


        /// <summary>
        ///ackId 
        /// </summary>
        public string ackId
        {
            get { return this._ackId; }
            set { this._ackId = value; }
        }


        /// <summary>
        ///workList 
        /// </summary>
        public string workList
        {
            get { return this._workList; }
            set { this._workList = value; }
        }


        /// <summary>
        ///hash 
        /// </summary>
        public string hash
        {
            // The getter returns the last value assigned, or null if hash was never set.
            get { return this._hash; }
            set { this._hash = value; }
        }


    }
}
