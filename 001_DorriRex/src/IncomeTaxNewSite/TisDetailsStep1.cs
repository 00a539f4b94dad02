/*
 * Models a reply envelope of a status code, a message and a data payload. The payload describes
 * one information category with a table of amounts and optional sub-parts, each carrying its own
 * table of the same shape. Each table splits into columnDefs, which describe columns by name,
 * field, type, sequence and a sum marker, and columnData, which holds the rows. A caller walks
 * data, then infoDetails or each sub-part's infoDetails, then the rows. Nothing here links a
 * column definition to a row property, sorts by seq or totals amounts, and every member is a plain
 * get/set pair with no validation.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    public class TisDetailsStep1
    {
        /// <summary>
        /// Because code is an int, a reply without it reads as 0; what any value means is decided
        /// by the caller, not here.
        /// </summary>
        private int _code;
        /// <summary>
        /// data stays null when absent, so check it before reaching infoDetails or subParts.
        /// </summary>
        private TisDetailsStep1Data _data;
        private string _message;

        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        public TisDetailsStep1Data data
        {
            get { return _data; }
            set { _data = value; }
        }

        public string message
        {
            get { return _message; }
            set { _message = value; }
        }

    }

    public class TisDetailsStep1Data
    {

        /// <summary>
        /// This is the category-level table; the same type is reused inside each sub-part, so one
        /// reader can walk both levels.
        /// </summary>
        private TisDetailsStep1DataInfoDetails _infoDetails;
        /// <summary>
        /// Both null and empty are possible here: null when the key is absent, empty when it is
        /// present with no items, so guard against both before iterating.
        /// </summary>
        private List<TisDetailsStep1DataSubPart> _subParts;
        private string _description;
        private string _label;
        private string _type;
        private string _labelDescription;

        public TisDetailsStep1DataInfoDetails infoDetails
        {
            get { return _infoDetails; }
            set { _infoDetails = value; }
        }

        public List<TisDetailsStep1DataSubPart> subParts
        {
            get { return _subParts; }
            set { _subParts = value; }
        }

        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string label
        {
            get { return _label; }
            set { _label = value; }
        }

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string labelDescription
        {
            get { return _labelDescription; }
            set { _labelDescription = value; }
        }

    }

    public class TisDetailsStep1DataSubPart
    {
        private string _type;
        private string _description;
        private string _label;

        private string _labelDescription;

        private string _subLabelDescription;

        /// <summary>
        /// Each sub-part repeats its parent's descriptive strings, adds subLabelDescription and
        /// holds its own table. A sub-part's rows are therefore separate from the category's rows
        /// and are never merged here.
        /// </summary>
        private TisDetailsStep1DataInfoDetails _infoDetails;

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string label
        {
            get { return _label; }
            set { _label = value; }
        }

        public string labelDescription
        {
            get { return _labelDescription; }
            set { _labelDescription = value; }
        }

        public string subLabelDescription
        {
            get { return _subLabelDescription; }
            set { _subLabelDescription = value; }
        }

        public TisDetailsStep1DataInfoDetails infoDetails
        {
            get { return _infoDetails; }
            set { _infoDetails = value; }
        }
    }

    public class TisDetailsStep1DataInfoDetails
    {
        /// <summary>
        /// columnDefs and columnData are independent lists whose counts need not match, and this
        /// class never resolves a def's field string against any property.
        /// </summary>
        private List<TisDetailsStep1DataInfoDetailsColumnDef> _columnDefs;

        private List<TisDetailsStep1DataInfoDetailsColumnData> _columnData;

        public List<TisDetailsStep1DataInfoDetailsColumnDef> columnDefs
        {
            get { return _columnDefs; }
            set { _columnDefs = value; }
        }

        public List<TisDetailsStep1DataInfoDetailsColumnData> columnData
        {
            get { return _columnData; }
            set { _columnData = value; }
        }

    }

    /// <summary>
    /// One row of a category table, covering every column any category may use, so most properties
    /// are empty for a given row. One category's row might fill only the info and amount fields,
    /// while another fills the security and sale fields.
    /// </summary>
    public class TisDetailsStep1DataInfoDetailsColumnData
    {

        private string _infoCat;
        private string _infoCatCode;
        private string _infoCode;
        private string _infoDesc;
        private string _infoSrc;
        private string _infoSrcId;

        /// <summary>
        /// The three headline amounts are double?, so an absent value stays null. A row with only
        /// amountReported = 1500.0 leaves amountProcessed and amountDerived null rather than 0,
        /// which lets callers tell missing from zero.
        /// </summary>
        private double? _amountReported;

        private double? _amountProcessed;

        private double? _amountDerived;

        /// <summary>
        /// Non-nullable ints such as infoCodeSeqNo and infoCount read 0 when absent.
        /// </summary>
        private int _infoCodeSeqNo;

        private string _qualifiesFor;

        private string _amtDesc;

        private string _part;
        /// <summary>
        /// duplicateFlag is a string, not a bool, so compare its text rather than testing it as
        /// true or false.
        /// </summary>
        private string _duplicateFlag;
        private int _infoCount;
        /// <summary>
        /// amountUpdated and reportedOn are object-typed and accept any JSON shape. With
        /// Newtonsoft.Json defaults a number arrives as a boxed long or double, text as a string
        /// and nested content as a JToken, so cast only after checking the type.
        /// </summary>
        private object _amountUpdated;
        private string _tsnId;
        private object _reportedOn;
        private string _status;
        private string _transFeedback;
        private string _filerId;
        private string _filerName;
        private string _amcNameCode;
        /// <summary>
        /// Dates such as transferDate and transactionDate stay as raw strings; no format is
        /// enforced or parsed here.
        /// </summary>
        private string _transferDate;
        private string _securityClass;
        private string _securityName;
        private string _debitType;
        private string _creditType;
        private string _assetType;
        /// <summary>
        /// These sale figures are plain double, so absent ones read 0.0. A row with quantity 10 and
        /// no sellPricePerUnit shows salesConsideration 0.0 even if that value was simply not sent.
        /// No field here is computed from the others.
        /// </summary>
        private double _quantity;
        private double _sellPricePerUnit;
        private double _salesConsideration;
        private double _stt;
        private double _costOfAcquisition;
        private double _fmvValueUnit;
        private double _fmvValue;
        private double _indexCostOfAcquisition;

        /// <summary>
        /// These three go back to double?, so, like the headline amounts and unlike the sale
        /// figures above, they can tell missing from zero.
        /// </summary>
        private double? _amountDeducted;

        private double? _amountDeposited;

        private double? _amtPaid;

        private string _quarter;
        private string _transactionDate;

        public string infoCat
        {
            get { return _infoCat; }
            set { _infoCat = value; }
        }

        public string infoCatCode
        {
            get { return _infoCatCode; }
            set { _infoCatCode = value; }
        }

        public string infoCode
        {
            get { return _infoCode; }
            set { _infoCode = value; }
        }

        public string infoDesc
        {
            get { return _infoDesc; }
            set { _infoDesc = value; }
        }

        public string infoSrc
        {
            get { return _infoSrc; }
            set { _infoSrc = value; }
        }

        public string infoSrcId
        {
            get { return _infoSrcId; }
            set { _infoSrcId = value; }
        }

        public double? amountReported
        {
            get { return _amountReported; }
            set { _amountReported = value; }
        }

        public double? amountProcessed
        {
            get { return _amountProcessed; }
            set { _amountProcessed = value; }
        }

        public double? amountDerived
        {
            get { return _amountDerived; }
            set { _amountDerived = value; }
        }

        public int infoCodeSeqNo
        {
            get { return _infoCodeSeqNo; }
            set { _infoCodeSeqNo = value; }
        }

        public string qualifiesFor
        {
            get { return _qualifiesFor; }
            set { _qualifiesFor = value; }
        }

        public string amtDesc
        {
            get { return _amtDesc; }
            set { _amtDesc = value; }
        }

        public string part
        {
            get { return _part; }
            set { _part = value; }
        }

        public string duplicateFlag
        {
            get { return _duplicateFlag; }
            set { _duplicateFlag = value; }
        }

        public int infoCount
        {
            get { return _infoCount; }
            set { _infoCount = value; }
        }

        public object amountUpdated
        {
            get { return _amountUpdated; }
            set { _amountUpdated = value; }
        }

        public string tsnId
        {
            get { return _tsnId; }
            set { _tsnId = value; }
        }

        public object reportedOn
        {
            get { return _reportedOn; }
            set { _reportedOn = value; }
        }

        public string status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string transFeedback
        {
            get { return _transFeedback; }
            set { _transFeedback = value; }
        }

        public string filerId
        {
            get { return _filerId; }
            set { _filerId = value; }
        }

        public string filerName
        {
            get { return _filerName; }
            set { _filerName = value; }
        }

        public string amcNameCode
        {
            get { return _amcNameCode; }
            set { _amcNameCode = value; }
        }

        public string transferDate
        {
            get { return _transferDate; }
            set { _transferDate = value; }
        }

        public string securityClass
        {
            get { return _securityClass; }
            set { _securityClass = value; }
        }

        public string securityName
        {
            get { return _securityName; }
            set { _securityName = value; }
        }

        public string debitType
        {
            get { return _debitType; }
            set { _debitType = value; }
        }

        public string creditType
        {
            get { return _creditType; }
            set { _creditType = value; }
        }

        public string assetType
        {
            get { return _assetType; }
            set { _assetType = value; }
        }

        public double quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        public double sellPricePerUnit
        {
            get { return _sellPricePerUnit; }
            set { _sellPricePerUnit = value; }
        }

        public double salesConsideration
        {
            get { return _salesConsideration; }
            set { _salesConsideration = value; }
        }

        public double stt
        {
            get { return _stt; }
            set { _stt = value; }
        }

        public double costOfAcquisition
        {
            get { return _costOfAcquisition; }
            set { _costOfAcquisition = value; }
        }

        public double fmvValueUnit
        {
            get { return _fmvValueUnit; }
            set { _fmvValueUnit = value; }
        }

        public double fmvValue
        {
            get { return _fmvValue; }
            set { _fmvValue = value; }
        }

        public double indexCostOfAcquisition
        {
            get { return _indexCostOfAcquisition; }
            set { _indexCostOfAcquisition = value; }
        }

        public double? amountDeducted
        {
            get { return _amountDeducted; }
            set { _amountDeducted = value; }
        }

        public double? amountDeposited
        {
            get { return _amountDeposited; }
            set { _amountDeposited = value; }
        }

        public double? amtPaid
        {
            get { return _amtPaid; }
            set { _amtPaid = value; }
        }

        public string quarter
        {
            get { return _quarter; }
            set { _quarter = value; }
        }

        public string transactionDate
        {
            get { return _transactionDate; }
            set { _transactionDate = value; }
        }

    }

    public class TisDetailsStep1DataInfoDetailsColumnDef
    {

        private string _name;
        private string _field;
        private string _type;
        /// <summary>
        /// seq is only stored, so ordering columns by it is left to the caller. An absent seq reads
        /// 0, so such columns sort first in ascending order.
        /// </summary>
        private int _seq;
        /// <summary>
        /// sumRequired is text, not a bool, so its values must be compared as strings.
        /// </summary>
        private string _sumRequired;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string field
        {
            get { return _field; }
            set { _field = value; }
        }

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        public int seq
        {
            get { return _seq; }
            set { _seq = value; }
        }

        public string sumRequired
        {
            get { return _sumRequired; }
            set { _sumRequired = value; }
        }
    }
}
