/*
 * Holds the reply to a profile address update: the shared header, message and error lists, and
 * three string values for status, migration and transaction number. Each property is a plain
 * get/set over a private field with no checks, so whatever code fills it decides the values.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class UpdateProfileAddressResponse
    {
        private Header headerField;
        private System.Collections.Generic.List<Message> messagesField;
        private System.Collections.Generic.List<Error> errorsField;
        /// <summary>
        /// Status, the migration flag and the transaction number are all kept as text. Nothing here
        /// parses them, so callers compare strings and must allow for null when the reply omits a
        /// value.
        /// </summary>
        private string statusField;
        private string isMigratedField;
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

        public string isMigrated
        {
            get
            {
                return isMigratedField;
            }
            set
            {
                isMigratedField = value;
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
