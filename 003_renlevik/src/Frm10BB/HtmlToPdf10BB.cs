/*
 * Produces a PDF of the same Form 10BB data by filling an HTML template and passing it to an
 * external converter. genPdf reads the template at HtmlPath and replaces each ##-prefixed
 * placeholder with a value taken from the FORM10BB object. It writes the result as UTF-16 HTML to
 * a relative path in the current directory, then starts the converter executable with that file
 * and pdfFilename. StringBuilder.Replace swaps every occurrence, so the first call for a given
 * placeholder decides its value. genPdf waits for the converter to end, so the PDF is complete when
 * genPdf returns.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;

namespace renlevik.Frm10BB
{
    /// <summary>
    /// Holds no state, so each genPdf call is independent.
    /// </summary>
    public class HtmlToPdf10BB
    {

        //Generate Pdf
        internal void genPdf(FORM10BB frm, string HtmlPath, string pdfFilename)
        {
            //Get String of HTML File 
            StringBuilder builder10BB = new StringBuilder(File.ReadAllText(HtmlPath));

            //Replace part
            string InOrWe = frm.Declaration.Point1.IWe1 == "1" ? "I" : "We";
            // Only an IWe1 of exactly "1" selects the singular wording; any other value, including
            // null, gives "We" and "our". Example: "1" yields "I" and "my", "2" yields "We" and
            // "our".
            string MyourOur = frm.Declaration.Point1.IWe1 == "1" ? "my" : "our";
            builder10BB.Replace("##IWe", InOrWe);
            builder10BB.Replace("##MyOur", MyourOur);
            // Dates use ToShortDateString, so their layout follows the current culture of the
            // running thread.
            builder10BB.Replace("##AcctPrepr", frm.Declaration.Point1.AcctPrepr.ToShortDateString());
            builder10BB.Replace("##TrustName", frm.Declaration.Point1.TrustName);
            // Because Replace swaps every occurrence, all ##TrustPAN tokens take the declaration's
            // PAN here, before the part A PAN further down.
            builder10BB.Replace("##TrustPAN", frm.Declaration.Point1.TrustPAN);
            builder10BB.Replace("##HeadOfficeLocation", frm.Declaration.Point2.HeadOfficeLocation);
            builder10BB.Replace("##BranchLocation", frm.Declaration.Point2.BranchLocation);
            builder10BB.Replace("##C1AcctPrep", frm.Declaration.Point3.AcctPrep.ToShortDateString());
            // Only the first ##placeofSign and ##dateofSign are filled from Declaration.Point3 at
            // this point, so the endorsement calls at the end fill the remaining tokens.
            replaceFirst(builder10BB, "##placeofSign", frm.Declaration.Point3.placeofSign);
            replaceFirst(builder10BB, "##dateofSign", frm.Declaration.Point3.dateofSign.ToShortDateString());
            builder10BB.Replace("##MemberShpNo", frm.Declaration.Point3.MemberShpNo);
            builder10BB.Replace("##CAAddress", frm.Declaration.Point3.CAAddress);
            builder10BB.Replace("##Comments", frm.Declaration.Point3.Comments);
            builder10BB.Replace("##Name", frm.Declaration.Point3.Name);
            builder10BB.Replace("##FirmRegNum", frm.Declaration.Point3.FirmRegNum);

            //partA
            builder10BB.Replace("##FlatDoorBuildng", frm.Annexture.partA.Address.FlatDoorBuildng);
            builder10BB.Replace("##Premises", frm.Annexture.partA.Address.Premises);
            builder10BB.Replace("##Street", frm.Annexture.partA.Address.Street);
            builder10BB.Replace("##Area", frm.Annexture.partA.Address.Area);
            builder10BB.Replace("##Town", frm.Annexture.partA.Address.Town);
            builder10BB.Replace("##State", frm.Annexture.partA.Address.State);
            // A null replacement value makes StringBuilder.Replace remove the placeholder, leaving
            // that spot blank.
            builder10BB.Replace("##Pincode", frm.Annexture.partA.Address.Pincode); 
            builder10BB.Replace("##TrustPAN", frm.Annexture.partA.TrustPAN);
            builder10BB.Replace("##AssYear", frm.Annexture.partA.AssYear);
            builder10BB.Replace("##SubClause", frm.Annexture.partA.SubClause);
            

            //partB
            builder10BB.Replace("##TrustNature", frm.Annexture.partB.TrustNature);
            builder10BB.Replace("##TotalIncome", frm.Annexture.partB.TotalIncome);
            builder10BB.Replace("##IncomePreviousYear", frm.Annexture.partB.IncomePreviousYear);
            builder10BB.Replace("##IncomePYNot15percnt", frm.Annexture.partB.IncomePYNot15percnt);
            builder10BB.Replace("##IncomePYExceeds15percnt", frm.Annexture.partB.IncomePYExceeds15percnt);

            // Equals is called on the flag itself, so a null flag throws NullReferenceException.
            // Any value other than exactly "Y" prints NO and "Nil" for the detail. Example: "y"
            // gives NO and Nil.
            if (frm.Annexture.partB.NotExc15Percnt.Equals("Y"))
            {
                builder10BB.Replace("##12aNotExc15Percnt", "YES");
                builder10BB.Replace("##12bNotExc15PercntDtl", frm.Annexture.partB.NotExc15PercntDtl);
            }
            else
            {
                builder10BB.Replace("##12aNotExc15Percnt", "NO");
                builder10BB.Replace("##12bNotExc15PercntDtl", "Nil");
            }
            // Same rule as above, applied to the 13a and 13b placeholders, then to 14a and 14b.
            if (frm.Annexture.partB.Exceed15Percnt.Equals("Y"))
            {
                builder10BB.Replace("##13aExceed15Percnt", "YES");
                builder10BB.Replace("##13bExceed15PercntDtl", frm.Annexture.partB.Exceed15PercntDtl);
            }
            else
            {
                builder10BB.Replace("##13aExceed15Percnt", "NO");
                builder10BB.Replace("##13bExceed15PercntDtl", "Nil");
            }
            if (frm.Annexture.partB.Accumltd1023C.Equals("Y"))
            {
                builder10BB.Replace("##14aAccumltd1023C", "YES");
                builder10BB.Replace("##14bAccumltd1023CDtl", frm.Annexture.partB.Accumltd1023CDtl);
            }
            else
            {
                builder10BB.Replace("##14aAccumltd1023C", "NO");
                builder10BB.Replace("##14bAccumltd1023CDtl", "Nil");
            }

            //partC
            if (frm.Annexture.partC.OthervoluntryContribn.Equals("Y"))
            {
                builder10BB.Replace("##OthervoluntryContribn", "YES");
            }
            else
            {
                builder10BB.Replace("##OthervoluntryContribn", "NO");
            }

            // These two flags are tested against "N": only an exact "N" prints NO. "Y", an empty
            // string or any other value prints YES, the opposite default from the Y-tested flags.
            builder10BB.Replace("##Incidental", frm.Annexture.partC.Incidental.Equals("N") ? "NO" : "YES");
            builder10BB.Replace("##BooksForAccnt", frm.Annexture.partC.BooksForAccnt.Equals("N") ? "NO" : "YES");

            // The amount is printed when either flag is "N", and NIL otherwise. Example:
            // Incidental "Y" with BooksForAccnt "N" prints AmountIncBook; both "Y" prints NIL.
            if (frm.Annexture.partC.Incidental.Equals("N") || frm.Annexture.partC.BooksForAccnt.Equals("N"))
            {
                builder10BB.Replace("##AmountIncBook", frm.Annexture.partC.AmountIncBook);
            }
            else
            {
                builder10BB.Replace("##AmountIncBook", "NIL");
            }

            // Pairs a YES or NO answer with either the detail value or NIL. OtherVoluntary and
            // Anonymous below follow the same rule.
            if (frm.Annexture.partC.UnderSection12AA.Equals("Y"))
            {
                builder10BB.Replace("##UnderSection12AA", "YES");
                builder10BB.Replace("##IncomePaidOrCredit", frm.Annexture.partC.IncomePaidOrCredit);
            }
            else
            {
                builder10BB.Replace("##UnderSection12AA", "NO");
                builder10BB.Replace("##IncomePaidOrCredit", "NIL");
            }

            if (frm.Annexture.partC.OtherVoluntary.Equals("Y"))
            {
                builder10BB.Replace("##OtherVoluntary", "YES");
                builder10BB.Replace("##18bOtherVoluntaryDtl", frm.Annexture.partC.OtherVoluntaryDtl);
            }
            else
            {
                builder10BB.Replace("##OtherVoluntary", "NO");
                builder10BB.Replace("##18bOtherVoluntaryDtl", "NIL");
            }
            if (frm.Annexture.partC.Anonymous.Equals("Y"))
            {
                builder10BB.Replace("##Anonymous", "YES");
                builder10BB.Replace("##19bAnonymousDtl", frm.Annexture.partC.AnonymousDtl);
            }
            else
            {
                builder10BB.Replace("##Anonymous", "NO");
                builder10BB.Replace("##19bAnonymousDtl", "NIL");
            }

            //Endorsement
            builder10BB.Replace("##dateofSign", frm.Annexture.partC.dateofSign.ToShortDateString());
            // Part C's place and date of signing share tokens with Declaration.Point3, whose first
            // occurrences were replaced earlier, so these calls fill the remaining tokens.
            builder10BB.Replace("##placeofSign", frm.Annexture.partC.placeofSign);

            //Create an empty output .html file
            File.Open("Form10BBFile.html", FileMode.Create).Close();

           //Open file and write from builder variable 
            File.WriteAllText("Form10BFile.html", builder10BB.ToString(), Encoding.Unicode);

            //Create pdf from generated HTML
            Process.Start(Environment.OSVersion.Platform == PlatformID.Unix ? "wkhtmltopdf" : @"C:\wkhtmltopdf.exe", "-n Form10BFile.html \"" + pdfFilename + "\"").WaitForExit();
        }

        private static void replaceFirst(StringBuilder sb, string token, string value)
        {
            int i = sb.ToString().IndexOf(token, StringComparison.Ordinal);
            if (i >= 0)
                sb.Replace(token, value, i, token.Length);
        }

        /// <summary>
        /// Returns amt when p is exactly "Y" and "NIL" otherwise, the same rule genPdf applies
        /// inline to its paired fields. A null p throws NullReferenceException.
        /// </summary>
        private string getAmount(string p, string amt)
        {
            if (p.Equals("Y"))
            {
                return amt;
            }
            else
                return "NIL";
        }
    }
}
