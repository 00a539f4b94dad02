/*
 * The GetCsiNew task: challan status (CSI file) download. No code for it exists, so the call only
 * has a constructor to reach, and nothing is done.
 */
namespace DorriRex
{
    partial class Automation
    {
        public Automation(string p, string a, string b, string c, string d, string e, string f, string g, string h, string i)
        {
        }
    }
}
