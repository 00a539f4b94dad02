/*
 * Holds one audit-report record as a flat set of settable auto-properties with no logic,
 * validation or constructor, so every value stays as whatever the caller last assigned. Strings
 * and lists start as null, and int and bool members start as 0 and false, so an unset amount
 * cannot be told apart from a real zero. Nothing here keeps the flags, amounts, texts, totals and
 * detail lists consistent with one another, so any code that fills or reads this record has to do
 * that itself.
 */
using System.CodeDom;
using System.Collections.Generic;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;

namespace DorriRex.IncomeTaxNewSite
{
        /// <summary>
        /// Every member has a public getter and setter, so any code holding an instance can change
        /// any field at any time. Assigned lists are stored by reference, so later changes to the
        /// caller's list show up here too.
        /// </summary>
        public class Data
       
        {
            public string entityNumber { get; set; }
            public string entityFirstName { get; set; }
            public string entityMidName { get; set; }
            public string entityLastName { get; set; }

            public string entityAddrLine1Txt { get; set; }

            public string entityAddrLine2Txt { get; set; }
            /// <summary>
            /// The PIN is an int, so leading zeros and non-digit characters cannot be held, unlike
            /// entityZipCd, which is a string. An unset PIN reads as 0.
            /// </summary>
            public int entityPinCd { get; set; }
            public string entityLocalityCd { get; set; }
            public string entityLocalityDesc { get; set; }
            public string entityStateCd { get; set; }
            public string entityStateDesc { get; set; }

            /// <summary>
            /// The country code is an int while entityCountryName is a string, and nothing checks
            /// that the two agree.
            /// </summary>
            public int entityCountryCd { get; set; }

            public string entityCountryName { get; set; }
            public string entityDistrictCd { get; set; }
            public string entityDistrictDesc { get; set; }
            public string entityPostOfficeCd { get; set; }
            public string entityPostofficeDesc { get; set; }
            public string entityTaxPayerCatgCd { get; set; }
            public string entityTaxPayerCatgDesc { get; set; }
            public string entityJursdAreaCode { get; set; }
            public string entityJursdAoTypeCode { get; set; }
            public string entityJursdRangeCode { get; set; }
            public string entityJursdAoNbr { get; set; }
            public string entityPrimaryEmail { get; set; }
            public string entitySecondaryEmail { get; set; }
            public string entityPrimaryMobile { get; set; }
            public string entitySecondaryMobile { get; set; }
            public string entityDesig { get; set; }


            public string pcFirstName { get; set; }
            public string pcMidName { get; set; }
            public string pcLastName { get; set; }
            public string pcDesig { get; set; }

            public string arn { get; set; }

            public string citId { get; set; }
            public string pcPan { get; set; }
            /// <summary>
            /// The form and schema versions read 0 when never assigned.
            /// </summary>
            public int formVersion { get; set; }

            public int schemaVersion { get; set; }


            public string foreignEmail { get; set; }
            public string userId { get; set; }
            public string userFirstName { get; set; }
            public string userMidName { get; set; }
            public string userLastName { get; set; }
            public string userRoleCd { get; set; }
            public string userPan { get; set; }
            public string userEmail { get; set; }
            public string userMobile { get; set; }
            public string repPan { get; set; }
            public string repMobile { get; set; }
            public string repEmail { get; set; }
            public string repRole { get; set; }
            public string repName { get; set; }
            public string payeePan { get; set; }
            public string entityZipCd { get; set; }
            public string form10bDtlsPK { get; set; }
            /// <summary>
            /// Amounts in this record are int, so they hold whole numbers only, up to
            /// 2,147,483,647. A value such as 1250.50 cannot be stored, and adding several large
            /// amounts together in int can overflow.
            /// </summary>
            public int prevYrAmt { get; set; }
            /// <summary>
            /// Yes/no answers such as this flag are free strings, not bool, so any text is accepted
            /// and an unset flag is null rather than false.
            /// </summary>
            public string trustInst1Flag { get; set; }
            public string expSecFlag { get; set; }
            public int prevDeemRegAmt { get; set; }
            public int setRegAmt { get; set; }
            public int charityType { get; set; }
            public int charitypartType { get; set; }
            public string eligExmptIncmFlag { get; set; }
            public int addnSetAmt { get; set; }
            public string depSecFlag { get; set; }
            public string depSecTxt { get; set; }
            /// <summary>
            /// The flag, amount and text for each declaration are independent properties. Setting
            /// the flag neither clears nor requires the amount or text, so deemIncmFlag can be set
            /// while deemIncmAmt stays 0 and deemIncmTxt stays null.
            /// </summary>
            public string deemIncmFlag { get; set; }
            public int deemIncmAmt { get; set; }
            public string deemIncmTxt { get; set; }
            public string nonCharRegFlag { get; set; }
            public int nonCharRegAmt { get; set; }
            public string nonCharRegTxt { get; set; }
            public string invstDepFlag { get; set; }
            public int invstDepAmt { get; set; }
            public string invstDepTxt { get; set; }
            public string nonUtlFlag { get; set; }
            public int nonUtlAmt { get; set; }

