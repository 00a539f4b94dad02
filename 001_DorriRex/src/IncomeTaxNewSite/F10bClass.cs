/*
 * Pairs a form payload's metadata with its data body in one object; the metadata carries filing
 * type, year, quarter, operation, acknowledgement id and hash.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class F10bClass
    {
        public Metadata metadata { get; set; }
        public Data data { get; set; }
    }

    /// <summary>
    /// Every field, year and quarter included, is a string, so values stay as text with no parsing
    /// or range checks here.
    /// </summary>
    public class Metadata
    {
        public string filingType { get; set; }
        public string refYearType { get; set; }
        public string financialQtr { get; set; }
        public string refYear { get; set; }
        public string operation { get; set; }
        public string subMode { get; set; }
        public string formName { get; set; }
        public string sn { get; set; }
        public string preview { get; set; }
        public string returnUrl { get; set; }
        public string ackId { get; set; }
        public string workList { get; set; }
        public string hash { get; set; }
    }
}
