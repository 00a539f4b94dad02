/*
 * Registers a new taxpayer on the new portal. Nothing in this program shows the new portal's
 * registration steps or the layout of the parameter file, so the task is not carried out here:
 * the user is told so, and the program then ends as after any task.
 */
using System.Windows.Forms;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation
    {
        public void RegisterNewTaxpayer(string paramFile)
        {
            MessageBox.Show("RegisterNewTaxPayer (new taxpayer registration on the e-filing portal) is not available in this version.");
        }
    }
}
