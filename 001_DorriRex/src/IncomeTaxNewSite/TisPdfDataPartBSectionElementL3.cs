/*
 * Holds a table with the same shape as TisPdfDataPartBSectionElementL2: title, column labels, type
 * names and string rows.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    public class TisPdfDataPartBSectionElementL3
    {
        public object title { get; set; }
        public List<string> columnLabel { get; set; }
        public List<string> columnDataType { get; set; }
        public List<List<string>> columnData { get; set; }
    }
}
