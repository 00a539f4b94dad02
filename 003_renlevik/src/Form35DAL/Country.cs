/*
 * Lookup row pairing an integer Id with a country Name.
 */
namespace renlevik.Form35DAL
{
public partial class Country
{

    public int Id { get; set; }

    public string Name { get; set; }

}

}
