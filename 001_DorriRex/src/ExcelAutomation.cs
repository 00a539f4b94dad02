/*
 * Writes data to an Excel workbook; all the work happens in the constructor.
 */
using System;

namespace DorriRex
{
    public class ExcelAutomation
    {
        public ExcelAutomation(string paramFile)
        {
            throw new NotImplementedException("ExcelAutomation is not written yet");
        }
    }
}
