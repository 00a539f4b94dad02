/*
 * Holds every value sent for the tax-deduction return verification step in one mutable object: a
 * shared Header plus seventeen string fields. Each field has a property that reads and writes it
 * directly. Nothing is checked, trimmed or defaulted, so an unset field stays null and later code
 * reads back exactly what a caller assigned. The class has the same certificate and user fields as
 * RegisterDsc and adds foreignEmailId and dscId. It takes the shared Header, whose formName is
 * typed object, rather than RegisterDscHeader.
 */
namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// It has only the implicit public parameterless constructor, so a new instance has every field
    /// null until the caller sets header and each needed string.
    /// </summary>
    public class VerifyTdsReturnRequest
    {
        /// <summary>
        /// Stays null until assigned. Its type is the Header declared in TanCreationResponse.cs, so
        /// a change to Header also changes this request and every response that embeds it.
        /// </summary>
        private Header _header;
        private string _responseData;
        private string _tokenName;
        private string _certificateId;
        private string _userInfo;
        /// <summary>
        /// foreignEmailId and dscId are the only fields here that RegisterDsc lacks; every other
        /// field has a counterpart there with the same name.
        /// </summary>
        private string _foreignEmailId;
        private string _IpAddress;
        private string _commonName;
        private string _certClass;
        private string _mobNo;
        private string _emailId;
        private string _dscId;
        private string _requestType;
        private string _rolecode;
        private string _loggedInPan;
        private string _loggedInUserInfo;
        private string _userName;
        private string _serviceName;

        /// <summary>
        /// The getter returns the stored reference itself, so setting formName on the returned
        /// Header also changes what this request holds.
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

        public string responseData
        {
            get
            {
                return this._responseData;
            }
            set
            {
                this._responseData = value;
            }
        }

        public string tokenName
        {
            get
            {
                return this._tokenName;
            }
            set
            {
                this._tokenName = value;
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

        public string userInfo
        {
            get
            {
                return this._userInfo;
            }
            set
            {
                this._userInfo = value;
            }
        }

        public string foreignEmailId
        {
            get
            {
                return this._foreignEmailId;
            }
            set
            {
                this._foreignEmailId = value;
            }
        }

        /// <summary>
        /// Unlike every other member, IpAddress and its field begin with a capital I, so any
        /// case-sensitive lookup by name must use that exact casing.
        /// </summary>
        public string IpAddress
        {
            get
            {
                return this._IpAddress;
            }
            set
            {
                this._IpAddress = value;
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

        public string dscId
        {
            get
            {
                return this._dscId;
            }
            set
            {
                this._dscId = value;
            }
        }

        public string requestType
        {
            get
            {
                return this._requestType;
            }
            set
            {
                this._requestType = value;
            }
        }

        public string rolecode
        {
            get
            {
                return this._rolecode;
            }
            set
            {
                this._rolecode = value;
            }
        }

        public string loggedInPan
        {
            get
            {
                return this._loggedInPan;
            }
            set
            {
                this._loggedInPan = value;
            }
        }

        public string loggedInUserInfo
        {
            get
            {
                return this._loggedInUserInfo;
            }
            set
            {
                this._loggedInUserInfo = value;
            }
        }

        public string userName
        {
            get
            {
                return this._userName;
            }
            set
            {
                this._userName = value;
            }
        }

        /// <summary>
        /// Like every other property here, its setter accepts null or an empty string without
        /// complaint.
        /// </summary>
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
    }
}
