/*
 * One ground of appeal with its relevant section and issue, attached to an appeal by OrderId;
 * Count may be null.
 */
namespace renlevik.Form35DAL
{
using System;

public partial class GroundsOfAppeal
{

    public long Id { get; set; }

    public long OrderId { get; set; }

    public string RelevantSection { get; set; }

    public string Issue { get; set; }

    public string GroundOfAppeal { get; set; }

    public Nullable<int> Count { get; set; }



    public virtual AppealInformation AppealInformation { get; set; }

}

}
