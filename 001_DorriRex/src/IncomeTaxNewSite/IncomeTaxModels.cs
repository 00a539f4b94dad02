/*
 * Holds plain data records for a tax e-filing exchange. These are request headers and draft
 * payloads to send, and response shapes for upload, save, filing and the list of filed returns.
 * Every type is a set of public get/set properties, each backed by its own private field with no
 * checks, conversion or shared state. A value therefore reads back exactly as it was stored, null
 * included. Response types repeat a common trio of header, messages and errors, and the
 * filed-return record nests a list of per-activity entries that carry that trio again. No member
 * depends on another being called first.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// Header fields for an upload request, all held as strings, so every code, year and mode is
    /// passed as text with no parsing or validation here. Unset properties stay null. Its fields
    /// overlap ReturnSaveDraftHeader, which lacks ackNum and adds formCode and confirmedFlag. The
    /// two types share no base, so a change to one is not picked up by the other.
    /// </summary>
    public class UploadItrFileRequestHeader
    {
        private string ackNum_Renamed;
        private string formName_Renamed;
        private string mimeType_Renamed;
        private string entityType_Renamed;
        private string entityNum_Renamed;
        private string ay_Renamed;
        private string createdBy_Renamed;
        private string filingTypeCd_Renamed;
        private string filingMode_Renamed;
        private string incomeTaxSecCd_Renamed;
        private string submittedBy_Renamed;

        /// <summary>
        /// Each property below only returns or replaces its backing field. Code and any name-based
        /// serializer see the public name, not the private field, so renaming a property changes
        /// that outward name.
        /// </summary>
        public string ackNum
        {
            get
            {
                return ackNum_Renamed;
            }
            set
            {
                ackNum_Renamed = value;
            }
        }

        public string formName
        {
            get
            {
                return formName_Renamed;
            }
            set
            {
                formName_Renamed = value;
            }
        }

        public string mimeType
        {
            get
            {
                return mimeType_Renamed;
            }
            set
            {
                mimeType_Renamed = value;
            }
        }

        public string entityType
        {
            get
            {
                return entityType_Renamed;
            }
            set
            {
                entityType_Renamed = value;
            }
        }

        public string entityNum
        {
            get
            {
                return entityNum_Renamed;
            }
            set
            {
                entityNum_Renamed = value;
            }
        }

        public string ay
        {
            get
            {
                return ay_Renamed;
            }
            set
            {
                ay_Renamed = value;
            }
        }

        public string createdBy
        {
            get
            {
                return createdBy_Renamed;
            }
            set
            {
                createdBy_Renamed = value;
            }
        }

        public string filingTypeCd
        {
            get
            {
                return filingTypeCd_Renamed;
            }
            set
            {
                filingTypeCd_Renamed = value;
            }
        }

        public string filingMode
        {
            get
            {
                return filingMode_Renamed;
            }
            set
            {
                filingMode_Renamed = value;
            }
        }

        public string incomeTaxSecCd
        {
            get
            {
                return incomeTaxSecCd_Renamed;
            }
            set
            {
                incomeTaxSecCd_Renamed = value;
            }
        }

        public string submittedBy
        {
            get
            {
                return submittedBy_Renamed;
            }
            set
            {
                submittedBy_Renamed = value;
            }
        }

    }

    /// <summary>
    /// Result of an upload call. Its fields mirror ItrFilingResponse one for one except httpStatus,
    /// which is object here and string there, so code cannot handle both results as one type.
    /// Reference fields start null and the two bool fields start false, so a response that never
    /// sets successFlag reads as not successful.
    /// </summary>
    public class UploadItrFileResponse
    {
        private Header header_Renamed;
        private List<Message> messages_Renamed;
        private List<Error> errors_Renamed;
        /// <summary>
        /// Several fields are typed object and accept any value with no conversion. Callers must
        /// check the runtime type before using reqId, id, formPath, evc, itbaSequenceNo or
        /// httpStatus.
        /// </summary>
        private object reqId_Renamed;
        private string arnNumber_Renamed;
        private object id_Renamed;
        /// <summary>
        /// successFlag and successCommUtil are value types and cannot be null, so an absent value
        /// and an explicit false look the same to a reader.
        /// </summary>
        private bool successFlag_Renamed;
        private bool successCommUtil_Renamed;
        /// <summary>
        /// transactionNo is a string in every type that has it, so it can be passed between the
        /// save, upload, filing and history records without conversion.
        /// </summary>
        private string transactionNo_Renamed;
        private object formPath_Renamed;
        private object evc_Renamed;
        private object itbaSequenceNo_Renamed;
        /// <summary>
        /// Typed object here but string in ItrFilingResponse. A number or any other value can be
        /// stored in this field, while the filing response accepts only text.
        /// </summary>
        private object httpStatus_Renamed;

        public Header header
        {
            get
            {
                return header_Renamed;
            }
            set
            {
                header_Renamed = value;
            }
        }

        public List<Message> messages
        {
            get
            {
                return messages_Renamed;
            }
            set
            {
                messages_Renamed = value;
            }
        }

        public List<Error> errors
        {
            get
            {
                return errors_Renamed;
            }
            set
            {
                errors_Renamed = value;
            }
        }

        public object reqId
        {
            get
            {
                return reqId_Renamed;
            }
            set
            {
                reqId_Renamed = value;
            }
        }

        public string arnNumber
        {
            get
            {
                return arnNumber_Renamed;
            }
            set
            {
                arnNumber_Renamed = value;
            }
        }

        public object id
        {
            get
            {
                return id_Renamed;
            }
            set
            {
                id_Renamed = value;
            }
        }

        public bool successFlag
        {
            get
            {
                return successFlag_Renamed;
            }
            set
            {
                successFlag_Renamed = value;
            }
        }

        public bool successCommUtil
        {
            get
            {
                return successCommUtil_Renamed;
            }
            set
            {
                successCommUtil_Renamed = value;
            }
        }

        public string transactionNo
        {
            get
            {
                return transactionNo_Renamed;
            }
            set
            {
                transactionNo_Renamed = value;
            }
        }

        public object formPath
        {
            get
            {
                return formPath_Renamed;
            }
            set
            {
                formPath_Renamed = value;
            }
        }

        public object evc
        {
            get
            {
                return evc_Renamed;
            }
            set
            {
                evc_Renamed = value;
            }
        }

        public object itbaSequenceNo
        {
            get
            {
                return itbaSequenceNo_Renamed;
            }
            set
            {
                itbaSequenceNo_Renamed = value;
            }
        }

        public object httpStatus
        {
            get
            {
                return httpStatus_Renamed;
            }
            set
            {
                httpStatus_Renamed = value;
            }
        }

    }

    /// <summary>
    /// Result of saving a return: the shared header, messages and errors plus panNumber,
    /// transactionNo, ackNum and assessmntYr, all as strings. Nothing here ties these values to the
    /// request that produced them, so matching a save result to its draft is left to the caller.
    /// </summary>
    public class ItrSaveResponse
    {
        private Header header_Renamed;
        private List<Message> messages_Renamed;
        /// <summary>
        /// messages and errors are lists here, unlike the object arrays in ViewFiledItrReturns.
        /// Either stays null when never set, so iterate only after a null check.
        /// </summary>
        private List<Error> errors_Renamed;
        private string panNumber_Renamed;
        private string transactionNo_Renamed;
        private string ackNum_Renamed;
        /// <summary>
        /// This field is named assessmntYr, while the request headers use ay and
        /// ViewFiledItrReturns uses assmentYear. No type here maps one name to another, so any
        /// copying between them must be written by hand.
        /// </summary>
        private string assessmntYr_Renamed;

        public Header header
        {
            get
            {
                return header_Renamed;
            }
            set
            {
                header_Renamed = value;
            }
        }

        public List<Message> messages
        {
            get
            {
                return messages_Renamed;
            }
            set
            {
                messages_Renamed = value;
            }
        }

        public List<Error> errors
        {
            get
            {
                return errors_Renamed;
            }
            set
            {
                errors_Renamed = value;
            }
        }

        public string panNumber
        {
            get
            {
                return panNumber_Renamed;
            }
            set
            {
                panNumber_Renamed = value;
            }
        }

        public string transactionNo
        {
            get
            {
                return transactionNo_Renamed;
            }
            set
            {
                transactionNo_Renamed = value;
            }
        }

        public string ackNum
        {
            get
            {
                return ackNum_Renamed;
            }
            set
            {
                ackNum_Renamed = value;
            }
        }

        public string assessmntYr
        {
            get
            {
                return assessmntYr_Renamed;
            }
            set
            {
                assessmntYr_Renamed = value;
            }
        }

    }

    /// <summary>
    /// Result of filing a return, with the same fields as UploadItrFileResponse. The only
    /// difference is that httpStatus is a string, so a non-text value cannot be assigned to it.
    /// </summary>
    public class ItrFilingResponse
    {
        private Header header_Renamed;
        private List<Message> messages_Renamed;
        private List<Error> errors_Renamed;
        private object reqId_Renamed;
        /// <summary>
        /// arnNumber and transactionNo are strings while id and reqId are object, so only the first
        /// two can be compared as text without a cast.
        /// </summary>
        private string arnNumber_Renamed;
        private object id_Renamed;
        private bool successFlag_Renamed;
        private bool successCommUtil_Renamed;
        private string transactionNo_Renamed;
        private object formPath_Renamed;
        private object evc_Renamed;
        private object itbaSequenceNo_Renamed;
        private string httpStatus_Renamed;

        public Header header
        {
            get
            {
                return header_Renamed;
            }
            set
            {
                header_Renamed = value;
            }
        }

        public List<Message> messages
        {
            get
            {
                return messages_Renamed;
            }
            set
            {
                messages_Renamed = value;
            }
        }

        public List<Error> errors
        {
            get
            {
                return errors_Renamed;
            }
            set
            {
                errors_Renamed = value;
            }
        }

        public object reqId
        {
            get
            {
                return reqId_Renamed;
            }
            set
            {
                reqId_Renamed = value;
            }
        }

        public string arnNumber
        {
            get
            {
                return arnNumber_Renamed;
            }
            set
            {
                arnNumber_Renamed = value;
            }
        }

        public object id
        {
            get
            {
                return id_Renamed;
            }
            set
            {
                id_Renamed = value;
            }
        }

        public bool successFlag
        {
            get
            {
                return successFlag_Renamed;
            }
            set
            {
                successFlag_Renamed = value;
            }
        }

        public bool successCommUtil
        {
            get
            {
                return successCommUtil_Renamed;
            }
            set
            {
                successCommUtil_Renamed = value;
            }
        }

        public string transactionNo
        {
            get
            {
                return transactionNo_Renamed;
            }
            set
            {
                transactionNo_Renamed = value;
            }
        }

        public object formPath
        {
            get
            {
                return formPath_Renamed;
            }
            set
            {
                formPath_Renamed = value;
            }
        }

        public object evc
        {
            get
            {
                return evc_Renamed;
            }
            set
            {
                evc_Renamed = value;
            }
        }

        public object itbaSequenceNo
        {
            get
            {
                return itbaSequenceNo_Renamed;
            }
            set
            {
                itbaSequenceNo_Renamed = value;
            }
        }

        public string httpStatus
        {
            get
            {
                return httpStatus_Renamed;
            }
            set
            {
                httpStatus_Renamed = value;
            }
        }

    }




    /// <summary>
    /// Draft payload to send: a header object and the form content as one string. formData is
    /// carried as given, so any format or encoding the form needs must already be applied before
    /// assignment; nothing here builds, checks or escapes it. Both properties start null and stay
    /// null until assigned.
    /// </summary>
    public class ReturnSaveDraft
    {
        /// <summary>
        /// Holds a ReturnSaveDraftHeader rather than the Header type used by the responses, so
        /// request and response headers are separate shapes.
        /// </summary>
        private ReturnSaveDraftHeader header_Renamed;
        /// <summary>
        /// The whole form is held in one string. Assigning a new value replaces the previous
        /// content outright, with no merge.
        /// </summary>
        private string formData_Renamed;

        public ReturnSaveDraftHeader header
        {
            get
            {
                return header_Renamed;
            }
            set
            {
                header_Renamed = value;
            }
        }

        public string formData
        {
            get
            {
                return formData_Renamed;
            }
            set
            {
                formData_Renamed = value;
            }
        }


    }

    /// <summary>
    /// Header for a draft save. confirmedFlag is a string rather than a bool, so any value can be
    /// stored, including null or an empty string, and the text itself carries the meaning. formCode
    /// sits beside formName, and nothing here links the two.
    /// </summary>
    public class ReturnSaveDraftHeader
    {
        private string formName_Renamed;
        private string mimeType_Renamed;
        private string entityType_Renamed;
        private string entityNum_Renamed;
        private string ay_Renamed;
        private string createdBy_Renamed;
        private string filingTypeCd_Renamed;
        private string filingMode_Renamed;
        private string incomeTaxSecCd_Renamed;
        private string formCode_Renamed;
        private string submittedBy_Renamed;
        private string confirmedFlag_Renamed;

        public string formName
        {
            get
            {
                return formName_Renamed;
            }
            set
            {
                formName_Renamed = value;
            }
        }

        public string mimeType
        {
            get
            {
                return mimeType_Renamed;
            }
            set
            {
                mimeType_Renamed = value;
            }
        }

        public string entityType
        {
            get
            {
                return entityType_Renamed;
            }
            set
            {
                entityType_Renamed = value;
            }
        }

        public string entityNum
        {
            get
            {
                return entityNum_Renamed;
            }
            set
            {
                entityNum_Renamed = value;
            }
        }

        public string ay
        {
            get
            {
                return ay_Renamed;
            }
            set
            {
                ay_Renamed = value;
            }
        }

        public string createdBy
        {
            get
            {
                return createdBy_Renamed;
            }
            set
            {
                createdBy_Renamed = value;
            }
        }

        public string filingTypeCd
        {
            get
            {
                return filingTypeCd_Renamed;
            }
            set
            {
                filingTypeCd_Renamed = value;
            }
        }

        public string filingMode
        {
            get
            {
                return filingMode_Renamed;
            }
            set
            {
                filingMode_Renamed = value;
            }
        }

        public string incomeTaxSecCd
        {
            get
            {
                return incomeTaxSecCd_Renamed;
            }
            set
            {
                incomeTaxSecCd_Renamed = value;
            }
        }

        public string formCode
        {
            get
            {
                return formCode_Renamed;
            }
            set
            {
                formCode_Renamed = value;
            }
        }

        public string submittedBy
        {
            get
            {
                return submittedBy_Renamed;
            }
            set
            {
                submittedBy_Renamed = value;
            }
        }

        public string confirmedFlag
        {
            get
            {
                return confirmedFlag_Renamed;
            }
            set
            {
                confirmedFlag_Renamed = value;
            }
        }


    }



    /// <summary>
    /// One entry in the list of filed returns. It carries the shared header plus messages and
    /// errors as plain object arrays, so their items are untyped and must be cast by the reader.
    /// Amounts are strings and the two timestamps are longs. Each long starts at 0 when not
    /// supplied, which a reader cannot tell apart from a real value of zero.
    /// </summary>
    public class ViewFiledItrReturns
    {
        public string rtrnFiledFlg { get; set; }
        private Header header_Renamed;
        /// <summary>
        /// Unlike the response types above, messages and errors here are object arrays, and
        /// assigning a List&lt;Message&gt; would not compile. The response and history shapes
        /// therefore cannot share handling code without a conversion.
        /// </summary>
        private object[] messages_Renamed;
        private object[] errors_Renamed;
        private string assmentYear_Renamed;
        private string formTypeCd_Renamed;
        private string filingTypeCd_Renamed;
        private string submitUserId_Renamed;
        private string ackNum_Renamed;
        /// <summary>
        /// ackDt and ackDate are independent fields, and setting one never updates the other. A
        /// record may carry one without the other; for example, ackDt left at 0 with ackDate set
        /// leaves the two disagreeing, and nothing flags it.
        /// </summary>
        private long ackDt_Renamed;
        private string ackDate_Renamed;
        private string incmTaxSecCd_Renamed;
        private string efileStatus_Renamed;
        private string verStatus_Renamed;
        /// <summary>
        /// demandAmt, refundAmt and the computed amounts are strings and are not parsed here. A
        /// caller doing arithmetic must convert them and decide how to treat null or empty text.
        /// </summary>
        private string demandAmt_Renamed;
        private string refundAmt_Renamed;
        private string transactionNo_Renamed;
        private string submitBy_Renamed;
        /// <summary>
        /// submitTmstmp is a long that defaults to 0 when absent. This type does not fix its unit.
        /// </summary>
        private long submitTmstmp_Renamed;
        /// <summary>
        /// Per-activity history for this return. It is null until assigned, and an empty list is a
        /// separate valid state, so readers should handle both.
        /// </summary>
        private List<Itrpandetllist> itrPanDetlList_Renamed;
        private string computedRefndAmt_Renamed;
        private string computedDemndAmt_Renamed;
        /// <summary>
        /// refndDmndComputeFlag is text, not a bool. Nothing here reads it to choose between the
        /// stored and computed amounts, so any such choice belongs to the caller.
        /// </summary>
        private string refndDmndComputeFlag_Renamed;

        public Header header
        {
            get
            {
                return header_Renamed;
            }
            set
            {
                header_Renamed = value;
            }
        }

        public object[] messages
        {
            get
            {
                return messages_Renamed;
            }
            set
            {
                messages_Renamed = value;
            }
        }

        public object[] errors
        {
            get
            {
                return errors_Renamed;
            }
            set
            {
                errors_Renamed = value;
            }
        }

        public string assmentYear
        {
            get
            {
                return assmentYear_Renamed;
            }
            set
            {
                assmentYear_Renamed = value;
            }
        }

        public string formTypeCd
        {
            get
            {
                return formTypeCd_Renamed;
            }
            set
            {
                formTypeCd_Renamed = value;
            }
        }

        public string filingTypeCd
        {
            get
            {
                return filingTypeCd_Renamed;
            }
            set
            {
                filingTypeCd_Renamed = value;
            }
        }

        public string submitUserId
        {
            get
            {
                return submitUserId_Renamed;
            }
            set
            {
                submitUserId_Renamed = value;
            }
        }

        public string ackNum
        {
            get
            {
                return ackNum_Renamed;
            }
            set
            {
                ackNum_Renamed = value;
            }
        }

        public long ackDt
        {
            get
            {
                return ackDt_Renamed;
            }
            set
            {
                ackDt_Renamed = value;
            }
        }

        public string ackDate
        {
            get
            {
                return ackDate_Renamed;
            }
            set
            {
                ackDate_Renamed = value;
            }
        }

        public string incmTaxSecCd
        {
            get
            {
                return incmTaxSecCd_Renamed;
            }
            set
            {
                incmTaxSecCd_Renamed = value;
            }
        }

        public string efileStatus
        {
            get
            {
                return efileStatus_Renamed;
            }
            set
            {
                efileStatus_Renamed = value;
            }
        }

        public string verStatus
        {
            get
            {
                return verStatus_Renamed;
            }
            set
            {
                verStatus_Renamed = value;
            }
        }

        public string demandAmt
        {
            get
            {
                return demandAmt_Renamed;
            }
            set
            {
                demandAmt_Renamed = value;
            }
        }

        public string refundAmt
        {
            get
            {
                return refundAmt_Renamed;
            }
            set
            {
                refundAmt_Renamed = value;
            }
        }

        public string transactionNo
        {
            get
            {
                return transactionNo_Renamed;
            }
            set
            {
                transactionNo_Renamed = value;
            }
        }

        public string submitBy
        {
            get
            {
                return submitBy_Renamed;
            }
            set
            {
                submitBy_Renamed = value;
            }
        }

        public long submitTmstmp
        {
            get
            {
                return submitTmstmp_Renamed;
            }
            set
            {
                submitTmstmp_Renamed = value;
            }
        }

        public List<Itrpandetllist> itrPanDetlList
        {
            get
            {
                return itrPanDetlList_Renamed;
            }
            set
            {
                itrPanDetlList_Renamed = value;
            }
        }

        public string computedRefndAmt
        {
            get
            {
                return computedRefndAmt_Renamed;
            }
            set
            {
                computedRefndAmt_Renamed = value;
            }
        }

        public string computedDemndAmt
        {
            get
            {
                return computedDemndAmt_Renamed;
            }
            set
            {
                computedDemndAmt_Renamed = value;
            }
        }

        public string refndDmndComputeFlag
        {
            get
            {
                return refndDmndComputeFlag_Renamed;
            }
            set
            {
                refndDmndComputeFlag_Renamed = value;
            }
        }

    }

    /// <summary>
    /// One activity entry inside ViewFiledItrReturns.itrPanDetlList. It repeats the outer record's
    /// header and messages, but errors is an object array while messages is a typed list, so the
    /// two are read differently. activityDt and activityDate are stored separately, like ackDt and
    /// ackDate, and activityDt is 0 if never set.
    /// </summary>
    public class Itrpandetllist
    {
        private Header header_Renamed;
        private List<Message> messages_Renamed;
        private object[] errors_Renamed;
        /// <summary>
        /// itrActivityCd, activityTxt and statusDesc are free strings, with no validation or
        /// allowed set of values here.
        /// </summary>
        private string itrActivityCd_Renamed;
        /// <summary>
        /// activityDt is 0 when not supplied, so an ascending sort by it places such entries first.
        /// </summary>
        private long activityDt_Renamed;
        private string activityDate_Renamed;
        private string activityTxt_Renamed;
        private string statusDesc_Renamed;

        public Header header
        {
            get
            {
                return header_Renamed;
            }
            set
            {
                header_Renamed = value;
            }
        }

        public List<Message> messages
        {
            get
            {
                return messages_Renamed;
            }
            set
            {
                messages_Renamed = value;
            }
        }

        public object[] errors
        {
            get
            {
                return errors_Renamed;
            }
            set
            {
                errors_Renamed = value;
            }
        }

        public string itrActivityCd
        {
            get
            {
                return itrActivityCd_Renamed;
            }
            set
            {
                itrActivityCd_Renamed = value;
            }
        }

        public long activityDt
        {
            get
            {
                return activityDt_Renamed;
            }
            set
            {
                activityDt_Renamed = value;
            }
        }

        public string activityDate
        {
            get
            {
                return activityDate_Renamed;
            }
            set
            {
                activityDate_Renamed = value;
            }
        }

        public string activityTxt
        {
            get
            {
                return activityTxt_Renamed;
            }
            set
            {
                activityTxt_Renamed = value;
            }
        }

        public string statusDesc
        {
            get
            {
                return statusDesc_Renamed;
            }
            set
            {
                statusDesc_Renamed = value;
            }
        }

    }

}
