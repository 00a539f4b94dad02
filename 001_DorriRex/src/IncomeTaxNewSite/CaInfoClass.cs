/*
 * Holds the reply describing a tax accountant's account: the shared header, message and error
 * lists, then the user id, first and last name, status, migration flag and mbrNum. Every value is
 * a string stored through a plain get/set with no checks or conversion.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class CaInfoClass
    {
        private Header headerField;
        /// <summary>
        /// The message and error lists are null until assigned, so a reply with neither reads null
        /// rather than empty and must be checked before use.
        /// </summary>
        private System.Collections.Generic.List<Message> messagesField;
        private System.Collections.Generic.List<Error> errorsField;
        private string userIdField;
        private string firstNameField;
        private string lastNameField;
        /// <summary>
        /// status and isMigrated are free text, so any test on them is a string comparison made by
        /// the caller, and a missing value reads null.
        /// </summary>
        private string statusField;
        private string isMigratedField;
        private string mbrNumField;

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

        public string userId
        {
            get
            {
                return userIdField;
            }
            set
            {
                userIdField = value;
            }
        }

        public string firstName
        {
            get
            {
                return firstNameField;
            }
            set
            {
                firstNameField = value;
            }
        }

        /// <summary>
        /// firstName and lastName are kept apart, so building a full name is left to the caller,
        /// which must allow for either being null.
        /// </summary>
        public string lastName
        {
            get
            {
                return lastNameField;
            }
            set
            {
                lastNameField = value;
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

        public string mbrNum
        {
            get
            {
                return mbrNumField;
            }
            set
            {
                mbrNumField = value;
            }
        }
    }
}
