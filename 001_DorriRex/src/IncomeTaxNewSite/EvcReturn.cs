/*
 * Describes the outcome of an electronic verification attempt as one flat data object. It holds a
 * header, lists of messages and errors, and a set of status strings and counts. Every property
 * simply stores or returns its private field, so the object holds exactly what was last assigned.
 * The header and both lists start as null rather than empty, so code that inspects errors or
 * messages must check for null before iterating. The using directive is needed only for List<T>.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// The status-like members (verStatus, result, status, isActive and unRegisteredUserFlag) are
    /// strings, not bool or enum. Their meaning therefore depends on the exact text assigned, and
    /// any comparison must match that text.
    /// </summary>
    public class EvcReturn
    {
        private Header _header;

        /// <summary>
        /// This class never creates either list, so a null list and an empty list are two different
        /// states that a caller may need to treat the same way.
        /// </summary>
        private List<Message> _messages;

        private List<Error> _errors;

        private string _entityType;

        /// <summary>
        /// When never assigned, assmentYear and noOfDelay read 0, the int default.
        /// </summary>
        private int _assmentYear;

        private string _filingTypeCd;

        private string _verStatus;

        private int _noOfDelay;

        private string _unRegisteredUserFlag;

        private string _userId;

        private string _errorRemarks;

        private string _isActive;

        private string _result;

        private string _modeDesc;

        private string _aadhaarTxnId;

        private string _status;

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
        /// The getter returns the stored list itself, not a copy, so adding to or removing from the
        /// returned list changes this object's contents.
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

        public string verStatus
        {
            get
            {
                return this._verStatus;
            }
            set
            {
                this._verStatus = value;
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

        public string unRegisteredUserFlag
        {
            get
            {
                return this._unRegisteredUserFlag;
            }
            set
            {
                this._unRegisteredUserFlag = value;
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

        public string errorRemarks
        {
            get
            {
                return this._errorRemarks;
            }
            set
            {
                this._errorRemarks = value;
            }
        }

        public string isActive
        {
            get
            {
                return this._isActive;
            }
            set
            {
                this._isActive = value;
            }
        }

        public string result
        {
            get
            {
                return this._result;
            }
            set
            {
                this._result = value;
            }
        }

        public string modeDesc
        {
            get
            {
                return this._modeDesc;
            }
            set
            {
                this._modeDesc = value;
            }
        }

        /// <summary>
        /// Like the other string members, this value is returned exactly as it was stored, with no
        /// formatting applied.
        /// </summary>
        public string aadhaarTxnId
        {
            get
            {
                return this._aadhaarTxnId;
            }
            set
            {
                this._aadhaarTxnId = value;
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
    }
}
