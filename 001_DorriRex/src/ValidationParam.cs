/*
 * Plain data records with auto-properties and no behaviour. ValidationParam carries one
 * return-validation row: deductor, TAN, form and period, one challan, up to three PAN and amount
 * pairs, login details and a bulk PAN list. ChallanDetails and DeducteeDetails hold challan and
 * deductee rows. Amounts and dates are all kept as strings, so nothing here parses or checks their
 * format.
 */
using System;

namespace DorriRex
{
    public class ValidationParam
    {
        public int Id { get; set; }
        public bool Selected { get; set; }
        public string DeductorName { get; set; }
        public string Tan { get; set; }
        public string FrmNo { get; set; }
        public string KycType { get; set; }
        public string Type { get; set; }
        public string AutomationDt { get; set; }
        public string TokenNo { get; set; }
        public string ReqNo { get; set; }
        public string AuthName { get; set; }
        public string AuthDesgn { get; set; }
        public string FinYr { get; set; }
        public string Qtr { get; set; }
        public string BsrCode { get; set; }
        public string TaxDepositedDt { get; set; }
        public string ChallanSerialNo { get; set; }
        public string ChallanAmt { get; set; }
        public string CdRecordNo { get; set; }
        /// <summary>
        /// PANs and amounts come in three fixed numbered pairs; any pair that is never assigned
        /// stays null.
        /// </summary>
        public string PanNo1 { get; set; }
        public string PanAmt1 { get; set; }
        public string PanNo2 { get; set; }
        public string PanAmt2 { get; set; }
        public string PanNo3 { get; set; }
        public string PanAmt3 { get; set; }
        public string FileName { get; set; }
        public StatusType Status { get; set; }
        /// <summary>
        /// Submitted is the first member, so its value is 0, and a newly created ValidationParam
        /// reports Status as Submitted until it is set.
        /// </summary>
        public enum StatusType
        {
            Submitted, Download,View, NotAvailable, Available
        }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Nothing here ties BulkPan to PanList; PanList stays null until it is assigned, whatever
        /// BulkPan holds.
        /// </summary>
        public bool BulkPan { get; set; }
        public string[] PanList { get; set; }


    }

    public class ChallanDetails
    {
        public string ChallanRecordNo { get; set; }
        /// <summary>
        /// Unlike most fields here, BookEntry and WhetherShow are bools, so they default to false
        /// rather than null.
        /// </summary>
        public bool BookEntry { get; set; }
        public string ChallanNo { get; set; }
        public string BsrCode { get; set; }
        public string DepositDate { get; set; }
        public string SectionCode { get; set; }

        public string ChallanAmount { get; set; }
        public string TdsMappedAgainstChallan { get; set; }
        public string TdsDeposited { get; set; }
        public string IntDeposited { get; set; }
        public string OtherIntDeposited { get; set; }
        public string ShortPaymentAmount { get; set; }
        public string Reason { get; set; }
        public string ChallanVerified { get; set; }
        public bool WhetherShow { get; set; }
        public string Fee { get; set; }
    }

    public class DeducteeDetails
    {
        public string ChallanNo { get; set; }
        public string ChallanDt { get; set; }
        public string BsrCode { get; set; }
        public string PanNo { get; set; }
        public string Amount { get; set; }
    }

}
