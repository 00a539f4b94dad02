/*
 * Holds the reply to the certificate verification step: the shared Header, Message and Error
 * lists, and six string results including transactionNo, verMode, dscId and ackNum. Its first
 * three members match those of VerifyTdsReturnResponse and LoginStep1Class. The classes share no
 * base type or interface, though, so code can treat these replies alike only through matching
 * property names.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    public class VerifyDscResponse
    {
        private Header _header;
        /// <summary>
        /// Both lists start null, and nothing here replaces null with an empty list, so readers
        /// must check before iterating.
        /// </summary>
        private List<Message> _messages;
        private List<Error> _errors;
        private string _transactionNo;
        /// <summary>
        /// verMode and selectionFlag are plain strings, so any test of them is a string comparison,
        /// sensitive to case and spacing.
        /// </summary>
        private string _verMode;
        private string _dscId;
        private string _ackNum;
        private string _moduleCode;
        private string _selectionFlag;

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

        public string moduleCode
        {
            get
            {
                return this._moduleCode;
            }
            set
            {
                this._moduleCode = value;
            }
        }

        public string selectionFlag
        {
            get
            {
                return this._selectionFlag;
            }
            set
            {
                this._selectionFlag = value;
            }
        }
    }
}
