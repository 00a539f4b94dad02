/*
 * A lookup pair of a numeric state id and its name.
 */
namespace renlevik.Form35DAL
{
    public class State
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
