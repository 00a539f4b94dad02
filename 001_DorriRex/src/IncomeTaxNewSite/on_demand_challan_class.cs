/*
 * Builds the save-draft request for a challan: a header plus one flat form with PAN, tile, heads,
 * amount parts, payment mode, bank and section.
 */
namespace DorriRex.IncomeTaxNewSite
{
    public class ChallanSaveDraft
    {   
        public Header header { get; set; }   
        public ChallanFormData formData { get; set; }       
    }

    public class ChallanFormData
    {
        public string pan { get; set; }
        /// <summary>
        /// This tileId is a string, while TileDetail.tileId is an int, so the value is converted
        /// when it is copied across.
        /// </summary>
        public string tileId { get; set; }
        public string majorHead { get; set; }
        public string minorHead { get; set; }
        public string majorSlNum { get; set; }
        public string minorSlNum { get; set; }
        /// <summary>
        /// The amounts are whole-number ints. Nothing here ties totalAmt to them, so the caller
        /// must sum them itself: basicTax 1000 plus interest 50 gives totalAmt 1050.
        /// </summary>
        public int basicTax { get; set; }
        public int surCharge { get; set; }
        public int eduCess { get; set; }
        public int interest { get; set; }
        public int penalty { get; set; }
        public int others { get; set; }
        public int totalAmt { get; set; }
        public string assmentYear { get; set; }
        /// <summary>
        /// This is set separately and has to match totalAmt in words.
        /// </summary>
        public string totalAmtWord { get; set; }
        public string paymentMode { get; set; }
        public string subPayMode { get; set; }
        public string bankCd { get; set; }
        public string pymntRefNum { get; set; }
        public string category { get; set; }
        public string natrOfPymnt { get; set; }
        public string pageName { get; set; }
        public string createdByUser { get; set; }
        public string natrPymntDesc { get; set; }
        public string secCd { get; set; }
        public string secDesc { get; set; }
    }
}
