/*
 * Shapes the challan tiles response, which carries the usual header, messages and errors. It also
 * lists the payment tiles, each an id with a description, and the major and minor heads, each a
 * serial number, a code and a description.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    public class ChallanTiles
    {
        public Header header { get; set; }
        public List<Message> messages { get; set; }
        public List<Error> errors { get; set; }
        /// <summary>
        /// These are object, so they accept whatever value type arrives.
        /// </summary>
        public object reqId { get; set; }
        public object loggedInUserId { get; set; }
        public List<TileDetail> tileDetails { get; set; }
        public List<MajorMinorHeadList> majorMinorHeadList { get; set; }
    }

    public class TileDetail
    {
        public string tileName { get; set; }
        public int tileId { get; set; }
        public string tileDesc { get; set; }
    }

    public class MajorMinorHeadList
    {
        public string slNo { get; set; }
        public string code { get; set; }
        public string description { get; set; }
    }

}
