/*
 * Holds the verification details for an appeal, linked by OrderId: the place, the appellant name
 * and the file paths of the appealed order, the demand notice and other attachments.
 */
namespace renlevik.Form35DAL
{
    public class VerificationAndAttachment
    {
        public long Id { get; set; }
        public long OrderId { get; set; }
        public string Place { get; set; }
        public string OrderAppealedFilePath { get; set; }
        public string NoticeDemandFilePath { get; set; }
        public string OtherAttachmentFilePath { get; set; }
        public string AppellantName { get; set; }

        public virtual AppealInformation AppealInformation { get; set; }
    }
}
