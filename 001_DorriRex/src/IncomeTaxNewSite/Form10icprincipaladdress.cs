/*
 * The principal office address of Form 10-IC: the registered-address fields plus the address as
 * one line of text.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class Form10icprincipaladdress : Form10icregisteredaddress
    {
        public string address { get; set; }
    }
}
