/*
 * Holds the portal's summary of a filer's returns, with stored counts (inPrgsCnt, pndFrmCnt,
 * catACnt, catBCnt, catCCnt, submittedCnt) next to lists of in-progress, pending and cateC forms,
 * plus entityNum and roleCd. The counts are not computed from the lists.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
	public class ExistingReturns
	{
        public int inPrgsCnt { get; set; }
        public int pndFrmCnt { get; set; }
        public int catACnt { get; set; }
        public int catBCnt { get; set; }
        public int catCCnt { get; set; }
        public int submittedCnt { get; set; }
        public List<Inprgrsfrm> inPrgrsFrms { get; set; }
        public List<Pndfrm> pndFrms { get; set; }
        public List<Catecfrm> cateCFrms { get; set; }
        public string entityNum { get; set; }
        public string roleCd { get; set; }
    }
}
