/*
 * Lookup row for a city, belonging to a StateList by StateKey and parent to the CitaList rows that
 * share its CityKey.
 */
namespace renlevik.Form35DAL
{
using System.Collections.Generic;

public partial class CityList
{

    public CityList()
    {

        this.CitaLists = new HashSet<CitaList>();

    }



    public string StateKey { get; set; }

    public string CityKey { get; set; }

    public string Value { get; set; }



    public virtual ICollection<CitaList> CitaLists { get; set; }

    public virtual StateList StateList { get; set; }

}

}
