/*
 * Holds the statement of facts for one appeal, linked to it by OrderId: the facts in brief, listed
 * documentary evidence and any further evidence.
 */
namespace renlevik.Form35DAL
{
    public class StatementOfFact
    {
        public long Id { get; set; }
        public long OrderId { get; set; }
        public string FactsInBrief { get; set; }
        public string ListOfDocumentryEvidence { get; set; }
        public string WhetherAnyOtherDocEvidence { get; set; }
        public string OtherDocEvidenceList { get; set; }

        public virtual AppealInformation AppealInformation { get; set; }
    }
}
