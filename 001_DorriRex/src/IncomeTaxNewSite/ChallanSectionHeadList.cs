/*
 * One section entry for an on-demand challan: a section code, its description and the nature of
 * payment.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class ChallanSectionHeadList
    {
        public string sec_cd { get; set; }
        public string sec_desc { get; set; }
        public string natr_pymnt_desc { get; set; }       
    }
}
