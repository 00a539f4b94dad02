/*
 * Holds one annexure row of prior-year income and tax totals as plain properties, with no
 * calculation or checks.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class Form10eannexure3
    {
        public string form10eAnnexure3PK { get; set; }
        public string form10eDetlFK { get; set; }
        public int prevYear { get; set; }
        public string prevIncmAmt { get; set; }
        public int totIncmAmt { get; set; }
        public int totIncmTaxAmt { get; set; }
        /// <summary>
        /// Nullable, so a row without a rate keeps null; every other number defaults to zero.
        /// </summary>
        public double? avgTaxRate { get; set; }
        public int check { get; set; }
        public string prevYearValue { get; set; }
    }
}
