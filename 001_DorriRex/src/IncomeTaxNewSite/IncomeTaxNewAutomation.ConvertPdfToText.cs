/*
 * Extracts the text of a PDF into a text file.
 */
using System;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation
    {
        public void ConvertPdfToText(string a, string b, string c)
        {
            throw new NotImplementedException("ConvertPdfToText is not written yet");
        }
    }
}
