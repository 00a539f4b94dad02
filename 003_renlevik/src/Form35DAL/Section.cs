/*
 * A lookup pair of a section code and its name, keyed by string.
 */
namespace renlevik.Form35DAL
{
    public class Section
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
