/*
 * The data part of the Form 10E (relief under section 89) request: assessee and address, the panel
 * flags, the annexure lists and their totals.
 */
using System.Collections.Generic;

namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// A plain holder with no logic: the five annexure tables are lists of their own row types, and
    /// everything else is a single value. Fields of the same kind are declared with different
    /// types, so set each one in the type declared here rather than copying the type of its
    /// neighbour.
    /// </summary>
    public class Form10eRequestData
    {
        /// <summary>
        /// There is one list per annexure, and annexures 2 and 2a have separate row types; each
        /// list stays null until it is assigned.
        /// </summary>
        public List<Form10eannexure1> form10eAnnexure1 { get; set; }
        public List<Form10eannexure2> form10eAnnexure2 { get; set; }
        public List<Form10eannexure2a> form10eAnnexure2a { get; set; }
        public List<Form10eannexure3> form10eAnnexure3 { get; set; }
        public List<Form10eannexure4> form10eAnnexure4 { get; set; }
        /// <summary>
        /// Panels 1, 6 and 7 use bool flags, while panels 2 to 5 further down use strings for the
        /// same three flag names.
        /// </summary>
        public bool arrearFlag { get; set; }
        public bool declaration { get; set; }
        public bool panel1Fl { get; set; }
        public bool panel1Save { get; set; }
        public bool panel1flag { get; set; }
        public bool panel6Fl { get; set; }
        public bool panel6Save { get; set; }
        public bool panel6flag { get; set; }
        public bool panel7Fl { get; set; }
        public bool panel7Save { get; set; }
        public bool panel7flag { get; set; }
        /// <summary>
        /// The assessment year is an int, so it must be given as one whole number; a text form such
        /// as a span of two years cannot be stored here.
        /// </summary>
        public int assessmentYear { get; set; }
        /// <summary>
        /// Only the annexure 1 amounts are ints, while the matching Adv1 values and the amounts of
        /// annexures 2 to 4 are strings. An int holds whole numbers up to 2,147,483,647, so
        /// fractions are lost and larger amounts do not fit.
        /// </summary>
        public int compTaxAmtAnnx1 { get; set; }
        public int incmExSalTaxAmtAnnx1 { get; set; }
        public int receivedAmtAnnx1 { get; set; }
        public int reliefAmtAnnx1 { get; set; }
        public int salRcvdTaxAmtAnnx1 { get; set; }
        public int totIncmAmtAnnx1 { get; set; }
        public int totIncmExSalAmtAnnx1 { get; set; }
        public int totIncmTaxAmtAnnx1 { get; set; }
        /// <summary>
        /// Typed as object[], so its elements have no declared shape.
        /// </summary>
        public object[] form10eAnnexureAdvance1 { get; set; }
        public string addrLine1 { get; set; }
        public string addrLine2 { get; set; }
        public string advanceFlag { get; set; }
        public string assesseName { get; set; }
        /// <summary>
        /// The annexure 3 and 4 variants are named avgOfAvgRateTaxAmt3 and avgRateTaxAmt4, without
        /// the Annx part the other names carry, so match each name exactly.
        /// </summary>
        public string avgOfAvgRateTaxAmt3 { get; set; }
        public string avgOfAvgRateTaxAmtAnnx2 { get; set; }
        public string avgOfAvgRateTaxAmtAnnx2a { get; set; }
        public string avgOfAvgRateTaxAmtAnnx4 { get; set; }
        public string avgOfAvgTaxRateAnnx2 { get; set; }
        public string avgOfAvgTaxRateAnnx2a { get; set; }
        public string avgOfAvgTaxRateAnnx3 { get; set; }
        public string avgOfAvgTaxRateAnnx4 { get; set; }
        public string avgRateTaxAmt4 { get; set; }
        public string avgRateTaxAmtAnnx2 { get; set; }
        public string avgRateTaxAmtAnnx2a { get; set; }
        public string avgRateTaxAmtAnnx3 { get; set; }
        public string avgTaxRateAnnx2 { get; set; }
        public string avgTaxRateAnnx2a { get; set; }
        public string avgTaxRateAnnx3 { get; set; }
        public string avgTaxRateAnnx4 { get; set; }
        public string compTaxAmtAdv1 { get; set; }
        /// <summary>
        /// compensationFlag, gratuityFlag, pensionFlag and advanceFlag are strings, unlike
        /// arrearFlag, which is a bool.
        /// </summary>
        public string compensationFlag { get; set; }
        public string country { get; set; }
        public string district { get; set; }
        public string entityFirstName { get; set; }
        public string entityLastName { get; set; }
        public string form10eDetlPK { get; set; }
        public string gratuityFlag { get; set; }
        public string incmExSalTaxAmtAdv1 { get; set; }
        /// <summary>
        /// The New-suffixed amounts are separate properties from their unsuffixed partners, and
        /// nothing here copies one into the other.
        /// </summary>
        public string incmExSalTaxAmtAdv1New { get; set; }
        public string incmExSalTaxAmtAnnx1New { get; set; }
        public string locality { get; set; }
        public string pan { get; set; }
        /// <summary>
        /// Because these panel flags are strings, a value such as true has to be written as text.
        /// </summary>
        public string panel2Fl { get; set; }
        public string panel2Save { get; set; }
        public string panel2flag { get; set; }
        public string panel3Fl { get; set; }
        public string panel3Save { get; set; }
        public string panel3flag { get; set; }
        public string panel4Fl { get; set; }
        public string panel4Save { get; set; }
        public string panel4flag { get; set; }
        public string panel5Fl { get; set; }
        public string panel5Save { get; set; }
        public string panel5flag { get; set; }
        public string pensionFlag { get; set; }
        public string pincode { get; set; }
        public string postOffice { get; set; }
        public string prevIncmAmtAdv { get; set; }
        public string prevIncmAmtAnx1 { get; set; }
        public string prevIncmTaxAmtAdv { get; set; }
        public string prevIncmTaxAmtAnx1 { get; set; }
        public string receivedAmtAdv1 { get; set; }
        public string receivedAmtAnnx2 { get; set; }
        public string receivedAmtAnnx2a { get; set; }
        public string receivedAmtAnnx3 { get; set; }
        public string receivedAmtAnnx4 { get; set; }
        public string reliefAmtAdv1 { get; set; }
        public string reliefAmtAnnx2 { get; set; }
        public string reliefAmtAnnx2a { get; set; }
        public string reliefAmtAnnx3 { get; set; }
        public string reliefAmtAnnx4 { get; set; }
        public string residentialStatusCd { get; set; }
        public string salRcvdTaxAmtAdv1 { get; set; }
        public string state { get; set; }
        public string totIncmAmtAdv1 { get; set; }
        public string totIncmAmtAnnx2 { get; set; }
        public string totIncmAmtAnnx2a { get; set; }
        public string totIncmAmtAnnx3 { get; set; }
        public string totIncmAmtAnnx4 { get; set; }
        public string totIncmExSalAmtAdv1 { get; set; }
        public string totIncmTaxAmtAdv1 { get; set; }
        public string totIncmTaxAmtAdv1New { get; set; }
        public string totIncmTaxAmtAnnx1New { get; set; }
        public string totIncmTaxAmtAnnx2 { get; set; }
        public string totIncmTaxAmtAnnx2New { get; set; }
        public string totIncmTaxAmtAnnx2a { get; set; }
        public string totIncmTaxAmtAnnx2aNew { get; set; }
        public string totIncmTaxAmtAnnx3 { get; set; }
        public string totIncmTaxAmtAnnx3New { get; set; }
        public string totIncmTaxAmtAnnx4 { get; set; }
        public string totIncmTaxAmtAnnx4New { get; set; }
        /// <summary>
        /// The verification date and place are free strings, and no format is enforced here.
        /// </summary>
        public string verDate { get; set; }
        public string verPlace { get; set; }
        public string yearsOfService { get; set; }
    }
}
