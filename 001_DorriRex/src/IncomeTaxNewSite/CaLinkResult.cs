/*
 * Holds the reply to linking a client to a tax accountant: the shared header, message and error
 * lists, then an entity number and type, the accountant's user id and name, the assignment date,
 * status and transaction number. All values are strings kept behind plain get/set pairs with no
 * checks.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class CaLinkResult
    {
        private Header headerField;
        private System.Collections.Generic.List<Message> messagesField;
        private System.Collections.Generic.List<Error> errorsField;
        /// <summary>
        /// entityNum and caUserId are strings, so any leading zeros or letters in them are kept as
        /// given rather than lost to numeric parsing.
        /// </summary>
        private string entityNumField;
        private string caUserIdField;
        private string entityTypeField;
        private string caNameField;
        /// <summary>
        /// assignDt is kept as text in whatever format it was given. Any date arithmetic or
        /// ordering needs the caller to parse it first, because a string comparison only orders
        /// dates correctly for formats that sort that way.
        /// </summary>
        private string assignDtField;
        private string statusField;
        /// <summary>
        /// transactionNo, like the same-named member on the other reply classes, is a plain string
        /// with no format enforced; a missing value reads null.
        /// </summary>
        private string transactionNoField;

        public Header header
        {
            get
            {
                return headerField;
            }
            set
            {
                headerField = value;
            }
        }

        public System.Collections.Generic.List<Message> messages
        {
            get
            {
                return messagesField;
            }
            set
            {
                messagesField = value;
            }
        }

        public System.Collections.Generic.List<Error> errors
        {
            get
            {
                return errorsField;
            }
            set
            {
                errorsField = value;
            }
        }

        public string entityNum
        {
            get
            {
                return entityNumField;
            }
            set
            {
                entityNumField = value;
            }
        }

        public string caUserId
        {
            get
            {
                return caUserIdField;
            }
            set
            {
                caUserIdField = value;
            }
        }

        public string entityType
        {
            get
            {
                return entityTypeField;
            }
            set
            {
                entityTypeField = value;
            }
        }

        public string caName
        {
            get
            {
                return caNameField;
            }
            set
            {
                caNameField = value;
            }
        }

        public string assignDt
        {
            get
            {
                return assignDtField;
            }
            set
            {
                assignDtField = value;
            }
        }

        public string status
        {
            get
            {
                return statusField;
            }
            set
            {
                statusField = value;
            }
        }

        public string transactionNo
        {
            get
            {
                return transactionNoField;
            }
            set
            {
                transactionNoField = value;
            }
        }
    }
}
