/*
 * Plain data holders: none of the classes contains logic, only private fields exposed through
 * get/set properties. Reply records (KeyPersonMaster, BankMasterDetails, Activebank and
 * PrincipalContactDetail) carry header, messages and errors members beside their payload.
 * JurisdictionDetails, PrincipalContactDetailsSave, TokenList, DscCertificates and Certificatelist
 * carry payload only. BankMasterDetails nests three lists of Activebank, DscCertificates nests a
 * list of Certificatelist, and PrincipalContactDetail nests its own header and message types. No
 * class has a constructor that sets anything, so every reference-typed member is null and every
 * numeric member is zero until a caller or a deserializer assigns it.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// One key-person record that holds the reply members (header, messages, errors) beside
    /// personal and contact fields. It has every field PrincipalContactDetailsSave needs except
    /// serviceName, so a save record can be filled from it by copying the same-named properties. It
    /// also holds positionHeld, mobNo, emailId, dateOfBirth, gender and profileMbrId, which neither
    /// the save record nor PrincipalContactDetail has.
    /// </summary>
    public class KeyPersonMaster
    {
        /// <summary>
        /// Header is the same type used by BankMasterDetails and Activebank, while
        /// PrincipalContactDetail uses its own header type, so headers can be passed between this
        /// record and those two but not the principal-contact one.
        /// </summary>
        private Header _header;

        /// <summary>
        /// Nothing initializes this list, so it stays null unless assigned; a null list and an
        /// empty list are different states, and loops over it need a null check first.
        /// </summary>
        private List<Message> _messages;

        /// <summary>
        /// Error is shared with BankMasterDetails, Activebank and PrincipalContactDetail, so one
        /// routine taking List&lt;Error&gt; can read the errors of all four records.
        /// </summary>
        private List<Error> _errors;

        private string _userId;

        private string _mbrPanTan;

        private string _mbrName;

        private string _positionHeld;

        private string _residentialStatus;

        private string _mobNo;

        private string _emailId;

        /// <summary>
        /// Flags in this record are strings, not bool, so whatever text the source sends is kept as
        /// is. Any test on them must be a string comparison, and null means the flag was never
        /// assigned.
        /// </summary>
        private string _everifyAuthFlag;

        private string _contactFlag;

        private string _activeFlag;

        private string _firstName;

        private string _lastName;

        /// <summary>
        /// Dates are kept as raw strings with no parsing or format check. Any conversion to
        /// DateTime is left to the reader and must match the text format the source used.
        /// </summary>
        private string _dateOfBirth;

        private string _gender;

        private string _profileMbrId;

        private string _dscFlag;

        /// <summary>
        /// Held as text like the other dates; checking it against the current date means parsing it
        /// first, since string order does not follow date order for most formats.
        /// </summary>
        private string _dscExpDate;

        /// <summary>
        /// Each property here and below is a plain pass-through to its backing field: the getter
        /// returns the stored value or reference itself, and the setter replaces it, with no
        /// copying, validation, trimming or change notification.
        /// </summary>
        public Header header
        {
            get
            {
                return this._header;
            }
            set
            {
                this._header = value;
            }
        }

        /// <summary>
        /// Returns the same List instance that is stored, so adding to or clearing the returned
        /// list changes this record, and assigning a list shares it with the caller.
        /// </summary>
        public List<Message> messages
        {
            get
            {
                return this._messages;
            }
            set
            {
                this._messages = value;
            }
        }

        public List<Error> errors
        {
            get
            {
                return this._errors;
            }
            set
            {
                this._errors = value;
            }
        }

        /// <summary>
        /// PrincipalContactDetail also has userId but the save record does not, so this value is
        /// not carried over when a save record is built from this one.
        /// </summary>
        public string userId
        {
            get
            {
                return this._userId;
            }
            set
            {
                this._userId = value;
            }
        }

        /// <summary>
        /// The same property name appears in PrincipalContactDetailsSave and
        /// PrincipalContactDetail, so values can move between the three records one property at a
        /// time without renaming.
        /// </summary>
        public string mbrPanTan
        {
            get
            {
                return this._mbrPanTan;
            }
            set
            {
                this._mbrPanTan = value;
            }
        }

        public string mbrName
        {
            get
            {
                return this._mbrName;
            }
            set
            {
                this._mbrName = value;
            }
        }

        public string positionHeld
        {
            get
            {
                return this._positionHeld;
            }
            set
            {
                this._positionHeld = value;
            }
        }

        public string residentialStatus
        {
            get
            {
                return this._residentialStatus;
            }
            set
            {
                this._residentialStatus = value;
            }
        }

        public string mobNo
        {
            get
            {
                return this._mobNo;
            }
            set
            {
                this._mobNo = value;
            }
        }

        public string emailId
        {
            get
            {
                return this._emailId;
            }
            set
            {
                this._emailId = value;
            }
        }

        public string everifyAuthFlag
        {
            get
            {
                return this._everifyAuthFlag;
            }
            set
            {
                this._everifyAuthFlag = value;
            }
        }

        public string contactFlag
        {
            get
            {
                return this._contactFlag;
            }
            set
            {
                this._contactFlag = value;
            }
        }

        public string activeFlag
        {
            get
            {
                return this._activeFlag;
            }
            set
            {
                this._activeFlag = value;
            }
        }

        public string firstName
        {
            get
            {
                return this._firstName;
            }
            set
            {
                this._firstName = value;
            }
        }

        public string lastName
        {
            get
            {
                return this._lastName;
            }
            set
            {
                this._lastName = value;
            }
        }

        public string dateOfBirth
        {
            get
            {
                return this._dateOfBirth;
            }
            set
            {
                this._dateOfBirth = value;
            }
        }

        public string gender
        {
            get
            {
                return this._gender;
            }
            set
            {
                this._gender = value;
            }
        }

        /// <summary>
        /// Kept as a string even where it may look numeric, so leading zeros and non-digit
        /// characters pass through unchanged and no parse can fail here.
        /// </summary>
        public string profileMbrId
        {
            get
            {
                return this._profileMbrId;
            }
            set
            {
                this._profileMbrId = value;
            }
        }

        public string dscFlag
        {
            get
            {
                return this._dscFlag;
            }
            set
            {
                this._dscFlag = value;
            }
        }

        public string dscExpDate
        {
            get
            {
                return this._dscExpDate;
            }
            set
            {
                this._dscExpDate = value;
            }
        }
    }

    /// <summary>
    /// A jurisdiction payload with no header, messages or errors members, unlike the reply records
    /// above, so it holds its payload fields alone. All nine members are strings, including the
    /// codes and numbers, so every value is stored exactly as received.
    /// </summary>
    public class JurisdictionDetails
    {
        private string _areaCd;

        private string _areaDesc;

        private string _aoType;

        /// <summary>
        /// Codes and numbers in this class are strings rather than integers, so leading zeros and
        /// mixed characters are preserved and no numeric conversion takes place.
        /// </summary>
        private string _rangeCd;

        private string _aoNo;

        private string _aoPplrName;

        private string _aoEmailId;

        private string _aoBldgId;

        private string _aoBldgDesc;

        public string areaCd
        {
            get
            {
                return this._areaCd;
            }
            set
            {
                this._areaCd = value;
            }
        }

        public string areaDesc
        {
            get
            {
                return this._areaDesc;
            }
            set
            {
                this._areaDesc = value;
            }
        }

        public string aoType
        {
            get
            {
                return this._aoType;
            }
            set
            {
                this._aoType = value;
            }
        }

        public string rangeCd
        {
            get
            {
                return this._rangeCd;
            }
            set
            {
                this._rangeCd = value;
            }
        }

        public string aoNo
        {
            get
            {
                return this._aoNo;
            }
            set
            {
                this._aoNo = value;
            }
        }

        public string aoPplrName
        {
            get
            {
                return this._aoPplrName;
            }
            set
            {
                this._aoPplrName = value;
            }
        }

        public string aoEmailId
        {
            get
            {
                return this._aoEmailId;
            }
            set
            {
                this._aoEmailId = value;
            }
        }

        public string aoBldgId
        {
            get
            {
                return this._aoBldgId;
            }
            set
            {
                this._aoBldgId = value;
            }
        }

        public string aoBldgDesc
        {
            get
            {
                return this._aoBldgDesc;
            }
            set
            {
                this._aoBldgDesc = value;
            }
        }
    }

    /// <summary>
    /// Reply wrapper for bank accounts. The same Activebank type is used for three separate lists,
    /// so an entry's group is known from which list holds it, not from a field of its own. Each
    /// entry still has its own status and activeFlag strings, and nothing here keeps those in step
    /// with the list the entry sits in.
    /// </summary>
    public class BankMasterDetails
    {
        private Header _header;

        private List<Message> _messages;

        private List<Error> _errors;

        private string _reqId;

        /// <summary>
        /// Each of the three lists may be null if never assigned, and a null list differs from an
        /// empty one. Code that walks all three needs a null check on each.
        /// </summary>
        private List<Activebank> _activeBank;

        private List<Activebank> _inActiveBank;

        private List<Activebank> _failedBank;

        /// <summary>
        /// Both the wrapper and every Activebank have a transactionNo; they are separate fields and
        /// nothing here relates or synchronizes them.
        /// </summary>
        private string _transactionNo;

        public Header header
        {
            get
            {
                return this._header;
            }
            set
            {
                this._header = value;
            }
        }

        public List<Message> messages
        {
            get
            {
                return this._messages;
            }
            set
            {
                this._messages = value;
            }
        }

        public List<Error> errors
        {
            get
            {
                return this._errors;
            }
            set
            {
                this._errors = value;
            }
        }

        public string reqId
        {
            get
            {
                return this._reqId;
            }
            set
            {
                this._reqId = value;
            }
        }

        public List<Activebank> activeBank
        {
            get
            {
                return this._activeBank;
            }
            set
            {
                this._activeBank = value;
            }
        }

        public List<Activebank> inActiveBank
        {
            get
            {
                return this._inActiveBank;
            }
            set
            {
                this._inActiveBank = value;
            }
        }

        public List<Activebank> failedBank
        {
            get
            {
                return this._failedBank;
            }
            set
            {
                this._failedBank = value;
            }
        }

        public string transactionNo
        {
            get
            {
                return this._transactionNo;
            }
            set
            {
                this._transactionNo = value;
            }
        }
    }

    /// <summary>
    /// One bank-account entry, used for the active, inactive and failed lists alike despite its
    /// name. It repeats the header, messages and errors members of the wrapper, so each account can
    /// carry its own messages apart from the wrapper's. Most members are strings. bankPanLinkingId,
    /// refundNominationTmstmp and associatedPanCount are value types, so they read as zero when not
    /// supplied rather than null.
    /// </summary>
    public class Activebank
    {
        private Header _header;

        private List<Message> _messages;

        private List<Error> _errors;

        private string _uniqueReqId;

        private string _entityNum;

        /// <summary>
        /// Kept as text, so an account number with leading zeros survives intact; converting it to
        /// a numeric type would drop them and could overflow on long numbers.
        /// </summary>
        private string _bankAcctNum;

        private string _entityType;

        private string _accountType;

        private string _ifscCd;

        private string _bankName;

        private string _bankBrnchTxt;

        private string _nameAsPerBank;

        private string _mobileNo;

        private string _emailId;

        /// <summary>
        /// Free text with no enumeration behind it here; code that branches on it must compare
        /// exact strings and decide how to treat null or unknown values.
        /// </summary>
        private string _status;

        private string _submitDt;

        private string _validDt;

        /// <summary>
        /// Like the other flags in this class (evcFlag, mobileVerFlag, panVerFlag,
        /// nameMatchingFlag, activeFlag), a string rather than bool. Null, empty and any spelling
        /// the source uses are all kept as received.
        /// </summary>
        private string _refundFlag;

        private string _evcFlag;

        private string _isMigrated;

        private string _validatedBy;

        private string _mobileVerFlag;

        private string _transactionNo;

        private string _panVerFlag;

        private string _accountHolderType;

        private string _nameMatchingFlag;

        /// <summary>
        /// An int, so a missing value reads as 0 and cannot be told apart from a real 0. A value
        /// outside the Int32 range cannot be stored in this field.
        /// </summary>
        private int _bankPanLinkingId;

        /// <summary>
        /// Held as a 64-bit integer with no conversion to a date. This code defines no unit or
        /// epoch for it, so any DateTime conversion must take those from the source. The value is
        /// zero when it is absent.
        /// </summary>
        private long _refundNominationTmstmp;

        /// <summary>
        /// A count stored as int. Zero means either that there are none or that the value was not
        /// supplied, since nothing distinguishes the two.
        /// </summary>
        private int _associatedPanCount;

        /// <summary>
        /// A string separate from validDt, status and activeFlag; nothing in this class ties these
        /// validity-related members together or checks them against each other.
        /// </summary>
        private string _accValidity;

        private string _activeFlag;

        public Header header
        {
            get
            {
                return this._header;
            }
            set
            {
                this._header = value;
            }
        }

        public List<Message> messages
        {
            get
            {
                return this._messages;
            }
            set
            {
                this._messages = value;
            }
        }

        public List<Error> errors
        {
            get
            {
                return this._errors;
            }
            set
            {
                this._errors = value;
            }
        }

        public string uniqueReqId
        {
            get
            {
                return this._uniqueReqId;
            }
            set
            {
                this._uniqueReqId = value;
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

        public string bankAcctNum
        {
            get
            {
                return this._bankAcctNum;
            }
            set
            {
                this._bankAcctNum = value;
            }
        }

        public string entityType
        {
            get
            {
                return this._entityType;
            }
            set
            {
                this._entityType = value;
            }
        }

        public string accountType
        {
            get
            {
                return this._accountType;
            }
            set
            {
                this._accountType = value;
            }
        }

        public string ifscCd
        {
            get
            {
                return this._ifscCd;
            }
            set
            {
                this._ifscCd = value;
            }
        }

        public string bankName
        {
            get
            {
                return this._bankName;
            }
            set
            {
                this._bankName = value;
            }
        }

        public string bankBrnchTxt
        {
            get
            {
                return this._bankBrnchTxt;
            }
            set
            {
                this._bankBrnchTxt = value;
            }
        }

        public string nameAsPerBank
        {
            get
            {
                return this._nameAsPerBank;
            }
            set
            {
                this._nameAsPerBank = value;
            }
        }

        public string mobileNo
        {
            get
            {
                return this._mobileNo;
            }
            set
            {
                this._mobileNo = value;
            }
        }

        public string emailId
        {
            get
            {
                return this._emailId;
            }
            set
            {
                this._emailId = value;
            }
        }

        public string status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
            }
        }

        public string submitDt
        {
            get
            {
                return this._submitDt;
            }
            set
            {
                this._submitDt = value;
            }
        }

        public string validDt
        {
            get
            {
                return this._validDt;
            }
            set
            {
                this._validDt = value;
            }
        }

        public string refundFlag
        {
            get
            {
                return this._refundFlag;
            }
            set
            {
                this._refundFlag = value;
            }
        }

        public string evcFlag
        {
            get
            {
                return this._evcFlag;
            }
            set
            {
                this._evcFlag = value;
            }
        }

        public string isMigrated
        {
            get
            {
                return this._isMigrated;
            }
            set
            {
                this._isMigrated = value;
            }
        }

        public string validatedBy
        {
            get
            {
                return this._validatedBy;
            }
            set
            {
                this._validatedBy = value;
            }
        }

        public string mobileVerFlag
        {
            get
            {
                return this._mobileVerFlag;
            }
            set
            {
                this._mobileVerFlag = value;
            }
        }

        public string transactionNo
        {
            get
            {
                return this._transactionNo;
            }
            set
            {
                this._transactionNo = value;
            }
        }

        public string panVerFlag
        {
            get
            {
                return this._panVerFlag;
            }
            set
            {
                this._panVerFlag = value;
            }
        }

        public string accountHolderType
        {
            get
            {
                return this._accountHolderType;
            }
            set
            {
                this._accountHolderType = value;
            }
        }

        public string nameMatchingFlag
        {
            get
            {
                return this._nameMatchingFlag;
            }
            set
            {
                this._nameMatchingFlag = value;
            }
        }

        public int bankPanLinkingId
        {
            get
            {
                return this._bankPanLinkingId;
            }
            set
            {
                this._bankPanLinkingId = value;
            }
        }

        public long refundNominationTmstmp
        {
            get
            {
                return this._refundNominationTmstmp;
            }
            set
            {
                this._refundNominationTmstmp = value;
            }
        }

        public int associatedPanCount
        {
            get
            {
                return this._associatedPanCount;
            }
            set
            {
                this._associatedPanCount = value;
            }
        }

        public string accValidity
        {
            get
            {
                return this._accValidity;
            }
            set
            {
                this._accValidity = value;
            }
        }

        public string activeFlag
        {
            get
            {
                return this._activeFlag;
            }
            set
            {
                this._activeFlag = value;
            }
        }
    }

    /// <summary>
    /// Holds no header, messages or errors: only the values to send plus serviceName, which no
    /// other record here has. Its nine other members match same-named properties in KeyPersonMaster
    /// and PrincipalContactDetail, so it can be filled by copying those one by one. It has no
    /// userId, activeFlag or transactionNo, so those are not carried when copying.
    /// </summary>
    public class PrincipalContactDetailsSave
    {
        /// <summary>
        /// The only member with no counterpart in the other records, so it must be set by the
        /// caller separately; it stays null if the caller forgets.
        /// </summary>
        private string _serviceName;

        private string _mbrPanTan;

        private string _lastName;

        private string _firstName;

        private string _mbrName;

        private string _dscFlag;

        /// <summary>
        /// Text like everywhere else; when copied from a reply it keeps that reply's format
        /// unchanged, since no conversion happens here.
        /// </summary>
        private string _dscExpDate;

        private string _everifyAuthFlag;

        private string _contactFlag;

        private string _residentialStatus;

        public string serviceName
        {
            get
            {
                return this._serviceName;
            }
            set
            {
                this._serviceName = value;
            }
        }

        public string mbrPanTan
        {
            get
            {
                return this._mbrPanTan;
            }
            set
            {
                this._mbrPanTan = value;
            }
        }

        public string lastName
        {
            get
            {
                return this._lastName;
            }
            set
            {
                this._lastName = value;
            }
        }

        public string firstName
        {
            get
            {
                return this._firstName;
            }
            set
            {
                this._firstName = value;
            }
        }

        public string mbrName
        {
            get
            {
                return this._mbrName;
            }
            set
            {
                this._mbrName = value;
            }
        }

        public string dscFlag
        {
            get
            {
                return this._dscFlag;
            }
            set
            {
                this._dscFlag = value;
            }
        }

        public string dscExpDate
        {
            get
            {
                return this._dscExpDate;
            }
            set
            {
                this._dscExpDate = value;
            }
        }

        public string everifyAuthFlag
        {
            get
            {
                return this._everifyAuthFlag;
            }
            set
            {
                this._everifyAuthFlag = value;
            }
        }

        public string contactFlag
        {
            get
            {
                return this._contactFlag;
            }
            set
            {
                this._contactFlag = value;
            }
        }

        public string residentialStatus
        {
            get
            {
                return this._residentialStatus;
            }
            set
            {
                this._residentialStatus = value;
            }
        }
    }

    /// <summary>
    /// Reply for a principal contact. It uses PrincipalContactDetailHeader and
    /// PrincipalContactDetailMessage rather than the Header and Message types of the other replies,
    /// but shares Error with them. Code written against List&lt;Message&gt; therefore cannot take
    /// this messages list. Compared with KeyPersonMaster it adds transactionNo and lacks the phone,
    /// email, birth date, gender, position and profile fields.
    /// </summary>
    public class PrincipalContactDetail
    {
        /// <summary>
        /// A different type from Header, so it cannot be assigned from, or to, the header of
        /// KeyPersonMaster, BankMasterDetails or Activebank.
        /// </summary>
        private PrincipalContactDetailHeader _header;

        /// <summary>
        /// Null until assigned, like every list here. Each entry's fieldName is typed object, so
        /// reading it as text needs a type check.
        /// </summary>
        private List<PrincipalContactDetailMessage> _messages;

        private List<Error> _errors;

        private string _userId;

        private string _mbrPanTan;

        private string _mbrName;

        private string _dscFlag;

        private string _residentialStatus;

        private string _everifyAuthFlag;

        private string _contactFlag;

        private string _activeFlag;

        private string _firstName;

        private string _lastName;

        private string _dscExpDate;

        /// <summary>
        /// Present here and in BankMasterDetails and Activebank but absent from KeyPersonMaster and
        /// the save record, so it cannot be filled by copying from either of those.
        /// </summary>
        private string _transactionNo;

        public PrincipalContactDetailHeader header
        {
            get
            {
                return this._header;
            }
            set
            {
                this._header = value;
            }
        }

        public List<PrincipalContactDetailMessage> messages
        {
            get
            {
                return this._messages;
            }
            set
            {
                this._messages = value;
            }
        }

        public List<Error> errors
        {
            get
            {
                return this._errors;
            }
            set
            {
                this._errors = value;
            }
        }

        public string userId
        {
            get
            {
                return this._userId;
            }
            set
            {
                this._userId = value;
            }
        }

        public string mbrPanTan
        {
            get
            {
                return this._mbrPanTan;
            }
            set
            {
                this._mbrPanTan = value;
            }
        }

        public string mbrName
        {
            get
            {
                return this._mbrName;
            }
            set
            {
                this._mbrName = value;
            }
        }

        public string dscFlag
        {
            get
            {
                return this._dscFlag;
            }
            set
            {
                this._dscFlag = value;
            }
        }

        public string residentialStatus
        {
            get
            {
                return this._residentialStatus;
            }
            set
            {
                this._residentialStatus = value;
            }
        }

        public string everifyAuthFlag
        {
            get
            {
                return this._everifyAuthFlag;
            }
            set
            {
                this._everifyAuthFlag = value;
            }
        }

        public string contactFlag
        {
            get
            {
                return this._contactFlag;
            }
            set
            {
                this._contactFlag = value;
            }
        }

        public string activeFlag
        {
            get
            {
                return this._activeFlag;
            }
            set
            {
                this._activeFlag = value;
            }
        }

        public string firstName
        {
            get
            {
                return this._firstName;
            }
            set
            {
                this._firstName = value;
            }
        }

        public string lastName
        {
            get
            {
                return this._lastName;
            }
            set
            {
                this._lastName = value;
            }
        }

        public string dscExpDate
        {
            get
            {
                return this._dscExpDate;
            }
            set
            {
                this._dscExpDate = value;
            }
        }

        public string transactionNo
        {
            get
            {
                return this._transactionNo;
            }
            set
            {
                this._transactionNo = value;
            }
        }
    }

    /// <summary>
    /// Header shape with a single member typed object, so any value (null, text, number or a nested
    /// object) can be stored here. Code reading it has to check its runtime type before use.
    /// </summary>
    public class PrincipalContactDetailHeader
    {
        private object _formName;

        public object formName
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
    }

    /// <summary>
    /// One message entry: code, type and desc are strings, while fieldName is typed object.
    /// fieldName may therefore be null or a non-string value and must be type-checked before it is
    /// treated as text.
    /// </summary>
    public class PrincipalContactDetailMessage
    {
        private string _code;

        private string _type;

        private string _desc;

        private object _fieldName;

        public string code
        {
            get
            {
                return this._code;
            }
            set
            {
                this._code = value;
            }
        }

        public string type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        public string desc
        {
            get
            {
                return this._desc;
            }
            set
            {
                this._desc = value;
            }
        }

        public object fieldName
        {
            get
            {
                return this._fieldName;
            }
            set
            {
                this._fieldName = value;
            }
        }
    }

    /// <summary>
    /// Single-member wrapper around a list of strings. The class and its property differ only in
    /// letter case, which C# allows. The list is null until assigned, and an empty list means there
    /// are no entries to choose from.
    /// </summary>
    public class TokenList
    {
        private List<string> _tokenList;

        public List<string> tokenList
        {
            get
            {
                return this._tokenList;
            }
            set
            {
                this._tokenList = value;
            }
        }
    }

    /// <summary>
    /// Wrapper for the certificate list. With no constructor the list starts null, so code choosing
    /// a certificate has to handle both a null list and an empty one before indexing into it.
    /// </summary>
    public class DscCertificates
    {
        private List<Certificatelist> _certificateList;

        public List<Certificatelist> certificateList
        {
            get
            {
                return this._certificateList;
            }
            set
            {
                this._certificateList = value;
            }
        }
    }

    /// <summary>
    /// One certificate entry despite the plural-looking name; all four members are strings. Nothing
    /// here enforces unique certificateId values across a list, so duplicate entries are kept as
    /// given, and a lookup by id returns whichever match it meets first.
    /// </summary>
    public class Certificatelist
    {
        private string _certificateName;

        private string _certificateId;

        private string _commonName;

        /// <summary>
        /// A string, not a number or enum, so any filtering or ordering by class is a string
        /// comparison, and "2" sorts after "10" under ordinal order.
        /// </summary>
        private string _certClass;

        public string certificateName
        {
            get
            {
                return this._certificateName;
            }
            set
            {
                this._certificateName = value;
            }
        }

        public string certificateId
        {
            get
            {
                return this._certificateId;
            }
            set
            {
                this._certificateId = value;
            }
        }

        public string commonName
        {
            get
            {
                return this._commonName;
            }
            set
            {
                this._commonName = value;
            }
        }

        public string certClass
        {
            get
            {
                return this._certClass;
            }
            set
            {
                this._certClass = value;
            }
        }
    }

}
