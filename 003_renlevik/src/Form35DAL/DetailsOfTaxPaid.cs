/*
 * Return filing and tax total details for one appeal, reached from AppealInformation by OrderId;
 * the Whether fields and the total are stored as strings.
 */
namespace renlevik.Form35DAL
{
public partial class DetailsOfTaxPaid
{

    public long Id { get; set; }

    public long OrderId { get; set; }

    public string WhetherReturnFiled { get; set; }

    public string AckNo { get; set; }

    public string DateOfFiling { get; set; }

    public string TotalTaxPaid { get; set; }

    public string WhetherNoReturnFiled { get; set; }



    public virtual AppealInformation AppealInformation { get; set; }

}

}