            public string nonUtlTxt { get; set; }
            public string trustInst2Flag { get; set; }
            public string prevLentFlag { get; set; }
            public string trustInst3Flag { get; set; }
            public string compChgFlag { get; set; }
            public string pymtFlag { get; set; }
            public string trustInst4Flag { get; set; }
            public string remCompFlag { get; set; }
            public string trustInst5Flag { get; set; }
            public string conPaidFlag { get; set; }
            public string trustInst6Flag { get; set; }
            public string conRecvFlag { get; set; }
            public string trustInst7Flag { get; set; }
            public string divFlag { get; set; }
            public string trustInst8Flag { get; set; }
            public string incmPropAppFlag { get; set; }
            /// <summary>
            /// These totals are stored values, not sums computed over form10bInvestmentDetails.
            /// Whoever changes that list must update the totals too.
            /// </summary>
            public int totInvstAmt { get; set; }
            public int totIncmInvstAmt { get; set; }
            public string accName { get; set; }
            public string accRegNum { get; set; }
            public string firmRegNum { get; set; }
            public string unqDocId { get; set; }
            public string accPlace { get; set; }
            /// <summary>
            /// Dates such as accDt, balSheetDt, plaEndDt and verDt are plain strings, so no format
            /// or range is enforced.
            /// </summary>
            public string accDt { get; set; }
            public string trustName { get; set; }
            public string trustPan { get; set; }
            /// <summary>
            /// Unlike the other dates, plaDt is an int, so it reads 0 when unset.
            /// </summary>
            public int plaDt { get; set; }
            public string trustInst9Flag { get; set; }
            public string comments { get; set; }
            public string trustInst10Flag { get; set; }
            public string balSheetDt { get; set; }
            public string plaEndDt { get; set; }
            public string verName { get; set; }
            public string verRegNum { get; set; }
            public string verFirmRegNum { get; set; }
            public string verUnqDocId { get; set; }
            public string verPlace { get; set; }
            public string verDt { get; set; }
            public string docIdIncmExpPla { get; set; }
            public string docIdBalanceSheet { get; set; }
            public string docIdProofRcpt { get; set; }


            //Default
            public bool   panel1Flag { get; set; }
            public bool panel2Flag{ get; set; }
            public bool   panel3Flag { get; set; }
            public bool panel4Flag{ get; set; }
            /// <summary>
            /// The fifth flag in each panel group is a string while the first four are bool. It
            /// therefore starts as null instead of false and needs a null check where the others
            /// need none.
            /// </summary>
            public string panel5Flag{ get; set; }

            //FillingTimeDefault
            public bool   panel1Fl { get; set; }
            public bool panel2Fl { get; set; }
            public bool panel3Fl { get; set; }
            public bool panel4Fl { get; set; }
            public string panel5Fl { get; set; }

            //In SubmitTime
            public bool   panel1Save { get; set; }
            public bool panel2Save { get; set; }
            public bool   panel3Save { get; set; }
            public bool panel4Save { get; set; }
            public string panel5Save { get; set; }
            /// <summary>
            /// Each detail list is null until assigned, so callers must check for null or assign an
            /// empty list before iterating or adding. Nothing here ties a list to the flag of the
            /// same declaration.
            /// </summary>
            public List<renlevik.Frm10B.Form10BInvestmentDetails10B> form10bInvestmentDetails { get; set; }
            public List<renlevik.Frm10B.Form10BApplnIncmEligexmptincmDetails10B> form10bApplnIncmEligexmptincmDetails { get; set; }
            public List<renlevik.Frm10B.Form10BApplnIncmPrevlentDetails10B> form10bApplnIncmPrevlentDetails { get; set; }
            public List<renlevik.Frm10B.Form10BApplnIncmCompchgDetails10B> form10bApplnIncmCompchgDetails { get; set; }
            public List<renlevik.Frm10B.Form10BApplnIncmPymtDetails10B> form10bApplnIncmPymtDetails { get; set; }
            public List<renlevik.Frm10B.Form10BApplnIncmRemcompDetails10B> form10bApplnIncmRemcompDetails { get; set; }
            public List<renlevik.Frm10B.Form10BApplnIncmConpaidDetails10B> form10bApplnIncmConpaidDetails { get; set; }
            public List<renlevik.Frm10B.Form10BApplnIncmConrecvDetails10B> form10bApplnIncmConrecvDetails { get; set; }
            public List<renlevik.Frm10B.Form10BApplnIncmDivDetails10B> form10bApplnIncmDivDetails { get; set; }
            public List<renlevik.Frm10B.Form10BApplnIncmIncmpropappDetails10B> form10bApplnIncmIncmpropappDetails { get; set; }
            /// <summary>
            /// Attachment entries are kept separately from the docId string properties above, and
            /// the class does not check that they match.
            /// </summary>
            public List<Attachmentdocument> attachmentDocument { get; set; }
        }
}
