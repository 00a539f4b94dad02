/*
 * Holds one pending appeal listed in a filing, tied to its parent appeal record both by OrderId
 * and by the AppealInformation navigation property.
 */
namespace renlevik.Form35DAL
{
    public class PendingAppeal
    {
        public long Id { get; set; }
        public long OrderId { get; set; }
        public string WhetherAppeal { get; set; }
        public string CommissionerName { get; set; }
        public string AppealNo { get; set; }
        public string DateOfAppealFiling { get; set; }
        public string YearType { get; set; }
        public string Year { get; set; }
        public string IncomeTaxAuthority { get; set; }
        public string SectionAppealAgainst { get; set; }
        public string OrderDate { get; set; }

        /// <summary>
        /// Declared virtual so Entity Framework can load the parent appeal lazily on first access.
        /// </summary>
        public virtual AppealInformation AppealInformation { get; set; }
    }
}
