// Part of the portal stand-in: the few pin codes it knows (master data for addresses).
using System.Linq;

namespace Portal
{
    public sealed class Pincode
    {
        public string Pin, LocalityCd, Locality, DistrictCd, District, PostOfficeCd, PostOffice, StateCd, State;

        static readonly Pincode[] All =
        {
            new Pincode { Pin = "560001", LocalityCd = "5600011", Locality = "Ashok Nagar", DistrictCd = "572", District = "BENGALURU", PostOfficeCd = "56000101", PostOffice = "Bangalore GPO", StateCd = "15", State = "KARNATAKA" },
            new Pincode { Pin = "400001", LocalityCd = "4000011", Locality = "Fort", DistrictCd = "482", District = "MUMBAI", PostOfficeCd = "40000101", PostOffice = "Mumbai GPO", StateCd = "19", State = "MAHARASHTRA" },
            new Pincode { Pin = "110001", LocalityCd = "1100011", Locality = "Connaught Place", DistrictCd = "077", District = "NEW DELHI", PostOfficeCd = "11000101", PostOffice = "New Delhi GPO", StateCd = "09", State = "DELHI" },
        };

        public static Pincode Find(string pin) => All.FirstOrDefault(p => p.Pin == (pin ?? "").Trim());
    }
}
