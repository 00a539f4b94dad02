/*
 * Collects trust, auditor and income-application values from the caller and shows them in a local
 * report. The constructor only stores each string and list in a field. Nothing reaches the report
 * until the Load event fires. At that point FrmRpt10B_Load turns each string field into a named
 * report parameter and each list into a named data source, then refreshes the viewer.
 * InitializeComponent creates the docked ReportViewer, points it at the embedded report definition
 * and wires the Load handler, so the form must be shown before the report renders. Errors raised
 * while filling the report appear in a message box and are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace renlevik.Frm10B
{
    public partial class Frm10B_2021 : Form
    {
    }
    /// <summary>
    /// A full-screen viewer for the report; all of its data arrives through the constructor and
    /// stays fixed for the life of the form.
    /// </summary>
    public class FrmRpt10B : Form
    {
        /// <summary>
        /// Each string field holds the caller's text unchanged and is sent to the report parameter
        /// of the same name in FrmRpt10B_Load, so adding a field here also needs a new parameter
        /// there and in the report definition.
        /// </summary>
        string TrustName;
        /// <summary>
        /// IWe, MyOur and MeUs are passed through exactly as supplied; this form does not choose
        /// between wordings or check that they agree with each other.
        /// </summary>
        string IWe;
        string MyOur;
        string MeUs;
        string TrustInstType;
        string BSPLDate;
        string PLACDate;
        string Place;
        string Date;
        string TrustPAN;
        string Name;
        string MembershipNo;
        string Address;
        string FirmRegNo;
        string Comments;
        string IncomePrvs;
        string Section11_1;
        string Section11_1dtl;
        string AccmltdType;
        string IncmAcuumulated;
        string PropertyType;
        string IncmAcuumulatedDtl;
        string Section11_c;
        /// <summary>
        /// Each _List field refers to the caller's list itself, not a copy, so rows the caller adds
        /// or removes before the form loads still show up in the report; each list is bound to
        /// exactly one named data source.
        /// </summary>
        List<Form10BApplnIncmEligexmptincmDetails10B> _ListSection11_cDtl;

        /// <summary>
        /// These strings become parameters with the same names; none is parsed or validated here,
        /// so an empty or null value reaches the report as it is.
        /// </summary>
        string Incm11_2;
        string Incm11_2_b;
        string Incm11_2_b_Dtl;
        string Section11_1_b;
        string Section11_1_b_Dtl;
        string OthethanCharity;
        string OthethanCharityDtl;
        string RemainInvstd;
        string RemainInvstdDtl;
        string NotUtilized;
        string NotUtilizedDtl;

        /// <summary>
        /// Amounts are kept as strings, so any number formatting is whatever the caller applied;
        /// the form does no arithmetic on them.
        /// </summary>
        string Section11_1_b_Amt;
        string OthethanCharityAmt;
        string RemainInvstdAmt;
        string NotUtilizedAmt;

        /// <summary>
        /// Each string here pairs with the list declared after it: the string goes to a parameter
        /// and the list to a data source, and the form never checks that the two agree.
        /// </summary>
        string PropertyLent;
        string PropMade;
        List<Form10BApplnIncmPrevlentDetails10B> _ListPropertyLentDtl;
        List<Form10BApplnIncmCompchgDetails10B> _ListPropertyMadeDtl;

        string PaymtMade;
        List<Form10BApplnIncmPymtDetails10B> _ListPaymntMadeDtl;

        string ServcTrust;
        List<Form10BApplnIncmRemcompDetails10B> _ListServiceTrustDtl;

        string SharScrty;
        List<Form10BApplnIncmConpaidDetails10B> _ListShareSecrtyDtl;

        string ShareSecrtyBhalf;
        List<Form10BApplnIncmConrecvDetails10B> _ListShareSecrtyBhalf;

        string IncomePrprtyDivrt;
        /// <summary>
        /// This list and _ListIncomePrprtyDtl share an element type but feed two different data
        /// sources, DsIncomePrprtyDivrt and DsIncomePrprtyDtl, so swapping them at the call site
        /// still compiles.
        /// </summary>
        List<Form10BApplnIncmDivDetails10B> _ListIncomePrprtyDivrt;
        List<Form10BApplnIncmDivDetails10B> _ListIncomePrprtyDtl;
        List<Form10BInvestmentDetails10B> _ListInvstmtHeld;
        string Incmproperty;
        string ConsultantName;
        string ConsultantStatus;
        string Udin;

        /// <summary>
        /// Created in InitializeComponent; its LocalReport receives every parameter and data source
        /// in FrmRpt10B_Load.
        /// </summary>
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Arguments are positional and most are strings, so swapping two at a call site compiles
        /// and silently puts text into the wrong report field. Every argument is stored as given,
        /// and null values are not rejected here.
        /// </summary>
        public FrmRpt10B(string iwe, string mo,
            string mu, string ti, string txtTrustName, string PAN, string bsplDate, string placDate, string plac, string dt,
            string comments, string name, string membNo, string address, string fRegNo, string txtincomeprvs,
            string cmbsection11_1, string txtsection11_1dtl, string accmltdtype, string incmAcuumulated, 
            string propertyType, string incmAcuumulatedDtl, string section11_c, List<Form10BApplnIncmEligexmptincmDetails10B> _listSection11_cDtl,
            string incm11_2, string incm11_2_b, string incm11_2_b_Dtl, string section11_1_b, string section11_1_b_Amt,
            string section11_1_b_Dtl, string othethanCharity, string othethanCharityAmt, string othethanCharityDtl, string remainInvstd,
            string remainInvstdAmt, string remainInvstdDtl, string notUtilized, string notUtilizedAmt, string notUtilizedDtl, string propertyLent,
            List<Form10BApplnIncmPrevlentDetails10B> _listPropertyLentDtl, string propMade, List<Form10BApplnIncmCompchgDetails10B> _listPropertyMadeDtl, string paymtMade, List<Form10BApplnIncmPymtDetails10B> _listPaymntMadeDtl,
            string servcTrust, List<Form10BApplnIncmRemcompDetails10B> _listServiceTrustDtl, string sharScrty, List<Form10BApplnIncmConpaidDetails10B> _listShareSecrtyDtl,
            string shareSecrtyBhalf, List<Form10BApplnIncmConrecvDetails10B> _listShareSecrtyBhalf, string incomePrprtyDivrt,
            List<Form10BApplnIncmDivDetails10B> _listIncomePrprtyDivrt, string incmproperty, List<Form10BApplnIncmDivDetails10B> _listIncomePrprtyDtl, List<Form10BInvestmentDetails10B> _listInvstmtHeld,
            string consultantName, string consultantStatus, string udin)
        {
            // Runs before any field is set. This order works because the Load handler it wires
            // fires only when the form is shown, which is after the constructor has finished.
            InitializeComponent();
            TrustName = txtTrustName;
            IncomePrvs = txtincomeprvs;
            Section11_1 = cmbsection11_1;
            Section11_1dtl = txtsection11_1dtl;
            IWe = iwe;
            TrustInstType = ti;
            MyOur = mo;
            MeUs = mu;
            BSPLDate = bsplDate;
            PLACDate = placDate;
            Place = plac;
            Date = dt;
            Comments = comments;
            TrustPAN = PAN;
            Name = name;
            MembershipNo = membNo;
            Address = address;
            FirmRegNo = fRegNo;
            AccmltdType = accmltdtype;
            IncmAcuumulated = incmAcuumulated;
            PropertyType = propertyType;
            IncmAcuumulatedDtl = incmAcuumulatedDtl;
            Section11_c = section11_c;
            // The new list is replaced on the next line by the caller's list, so the field ends up
            // referring to the argument; a null argument leaves the field null. The same pairing
            // repeats for every list field below.
            _ListSection11_cDtl = new List<Form10BApplnIncmEligexmptincmDetails10B>();
            _ListSection11_cDtl = _listSection11_cDtl;
            Incm11_2 = incm11_2;
            Incm11_2_b = incm11_2_b;
            Incm11_2_b_Dtl = incm11_2_b_Dtl;
            Section11_1_b = section11_1_b;
            Section11_1_b_Amt = section11_1_b_Amt;
            Section11_1_b_Dtl = section11_1_b_Dtl;
            OthethanCharity = othethanCharity;
            OthethanCharityAmt = othethanCharityAmt;
            OthethanCharityDtl = othethanCharityDtl;
            RemainInvstd = remainInvstd;
            RemainInvstdAmt = remainInvstdAmt;
            RemainInvstdDtl = remainInvstdDtl;
            NotUtilized = notUtilized;
            NotUtilizedAmt = notUtilizedAmt;
            NotUtilizedDtl = notUtilizedDtl;
            PropertyLent = propertyLent;
            _ListPropertyLentDtl = new List<Form10BApplnIncmPrevlentDetails10B>();
            _ListPropertyLentDtl = _listPropertyLentDtl;
            PropMade = propMade;
            _ListPropertyMadeDtl = new List<Form10BApplnIncmCompchgDetails10B>();
            _ListPropertyMadeDtl = _listPropertyMadeDtl;
            PaymtMade = paymtMade;
            _ListPaymntMadeDtl = new List<Form10BApplnIncmPymtDetails10B>();
            _ListPaymntMadeDtl = _listPaymntMadeDtl;
            ServcTrust = servcTrust;
            _ListServiceTrustDtl = new List<Form10BApplnIncmRemcompDetails10B>();
            _ListServiceTrustDtl = _listServiceTrustDtl;
            SharScrty = sharScrty;
            _ListShareSecrtyDtl = new List<Form10BApplnIncmConpaidDetails10B>();
            _ListShareSecrtyDtl = _listShareSecrtyDtl;
            ShareSecrtyBhalf = shareSecrtyBhalf;
            _ListShareSecrtyBhalf = new List<Form10BApplnIncmConrecvDetails10B>();
            _ListShareSecrtyBhalf = _listShareSecrtyBhalf;
            IncomePrprtyDivrt = incomePrprtyDivrt;
            _ListIncomePrprtyDivrt = new List<Form10BApplnIncmDivDetails10B>();
            _ListIncomePrprtyDivrt = _listIncomePrprtyDivrt;
            Incmproperty = incmproperty;
            _ListIncomePrprtyDtl = new List<Form10BApplnIncmDivDetails10B>();
            _ListIncomePrprtyDtl = _listIncomePrprtyDtl;
            _ListInvstmtHeld = new List<Form10BInvestmentDetails10B>();
            _ListInvstmtHeld = _listInvstmtHeld;
            ConsultantName = consultantName;
            ConsultantStatus = consultantStatus;
            Udin = udin;
        }

        /// <summary>
        /// Fills the report on first display: string fields become parameters, lists become data
        /// sources, and then the viewer renders.
        /// </summary>
        private void FrmRpt10B_Load(object sender, EventArgs e)
        {
            try
            {
                // Maximizing here overrides the 284 by 262 client size set in InitializeComponent.
                WindowState = FormWindowState.Maximized;
                // Each local variable reuses a field name, so the right-hand side must read the
                // field through this.; without it, the name would refer to the local being
                // declared and the code would not compile. Each quoted name must match a parameter
                // declared in the embedded report definition.
                var TrustName = new Microsoft.Reporting.WinForms.ReportParameter("TrustName", this.TrustName);
                var IncomePrvs = new Microsoft.Reporting.WinForms.ReportParameter("IncomePrvs", this.IncomePrvs);
                var Section11_1 = new Microsoft.Reporting.WinForms.ReportParameter("Section11_1", this.Section11_1);
                var Section11_1dtl = new Microsoft.Reporting.WinForms.ReportParameter("Section11_1dtl", this.Section11_1dtl);
                var IWe = new Microsoft.Reporting.WinForms.ReportParameter("IWe", this.IWe);
                var TrustInstType = new Microsoft.Reporting.WinForms.ReportParameter("TrustInstType", this.TrustInstType);
                var MyOur = new Microsoft.Reporting.WinForms.ReportParameter("MyOur", this.MyOur);
                var MeUs = new Microsoft.Reporting.WinForms.ReportParameter("MeUs", this.MeUs);
                var BSPLDate = new Microsoft.Reporting.WinForms.ReportParameter("BSPLDate", this.BSPLDate);
                var PLACDate = new Microsoft.Reporting.WinForms.ReportParameter("PLACDate", this.PLACDate);
                var Place = new Microsoft.Reporting.WinForms.ReportParameter("Place", this.Place);
                var Date = new Microsoft.Reporting.WinForms.ReportParameter("Date", this.Date);
                var Comments = new Microsoft.Reporting.WinForms.ReportParameter("Comments", this.Comments);
                var TrustPAN = new Microsoft.Reporting.WinForms.ReportParameter("TrustPAN", this.TrustPAN);
                var Name = new Microsoft.Reporting.WinForms.ReportParameter("Name", this.Name);
                var MembershipNo = new Microsoft.Reporting.WinForms.ReportParameter("MembershipNo", this.MembershipNo);
                var Address = new Microsoft.Reporting.WinForms.ReportParameter("Address", this.Address);
                var FirmRegNo = new Microsoft.Reporting.WinForms.ReportParameter("FirmRegNo", this.FirmRegNo);
                var AccmltdType = new Microsoft.Reporting.WinForms.ReportParameter("AccmltdType", this.AccmltdType);
                var IncmAcuumulated = new Microsoft.Reporting.WinForms.ReportParameter("IncmAcuumulated", this.IncmAcuumulated);
                var PropertyType = new Microsoft.Reporting.WinForms.ReportParameter("PropertyType", this.PropertyType);
                var IncmAcuumulatedDtl = new Microsoft.Reporting.WinForms.ReportParameter("IncmAcuumulatedDtl", this.IncmAcuumulatedDtl);
                var Section11_c = new Microsoft.Reporting.WinForms.ReportParameter("Section11_c", this.Section11_c);

                var Incm11_2 = new Microsoft.Reporting.WinForms.ReportParameter("Incm11_2", this.Incm11_2);
                var Incm11_2_b = new Microsoft.Reporting.WinForms.ReportParameter("Incm11_2_b", this.Incm11_2_b);
                var Incm11_2_b_Dtl = new Microsoft.Reporting.WinForms.ReportParameter("Incm11_2_b_Dtl", this.Incm11_2_b_Dtl);
                var Section11_1_b = new Microsoft.Reporting.WinForms.ReportParameter("Section11_1_b", this.Section11_1_b);
                var Section11_1_b_Dtl = new Microsoft.Reporting.WinForms.ReportParameter("Section11_1_b_Dtl", this.Section11_1_b_Dtl);
                var OthethanCharity = new Microsoft.Reporting.WinForms.ReportParameter("OthethanCharity", this.OthethanCharity);
                var OthethanCharityDtl = new Microsoft.Reporting.WinForms.ReportParameter("OthethanCharityDtl", this.OthethanCharityDtl);
                var RemainInvstd = new Microsoft.Reporting.WinForms.ReportParameter("RemainInvstd", this.RemainInvstd);
                var RemainInvstdDtl = new Microsoft.Reporting.WinForms.ReportParameter("RemainInvstdDtl", this.RemainInvstdDtl);
                var NotUtilized = new Microsoft.Reporting.WinForms.ReportParameter("NotUtilized", this.NotUtilized);
                var NotUtilizedDtl = new Microsoft.Reporting.WinForms.ReportParameter("NotUtilizedDtl", this.NotUtilizedDtl);
                var PropertyLent = new Microsoft.Reporting.WinForms.ReportParameter("PropertyLent", this.PropertyLent);
                var PropMade = new Microsoft.Reporting.WinForms.ReportParameter("PropMade", this.PropMade);
                var PaymtMade = new Microsoft.Reporting.WinForms.ReportParameter("PaymtMade", this.PaymtMade);
                var ServcTrust = new Microsoft.Reporting.WinForms.ReportParameter("ServcTrust", this.ServcTrust);
                var SharScrty = new Microsoft.Reporting.WinForms.ReportParameter("SharScrty", this.SharScrty);
                var ShareSecrtyBhalf = new Microsoft.Reporting.WinForms.ReportParameter("ShareSecrtyBhalf", this.ShareSecrtyBhalf);
                var IncomePrprtyDivrt = new Microsoft.Reporting.WinForms.ReportParameter("IncomePrprtyDivrt", this.IncomePrprtyDivrt);
                var Incmproperty = new Microsoft.Reporting.WinForms.ReportParameter("Incmproperty", this.Incmproperty);
                var ConsultantName = new Microsoft.Reporting.WinForms.ReportParameter("ConsultantName", this.ConsultantName);
                var ConsultantStatus = new Microsoft.Reporting.WinForms.ReportParameter("ConsultantStatus", this.ConsultantStatus);
                var Udin = new Microsoft.Reporting.WinForms.ReportParameter("Udin", this.Udin);

                // The four amount parameters are created last, but their position in the array
                // does not matter because the report matches parameters by name.
                var Section11_1_b_Amt = new Microsoft.Reporting.WinForms.ReportParameter("Section11_1_b_Amt", this.Section11_1_b_Amt);
                var OthethanCharityAmt = new Microsoft.Reporting.WinForms.ReportParameter("OthethanCharityAmt", this.OthethanCharityAmt);
                var RemainInvstdAmt = new Microsoft.Reporting.WinForms.ReportParameter("RemainInvstdAmt", this.RemainInvstdAmt);
                var NotUtilizedAmt = new Microsoft.Reporting.WinForms.ReportParameter("NotUtilizedAmt", this.NotUtilizedAmt);
                // All parameters are set in one call. If the call throws, the data-source and
                // refresh steps after it are skipped and the catch shows the message.
                this.reportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter[] { TrustName, IncomePrvs, Section11_1, Section11_1dtl, 
                IWe, TrustInstType, MyOur, MeUs,BSPLDate,PLACDate, Place, Date, Comments, TrustPAN, Name, MembershipNo, Address, FirmRegNo, AccmltdType, IncmAcuumulated, 
                PropertyType, IncmAcuumulatedDtl, Section11_c,
                Incm11_2, Incm11_2_b, Incm11_2_b_Dtl, Section11_1_b, Section11_1_b_Dtl, OthethanCharity, OthethanCharityDtl, RemainInvstd, RemainInvstdDtl,
                NotUtilized, NotUtilizedDtl, PropertyLent,PropMade, PaymtMade, ServcTrust, SharScrty, ShareSecrtyBhalf, IncomePrprtyDivrt, Incmproperty,
                ConsultantName,ConsultantStatus,Udin, Section11_1_b_Amt, OthethanCharityAmt, RemainInvstdAmt,NotUtilizedAmt });

                // Each data source name must match a dataset name in the report definition, and
                // the list supplies its rows. Sources are added rather than replaced, which is
                // only correct because Load fires once per form.
                var rptSection11_cDtl = new Microsoft.Reporting.WinForms.ReportDataSource("DsSection11_cDtl", this._ListSection11_cDtl);
                this.reportViewer1.LocalReport.DataSources.Add(rptSection11_cDtl);

                var rptPropertyLent = new Microsoft.Reporting.WinForms.ReportDataSource("DsPropertyLent", this._ListPropertyLentDtl);
                this.reportViewer1.LocalReport.DataSources.Add(rptPropertyLent);

                var rptPropertyMade = new Microsoft.Reporting.WinForms.ReportDataSource("DsPropertyMade", this._ListPropertyMadeDtl);
                this.reportViewer1.LocalReport.DataSources.Add(rptPropertyMade);

                var rptPaymentMade = new Microsoft.Reporting.WinForms.ReportDataSource("DsPaymentMade", this._ListPaymntMadeDtl);
                this.reportViewer1.LocalReport.DataSources.Add(rptPaymentMade);


                var rptServiceTrust = new Microsoft.Reporting.WinForms.ReportDataSource("DsServiceTrust", this._ListServiceTrustDtl);
                this.reportViewer1.LocalReport.DataSources.Add(rptServiceTrust);

                var rptShareSecrty = new Microsoft.Reporting.WinForms.ReportDataSource("DsShareSecrty", this._ListShareSecrtyDtl);
                this.reportViewer1.LocalReport.DataSources.Add(rptShareSecrty);

                var rptShareSecrtyBhalf = new Microsoft.Reporting.WinForms.ReportDataSource("DsShareSecrtyBhalf", this._ListShareSecrtyBhalf);
                this.reportViewer1.LocalReport.DataSources.Add(rptShareSecrtyBhalf);

                var rptIncomePrprtyDivrt = new Microsoft.Reporting.WinForms.ReportDataSource("DsIncomePrprtyDivrt", this._ListIncomePrprtyDivrt);
                this.reportViewer1.LocalReport.DataSources.Add(rptIncomePrprtyDivrt);

                var rptIncomePrprtyDtl = new Microsoft.Reporting.WinForms.ReportDataSource("DsIncomePrprtyDtl", this._ListIncomePrprtyDtl);
                this.reportViewer1.LocalReport.DataSources.Add(rptIncomePrprtyDtl);

                var rptInvstmtHeld = new Microsoft.Reporting.WinForms.ReportDataSource("DsInvstmtHeld", this._ListInvstmtHeld);
                this.reportViewer1.LocalReport.DataSources.Add(rptInvstmtHeld);

                // Renders only after every parameter and data source is in place, so the first
                // render already has all the values.
                this.reportViewer1.RefreshReport();
            }
            catch (Exception e1)
            {
                // Only the exception message is shown. The form stays open showing whatever the
                // viewer has rendered so far, which may be nothing.
                MessageBox.Show(e1.Message);
            }
        }

        /// <summary>
        /// Standard Windows Forms dispose pattern. Components are released only on an explicit
        /// dispose, and the base form then disposes its child controls, including reportViewer1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The null check matters because components starts as null and is not assigned
            // anywhere in this class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the single child control and wires Load. The resource name must match the report
        /// file's embedded manifest name, which is built from the project's default namespace,
        /// folder and file name; otherwise the viewer finds no report definition.
        /// </summary>
        private void InitializeComponent()
        {
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.SuspendLayout();
            this.reportViewer1.Dock = DockStyle.Fill;
            this.reportViewer1.LocalReport.ReportEmbeddedResource = "renlevik.Frm10B.RptForm10B.rdlc";
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.Size = new System.Drawing.Size(284, 262);
            this.reportViewer1.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.reportViewer1);
            this.Name = "FrmRpt10B";
            this.Text = "10B-Report";
            this.Load += new EventHandler(this.FrmRpt10B_Load);
            this.ResumeLayout(false);
        }
    }
}
