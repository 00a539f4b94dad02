/*
 * Lookup row pairing a numeric Id with a display Name.
 */
namespace renlevik.Form35DAL
{
public partial class AssttYr
{

    public long Id { get; set; }

    public string Name { get; set; }

}

}
