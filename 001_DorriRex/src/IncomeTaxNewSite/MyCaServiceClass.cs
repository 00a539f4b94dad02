/*
 * Holds the reply about a tax accountant's service link for a client: the shared header, message
 * and error lists, identifiers for the link, entity and accountant, the accountant's name, status,
 * transaction number, a validity window and a list count. It repeats the CaLinkResult fields
 * except assignDt and adds assesseCaId, the two validity dates and listCount. Every member is a
 * plain get/set over a string field with no checks.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class MyCaServiceClass
    {
        private Header headerField;
        private System.Collections.Generic.List<Message> messagesField;
        private System.Collections.Generic.List<Error> errorsField;
        private string assesseCaIdField;
        private string entityNumField;
        private string caUserIdField;
        private string entityTypeField;
        private string caNameField;
        /// <summary>
        /// status is compared as text by whoever reads it, and nothing here limits it to a set of
        /// values.
        /// </summary>
        private string statusField;
        private string transactionNoField;
        /// <summary>
        /// validFromDt and validToDt are text in whatever format they arrive, and nothing checks
        /// that the start comes before the end. A test of whether a given day falls in the window
        /// needs both parsed first and a rule for a null end.
        /// </summary>
        private string validFromDtField;
        private string validToDtField;
        /// <summary>
        /// listCount is a string even though it reads as a count, and this class carries no list
        /// besides messages and errors for it to describe. A caller needing a number must parse it
        /// and handle null or non-numeric text.
        /// </summary>
        private string listCountField;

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

        public string assesseCaId
        {
            get
            {
                return assesseCaIdField;
            }
            set
            {
                assesseCaIdField = value;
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

        public string validFromDt
        {
            get
            {
                return validFromDtField;
            }
            set
            {
                validFromDtField = value;
            }
        }

        public string validToDt
        {
            get
            {
                return validToDtField;
            }
            set
            {
                validToDtField = value;
            }
        }

        public string listCount
        {
            get
            {
                return listCountField;
            }
            set
            {
                listCountField = value;
            }
        }
    }
}
