/*
 * Holds one annexure row of prior-year figures, shaped like the other annexure rows apart from its
 * key name.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class Form10eannexure4
    {
        public string form10eAnnexure4PK { get; set; }
        public string form10eDetlFK { get; set; }
        public int prevYear { get; set; }
        public string prevIncmAmt { get; set; }
        public int totIncmAmt { get; set; }
        public int totIncmTaxAmt { get; set; }
        /// <summary>
        /// Nullable, so an unset rate is null; prevIncmAmt stays text, not a number.
        /// </summary>
        public double? avgTaxRate { get; set; }
        public int check { get; set; }
        public string prevYearValue { get; set; }
    }
}
