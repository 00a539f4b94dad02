/*
 * Holds the reply to the first login step: the shared Header, Message and Error lists, and
 * nineteen string fields. Their names cover entity, role, several flags, contact details, login
 * options and an image. All properties read and write their backing fields directly, with no
 * parsing. Every flag and identifier therefore arrives as text, and nothing here fills in
 * defaults.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// It has no base type and no constructor of its own; it shares header, messages and errors
    /// with the verification responses only through matching names and types.
    /// </summary>
    public class LoginStep1Class
    {
        private Header _header;
        /// <summary>
        /// _messages and _errors stay null on a new instance because nothing here creates an empty
        /// list, so guard every loop over them.
        /// </summary>
        private List<Message> _messages;
        private List<Error> _errors;
        /// <summary>
        /// A string here, whereas VerifyTdsReturnResponse declares reqId as object, so a value
        /// moved from that type into this one needs a cast or conversion.
        /// </summary>
        private string _reqId;
        private string _entity;
        private string _entityType;
        private string _role;
        /// <summary>
        /// uidValdtnFlg, aadhaarMobileValidated and the other flag-like fields are strings, not
        /// bools, so null, an empty string and each spelling of a value are separate states the
        /// caller must handle.
        /// </summary>
        private string _uidValdtnFlg;
        private string _aadhaarMobileValidated;
        private string _secAccssMsg;
        private string _imagePath;
        private string _secLoginOptions;
        private string _aadhaarLinkedWithUserId;
        private string _exemptedPan;
        private string _userConsent;
        /// <summary>
        /// imgByte is held as one string rather than a byte array; nothing in this class converts
        /// it, so any decoding is left to whatever reads it.
        /// </summary>
        private string _imgByte;
        private string _userType;
        /// <summary>
        /// passValdtnFlg is also a string, so checks against it are text comparisons rather than
        /// boolean tests.
        /// </summary>
        private string _passValdtnFlg;
        private string _mobileNo;
        private string _email;
        /// <summary>
        /// lastLoginSuccessFlag is a string too, and null, meaning never set, differs from any
        /// value a caller might compare it against.
        /// </summary>
        private string _lastLoginSuccessFlag;
        /// <summary>
        /// _clientIp is the last field; its property at the end of the class returns it unchanged,
        /// with no format check.
        /// </summary>
        private string _clientIp;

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

        public string entity
        {
            get
            {
                return this._entity;
            }
            set
            {
                this._entity = value;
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

        public string role
        {
            get
            {
                return this._role;
            }
            set
            {
                this._role = value;
            }
        }

        public string uidValdtnFlg
        {
            get
            {
                return this._uidValdtnFlg;
            }
            set
            {
                this._uidValdtnFlg = value;
            }
        }

        public string aadhaarMobileValidated
        {
            get
            {
                return this._aadhaarMobileValidated;
            }
            set
            {
                this._aadhaarMobileValidated = value;
            }
        }

        public string secAccssMsg
        {
            get
            {
                return this._secAccssMsg;
            }
            set
            {
                this._secAccssMsg = value;
            }
        }

        public string imagePath
        {
            get
            {
                return this._imagePath;
            }
            set
            {
                this._imagePath = value;
            }
        }

        public string secLoginOptions
        {
            get
            {
                return this._secLoginOptions;
            }
            set
            {
                this._secLoginOptions = value;
            }
        }

        public string aadhaarLinkedWithUserId
        {
            get
            {
                return this._aadhaarLinkedWithUserId;
            }
            set
            {
                this._aadhaarLinkedWithUserId = value;
            }
        }

        public string exemptedPan
        {
            get
            {
                return this._exemptedPan;
            }
            set
            {
                this._exemptedPan = value;
            }
        }

        public string userConsent
        {
            get
            {
                return this._userConsent;
            }
            set
            {
                this._userConsent = value;
            }
        }

        public string imgByte
        {
            get
            {
                return this._imgByte;
            }
            set
            {
                this._imgByte = value;
            }
        }

        public string userType
        {
            get
            {
                return this._userType;
            }
            set
            {
                this._userType = value;
            }
        }

        public string passValdtnFlg
        {
            get
            {
                return this._passValdtnFlg;
            }
            set
            {
                this._passValdtnFlg = value;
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

        public string email
        {
            get
            {
                return this._email;
            }
            set
            {
                this._email = value;
            }
        }

        public string lastLoginSuccessFlag
        {
            get
            {
                return this._lastLoginSuccessFlag;
            }
            set
            {
                this._lastLoginSuccessFlag = value;
            }
        }

        public string clientIp
        {
            get
            {
                return this._clientIp;
            }
            set
            {
                this._clientIp = value;
            }
        }
    }
}
