/*
 * Holds one annexure row of prior-year income, total income and tax figures as plain settable
 * properties without logic.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class Form10eannexure2
    {
        public string form10eAnnexure2PK { get; set; }
        public string form10eDetlFK { get; set; }
        public int prevYear { get; set; }
        public string prevIncmAmt { get; set; }
        public int totIncmAmt { get; set; }
        public int totIncmTaxAmt { get; set; }
        /// <summary>
        /// Nullable, so an unset rate stays null instead of zero; prevIncmAmt is text while the
        /// totals are ints.
        /// </summary>
        public double? avgTaxRate { get; set; }
        public int check { get; set; }
        public string prevYearValue { get; set; }
    }
}
