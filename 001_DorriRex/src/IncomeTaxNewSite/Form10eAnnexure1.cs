/*
 * Holds one row of prior-year income and tax figures as settable properties with no logic or
 * validation, so ints start at zero and strings at null.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class Form10eannexure1
    {
        public int check { get; set; }
        public int diffTaxAmt { get; set; }
        public string form10eAnnexure1PK { get; set; }
        public string form10eDetlFK { get; set; }
        public int prevIncmAmt { get; set; }
        public int prevIncmTaxAmt { get; set; }
        public int prevSalAmt { get; set; }
        public int prevYear { get; set; }
        /// <summary>
        /// Unlike the other annexure rows, this year label ends in 1, and prevIncmAmt here is an
        /// int rather than a string.
        /// </summary>
        public string prevYearValue1 { get; set; }
        public int totIncmAmt { get; set; }
        public int totIncmTaxAmt { get; set; }
        public int totIncmTaxAmt1 { get; set; }
    }
}
