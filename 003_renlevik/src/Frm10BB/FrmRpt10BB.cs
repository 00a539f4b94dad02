/*
 * Collects every value the Form 10BB report shows and hands it to an embedded local report when
 * the form loads. The constructor stores the declaration and address strings as given. It copies
 * the part B and part C values out of the FORM10BB object and turns each single-letter flag into
 * "Yes" or "No". The Load handler wraps each stored string in a named report parameter, binds the
 * two lists as named data sources and renders. All state lives in private fields set once in the
 * constructor, so the form must be built with complete data before it is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
 
namespace renlevik.Frm10BB
{
    public partial class FrmRpt10BB : Form
    {
        //Declarations
        private string IWe;
        /// <summary>
        /// Sent to the report under the parameter name MyOur; Mu below is sent as MeUs.
        /// </summary>
        private string Mo;
        private string Mu;
        private string Date;
        private string TrustName;
        private string TrustPAN;
        private string HeadOfficeLocation;
        private string BranchLocation;
        private string PlaceofSign;
        private string DateofSign;
        /// <summary>
        /// Sent to the report under the parameter name Comments, not Comment.
        /// </summary>
        private string Comment;
        private string Name;
        private string MembNo;
        private string Address;
        private string FRegNo;
        private string FlatDoorBuildng;
        private string Premises;
        private string Street;
        private string Area;
        private string _Town;
        private string _State;
        private string Pincode;
        private string AssYear;
        private string SubClause;

        //partA
        private List<Notification> _ListNotification;

        //partB
        private FORM10BB _Form10bb = new FORM10BB();
        /// <summary>
        /// Part B values are copied from the FORM10BB annexure in the constructor. The flag fields
        /// among them hold "Yes", "No" or null, never the raw "Y" or "N".
        /// </summary>
        private string TrustNature;
        private string TotalIncome;
        private string IncomePreviousYear;
        private string IncomePYNot15percnt;
        private string IncomePYExceeds15percnt;
        private string NotExc15Percnt;
        private string NotExc15PercntDtl;
        private string Exceed15Percnt;
        private string Exceed15PercntDtl;
        private string Accumltd1023C;
        private string Accumltd1023CDtl;

        //partC
        private string OthervoluntryContribn;
        /// <summary>
        /// Incidental, BooksForAccnt, UnderSection12AA, OtherVoluntary and Anonymous follow the
        /// same Yes, No or null rule. The Dtl and amount fields are copied unchanged.
        /// </summary>
        private string Incidental;
        private string BooksForAccnt;
        private string AmountIncBook;
        private string UnderSection12AA;
        private string IncomePaidOrCredit;
        private string OtherVoluntary;
        private string OtherVoluntaryDtl;
        private string Anonymous;
        private string AnonymousDtl;
        /// <summary>
        /// Rows for the report dataset DsOthervoluntryContribnDtl. The form holds the caller's own
        /// list object, not a copy of it.
        /// </summary>
        private List<OthervoluntryContribnDtl> _ListOthervoluntryContribnDtl;

        //Endorsment
        private string ConsultantName;
        private string ConsultantStatus;
        private string Udin;

        /// <summary>
        /// Calls InitializeComponent first so reportViewer1 exists, then stores every argument.
        /// Declaration and address values come from the separate string arguments, but part B and
        /// part C values are read from form10bb.Annexture. So form10bb, its Annexture, partB and
        /// partC must all be non-null, or a NullReferenceException is thrown here. The FORM10BB
        /// instance made by the field initializer is replaced by form10bb.
        /// </summary>
        public FrmRpt10BB(string iWe, string mo, string mu, string date, string trustName, string trustPAN, string headOfficeLocation, string branchLocation, string placeofSign, string dateofSign, string comment, string name, string membNo, string address, string fRegNo, string flatDoorBuildng, string premises, string street, string area, string _town, string _state, string pincode, string assYear, string subClause, List<Notification> _listNotification, FORM10BB form10bb, List<OthervoluntryContribnDtl> _listOthervoluntryContribnDtl, string consultantName, string consultantStatus, string udin)
        {
            InitializeComponent();
            IWe = iWe;
            Mo = mo;
            Mu = mu;
            Date = date;
            TrustName = trustName;
            TrustPAN = trustPAN;
            HeadOfficeLocation = headOfficeLocation;
            BranchLocation = branchLocation;
            PlaceofSign = placeofSign;
            DateofSign = dateofSign;
            Comment = comment;
            Name = name;
            MembNo = membNo;
            Address = address;
            FRegNo = fRegNo;
            FlatDoorBuildng = flatDoorBuildng;
            Premises = premises;
            Street = street;
            Area = area;
            _Town = _town;
            _State = _state;
            Pincode = pincode;
            AssYear = assYear;
            SubClause = subClause;
            // _ListNotification ends up as the caller's list, which the Load handler binds as
            // DsNotification.
            _ListNotification = new List<Notification>();
            _ListNotification = _listNotification;
            _Form10bb = form10bb;
            // Amounts and text are copied as strings, with no formatting, parsing or validation.
            TrustNature = _Form10bb.Annexture.partB.TrustNature;
            TotalIncome = _Form10bb.Annexture.partB.TotalIncome;
            IncomePreviousYear = _Form10bb.Annexture.partB.IncomePreviousYear;
            IncomePYNot15percnt = _Form10bb.Annexture.partB.IncomePYNot15percnt;
            IncomePYExceeds15percnt = _Form10bb.Annexture.partB.IncomePYExceeds15percnt;
           
            // Only an exact, case-sensitive "Y" or "N" is mapped. Any other value, such as "y", an
            // empty string or null, matches neither branch and leaves NotExc15Percnt null, which
            // reaches the report as a null parameter value. Example: "Y" gives "Yes", "N" gives
            // "No", "n" gives null.
            if (_Form10bb.Annexture.partB.NotExc15Percnt == "Y")
            {
                NotExc15Percnt = "Yes";
            }
            else if (_Form10bb.Annexture.partB.NotExc15Percnt == "N")
            {
                NotExc15Percnt = "No";
            }
            NotExc15PercntDtl = _Form10bb.Annexture.partB.NotExc15PercntDtl;
           
            if (_Form10bb.Annexture.partB.Exceed15Percnt == "Y")
            {
                Exceed15Percnt = "Yes";
            }
            else if (_Form10bb.Annexture.partB.Exceed15Percnt == "N")
            {
                Exceed15Percnt = "No";
            }
            Exceed15PercntDtl = _Form10bb.Annexture.partB.Exceed15PercntDtl;
           
            if (_Form10bb.Annexture.partB.Accumltd1023C == "Y")
            {
                Accumltd1023C = "Yes";
            }
            else if (_Form10bb.Annexture.partB.Accumltd1023C == "N")
            {
                Accumltd1023C = "No";
            }
            Accumltd1023CDtl = _Form10bb.Annexture.partB.Accumltd1023CDtl;
           
            // Part C flags start here and use the same exact Y/N mapping as part B.
            if (_Form10bb.Annexture.partC.OthervoluntryContribn == "Y")
            {
                OthervoluntryContribn = "Yes";
            }
            else if (_Form10bb.Annexture.partC.OthervoluntryContribn == "N")
            {
                OthervoluntryContribn = "No";
            }
            _ListOthervoluntryContribnDtl = new List<OthervoluntryContribnDtl>();
            _ListOthervoluntryContribnDtl = _listOthervoluntryContribnDtl;
          
            if (_Form10bb.Annexture.partC.Incidental == "Y")
            {
                Incidental = "Yes";
            }
            else if (_Form10bb.Annexture.partC.Incidental == "N")
            {
                Incidental = "No";
            }
           
            if (_Form10bb.Annexture.partC.BooksForAccnt == "Y")
            {
                BooksForAccnt = "Yes";
            }
            else if (_Form10bb.Annexture.partC.BooksForAccnt == "N")
            {
                BooksForAccnt = "No";
            }
           
            // AmountIncBook is copied whatever Incidental and BooksForAccnt hold. genPdf instead
            // prints it only when one of those flags is "N".
            AmountIncBook = _Form10bb.Annexture.partC.AmountIncBook;
           
            if (_Form10bb.Annexture.partC.UnderSection12AA == "Y")
            {
                UnderSection12AA = "Yes";
            }
            else if (_Form10bb.Annexture.partC.UnderSection12AA == "N")
            {
                UnderSection12AA = "No";
            }
           
            // IncomePaidOrCredit is likewise copied regardless of UnderSection12AA. genPdf prints
            // it only when that flag is "Y".
            IncomePaidOrCredit = _Form10bb.Annexture.partC.IncomePaidOrCredit;
           
            if (_Form10bb.Annexture.partC.OtherVoluntary == "Y")
            {
                OtherVoluntary = "Yes";
            }
            else if (_Form10bb.Annexture.partC.OtherVoluntary == "N")
            {
                OtherVoluntary = "No";
            }
           
            OtherVoluntaryDtl = _Form10bb.Annexture.partC.OtherVoluntaryDtl;
           
            if (_Form10bb.Annexture.partC.Anonymous == "Y")
            {
                Anonymous = "Yes";
            }
            else if (_Form10bb.Annexture.partC.Anonymous == "N")
            {
                Anonymous = "No";
            }
            AnonymousDtl = _Form10bb.Annexture.partC.AnonymousDtl;
           
            ConsultantName = consultantName;
           
            ConsultantStatus = consultantStatus;
           
            Udin = udin;
        }

        /// <summary>
        /// Runs when the form is first shown. Parameters are set before the data sources are added,
        /// and RefreshReport comes last so the viewer processes the report with everything in
        /// place. Each parameter name and dataset name must match those declared in the embedded
        /// report definition the designer assigns to reportViewer1.
        /// </summary>
        private void FrmRpt10BB_Load(object sender, EventArgs e)
        {
            try
            {
                // Maximises before rendering, so the viewer, which the designer docks to fill the
                // form, opens at full screen size.
                WindowState = FormWindowState.Maximized;

                //Declrations
                Microsoft.Reporting.WinForms.ReportParameter R_IWe = new Microsoft.Reporting.WinForms.ReportParameter("IWe", IWe);
                // The report names differ from the field names here: Mo is sent as MyOur and Mu as
                // MeUs.
                Microsoft.Reporting.WinForms.ReportParameter R_MyOur = new Microsoft.Reporting.WinForms.ReportParameter("MyOur", Mo);
                Microsoft.Reporting.WinForms.ReportParameter R_MeUs = new Microsoft.Reporting.WinForms.ReportParameter("MeUs", Mu);
                Microsoft.Reporting.WinForms.ReportParameter R_Date = new Microsoft.Reporting.WinForms.ReportParameter("Date", Date);
                Microsoft.Reporting.WinForms.ReportParameter R_TrustName = new Microsoft.Reporting.WinForms.ReportParameter("TrustName", TrustName);
                Microsoft.Reporting.WinForms.ReportParameter R_TrustPAN = new Microsoft.Reporting.WinForms.ReportParameter("TrustPAN", TrustPAN);
                Microsoft.Reporting.WinForms.ReportParameter R_HeadOfficeLocation = new Microsoft.Reporting.WinForms.ReportParameter("HeadOfficeLocation", HeadOfficeLocation);
                Microsoft.Reporting.WinForms.ReportParameter R_BranchLocation = new Microsoft.Reporting.WinForms.ReportParameter("BranchLocation", BranchLocation);
                Microsoft.Reporting.WinForms.ReportParameter R_PlaceofSign = new Microsoft.Reporting.WinForms.ReportParameter("PlaceofSign", PlaceofSign);
                Microsoft.Reporting.WinForms.ReportParameter R_DateofSign = new Microsoft.Reporting.WinForms.ReportParameter("DateofSign", DateofSign);
                // The field Comment goes out under the name Comments, which is the name the report
                // definition must declare.
                Microsoft.Reporting.WinForms.ReportParameter R_Comment = new Microsoft.Reporting.WinForms.ReportParameter("Comments", Comment);
                Microsoft.Reporting.WinForms.ReportParameter R_Name = new Microsoft.Reporting.WinForms.ReportParameter("Name", Name);
                Microsoft.Reporting.WinForms.ReportParameter R_MembNo = new Microsoft.Reporting.WinForms.ReportParameter("MembNo", MembNo);
                Microsoft.Reporting.WinForms.ReportParameter R_Address = new Microsoft.Reporting.WinForms.ReportParameter("Address", Address);
                Microsoft.Reporting.WinForms.ReportParameter R_FRegNo = new Microsoft.Reporting.WinForms.ReportParameter("FRegNo", FRegNo);
                Microsoft.Reporting.WinForms.ReportParameter R_FlatDoorBuildng = new Microsoft.Reporting.WinForms.ReportParameter("FlatDoorBuildng", FlatDoorBuildng);
                Microsoft.Reporting.WinForms.ReportParameter R_Premises = new Microsoft.Reporting.WinForms.ReportParameter("Premises", Premises);
                Microsoft.Reporting.WinForms.ReportParameter R_Street = new Microsoft.Reporting.WinForms.ReportParameter("Street", Street);
                Microsoft.Reporting.WinForms.ReportParameter R_Area = new Microsoft.Reporting.WinForms.ReportParameter("Area", Area);
                // _Town and _State go out as Town and State.
                Microsoft.Reporting.WinForms.ReportParameter R_Town = new Microsoft.Reporting.WinForms.ReportParameter("Town", _Town);
                Microsoft.Reporting.WinForms.ReportParameter R_State = new Microsoft.Reporting.WinForms.ReportParameter("State", _State);
                Microsoft.Reporting.WinForms.ReportParameter R_Pincode = new Microsoft.Reporting.WinForms.ReportParameter("Pincode", Pincode);
                Microsoft.Reporting.WinForms.ReportParameter R_AssYear = new Microsoft.Reporting.WinForms.ReportParameter("AssYear", AssYear);
                Microsoft.Reporting.WinForms.ReportParameter R_SubClause = new Microsoft.Reporting.WinForms.ReportParameter("SubClause", SubClause);
                Microsoft.Reporting.WinForms.ReportParameter R_TrustNature = new Microsoft.Reporting.WinForms.ReportParameter("TrustNature", TrustNature);
                Microsoft.Reporting.WinForms.ReportParameter R_TotalIncome = new Microsoft.Reporting.WinForms.ReportParameter("TotalIncome", TotalIncome);
                Microsoft.Reporting.WinForms.ReportParameter R_IncomePreviousYear = new Microsoft.Reporting.WinForms.ReportParameter("IncomePreviousYear", IncomePreviousYear);
                Microsoft.Reporting.WinForms.ReportParameter R_IncomePYNot15percnt = new Microsoft.Reporting.WinForms.ReportParameter("IncomePYNot15percnt", IncomePYNot15percnt);
                Microsoft.Reporting.WinForms.ReportParameter R_IncomePYExceeds15percnt = new Microsoft.Reporting.WinForms.ReportParameter("IncomePYExceeds15percnt", IncomePYExceeds15percnt);
                // Flag parameters carry "Yes", "No" or null exactly as the constructor left them.
                Microsoft.Reporting.WinForms.ReportParameter R_NotExc15Percnt = new Microsoft.Reporting.WinForms.ReportParameter("NotExc15Percnt", NotExc15Percnt);
                Microsoft.Reporting.WinForms.ReportParameter R_NotExc15PercntDtl = new Microsoft.Reporting.WinForms.ReportParameter("NotExc15PercntDtl", NotExc15PercntDtl);
                Microsoft.Reporting.WinForms.ReportParameter R_Exceed15Percnt = new Microsoft.Reporting.WinForms.ReportParameter("Exceed15Percnt", Exceed15Percnt);
                Microsoft.Reporting.WinForms.ReportParameter R_Exceed15PercntDtl = new Microsoft.Reporting.WinForms.ReportParameter("Exceed15PercntDtl", Exceed15PercntDtl);
                Microsoft.Reporting.WinForms.ReportParameter R_Accumltd1023C = new Microsoft.Reporting.WinForms.ReportParameter("Accumltd1023C", Accumltd1023C);
                Microsoft.Reporting.WinForms.ReportParameter R_Accumltd1023CDtl = new Microsoft.Reporting.WinForms.ReportParameter("Accumltd1023CDtl", Accumltd1023CDtl);
                Microsoft.Reporting.WinForms.ReportParameter R_OthervoluntryContribn = new Microsoft.Reporting.WinForms.ReportParameter("OthervoluntryContribn", OthervoluntryContribn);
                Microsoft.Reporting.WinForms.ReportParameter R_Incidental = new Microsoft.Reporting.WinForms.ReportParameter("Incidental", Incidental);
                Microsoft.Reporting.WinForms.ReportParameter R_BooksForAccnt = new Microsoft.Reporting.WinForms.ReportParameter("BooksForAccnt", BooksForAccnt);
                Microsoft.Reporting.WinForms.ReportParameter R_AmountIncBook = new Microsoft.Reporting.WinForms.ReportParameter("AmountIncBook", AmountIncBook);
                Microsoft.Reporting.WinForms.ReportParameter R_UnderSection12AA = new Microsoft.Reporting.WinForms.ReportParameter("UnderSection12AA", UnderSection12AA);
                Microsoft.Reporting.WinForms.ReportParameter R_IncomePaidOrCredit = new Microsoft.Reporting.WinForms.ReportParameter("IncomePaidOrCredit", IncomePaidOrCredit);
                Microsoft.Reporting.WinForms.ReportParameter R_OtherVoluntary = new Microsoft.Reporting.WinForms.ReportParameter("OtherVoluntary", OtherVoluntary);
                Microsoft.Reporting.WinForms.ReportParameter R_OtherVoluntaryDtl = new Microsoft.Reporting.WinForms.ReportParameter("OtherVoluntaryDtl", OtherVoluntaryDtl);
                Microsoft.Reporting.WinForms.ReportParameter R_Anonymous = new Microsoft.Reporting.WinForms.ReportParameter("Anonymous", Anonymous);
                Microsoft.Reporting.WinForms.ReportParameter R_AnonymousDtl = new Microsoft.Reporting.WinForms.ReportParameter("AnonymousDtl", AnonymousDtl);
                Microsoft.Reporting.WinForms.ReportParameter R_ConsultantName = new Microsoft.Reporting.WinForms.ReportParameter("ConsultantName", ConsultantName);
                Microsoft.Reporting.WinForms.ReportParameter R_ConsultantStatus = new Microsoft.Reporting.WinForms.ReportParameter("ConsultantStatus", ConsultantStatus);
                Microsoft.Reporting.WinForms.ReportParameter R_Udin = new Microsoft.Reporting.WinForms.ReportParameter("Udin", Udin);

                //Passing parameter

                reportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter[] { R_IWe, R_MyOur, R_MeUs, R_Date, R_TrustName, R_TrustPAN, R_HeadOfficeLocation, R_BranchLocation, R_PlaceofSign, R_DateofSign, R_Comment, R_Name, R_MembNo, R_Address, R_FRegNo, R_FlatDoorBuildng, R_Premises, R_Street, R_Area, R_Town, R_State, R_Pincode, R_AssYear, R_SubClause, R_TrustNature, R_TotalIncome,
            R_IncomePreviousYear, R_IncomePYNot15percnt, R_IncomePYExceeds15percnt, R_NotExc15Percnt, R_NotExc15PercntDtl, R_Exceed15Percnt, R_Exceed15PercntDtl, R_Accumltd1023C, R_Accumltd1023CDtl, R_OthervoluntryContribn, R_Incidental, R_BooksForAccnt, R_AmountIncBook,R_UnderSection12AA,R_IncomePaidOrCredit,R_OtherVoluntary, R_OtherVoluntaryDtl, R_Anonymous, R_AnonymousDtl, R_ConsultantName, R_ConsultantStatus, R_Udin});

                // The list is bound as it is, so its rows at render time are what the report table
                // shows; an empty list gives the table no detail rows.
                Microsoft.Reporting.WinForms.ReportDataSource rds = new Microsoft.Reporting.WinForms.ReportDataSource("DsNotification", _ListNotification);
                reportViewer1.LocalReport.DataSources.Add(rds);

                // Second dataset, holding the contribution detail rows passed to the constructor.
                Microsoft.Reporting.WinForms.ReportDataSource rds1 = new Microsoft.Reporting.WinForms.ReportDataSource("DsOthervoluntryContribnDtl", _ListOthervoluntryContribnDtl);
                reportViewer1.LocalReport.DataSources.Add(rds1);


                //Refreshing report
                reportViewer1.RefreshReport();
            }
            catch (Exception Ex)
            {
                // Any exception thrown inside the try is shown in a message box. When there is an
                // inner exception, its message is appended after "--". The form stays open either
                // way.
                MessageBox.Show(Ex.Message + "--" + (Ex.InnerException != null ? Ex.InnerException.Message : string.Empty));
            }
        }
    }
}
