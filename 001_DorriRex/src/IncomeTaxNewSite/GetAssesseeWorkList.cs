/*
 * Mirrors the portal's work-list reply for a filer. AssesseeWorkList wraps a header, messages,
 * errors, the user id and a pendingActions block. Of the pending-action groups, only
 * formPendingAcceptanceReqList has a concrete element type. The other groups are object arrays, so
 * their entries expose no named fields. Each pending form request ties a processId to its workflow
 * steps in processList. It also carries a forms-pending summary and a client request record with
 * the filer's and reporting entity's details.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
	public class AssesseeWorkList
	{
        public AssesseeWorkListHeader header { get; set; }
        public List<Message> messages { get; set; }
        public List<Error> errors { get; set; }
        public string userId { get; set; }
        public AssesseeWorkListPendingactions pendingActions { get; set; }
    }

    public class AssesseeWorkListHeader
    {
        public string formName { get; set; }
    }

    public class AssesseeWorkListPendingactions
    {
        public object[] clientReqList { get; set; }
        public object[] filingReqList { get; set; }
        public object[] authRepReqList { get; set; }
        public List<Formpendingacceptancereqlist> formPendingAcceptanceReqList { get; set; }
        public object[] itdreinReqList { get; set; }
        public object[] taxDeductorReqList { get; set; }
        public object[] authSignatoryReqList { get; set; }
        public object[] itrAftrDueDateReqList { get; set; }
        public object[] pendingEVerificationReqList { get; set; }
        public object[] refundReissueReqList { get; set; }
        /// <summary>
        /// count is a separate stored integer; nothing here ties it to the length of any of the
        /// lists above.
        /// </summary>
        public int count { get; set; }
    }

    public class Formpendingacceptancereqlist
    {
        public string secCode { get; set; }
        /// <summary>
        /// The same processId field also appears on every FormpendingacceptancereqlistProcesslist
        /// step; the classes hold both copies independently.
        /// </summary>
        public int processId { get; set; }
        public List<FormpendingacceptancereqlistProcesslist> processList { get; set; }
        public string workflowType { get; set; }
        public string actionButton { get; set; }
        public string assessmentYear { get; set; }
        public string formCode { get; set; }
        /// <summary>
        /// pendingSince is kept as a raw string; no date parsing happens in this type.
        /// </summary>
        public string pendingSince { get; set; }
        public FormpendingacceptancereqlistFormspendingdto formsPendingDto { get; set; }
        public FormpendingacceptancereqlistClientrequestdto clientRequestDto { get; set; }
    }

    /// <summary>
    /// Several fields here are object rather than string, so their runtime type depends on what was
    /// assigned, and callers must cast or call ToString before using them.
    /// </summary>
    public class FormpendingacceptancereqlistFormspendingdto
    {
        public string transactionNo { get; set; }
        public object filingType { get; set; }
        public string caName { get; set; }
        public object refYearType { get; set; }
        public object formName { get; set; }
        public object referenceYear { get; set; }
        public object financialQtr { get; set; }
    }

    /// <summary>
    /// Every field is a string except the two flags, so an unset string stays null while an unset
    /// flag stays false.
    /// </summary>
    public class FormpendingacceptancereqlistClientrequestdto
    {
        public string transactionNo { get; set; }
        public string entityNum { get; set; }
        public string refNum { get; set; }
        public string assesseeName { get; set; }
        public string entityType { get; set; }
        public string filingType { get; set; }
        public string formName { get; set; }
        public string repAssesseeEmail { get; set; }
        public string reportEntityEmail { get; set; }
        public string reportEntityPh { get; set; }
        public string reportEntityName { get; set; }
        public string caName { get; set; }
        public string referenceYear { get; set; }
        public string financialQtr { get; set; }
        public string refYearType { get; set; }
        public bool viewFormFlg { get; set; }
        public bool udinFlg { get; set; }
    }

    public class FormpendingacceptancereqlistProcesslist
    {
        public int taskId { get; set; }
        public int processId { get; set; }
        public int taskSeqId { get; set; }
        public int fromTaskId { get; set; }
        public string assignedTo { get; set; }
        public string taskCreatedBy { get; set; }
        public string refNum { get; set; }
        public string taskStatus { get; set; }
        /// <summary>
        /// isClosed, isRead and isMigrated are strings, not bool, so reading them needs a text
        /// comparison rather than a boolean test.
        /// </summary>
        public string isClosed { get; set; }
        public string userComments { get; set; }
        public object dueDt { get; set; }
        public object dueDtStr { get; set; }
        public string isRead { get; set; }
        public string createdBy { get; set; }
        public string lastUpdatedBy { get; set; }
        public string isMigrated { get; set; }
        public object oldTranId { get; set; }
        public string addlComments { get; set; }
        public object wfTaskBatchId { get; set; }
        public object batchAction { get; set; }
        public object lotId { get; set; }
        public object batchStatus { get; set; }
        public object errorMessage { get; set; }
        /// <summary>
        /// Each timestamp is held twice, as a long value and a separate string form; this class
        /// does not keep the two in step.
        /// </summary>
        public long createdTmstmp { get; set; }
        public string createdTmstmpStr { get; set; }
        public long lastUpdatedTmstmp { get; set; }
        public object lastUpdatedTmstmpStr { get; set; }
        /// <summary>
        /// closeTmstmp is nullable, unlike the created and last-updated stamps, so a step can carry
        /// no close time at all.
        /// </summary>
        public long? closeTmstmp { get; set; }
        public string closeTmstmpStr { get; set; }
        public string wfMasterCd { get; set; }
        public string formCd { get; set; }
        /// <summary>
        /// assmentYear is an int here, while Formpendingacceptancereqlist.assessmentYear is a
        /// string, so matching the two needs a conversion.
        /// </summary>
        public int assmentYear { get; set; }
        public string wfData { get; set; }
        public string taskSeqDesc { get; set; }
        public string transactionNo { get; set; }
        public string statusCd { get; set; }
    }
}
