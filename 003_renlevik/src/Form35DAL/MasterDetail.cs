/*
 * Taxpayer master record keyed by Subcode, holding login fields, identity and postal contact
 * details; every AppealInformation with the same Subcode belongs to it.
 */
namespace renlevik.Form35DAL
{
using System.Collections.Generic;

public partial class MasterDetail
{

    /// <summary>
    /// Starts AppealInformations empty so a new master record can take appeals before it is saved.
    /// </summary>
    public MasterDetail()
    {

        this.AppealInformations = new HashSet<AppealInformation>();

    }



    public long Subcode { get; set; }

    public string UserId { get; set; }

    public string Password { get; set; }

    public string Dob { get; set; }

    public string NameOfEntity { get; set; }

    public string Pan { get; set; }

    public string Tan { get; set; }

    public string BlockNo { get; set; }

    public string NameOfPremises { get; set; }

    public string Road { get; set; }

    public string Area { get; set; }

    public string City { get; set; }

    public string State { get; set; }

    public string Country { get; set; }

    public string Pincode { get; set; }

    public string MobileNo { get; set; }

    /// <summary>
    /// StdCode and PhoneNo are separate text fields, so a landline number is split across both.
    /// </summary>
    public string StdCode { get; set; }

    public string PhoneNo { get; set; }

    public string Email { get; set; }



    public virtual ICollection<AppealInformation> AppealInformations { get; set; }

}

}
