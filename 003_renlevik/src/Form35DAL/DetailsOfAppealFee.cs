/*
 * One fee payment row for an appeal, linked by OrderId; the amount and payment date are stored as
 * text, and Count may be null.
 */
namespace renlevik.Form35DAL
{
using System;

public partial class DetailsOfAppealFee
{

    public long Id { get; set; }

    public long OrderId { get; set; }

    public string BsrCode { get; set; }

    public string DateOfPayment { get; set; }

    public string SerialNo { get; set; }

    public string Amount { get; set; }

    public Nullable<int> Count { get; set; }



    public virtual AppealInformation AppealInformation { get; set; }

}

}
