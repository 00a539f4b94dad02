/*
 * Holds plain data records for audit-form details, their verification details and entries awaiting
 * verification, with no logic of their own. AuditFormResponseData groups two form sections and one
 * everify record. AuditFormResponseDataEverify and EvcPendingList are flat records, and each of
 * their properties only reads or writes its private backing field. No value is checked, trimmed or
 * converted on the way in or out, so whatever is assigned, including null or an empty string,
 * comes back unchanged. No call order is needed, and any property can be set or read on its own at
 * any time.
 */
namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// Every member here is a string, so submitDate and verDate stay as raw text and any parsing or
    /// date comparison is left to the caller.
    /// </summary>
    public class AuditFormResponseDataEverify
    {
        private string _verMode;

        private string _menShipNo;

        private string _ackNumber;

        private string _submitDate;

        private string _fullName;

        private string _verPan;

        private string _dscIssuer;

        private string _verDate;

        /// <summary>
        /// Each property below only passes its value to or from the matching field, so a property
        /// that was never assigned returns null.
        /// </summary>
        public string verMode
        {
            get
            {
                return this._verMode;
            }
            set
            {
                this._verMode = value;
            }
        }

        public string menShipNo
        {
            get
            {
                return this._menShipNo;
            }
            set
            {
                this._menShipNo = value;
            }
        }

        public string ackNumber
        {
            get
            {
                return this._ackNumber;
            }
            set
            {
                this._ackNumber = value;
            }
        }

        public string submitDate
        {
            get
            {
                return this._submitDate;
            }
            set
            {
                this._submitDate = value;
            }
        }

        public string fullName
        {
            get
            {
                return this._fullName;
            }
            set
            {
                this._fullName = value;
            }
        }

        public string verPan
        {
            get
            {
                return this._verPan;
            }
            set
            {
                this._verPan = value;
            }
        }

        public string dscIssuer
        {
            get
            {
                return this._dscIssuer;
            }
            set
            {
                this._dscIssuer = value;
            }
        }

        public string verDate
        {
            get
            {
                return this._verDate;
            }
            set
            {
                this._verDate = value;
            }
        }
    }

    /// <summary>
    /// FORM3CA and FORM3CB share the type AuditFormResponseDataFORM3CB, so code that reads one
    /// section can read the other the same way. Any of the three members may be null when it has
    /// not been assigned, so check before dereferencing.
    /// </summary>
    public class AuditFormResponseData
    {
        private AuditFormResponseDataFORM3CB _form3CA;

        private AuditFormResponseDataFORM3CB _form3CB;

        private AuditFormResponseDataEverify _everify;

        /// <summary>
        /// The property names, not the field names, are what other code sees. If these objects are
        /// serialized by member name, renaming FORM3CA, FORM3CB or everify changes the keys used.
        /// </summary>
        public AuditFormResponseDataFORM3CB FORM3CA
        {
            get
            {
                return this._form3CA;
            }
            set
            {
                this._form3CA = value;
            }
        }

        public AuditFormResponseDataFORM3CB FORM3CB
        {
            get
            {
                return this._form3CB;
            }
            set
            {
                this._form3CB = value;
            }
        }

        public AuditFormResponseDataEverify everify
        {
            get
            {
                return this._everify;
            }
            set
            {
                this._everify = value;
            }
        }
    }

    /// <summary>
    /// This record mixes strings with numbers: assmentYear and noOfDelay are int, and submitTmstmp
    /// and ackDt are long. Each numeric member reads 0 rather than null when it was never set, so a
    /// real zero cannot be told apart from a missing value.
    /// </summary>
    public class EvcPendingList
    {
        private string _efileStatus;

        private string _ackNum;

        private int _assmentYear;

        private string _entityNum;

        private int _noOfDelay;

        /// <summary>
        /// The long type covers values past the int limit of 2,147,483,647; a value such as
        /// 1,700,000,000,000 fits here but would overflow an int.
        /// </summary>
        private long _submitTmstmp;

        private long _ackDt;

        private string _filingTypeCd;

        private string _formTypeCd;

        public string efileStatus
        {
            get
            {
                return this._efileStatus;
            }
            set
            {
                this._efileStatus = value;
            }
        }

        public string ackNum
        {
            get
            {
                return this._ackNum;
            }
            set
            {
                this._ackNum = value;
            }
        }

        /// <summary>
        /// No range check is made here, so any int is stored as given, including zero or a negative
        /// number.
        /// </summary>
        public int assmentYear
        {
            get
            {
                return this._assmentYear;
            }
            set
            {
                this._assmentYear = value;
            }
        }

        public string entityNum
        {
            get
            {
                return this._entityNum;
            }
            set
            {
                this._entityNum = value;
            }
        }

        public int noOfDelay
        {
            get
            {
                return this._noOfDelay;
            }
            set
            {
                this._noOfDelay = value;
            }
        }

        public long submitTmstmp
        {
            get
            {
                return this._submitTmstmp;
            }
            set
            {
                this._submitTmstmp = value;
            }
        }

        public long ackDt
        {
            get
            {
                return this._ackDt;
            }
            set
            {
                this._ackDt = value;
            }
        }

        public string filingTypeCd
        {
            get
            {
                return this._filingTypeCd;
            }
            set
            {
                this._filingTypeCd = value;
            }
        }

        public string formTypeCd
        {
            get
            {
                return this._formTypeCd;
            }
            set
            {
                this._formTypeCd = value;
            }
        }
    }
}
