/*
 * Form that updates the profile address on the new portal.
 */
using System;
using System.Windows.Forms;

namespace DorriRex.IncomeTaxNewSite
{
    public class FrmProfileAddressUpdate : Form
    {
        public FrmProfileAddressUpdate(string a, string b, string c, string d, string e)
        {
            throw new NotImplementedException("FrmProfileAddressUpdate is not written yet");
        }
    }
}
