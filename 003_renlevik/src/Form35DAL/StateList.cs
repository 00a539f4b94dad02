/*
 * A state with a string key and its cities; the constructor starts CityLists empty, so adding
 * cities needs no null check.
 */
using System.Collections.Generic;

namespace renlevik.Form35DAL
{
    public class StateList
    {
        public StateList()
        {
            this.CityLists = new HashSet<CityList>();
        }
    
        public string StateKey { get; set; }
        public string Value { get; set; }
    
        public virtual ICollection<CityList> CityLists { get; set; }
    }
}
