/*
 * Records one deposited tax payment for an appeal, with BSR code, date, serial number and amount
 * held as strings, plus an optional Count.
 */
using System;

namespace renlevik.Form35DAL
{
    public class TaxDepositedUnder195
    {
        public long Id { get; set; }
        public long OrderId { get; set; }
        public string BsrCode { get; set; }
        public string DateOfPayment { get; set; }
        public string SerialNo { get; set; }
        public string Amount { get; set; }
        public Nullable<int> Count { get; set; }

        public virtual AppealInformation AppealInformation { get; set; }
    }
}
