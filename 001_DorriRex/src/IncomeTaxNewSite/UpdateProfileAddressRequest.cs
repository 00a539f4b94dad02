/*
 * The body of the profile address update (sa/auth/updateEntity), serialized as given. The address
 * members carry the names the profile reply (UserProfile) gives them: addrLine1Txt the flat, door
 * and street, addrLine3Txt the post office, addrLine4Txt the locality, pinCd and stateCd.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class UpdateProfileAddressRequest
    {
        public string serviceName { get; set; }
        public string addrLine1Txt { get; set; }
        public string addrLine3Txt { get; set; }
        public string addrLine4Txt { get; set; }
        public int pinCd { get; set; }
        public string stateCd { get; set; }
    }
}
