/*
 * Holds the reply to the tax-deduction return verification step: the shared Header, lists of
 * Message and Error records, and results such as txnId, dataToSign, returnURL and ackNum. Every
 * property passes straight through to its backing field, so the object reports exactly what was
 * assigned. The using directive is there for List<T>.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    public class VerifyTdsReturnResponse
    {
        private Header _header;
        /// <summary>
        /// _messages and _errors are never created here, so both are null on a new instance; check
        /// for null before counting or looping over them.
        /// </summary>
        private List<Message> _messages;
        private List<Error> _errors;
        /// <summary>
        /// reqId is typed object, unlike the string reqId in LoginStep1Class, so it can hold any
        /// value and must be cast or converted before it is used as text.
        /// </summary>
        private object _reqId;
        private string _txnId;
        private string _dataToSign;
        private string _returnURL;
        /// <summary>
        /// _showPopUp and _dscCommenced are bools that default to false, so an instance where they
        /// were never set looks the same as one where they were set to false.
        /// </summary>
        private bool _showPopUp;
        private bool _dscCommenced;
        private string _ackNum;
        private string _registeredDataResponse;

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

        public object reqId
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

        public string txnId
        {
            get
            {
                return this._txnId;
            }
            set
            {
                this._txnId = value;
            }
        }

        public string dataToSign
        {
            get
            {
                return this._dataToSign;
            }
            set
            {
                this._dataToSign = value;
            }
        }

        public string returnURL
        {
            get
            {
                return this._returnURL;
            }
            set
            {
                this._returnURL = value;
            }
        }

        public bool showPopUp
        {
            get
            {
                return this._showPopUp;
            }
            set
            {
                this._showPopUp = value;
            }
        }

        public bool dscCommenced
        {
            get
            {
                return this._dscCommenced;
            }
            set
            {
                this._dscCommenced = value;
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

        public string registeredDataResponse
        {
            get
            {
                return this._registeredDataResponse;
            }
            set
            {
                this._registeredDataResponse = value;
            }
        }
    }
}
