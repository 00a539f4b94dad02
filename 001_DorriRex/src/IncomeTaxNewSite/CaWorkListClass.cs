/*
 * Holds a tax accountant's pending work list reply and the nested request records inside it.
 * CaWorkListClass wraps the shared header, message and error lists, the user id and one
 * Pendingactions object. Pendingactions splits the work into six request lists plus an int count.
 * Each Formreqlist entry pairs a process id, a list of Processlist steps, workflow and button
 * text, a pending-since value and one Clientrequestdto with the request's details. A reader walks
 * downward from pendingActions to formReqList to each entry's clientRequestDto, checking each step
 * for null, because nothing here creates child objects.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    public class CaWorkListClass
    {
        private Header headerField;
        private System.Collections.Generic.List<Message> messagesField;
        private System.Collections.Generic.List<Error> errorsField;
        /// <summary>
        /// userId is the only identity field at this level; the requests under pendingActions carry
        /// their own entityNum and caName values.
        /// </summary>
        private string userIdField;
        /// <summary>
        /// pendingActions is a single object, not a list, and it stays null until assigned. Reading
        /// pendingActions.formReqList on a reply without it throws NullReferenceException unless it
        /// is checked first.
        /// </summary>
        private Pendingactions pendingActionsField;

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

        public Pendingactions pendingActions
        {
            get
            {
                return pendingActionsField;
            }
            set
            {
                pendingActionsField = value;
            }
        }
    }

    public class Pendingactions
    {

        /// <summary>
        /// clientReqList, verifyReqList, authRepReqList and udinReqList are object arrays, so each
        /// element has only the static type object. Reading one as a record needs a cast or type
        /// test by the caller.
        /// </summary>
        private object[] clientReqListField;

        /// <summary>
        /// formReqList and filingReqList are typed lists of Formreqlist and Filingreqlist. Unlike
        /// the arrays, they can be read as records without casting, but they too are null until
        /// assigned.
        /// </summary>
        private System.Collections.Generic.List<Formreqlist> formReqListField;

        private System.Collections.Generic.List<Filingreqlist> filingReqListField;

        private object[] verifyReqListField;

        private object[] authRepReqListField;

        private object[] udinReqListField;

        /// <summary>
        /// count is an int that nothing here ties to the lengths of the six lists, so it need not
        /// equal their sum; an unset count reads 0.
        /// </summary>
        private int countField;

        public object[] clientReqList
        {
            get
            {
                return this.clientReqListField;
            }
            set
            {
                this.clientReqListField = value;
            }
        }
        public System.Collections.Generic.List<Formreqlist> formReqList
        {
            get
            {
                return this.formReqListField;
            }
            set
            {
                this.formReqListField = value;
            }
        }
        public System.Collections.Generic.List<Filingreqlist> filingReqList
        {
            get
            {
                return this.filingReqListField;
            }
            set
            {
                this.filingReqListField = value;
            }
        }
        public object[] verifyReqList
        {
            get
            {
                return this.verifyReqListField;
            }
            set
            {
                this.verifyReqListField = value;
            }
        }
        public object[] authRepReqList
        {
            get
            {
                return this.authRepReqListField;
            }
            set
            {
                this.authRepReqListField = value;
            }
        }
        public object[] udinReqList
        {
            get
            {
                return this.udinReqListField;
            }
            set
            {
                this.udinReqListField = value;
            }
        }

        public int count
        {
            get
            {
                return this.countField;
            }
            set
            {
                this.countField = value;
            }
        }
    }

    /// <summary>
    /// One pending form request. Its fields are independent, and nothing checks that processId
    /// matches anything in processList or in the nested clientRequestDto.
    /// </summary>
    public class Formreqlist
    {
        public string transactionId { get; set; }

        /// <summary>
        /// processId is an int, so an entry without one reads 0.
        /// </summary>
        private int processIdField;

        /// <summary>
        /// processList may hold several Processlist entries per request. It is null until assigned,
        /// so count it only after a null check.
        /// </summary>
        private System.Collections.Generic.List<Processlist> processListField;

        /// <summary>
        /// workflowType, actionButton and pendingSince are all plain text. pendingSince is not
        /// parsed, so working out how long a request has waited means parsing it in the caller
        /// first.
        /// </summary>
        private string workflowTypeField;

        private string actionButtonField;

        private string pendingSinceField;

        /// <summary>
        /// Each entry holds one Clientrequestdto, not a list. A null value means the detail record
        /// was not set, and callers reaching ackNum or formName through it must check first.
        /// </summary>
        private Clientrequestdto clientRequestDtoField;

        public int processId
        {
            get
            {
                return this.processIdField;
            }
            set
            {
                this.processIdField = value;
            }
        }

        public System.Collections.Generic.List<Processlist> processList
        {
            get
            {
                return this.processListField;
            }
            set
            {
                this.processListField = value;
            }
        }

        public string workflowType
        {
            get
            {
                return this.workflowTypeField;
            }
            set
            {
                this.workflowTypeField = value;
            }
        }

        public string actionButton
        {
            get
            {
                return this.actionButtonField;
            }
            set
            {
                this.actionButtonField = value;
            }
        }

        public string pendingSince
        {
            get
            {
                return this.pendingSinceField;
            }
            set
            {
                this.pendingSinceField = value;
            }
        }

        public Clientrequestdto clientRequestDto
        {
            get
            {
                return this.clientRequestDtoField;
            }
            set
            {
                this.clientRequestDtoField = value;
            }
        }
    }

    public class Clientrequestdto
    {

        /// <summary>
        /// Every detail field here is a string, including the ack number, dates, reference year and
        /// quarter; only viewFormFlg and udinFlg are bools.
        /// </summary>
        private string ackNumField;

        private string transactionNoField;

        private string entityNumField;

        /// <summary>
        /// validFromDt and validToDt are unparsed text, as on MyCaServiceClass, and no rule here
        /// keeps the start before the end.
        /// </summary>
        private string validFromDtField;

        private string validToDtField;

        private string refNumField;

        private string assesseeNameField;

        private string entityTypeField;

        private string filingTypeField;

        /// <summary>
        /// formName and filingType are text that is not limited to any set of values. Code that
        /// branches on them relies on exact string matches, including case.
        /// </summary>
        private string formNameField;

        private string requestSourceField;

        /// <summary>
        /// Contact values for the represented assessee and the reporting entity, both email and
        /// phone, are kept as given with no format check.
        /// </summary>
        private string repAssesseeEmailField;

        private string reportEntityEmailField;

        private string reportEntityPhField;

        private string reportEntityNameField;

        /// <summary>
        /// caName here is a separate copy from any caName on the link replies, and nothing here
        /// keeps them in step.
        /// </summary>
        private string caNameField;

        /// <summary>
        /// referenceYear, financialQtr and refYearType are strings, so ordering requests by year or
        /// quarter needs them parsed first. A string comparison of years works only while they have
        /// the same length and form.
        /// </summary>
        private string referenceYearField;

        private string financialQtrField;

        private string refYearTypeField;

        private string docIdField;

        /// <summary>
        /// viewFormFlg and udinFlg are bools, so a reply that leaves them out reads false, the same
        /// as an explicit false.
        /// </summary>
        private bool viewFormFlgField;

        private bool udinFlgField;

        public string ackNum
        {
            get
            {
                return this.ackNumField;
            }
            set
            {
                this.ackNumField = value;
            }
        }

        public string transactionNo
        {
            get
            {
                return this.transactionNoField;
            }
            set
            {
                this.transactionNoField = value;
            }
        }

        public string entityNum
        {
            get
            {
                return this.entityNumField;
            }
            set
            {
                this.entityNumField = value;
            }
        }

        public string validFromDt
        {
            get
            {
                return this.validFromDtField;
            }
            set
            {
                this.validFromDtField = value;
            }
        }

        public string validToDt
        {
            get
            {
                return this.validToDtField;
            }
            set
            {
                this.validToDtField = value;
            }
        }

        public string refNum
        {
            get
            {
                return this.refNumField;
            }
            set
            {
                this.refNumField = value;
            }
        }

        public string assesseeName
        {
            get
            {
                return this.assesseeNameField;
            }
            set
            {
                this.assesseeNameField = value;
            }
        }

        public string entityType
        {
            get
            {
                return this.entityTypeField;
            }
            set
            {
                this.entityTypeField = value;
            }
        }

        public string filingType
        {
            get
            {
                return this.filingTypeField;
            }
            set
            {
                this.filingTypeField = value;
            }
        }

        public string formName
        {
            get
            {
                return this.formNameField;
            }
            set
            {
                this.formNameField = value;
            }
        }

        public string requestSource
        {
            get
            {
                return this.requestSourceField;
            }
            set
            {
                this.requestSourceField = value;
            }
        }

        public string repAssesseeEmail
        {
            get
            {
                return this.repAssesseeEmailField;
            }
            set
            {
                this.repAssesseeEmailField = value;
            }
        }

        public string reportEntityEmail
        {
            get
            {
                return this.reportEntityEmailField;
            }
            set
            {
                this.reportEntityEmailField = value;
            }
        }

        public string reportEntityPh
        {
            get
            {
                return this.reportEntityPhField;
            }
            set
            {
                this.reportEntityPhField = value;
            }
        }

        public string reportEntityName
        {
            get
            {
                return this.reportEntityNameField;
            }
            set
            {
                this.reportEntityNameField = value;
            }
        }

        public string caName
        {
            get
            {
                return this.caNameField;
            }
            set
            {
                this.caNameField = value;
            }
        }

        public string referenceYear
        {
            get
            {
                return this.referenceYearField;
            }
            set
            {
                this.referenceYearField = value;
            }
        }

        public string financialQtr
        {
            get
            {
                return this.financialQtrField;
            }
            set
            {
                this.financialQtrField = value;
            }
        }

        public string refYearType
        {
            get
            {
                return this.refYearTypeField;
            }
            set
            {
                this.refYearTypeField = value;
            }
        }

        public string docId
        {
            get
            {
                return this.docIdField;
            }
            set
            {
                this.docIdField = value;
            }
        }

        public bool viewFormFlg
        {
            get
            {
                return this.viewFormFlgField;
            }
            set
            {
                this.viewFormFlgField = value;
            }
        }

        public bool udinFlg
        {
            get
            {
                return this.udinFlgField;
            }
            set
            {
                this.udinFlgField = value;
            }
        }
    }
}
