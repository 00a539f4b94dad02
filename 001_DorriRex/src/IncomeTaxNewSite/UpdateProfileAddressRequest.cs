/*
 * The body of the profile address update (sa/auth/updateEntity). It is only serialized as given,
 * so it carries no member of its own here.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class UpdateProfileAddressRequest
    {
    }
}
