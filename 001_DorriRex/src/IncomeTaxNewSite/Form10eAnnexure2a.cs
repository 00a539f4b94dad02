/*
 * Holds one annexure row of prior-year figures, with the same fields and types as Form10eannexure2
 * under its own key name.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class Form10eannexure2a
    {
        public string form10eAnnexure2aPK { get; set; }
        public string form10eDetlFK { get; set; }
        public int prevYear { get; set; }
        public string prevIncmAmt { get; set; }
        public int totIncmAmt { get; set; }
        public int totIncmTaxAmt { get; set; }
        /// <summary>
        /// Nullable, so a missing rate stays null rather than reading as zero.
        /// </summary>
        public double? avgTaxRate { get; set; }
        public int check { get; set; }
        public string prevYearValue { get; set; }
    }
}
