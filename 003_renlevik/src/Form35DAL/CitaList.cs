/*
 * Lookup row under a city, linked to its CityList through the shared CityKey.
 */
namespace renlevik.Form35DAL
{
public partial class CitaList
{

    public string CityKey { get; set; }

    public string CitaKey { get; set; }

    public string Value { get; set; }



    public virtual CityList CityList { get; set; }

}

}
