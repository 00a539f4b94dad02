/*
 * Shapes the request for saving a declaration form as two parts: metadata about the filing and the
 * operation, and data holding the form content. Form10IcSaveRequest only pairs the two objects, so
 * a caller must create and fill both; neither is created here, and each starts as null.
 * Form10IcSaveRequestMetadata is a flat set of strings plus one int, each stored and returned
 * without checks.
 */
namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// The two members are independent references. If one metadata instance is shared between two
    /// requests, a change made through either request shows in both.
    /// </summary>
    public class Form10IcSaveRequest
    {
        private Form10IcSaveRequestMetadata _metadata;

        private Form10IcSaveRequestData _data;

        public Form10IcSaveRequestMetadata metadata
        {
            get
            {
                return this._metadata;
            }
            set
            {
                this._metadata = value;
            }
        }

        public Form10IcSaveRequestData data
        {
            get
            {
                return this._data;
            }
            set
            {
                this._data = value;
            }
        }
    }

    /// <summary>
    /// refYear is the only numeric member and defaults to 0, so a request built without setting it
    /// carries 0, while unset string members carry null.
    /// </summary>
    public class Form10IcSaveRequestMetadata
    {
        private string _filingType;

        private string _refYearType;

        private string _financialQtr;

        private int _refYear;

        private string _operation;

        private string _subMode;

        private string _formName;

        private string _sn;

        private string _preview;

        private string _returnUrl;

        private string _ackId;

        /// <summary>
        /// workList is a single string, not a collection, so any list of items must already be
        /// joined into one string by the caller.
        /// </summary>
        private string _workList;

        /// <summary>
        /// Nothing in this class computes or verifies hash; it holds only what the caller assigns.
        /// </summary>
        private string _hash;

        public string filingType
        {
            get
            {
                return this._filingType;
            }
            set
            {
                this._filingType = value;
            }
        }

        public string refYearType
        {
            get
            {
                return this._refYearType;
            }
            set
            {
                this._refYearType = value;
            }
        }

        public string financialQtr
        {
            get
            {
                return this._financialQtr;
            }
            set
            {
                this._financialQtr = value;
            }
        }

        /// <summary>
        /// Because refYear is an int, a year held as text must be converted by the caller before it
        /// is assigned.
        /// </summary>
        public int refYear
        {
            get
            {
                return this._refYear;
            }
            set
            {
                this._refYear = value;
            }
        }

        public string operation
        {
            get
            {
                return this._operation;
            }
            set
            {
                this._operation = value;
            }
        }

        public string subMode
        {
            get
            {
                return this._subMode;
            }
            set
            {
                this._subMode = value;
            }
        }

        public string formName
        {
            get
            {
                return this._formName;
            }
            set
            {
                this._formName = value;
            }
        }

        public string sn
        {
            get
            {
                return this._sn;
            }
            set
            {
                this._sn = value;
            }
        }

        public string preview
        {
            get
            {
                return this._preview;
            }
            set
            {
                this._preview = value;
            }
        }

        public string returnUrl
        {
            get
            {
                return this._returnUrl;
            }
            set
            {
                this._returnUrl = value;
            }
        }

        public string ackId
        {
            get
            {
                return this._ackId;
            }
            set
            {
                this._ackId = value;
            }
        }

        public string workList
        {
            get
            {
                return this._workList;
            }
            set
            {
                this._workList = value;
            }
        }

        public string hash
        {
            get
            {
                return this._hash;
            }
            set
            {
                this._hash = value;
            }
        }
    }
}
