/*
 * One filing address and contact record for an appeal, tied to its AppealInformation by OrderId;
 * Entity Framework can load that parent through the virtual property.
 */
namespace renlevik.Form35DAL
{
public partial class AppealFilingDetail
{

    public long Id { get; set; }

    /// <summary>
    /// Must equal the OrderId of an existing AppealInformation.
    /// </summary>
    public long OrderId { get; set; }

    public string WhetherDelayFilingAppeal { get; set; }

    public string GroundsOfCondonationDelay { get; set; }

    public string FlatNo { get; set; }

    public string NameOfPremises { get; set; }

    public string Road { get; set; }

    public string Area { get; set; }

    public string City { get; set; }

    public string State { get; set; }

    public string Country { get; set; }

    public string Pincode { get; set; }

    public string MobileNo { get; set; }

    public string Email { get; set; }



    public virtual AppealInformation AppealInformation { get; set; }

}

}
