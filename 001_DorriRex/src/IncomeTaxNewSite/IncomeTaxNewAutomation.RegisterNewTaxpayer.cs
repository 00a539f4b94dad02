/*
 * Registers a new taxpayer on the new portal.
 */
using System;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation
    {
        public void RegisterNewTaxpayer(string paramFile)
        {
            throw new NotImplementedException("RegisterNewTaxpayer is not written yet");
        }
    }
}
