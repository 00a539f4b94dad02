/*
 * Models a portal workflow task (Processlist), a pending filing request (Filingreqlist) and the
 * client details attached to that request (Clientrequestdto1) as plain mutable classes. Every
 * property reads and writes one private backing field, with no validation or conversion. A
 * Filingreqlist links the parts: it holds a list of Processlist1 tasks and one Clientrequestdto1,
 * so code goes from the request to its tasks and its client data. Processlist and Processlist1
 * share member names but type several of them differently, so neither can be assigned to the
 * other. No constructors exist, so references start null, numbers zero and flags false.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// A single workflow task record. Several members whose content is loosely typed are declared
    /// as object here. Processlist1 declares some of those same members as string or long?, so code
    /// handling both classes cannot treat the matching properties as interchangeable.
    /// </summary>
    public class Processlist
    {
        public string rcmTransId { get; set; }
        
        /// <summary>
        /// Integer ids default to 0 when never assigned, so an unset taskId reads exactly like an
        /// explicit zero, and zero cannot be used to detect a missing value.
        /// </summary>
        private int taskIdField;
        
        private int processIdField;
        
        private int taskSeqIdField;
        
        /// <summary>
        /// fromTaskId is just another int stored as given; nothing here links it to a task instance
        /// or checks that a task with that id exists.
        /// </summary>
        private int fromTaskIdField;
        
        /// <summary>
        /// String members stay null until assigned. Code that calls methods on them, for example
        /// assignedTo.Trim(), throws NullReferenceException for a record where the value was never
        /// set.
        /// </summary>
        private string assignedToField;
        
        private string taskCreatedByField;
        
        private string refNumField;
        
        private string taskStatusField;
        
        /// <summary>
        /// isClosed, isRead and isMigrated are strings, not bools, so they can hold any text or
        /// null. Any test on them has to be a string comparison, and nothing here restricts the
        /// allowed values.
        /// </summary>
        private string isClosedField;
        
        private string userCommentsField;
        
        /// <summary>
        /// dueDt and dueDtStr are typed object, so they accept any value unchanged, including null,
        /// a string or a boxed number. Readers must check the runtime type before using the value.
        /// </summary>
        private object dueDtField;
        
        private object dueDtStrField;
        
        private string isReadField;
        
        private string createdByField;
        
        private string lastUpdatedByField;
        
        private string isMigratedField;
        
        /// <summary>
        /// oldTranId is a string here but object in Processlist1, so copying from Processlist1 into
        /// this class needs a cast or a ToString call.
        /// </summary>
        private string oldTranIdField;
        
        /// <summary>
        /// The batch-related members and errorMessage below are all object, so each keeps whatever
        /// was assigned, with no conversion and no default other than null.
        /// </summary>
        private object addlCommentsField;
        
        private object wfTaskBatchIdField;
        
        private object batchActionField;
        
        private object lotIdField;
        
        private object batchStatusField;
        
        private object errorMessageField;
        
        /// <summary>
        /// The numeric timestamp and its string companion are two independent fields. Setting
        /// createdTmstmp does not update createdTmstmpStr, and nothing keeps the two consistent.
        /// </summary>
        private long createdTmstmpField;
        
        private string createdTmstmpStrField;
        
        /// <summary>
        /// lastUpdatedTmstmp is a long that defaults to 0 when unset, while its string form below
        /// is typed object rather than string.
        /// </summary>
        private long lastUpdatedTmstmpField;
        
        private object lastUpdatedTmstmpStrField;
        
        /// <summary>
        /// closeTmstmp and closeTmstmpStr are object here, whereas Processlist1 uses long? and
        /// string. A close time read from this class must be type-checked before it can be used as
        /// a number.
        /// </summary>
        private object closeTmstmpField;
        
        private object closeTmstmpStrField;
        
        private string wfMasterCdField;
        
        /// <summary>
        /// formCd and transactionNo are object in this class but string in Processlist1 and
        /// Clientrequestdto1.
        /// </summary>
        private object formCdField;
        
        /// <summary>
        /// assmentYear is an int here, while Clientrequestdto1 keeps its year as the string
        /// referenceYear. Matching a task to a request by year therefore needs a conversion on one
        /// side.
        /// </summary>
        private int assmentYearField;
        
        /// <summary>
        /// wfData is stored exactly as a string. No parsing happens here, so any structure inside
        /// it must be interpreted by the caller.
        /// </summary>
        private string wfDataField;
        
        private string taskSeqDescField;
        
        private object transactionNoField;
        
        private string statusCdField;
        
        /// <summary>
        /// Each property below is a pass-through: the getter returns the backing field and the
        /// setter overwrites it. The last assignment wins, and reading never changes state.
        /// </summary>
        public int taskId
        {
            get
            {
                return this.taskIdField;
            }
            set
            {
                this.taskIdField = value;
            }
        }
        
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
        
        public int taskSeqId
        {
            get
            {
                return this.taskSeqIdField;
            }
            set
            {
                this.taskSeqIdField = value;
            }
        }
        
        public int fromTaskId
        {
            get
            {
                return this.fromTaskIdField;
            }
            set
            {
                this.fromTaskIdField = value;
            }
        }
        
        public string assignedTo
        {
            get
            {
                return this.assignedToField;
            }
            set
            {
                this.assignedToField = value;
            }
        }
        
        public string taskCreatedBy
        {
            get
            {
                return this.taskCreatedByField;
            }
            set
            {
                this.taskCreatedByField = value;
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
        
        public string taskStatus
        {
            get
            {
                return this.taskStatusField;
            }
            set
            {
                this.taskStatusField = value;
            }
        }
        
        /// <summary>
        /// Reading isClosed returns the raw stored text. A null result means the value was never
        /// set or was set to null, and the two cases cannot be told apart.
        /// </summary>
        public string isClosed
        {
            get
            {
                return this.isClosedField;
            }
            set
            {
                this.isClosedField = value;
            }
        }
        
        public string userComments
        {
            get
            {
                return this.userCommentsField;
            }
            set
            {
                this.userCommentsField = value;
            }
        }
        
        /// <summary>
        /// The stored object comes back unchanged. For example, if a boxed long was assigned,
        /// "dueDt as string" yields null, and "(string)dueDt" throws InvalidCastException.
        /// </summary>
        public object dueDt
        {
            get
            {
                return this.dueDtField;
            }
            set
            {
                this.dueDtField = value;
            }
        }
        
        public object dueDtStr
        {
            get
            {
                return this.dueDtStrField;
            }
            set
            {
                this.dueDtStrField = value;
            }
        }
        
        public string isRead
        {
            get
            {
                return this.isReadField;
            }
            set
            {
                this.isReadField = value;
            }
        }
        
        public string createdBy
        {
            get
            {
                return this.createdByField;
            }
            set
            {
                this.createdByField = value;
            }
        }
        
        public string lastUpdatedBy
        {
            get
            {
                return this.lastUpdatedByField;
            }
            set
            {
                this.lastUpdatedByField = value;
            }
        }
        
        public string isMigrated
        {
            get
            {
                return this.isMigratedField;
            }
            set
            {
                this.isMigratedField = value;
            }
        }
        
        public string oldTranId
        {
            get
            {
                return this.oldTranIdField;
            }
            set
            {
                this.oldTranIdField = value;
            }
        }
        
        /// <summary>
        /// addlComments returns the stored object unchanged. In Processlist1 the same property is a
        /// string, so values read from the two classes need separate handling.
        /// </summary>
        public object addlComments
        {
            get
            {
                return this.addlCommentsField;
            }
            set
            {
                this.addlCommentsField = value;
            }
        }
        
        public object wfTaskBatchId
        {
            get
            {
                return this.wfTaskBatchIdField;
            }
            set
            {
                this.wfTaskBatchIdField = value;
            }
        }
        
        public object batchAction
        {
            get
            {
                return this.batchActionField;
            }
            set
            {
                this.batchActionField = value;
            }
        }
        
        public object lotId
        {
            get
            {
                return this.lotIdField;
            }
            set
            {
                this.lotIdField = value;
            }
        }
        
        public object batchStatus
        {
            get
            {
                return this.batchStatusField;
            }
            set
            {
                this.batchStatusField = value;
            }
        }
        
        /// <summary>
        /// errorMessage is object, so a caller wanting its text has to check for null and call
        /// ToString on whatever was stored.
        /// </summary>
        public object errorMessage
        {
            get
            {
                return this.errorMessageField;
            }
            set
            {
                this.errorMessageField = value;
            }
        }
        
        /// <summary>
        /// Any long is accepted, including 0 and negative values, because the setter does no range
        /// check.
        /// </summary>
        public long createdTmstmp
        {
            get
            {
                return this.createdTmstmpField;
            }
            set
            {
                this.createdTmstmpField = value;
            }
        }
        
        public string createdTmstmpStr
        {
            get
            {
                return this.createdTmstmpStrField;
            }
            set
            {
                this.createdTmstmpStrField = value;
            }
        }
        
        public long lastUpdatedTmstmp
        {
            get
            {
                return this.lastUpdatedTmstmpField;
            }
            set
            {
                this.lastUpdatedTmstmpField = value;
            }
        }
        
        /// <summary>
        /// lastUpdatedTmstmpStr is object while createdTmstmpStr is string, so the two string
        /// companions in this class are read differently.
        /// </summary>
        public object lastUpdatedTmstmpStr
        {
            get
            {
                return this.lastUpdatedTmstmpStrField;
            }
            set
            {
                this.lastUpdatedTmstmpStrField = value;
            }
        }
        
        /// <summary>
        /// closeTmstmp as object may hold null or any boxed value. It has to be unboxed to the
        /// exact stored type, for example a boxed long must be cast to long and not to int.
        /// </summary>
        public object closeTmstmp
        {
            get
            {
                return this.closeTmstmpField;
            }
            set
            {
                this.closeTmstmpField = value;
            }
        }
        
        public object closeTmstmpStr
        {
            get
            {
                return this.closeTmstmpStrField;
            }
            set
            {
                this.closeTmstmpStrField = value;
            }
        }
        
        public string wfMasterCd
        {
            get
            {
                return this.wfMasterCdField;
            }
            set
            {
                this.wfMasterCdField = value;
            }
        }
        
        /// <summary>
        /// formCd returns object here; Processlist1.formCd returns string.
        /// </summary>
        public object formCd
        {
            get
            {
                return this.formCdField;
            }
            set
            {
                this.formCdField = value;
            }
        }
        
        /// <summary>
        /// assmentYear reads 0 when unset, so a year of zero means the field was never assigned or
        /// was set to zero.
        /// </summary>
        public int assmentYear
        {
            get
            {
                return this.assmentYearField;
            }
            set
            {
                this.assmentYearField = value;
            }
        }
        
        public string wfData
        {
            get
            {
                return this.wfDataField;
            }
            set
            {
                this.wfDataField = value;
            }
        }
        
        public string taskSeqDesc
        {
            get
            {
                return this.taskSeqDescField;
            }
            set
            {
                this.taskSeqDescField = value;
            }
        }
        
        /// <summary>
        /// transactionNo is object here, while Clientrequestdto1.transactionNo and
        /// Processlist1.transactionNo are strings, so comparing across classes needs a conversion.
        /// </summary>
        public object transactionNo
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
        
        /// <summary>
        /// statusCd is a separate string from taskStatus. Nothing here ties the two together or
        /// keeps them consistent.
        /// </summary>
        public string statusCd
        {
            get
            {
                return this.statusCdField;
            }
            set
            {
                this.statusCdField = value;
            }
        }
    }

    /// <summary>
    /// A pending filing request. It groups an id, its task entries as Processlist1 objects (not
    /// Processlist) and one Clientrequestdto1 carrying the request details.
    /// </summary>
    public class Filingreqlist
    {
        /// <summary>
        /// processId here is independent of the processId on each Processlist1 in processList.
        /// Nothing enforces that they match.
        /// </summary>
        private int processIdField;

        /// <summary>
        /// The list field starts null, and no empty list is created. Iterating processList on a
        /// request where it was never assigned throws NullReferenceException.
        /// </summary>
        private List<Processlist1> processListField;

        private string workflowTypeField;

        /// <summary>
        /// workflowType, actionButton and pendingSince are plain strings held as given.
        /// pendingSince is not parsed into a date.
        /// </summary>
        private string actionButtonField;

        private string pendingSinceField;

        /// <summary>
        /// clientRequestDto starts null until assigned.
        /// </summary>
        private Clientrequestdto1 clientRequestDtoField;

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

        /// <summary>
        /// The setter stores the list reference without copying it. Items added later through the
        /// caller's reference also appear in processList, and assigning null makes the property
        /// null again.
        /// </summary>
        public List<Processlist1> processList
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

        /// <summary>
        /// workflowType is returned unchanged; any comparison against it is case-sensitive by
        /// default with string equality.
        /// </summary>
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

        /// <summary>
        /// pendingSince stays text. Ordering requests by it with string comparison sorts by
        /// characters, not by time, unless the text happens to sort that way.
        /// </summary>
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

        /// <summary>
        /// Chained access such as request.clientRequestDto.ackNum throws NullReferenceException
        /// when clientRequestDto was never set, so callers should check it first.
        /// </summary>
        public Clientrequestdto1 clientRequestDto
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

    /// <summary>
    /// The client request details behind a filing request. Every member is a string except the two
    /// bool flags, so dates, years and quarters arrive as text and are not checked.
    /// </summary>
    public class Clientrequestdto1
    {

        /// <summary>
        /// ackNum, transactionNo, entityNum and refNum are strings held as given. Leading zeros or
        /// spacing are preserved because no numeric conversion is done.
        /// </summary>
        private string ackNumField;

        private string transactionNoField;

        private string entityNumField;

        /// <summary>
        /// validFromDt and validToDt are strings. Comparing them orders by characters, so they must
        /// be parsed before they can be compared as dates.
        /// </summary>
        private string validFromDtField;

        private string validToDtField;

        /// <summary>
        /// refNum is a string here and also a string on both task classes, so a direct string
        /// comparison works across them.
        /// </summary>
        private string refNumField;

        private string assesseeNameField;

        private string entityTypeField;

        private string filingTypeField;

        private string formNameField;

        private string requestSourceField;

        /// <summary>
        /// The email, phone and name members are stored without any format check, and null or empty
        /// text is accepted.
        /// </summary>
        private string repAssesseeEmailField;

        private string reportEntityEmailField;

        private string reportEntityPhField;

        private string reportEntityNameField;

        private string caNameField;

        /// <summary>
        /// referenceYear, financialQtr and refYearType are text. referenceYear is not converted to
        /// the int used by assmentYear on the task classes.
        /// </summary>
        private string referenceYearField;

        private string financialQtrField;

        private string refYearTypeField;

        /// <summary>
        /// The two bool flags default to false. An object where a flag was never set therefore
        /// looks the same as one where it was set to false.
        /// </summary>
        private bool viewFormFlgField;

        private bool udinFlgField;

        /// <summary>
        /// Each property below passes straight through to its backing field, with no trimming,
        /// parsing or null substitution.
        /// </summary>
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

        /// <summary>
        /// validFromDt returns the stored text. A caller needing a DateTime must parse it and
        /// handle failure, because nothing here guarantees a parseable value.
        /// </summary>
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

        /// <summary>
        /// reportEntityPh is a string, so any formatting characters in it are kept, and no
        /// digit-only rule is applied.
        /// </summary>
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

        /// <summary>
        /// referenceYear returns text. For example, to compare it with a task's assmentYear, one
        /// side needs converting, such as int.Parse(referenceYear), which throws FormatException on
        /// non-numeric text.
        /// </summary>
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

        /// <summary>
        /// viewFormFlg returns the stored bool, false by default.
        /// </summary>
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

        /// <summary>
        /// udinFlg returns the stored bool and is independent of viewFormFlg. Nothing links the two
        /// flags.
        /// </summary>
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

    /// <summary>
    /// The task entry type used inside Filingreqlist.processList. Compared with Processlist,
    /// oldTranId is object instead of string, and addlComments, closeTmstmpStr, formCd and
    /// transactionNo are string instead of object. closeTmstmp is long? instead of object.
    /// </summary>
    public class Processlist1
    {

        /// <summary>
        /// Integer ids again default to 0 when unset, so a zero taskId cannot signal a missing
        /// value.
        /// </summary>
        private int taskIdField;

        private int processIdField;

        private int taskSeqIdField;

        private int fromTaskIdField;

        private string assignedToField;

        private string taskCreatedByField;

        private string refNumField;

        private string taskStatusField;

        /// <summary>
        /// The flag-like members remain strings, as in Processlist, so tests on them are string
        /// comparisons and null means never set.
        /// </summary>
        private string isClosedField;

        private string userCommentsField;

        /// <summary>
        /// dueDt and dueDtStr stay object in this class too, so their runtime type must still be
        /// checked before use.
        /// </summary>
        private object dueDtField;

        private object dueDtStrField;

        private string isReadField;

        private string createdByField;

        private string lastUpdatedByField;

        private string isMigratedField;

        /// <summary>
        /// oldTranId is object here but string in Processlist.
        /// </summary>
        private object oldTranIdField;

        /// <summary>
        /// addlComments is string here, so it can be used as text directly without the type check
        /// Processlist needs.
        /// </summary>
        private string addlCommentsField;

        private object wfTaskBatchIdField;

        private object batchActionField;

        private object lotIdField;

        private object batchStatusField;

        private object errorMessageField;

        /// <summary>
        /// createdTmstmp and lastUpdatedTmstmp are non-nullable longs that read 0 when unset,
        /// unlike closeTmstmp below.
        /// </summary>
        private long createdTmstmpField;

        private string createdTmstmpStrField;

        private long lastUpdatedTmstmpField;

        private object lastUpdatedTmstmpStrField;

        /// <summary>
        /// closeTmstmp is long?, so an unset close time stays null and can be told apart from an
        /// explicit 0, which the non-nullable timestamps above cannot do.
        /// </summary>
        private Nullable<long> closeTmstmpField;

        /// <summary>
        /// closeTmstmpStr is a string here and independent of closeTmstmp. Setting one does not
        /// change the other.
        /// </summary>
        private string closeTmstmpStrField;

        private string wfMasterCdField;

        /// <summary>
        /// formCd and transactionNo are strings here, matching Clientrequestdto1.transactionNo, so
        /// transaction numbers compare directly between a task and its request.
        /// </summary>
        private string formCdField;

        /// <summary>
        /// assmentYear is an int and reads 0 when unset, as in Processlist.
        /// </summary>
        private int assmentYearField;

        private string wfDataField;

        private string taskSeqDescField;

        private string transactionNoField;

        private string statusCdField;

        /// <summary>
        /// As in the other classes, each property only reads or overwrites its backing field.
        /// </summary>
        public int taskId
        {
            get
            {
                return this.taskIdField;
            }
            set
            {
                this.taskIdField = value;
            }
        }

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

        public int taskSeqId
        {
            get
            {
                return this.taskSeqIdField;
            }
            set
            {
                this.taskSeqIdField = value;
            }
        }

        public int fromTaskId
        {
            get
            {
                return this.fromTaskIdField;
            }
            set
            {
                this.fromTaskIdField = value;
            }
        }

        public string assignedTo
        {
            get
            {
                return this.assignedToField;
            }
            set
            {
                this.assignedToField = value;
            }
        }

        public string taskCreatedBy
        {
            get
            {
                return this.taskCreatedByField;
            }
            set
            {
                this.taskCreatedByField = value;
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

        public string taskStatus
        {
            get
            {
                return this.taskStatusField;
            }
            set
            {
                this.taskStatusField = value;
            }
        }

        public string isClosed
        {
            get
            {
                return this.isClosedField;
            }
            set
            {
                this.isClosedField = value;
            }
        }

        public string userComments
        {
            get
            {
                return this.userCommentsField;
            }
            set
            {
                this.userCommentsField = value;
            }
        }

        public object dueDt
        {
            get
            {
                return this.dueDtField;
            }
            set
            {
                this.dueDtField = value;
            }
        }

        public object dueDtStr
        {
            get
            {
                return this.dueDtStrField;
            }
            set
            {
                this.dueDtStrField = value;
            }
        }

        public string isRead
        {
            get
            {
                return this.isReadField;
            }
            set
            {
                this.isReadField = value;
            }
        }

        public string createdBy
        {
            get
            {
                return this.createdByField;
            }
            set
            {
                this.createdByField = value;
            }
        }

        public string lastUpdatedBy
        {
            get
            {
                return this.lastUpdatedByField;
            }
            set
            {
                this.lastUpdatedByField = value;
            }
        }

        public string isMigrated
        {
            get
            {
                return this.isMigratedField;
            }
            set
            {
                this.isMigratedField = value;
            }
        }

        /// <summary>
        /// oldTranId returns object, so code moving it into Processlist.oldTranId, which is a
        /// string, needs a cast or a ToString call and has to handle null.
        /// </summary>
        public object oldTranId
        {
            get
            {
                return this.oldTranIdField;
            }
            set
            {
                this.oldTranIdField = value;
            }
        }

        /// <summary>
        /// addlComments returns stored text or null.
        /// </summary>
        public string addlComments
        {
            get
            {
                return this.addlCommentsField;
            }
            set
            {
                this.addlCommentsField = value;
            }
        }

        public object wfTaskBatchId
        {
            get
            {
                return this.wfTaskBatchIdField;
            }
            set
            {
                this.wfTaskBatchIdField = value;
            }
        }

        public object batchAction
        {
            get
            {
                return this.batchActionField;
            }
            set
            {
                this.batchActionField = value;
            }
        }

        public object lotId
        {
            get
            {
                return this.lotIdField;
            }
            set
            {
                this.lotIdField = value;
            }
        }

        public object batchStatus
        {
            get
            {
                return this.batchStatusField;
            }
            set
            {
                this.batchStatusField = value;
            }
        }

        public object errorMessage
        {
            get
            {
                return this.errorMessageField;
            }
            set
            {
                this.errorMessageField = value;
            }
        }

        public long createdTmstmp
        {
            get
            {
                return this.createdTmstmpField;
            }
            set
            {
                this.createdTmstmpField = value;
            }
        }

        public string createdTmstmpStr
        {
            get
            {
                return this.createdTmstmpStrField;
            }
            set
            {
                this.createdTmstmpStrField = value;
            }
        }

        public long lastUpdatedTmstmp
        {
            get
            {
                return this.lastUpdatedTmstmpField;
            }
            set
            {
                this.lastUpdatedTmstmpField = value;
            }
        }

        public object lastUpdatedTmstmpStr
        {
            get
            {
                return this.lastUpdatedTmstmpStrField;
            }
            set
            {
                this.lastUpdatedTmstmpStrField = value;
            }
        }

        /// <summary>
        /// Reading a null value here is normal for a task without a close time. "closeTmstmp ?? 0"
        /// gives 0 in that case, while closeTmstmp.Value throws InvalidOperationException.
        /// </summary>
        public Nullable<long> closeTmstmp
        {
            get
            {
                return this.closeTmstmpField;
            }
            set
            {
                this.closeTmstmpField = value;
            }
        }

        /// <summary>
        /// closeTmstmpStr may be set even when closeTmstmp is null, or the reverse, because the two
        /// are stored separately.
        /// </summary>
        public string closeTmstmpStr
        {
            get
            {
                return this.closeTmstmpStrField;
            }
            set
            {
                this.closeTmstmpStrField = value;
            }
        }

        public string wfMasterCd
        {
            get
            {
                return this.wfMasterCdField;
            }
            set
            {
                this.wfMasterCdField = value;
            }
        }

        /// <summary>
        /// formCd returns a string here, unlike the object-typed property of the same name in
        /// Processlist.
        /// </summary>
        public string formCd
        {
            get
            {
                return this.formCdField;
            }
            set
            {
                this.formCdField = value;
            }
        }

        /// <summary>
        /// assmentYear returns the stored int. 0 means it was never assigned or was set to zero.
        /// </summary>
        public int assmentYear
        {
            get
            {
                return this.assmentYearField;
            }
            set
            {
                this.assmentYearField = value;
            }
        }

        /// <summary>
        /// wfData is returned exactly as stored; any structure inside the text is left for the
        /// caller to interpret.
        /// </summary>
        public string wfData
        {
            get
            {
                return this.wfDataField;
            }
            set
            {
                this.wfDataField = value;
            }
        }

        public string taskSeqDesc
        {
            get
            {
                return this.taskSeqDescField;
            }
            set
            {
                this.taskSeqDescField = value;
            }
        }

        /// <summary>
        /// transactionNo returns the stored string. A null value compared with a request's
        /// transactionNo using string equality simply yields false, with no exception.
        /// </summary>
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

        /// <summary>
        /// statusCd and taskStatus are separate strings in this class as well, and neither is
        /// derived from the other.
        /// </summary>
        public string statusCd
        {
            get
            {
                return this.statusCdField;
            }
            set
            {
                this.statusCdField = value;
            }
        }
    }
}
