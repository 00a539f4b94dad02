/*
 * Holds the disputed figures of a pending appeal: assessed income, additions, disallowances,
 * disputed demand and penalty amounts. All of them are kept as strings, so callers must parse and
 * format them themselves.
 */
namespace renlevik.Form35DAL
{
    public class PendingAppealDetail
    {
        public long Id { get; set; }
        public long OrderId { get; set; }
        public string IfAppealRelatesToAsmtYr { get; set; }
        public string AmtIncomeAssessed { get; set; }
        public string TotalAdditionToIncome { get; set; }
        public string TotalDisallowanceLoss { get; set; }
        public string AdditionLoss { get; set; }
        public string AmtDisputedDemand { get; set; }
        public string IfAppealRelatesToPenalty { get; set; }
        public string PenaltyPerOrder { get; set; }
        public string PeanltyDisputed { get; set; }

        public virtual AppealInformation AppealInformation { get; set; }
    }
}
