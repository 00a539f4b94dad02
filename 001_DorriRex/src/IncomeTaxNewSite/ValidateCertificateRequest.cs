/*
 * Holds the values sent when registering a digital signing certificate. A RegisterDsc carries
 * fifteen string fields and its own RegisterDscHeader, whose formName is a string. Each property
 * reads and writes its field with no checks, so unset values stay null. RegisterDsc has the same
 * fields as VerifyTdsReturnRequest except foreignEmailId and dscId. It uses RegisterDscHeader
 * instead of the shared Header, so one header instance cannot serve both request types.
 */
namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// A new RegisterDsc comes from the implicit parameterless constructor with header null, so the
    /// header has to be created and assigned separately.
    /// </summary>
    public class RegisterDsc
    {
        /// <summary>
        /// Typed RegisterDscHeader rather than Header, so a Header object cannot be assigned here,
        /// and formName can hold only a string.
        /// </summary>
        private RegisterDscHeader _header;
        private string _responseData;
        private string _tokenName;
        private string _certificateId;
        private string _userInfo;
        private string _loggedInPan;
        private string _loggedInUserInfo;
        private string _commonName;
        private string _certClass;
        private string _mobNo;
        private string _emailId;
        private string _requestType;
        /// <summary>
        /// _IpAddress begins with a capital I, the only member here that does not start in
        /// lowercase, so case-sensitive lookups by name must match it exactly.
        /// </summary>
        private string _IpAddress;
        private string _rolecode;
        private string _userName;
        private string _serviceName;

        /// <summary>
        /// Returns the stored header reference, so edits to its formName through this getter show
        /// up in the request.
        /// </summary>
        public RegisterDscHeader header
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

    /// <summary>
    /// It has one string field, formName, which is null on a new instance until set; among these
    /// types only RegisterDsc refers to it.
    /// </summary>
    public class RegisterDscHeader
    {
        private string _formName;

        /// <summary>
        /// Unlike Header.formName, which is object, this property takes only strings, so a number
        /// or any other value must be converted before it is assigned.
        /// </summary>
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
    }
}
