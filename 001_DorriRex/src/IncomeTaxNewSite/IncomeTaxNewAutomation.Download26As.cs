/*
 * Form 26AS download from the new portal, as a PDF through the browser or as text.
 */
using System;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation
    {
        public void Download26As(AutomationHelpers.Browser browser, string userName, string password, string pan, string assttYr, string outFile)
        {
            throw new NotImplementedException("Download26As is not written yet");
        }

        public void Download26AsTxt(string userName, string password, string pan, string assttYr, string outFile)
        {
            throw new NotImplementedException("Download26AsTxt is not written yet");
        }
    }
}
