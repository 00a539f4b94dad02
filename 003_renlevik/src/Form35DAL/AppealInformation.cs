/*
 * Central record for one appeal, keyed by OrderId and owned by a MasterDetail through Subcode.
 * Every detail record, such as fees, taxes paid, grounds and filing details, points back here by
 * OrderId, so these collections are how an appeal's full contents are reached. Dates and years are
 * held as plain strings, so any format checks happen outside these properties.
 */
namespace renlevik.Form35DAL
{
using System.Collections.Generic;

public partial class AppealInformation
{

    /// <summary>
    /// Starts every collection as an empty HashSet so a new appeal can take detail rows at once
    /// without a null check; Entity Framework fills them for rows it loads.
    /// </summary>
    public AppealInformation()
    {

        this.AppealFilingDetails = new HashSet<AppealFilingDetail>();

        this.DetailsOfAppealFees = new HashSet<DetailsOfAppealFee>();

        this.DetailsOfTaxPaids = new HashSet<DetailsOfTaxPaid>();

        this.GroundsOfAppeals = new HashSet<GroundsOfAppeal>();

        this.PendingAppeals = new HashSet<PendingAppeal>();

        this.PendingAppealDetails = new HashSet<PendingAppealDetail>();

        this.StatementOfFacts = new HashSet<StatementOfFact>();

        this.TaxDepositedUnder195 = new HashSet<TaxDepositedUnder195>();

        this.TaxPayments = new HashSet<TaxPayment>();

        this.VerificationAndAttachments = new HashSet<VerificationAndAttachment>();

    }



    public long OrderId { get; set; }

    /// <summary>
    /// Matches MasterDetail.Subcode, linking the appeal to its owning master record.
    /// </summary>
    public long Subcode { get; set; }

    public string Ayid { get; set; }

    public string FormName { get; set; }

    public string SignaturePath { get; set; }

    public string State { get; set; }

    public string City { get; set; }

    public string Cita { get; set; }

    public string WhetherNoticesSentOnEmail { get; set; }

    public string AssesessmentYear { get; set; }

    public string FinancialYear { get; set; }

    public string SectionIncomeTaxAct { get; set; }

    public string DateOfOrder { get; set; }

    public string DateOfNoticeOfDemand { get; set; }

    public string IncomeTaxAuthorityPassingAppealedAgainst { get; set; }

    public string DateOfCreation { get; set; }



    public virtual ICollection<AppealFilingDetail> AppealFilingDetails { get; set; }

    public virtual MasterDetail MasterDetail { get; set; }

    public virtual ICollection<DetailsOfAppealFee> DetailsOfAppealFees { get; set; }

    public virtual ICollection<DetailsOfTaxPaid> DetailsOfTaxPaids { get; set; }

    public virtual ICollection<GroundsOfAppeal> GroundsOfAppeals { get; set; }

    public virtual ICollection<PendingAppeal> PendingAppeals { get; set; }

    public virtual ICollection<PendingAppealDetail> PendingAppealDetails { get; set; }

    public virtual ICollection<StatementOfFact> StatementOfFacts { get; set; }

    public virtual ICollection<TaxDepositedUnder195> TaxDepositedUnder195 { get; set; }

    public virtual ICollection<TaxPayment> TaxPayments { get; set; }

    public virtual ICollection<VerificationAndAttachment> VerificationAndAttachments { get; set; }

}

}
