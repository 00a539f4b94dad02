/*
 * Holds one statement table: a loosely typed title, column labels, per-column type names, and rows
 * of string cells.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    public class TisPdfDataPartBSectionElementL2
    {
        public object title { get; set; }
        public List<string> columnLabel { get; set; }
        public List<string> columnDataType { get; set; }
        public List<List<string>> columnData { get; set; }
    }
}
