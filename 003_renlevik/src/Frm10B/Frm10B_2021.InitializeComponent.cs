/*
 * The layout of the Form 10B editor: a tab control with the General, Annexure I (a, b), Annexure II
 * (a, b, c) and Annexure III pages in the order check_validations and check_gv_validations select them
 * by index, and a row of buttons under it (Save, Generate JSON, View Report, Close). Each page lists
 * its fields top to bottom, a caption on the left and the control on the right. The grids take the
 * columns, in the order, that GetFinalObject reads by index, bound by DataPropertyName to the detail
 * classes the Add buttons put into them. Every handler of the form is wired here to its control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JThomas.Controls;

namespace renlevik.Frm10B
{
    public partial class Frm10B_2021
    {
        /// <summary>
        /// Builds the whole control tree in code through small static helpers that create a
        /// control, place it and add it to its parent. Layout runs on a vertical cursor passed by
        /// ref: Field, Grid and AddRow each put their controls at the current y and advance it, so
        /// the order of the calls decides the order on screen. Each page restarts the cursor at 10,
        /// and the Shares held box uses its own cursor. The helpers return the control they create,
        /// so each call can assign it to its form field inline.
        /// </summary>
        const int CaptionX = 10, FieldX = 330, RowHeight = 28;

        /// <summary>
        /// Event wiring comes after every control exists. HookEnterLeave runs last so its walk
        /// reaches every text box, including those nested in the investment group boxes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.tabControl1 = new TabControl { Location = new Point(0, 0), Size = new Size(1200, 610), Name = "tabControl1" };
            this.General = Page("General");
            this.AnnexureIa = Page("Annexure I (a)");
            this.AnnexureIb = Page("Annexure I (b)");
            this.AnnexureIIa = Page("Annexure II (a)");
            this.AnnexureIIb = Page("Annexure II (b)");
            this.AnnexureIIc = Page("Annexure II (c)");
            this.AnnexureIII = Page("Annexure III");
            this.tabControl1.TabPages.AddRange(new[] { General, AnnexureIa, AnnexureIb, AnnexureIIa, AnnexureIIb, AnnexureIIc, AnnexureIII });

            // General
            int y = 10;
            this.txtAssttYr = Field(General, ref y, "Assessment Year", new TextBox { ReadOnly = true });
            this.cmbctype = Field(General, ref y, "Certificate given by (I / We)", List("I", "We"));
            this.cmborgtype = Field(General, ref y, "Trust or Institution", List("Trust", "Institution"));
            this.txttname = Field(General, ref y, "Name of the Trust / Institution", new TextBox(), 400);
            this.txtpan = Field(General, ref y, "PAN of the Trust / Institution", new MaskedTextBox { Mask = ">LLLLL0000L" });
            this.txtexamine = Field(General, ref y, "Accounts examined up to", Date());
            this.txtbalancesheet = Field(General, ref y, "Balance sheet as on", Date());
            this.txtprofitloss = Field(General, ref y, "Profit and loss account for the year ending", Date());
            this.txtcaname = Field(General, ref y, "Name of the Accountant", new TextBox(), 400);
            this.txtmemno = Field(General, ref y, "Membership No.", new TextBox());
            this.txtregno = Field(General, ref y, "Firm Registration No.", new TextBox());
            this.txtFirmName = Field(General, ref y, "Name of the Firm", new TextBox(), 400);
            this.txtcaaddr = Field(General, ref y, "Address of the Accountant", new TextBox { Multiline = true, Height = 50 }, 400);
            this.txtplace = Field(General, ref y, "Place", new TextBox());
            this.txtsign = Field(General, ref y, "Date of signing", Date());
            this.txtUdin = Field(General, ref y, "UDIN", new TextBox());
            this.txtcomments = Field(General, ref y, "Comments", new TextBox { Multiline = true, Height = 50 }, 400);

            // Annexure I (a)
            y = 10;
            this.txtincomeprvs = Field(AnnexureIa, ref y, "1. Income of the previous year", Amount());
            this.cmbsection11_1 = Field(AnnexureIa, ref y, "2. Income applied under section 11(1)(a)", List("YES", "NO"));
            this.txtsection11_1dtl = Field(AnnexureIa, ref y, "    Amount applied", Amount());
            this.cmbpropertytype = Field(AnnexureIa, ref y, "3. Income accumulated or finally set apart", List("Accumulated or set apart", "Finally set apart"), 250);
            this.cmbaccmltdtype = Field(AnnexureIa, ref y, "    wholly / in part only", List("wholly", "in part only"));
            this.txtincmacuumulateddtl = Field(AnnexureIa, ref y, "    Amount accumulated or set apart", Amount());
            this.cmbsection11_c = Field(AnnexureIa, ref y, "4. Income applied under section 11(1)(c)", List("YES", "NO"));
            this.gv_Section11_cdtl = Grid(AnnexureIa, ref y, "gv_Section11_cdtl",
                this.dataGridViewTextBoxColumn3 = TextCol("Details", "IncomeDetails"),
                this.dataGridViewMaskedTextColumn1 = MaskedCol("Amount", "IncomeAmount"));
            AddRow(AnnexureIa, ref y, this.btnAnx1_4Add = new Button(),
                this.txtAnx1_4Details = new TextBox(), this.txtAnx1_4Amt = Amount());
            this.txtincm11_2 = Field(AnnexureIa, ref y, "5. Amount accumulated under section 11(2)", Amount());
            this.cmbincm11_2_b = Field(AnnexureIa, ref y, "6. Deposited as per section 11(2)(b)", List());
            this.txtincm11_2_b_dtl = Field(AnnexureIa, ref y, "    Details", new TextBox(), 400);

            // Annexure I (b)
            y = 10;
            this.cmbsection11_1_b = Field(AnnexureIb, ref y, "7. Income deemed applied under section 11(1)", List());
            this.txtsection11_1_b_amt = Field(AnnexureIb, ref y, "", Amount(), 150, this.lblsection11_1_b_amt = new Label { Text = "    Amount" });
            this.txtsection11_1_b_dtl = Field(AnnexureIb, ref y, "    Details", new TextBox(), 400);
            this.cmbotherthancharity = Field(AnnexureIb, ref y, "8. Applied for purposes other than charitable", List());
            this.txtotherthancharityAmt = Field(AnnexureIb, ref y, "", Amount(), 150, this.lblotherthancharityAmt = new Label { Text = "    Amount" });
            this.txtotherthancharityDtl = Field(AnnexureIb, ref y, "    Details", new TextBox(), 400);
            this.cmbremaininvstd = Field(AnnexureIb, ref y, "9. Accumulated amount not invested / deposited", List());
            this.txtremaininvstdAmt = Field(AnnexureIb, ref y, "", Amount(), 150, this.lblremaininvstdAmt = new Label { Text = "    Amount" });
            this.txtremaininvstdDtl = Field(AnnexureIb, ref y, "    Details", new TextBox(), 400);
            this.cmbnotUtilized = Field(AnnexureIb, ref y, "10. Accumulated amount not utilised", List());
            this.txtnotUtilizedAmt = Field(AnnexureIb, ref y, "", Amount(), 150, this.lblnotUtilizedAmt = new Label { Text = "    Amount" });
            this.txtnotUtilizedDtl = Field(AnnexureIb, ref y, "    Details", new TextBox(), 400);

            // Annexure II (a)
            y = 10;
            this.cmbPropertyLent = Field(AnnexureIIa, ref y, "1. Income or property lent to persons of section 13(3)", List("YES", "NO"));
            this.gv_propertyLentDtl = Grid(AnnexureIIa, ref y, "gv_propertyLentDtl",
                this.dataGridViewTextBoxColumn4 = TextCol("Details", "Remarks"),
                this.dataGridViewMaskedTextColumn2 = TextCol("Amount", "IncomeAmount"),
                this.rate = TextCol("Rate of interest", "InterestRate"),
                this.nature = TextCol("Nature of security", "NatureOfSecurity"));
            AddRow(AnnexureIIa, ref y, this.btnAnx2_1Add = new Button(), this.txtAnx2_1Details = new TextBox(),
                this.txtAnx2_1Amt = Amount(), this.txtAnx2_1Rate = Amount(), this.txtAnx2_1Nature = new TextBox());
            this.cmbPropertyMade = Field(AnnexureIIa, ref y, "2. Property made available to such persons", List("YES", "NO"));
            this.gv_propertyMadeDtls = Grid(AnnexureIIa, ref y, "gv_propertyMadeDtls",
                this.dataGridViewTextBoxColumn6 = TextCol("Details", "IncomeDetails"),
                this.dataGridViewMaskedTextColumn4 = MaskedCol("Amount", "IncomeAmount"));
            AddRow(AnnexureIIa, ref y, this.btnAnx2_2Add = new Button(), this.txtAnx2_2Details = new TextBox(), this.txtAnx2_2Amt = Amount());
            this.cmbPaymentMade = Field(AnnexureIIa, ref y, "3. Payment made to such persons", List("YES", "NO"));
            this.gv_paymentMadeDtl = Grid(AnnexureIIa, ref y, "gv_paymentMadeDtl",
                this.dataGridViewTextBoxColumn5 = TextCol("Details", "IncomeDetails"),
                this.dataGridViewMaskedTextColumn3 = MaskedCol("Amount", "IncomeAmount"));
            AddRow(AnnexureIIa, ref y, this.btnAnx2_3Add = new Button(), this.txtAnx2_3Details = new TextBox(), this.txtAnx2_3Amt = Amount());

            // Annexure II (b)
            y = 10;
            this.cmbServiceTrust = Field(AnnexureIIb, ref y, "4. Services of the trust made available to such persons", List("YES", "NO"));
            this.gv_ServiceTrustDtls = Grid(AnnexureIIb, ref y, "gv_ServiceTrustDtls",
                this.colPerName4 = TextCol("Name", "PerName"),
                this.dataGridViewMaskedTextColumn7 = MaskedCol("Amount", "IncomeAmount"),
                this.dataGridViewTextBoxColumn9 = TextCol("Remarks", "Remarks"));
            AddRow(AnnexureIIb, ref y, this.btnAnx2_4Add = new Button(), this.txtAnx2_4PerName = new TextBox(), this.txtAnx2_4Amt = Amount(), this.txtAnx2_4Details = new TextBox());
            this.cmbShareSecrty = Field(AnnexureIIb, ref y, "5. Shares or securities purchased from such persons", List("YES", "NO"));
            this.gv_ShareSecrty = Grid(AnnexureIIb, ref y, "gv_ShareSecrty",
                this.colPerName5 = TextCol("Name", "PerName"),
                this.dataGridViewMaskedTextColumn6 = MaskedCol("Amount", "IncomeAmount"),
                this.dataGridViewTextBoxColumn8 = TextCol("Remarks", "Remarks"));
            AddRow(AnnexureIIb, ref y, this.btnAnx2_5Add = new Button(), this.txtAnx2_5PerName = new TextBox(), this.txtAnx2_5Amt = Amount(), this.txtAnx2_5Details = new TextBox());
            this.cmbShareSecrtyBhalf = Field(AnnexureIIb, ref y, "6. Shares or securities sold to such persons", List("YES", "NO"));
            this.gv_ShareSecrtyBhalf = Grid(AnnexureIIb, ref y, "gv_ShareSecrtyBhalf",
                this.colPerName6 = TextCol("Name", "PerName"),
                this.dataGridViewMaskedTextColumn5 = MaskedCol("Amount", "IncomeAmount"),
                this.dataGridViewTextBoxColumn7 = TextCol("Remarks", "Remarks"));
            AddRow(AnnexureIIb, ref y, this.btnAnx2_6Add = new Button(), this.txtAnx2_6PerName = new TextBox(), this.txtAnx2_6Amt = Amount(), this.txtAnx2_6Details = new TextBox());

            // Annexure II (c)
            y = 10;
            this.cmbIncomePrprtyDivrt = Field(AnnexureIIc, ref y, "7. Income or property diverted to such persons", List("YES", "NO"));
            this.gv_IncomePrprtyDivrt = Grid(AnnexureIIc, ref y, "gv_IncomePrprtyDivrt",
                this.colPerName7 = TextCol("Name", "PerName"),
                this.dataGridViewMaskedTextColumn8 = MaskedCol("Amount", "IncomeAmount"),
                this.dataGridViewTextBoxColumn10 = TextCol("Remarks", "Remarks"));
            AddRow(AnnexureIIc, ref y, this.btnAnx2_7Add = new Button(), this.txtAnx2_7PerName = new TextBox(), this.txtAnx2_7Amt = Amount(), this.txtAnx2_7Details = new TextBox());
            this.cmbIncomePrprty = Field(AnnexureIIc, ref y, "8. Income or property applied for such persons", List("YES", "NO"));
            this.gv_IncomePrprty = Grid(AnnexureIIc, ref y, "gv_IncomePrprty",
                this.colPerName8 = TextCol("Name", "PerName"),
                this.dataGridViewMaskedTextColumn9 = MaskedCol("Amount", "IncomeAmount"),
                this.dataGridViewTextBoxColumn11 = TextCol("Details", "IncomeDetails"));
            AddRow(AnnexureIIc, ref y, this.btnAnx2_8Add = new Button(), this.txtAnx2_8PerName = new TextBox(), this.txtAnx2_8Amt = Amount(), this.txtAnx2_8Details = new TextBox());

            // Annexure III: the investments grid, its buttons, and the form of one investment
            y = 10;
            this.gv_InvstmtHeld = Grid(AnnexureIII, ref y, "gv_InvstmtHeld",
                this.dataGridViewTextBoxColumn1 = TextCol("Name of the concern", "ConcernName"),
                this.dataGridViewTextBoxColumn2 = TextCol("Company (Y/N)", "ConcernCompFlag"),
                this.dataGridViewMaskedTextColumn10 = MaskedCol("Amount invested", "InvstAmount"),
                this.income = MaskedCol("Income from investment", "IncomeInvstAmount"));
            this.btnAnx3AddNew = Btn(AnnexureIII, "Add New", 10, y);
            this.btnSaveInvestmentDetails = Btn(AnnexureIII, "Save Investment", 120, y);
            this.btnSaveInvestmentDetails.Width = 130;
            this.btnAnx3Update = Btn(AnnexureIII, "Update", 260, y);
            this.btnAnx3Delete = Btn(AnnexureIII, "Delete", 370, y);
            this.btnRevert = Btn(AnnexureIII, "Revert", 480, y);
            this.gpAnnexure3Form = new GroupBox { Text = "Investment", Location = new Point(10, y + 35), Size = new Size(1170, 390), Name = "gpAnnexure3Form" };
            AnnexureIII.Controls.Add(this.gpAnnexure3Form);
            y = 20;
            this.txtAmx3ConcernName = Field(gpAnnexure3Form, ref y, "Name of the concern", new TextBox(), 400);
            this.cmbAnx3Country = Field(gpAnnexure3Form, ref y, "Country", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            this.txtAnx3Addr1 = Field(gpAnnexure3Form, ref y, "Address line 1", new TextBox(), 400);
            this.txtAnx3Addr2 = Field(gpAnnexure3Form, ref y, "Address line 2", new TextBox(), 400);
            this.txtAnx3Pincode = Field(gpAnnexure3Form, ref y, "Pincode", new MaskedTextBox { MaxLength = 6 }, 100);
            this.btnGetPincodeData = Btn(gpAnnexure3Form, "Get Pincode Data", FieldX + 110, y - RowHeight);
            this.btnGetPincodeData.Width = 140;
            this.cmbAnx3PostOfc = Field(gpAnnexure3Form, ref y, "Post office", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 250);
            this.cmbAnx3Locality = Field(gpAnnexure3Form, ref y, "Locality", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 250);
            this.cmbAnx3District = Field(gpAnnexure3Form, ref y, "District", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 250);
            this.cmbAnx3State = Field(gpAnnexure3Form, ref y, "State", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 250);
            this.txtAnx3InvstAmount = Field(gpAnnexure3Form, ref y, "Amount of investment", Amount());
            this.txtAnx3IncomeInvstAmount = Field(gpAnnexure3Form, ref y, "Income from the investment", Amount());
            this.cmbAnx3PrevExcFlag = Field(gpAnnexure3Form, ref y, "Investment exceeds 5% of the capital", List("YES", "NO"));
            this.cmbAnx3ConcernCompFlag = Field(gpAnnexure3Form, ref y, "The concern is a company", List("YES", "NO"));
            this.groupBox1 = new GroupBox { Text = "Shares held", Location = new Point(FieldX + 420, 20), Size = new Size(410, 250), Name = "groupBox1" };
            this.gpAnnexure3Form.Controls.Add(this.groupBox1);
            int sy = 20;
            this.gvAnx3SharesInfo = Grid(groupBox1, ref sy, "gvAnx3SharesInfo",
                this.dataGridViewNoOfShares = MaskedCol("Number of shares", "SharesNum"),
                this.dataGridViewTextBoxColumn13 = TextCol("Class of shares", "SharesClass"));
            this.gvAnx3SharesInfo.Left = 10;
            this.gvAnx3SharesInfo.Width = 390;
            this.txtAnx3NoOfShares = Amount();
            this.cmbAnx3ClassShares = List("Equity", "Preference", "Sweat equity");
            this.btnAnx3Add = new Button();
            this.txtAnx3NoOfShares.Location = new Point(10, sy);
            this.cmbAnx3ClassShares.Location = new Point(120, sy);
            this.btnAnx3Add.Location = new Point(280, sy);
            this.btnAnx3Add.Text = "Add";
            this.groupBox1.Controls.AddRange(new Control[] { txtAnx3NoOfShares, cmbAnx3ClassShares, btnAnx3Add });

            // The buttons under the tabs
            this.button7 = Btn(this, "Save", 10, 620);
            this.button8 = Btn(this, "Generate JSON", 120, 620);
            this.btnViewReport = Btn(this, "View Report", 230, 620);
            this.button23 = Btn(this, "Close", 340, 620);

            this.ClientSize = new Size(1200, 660);
            this.Controls.Add(this.tabControl1);
            this.Name = "Frm10B_2021";
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(0, 0);
            this.Text = "Form 10B";

            // Handlers
            this.Load += new System.EventHandler(this.Frm10B_Load);
            this.FormClosing += new FormClosingEventHandler(this.Frm10B_FormClosing);
            this.General.Click += new System.EventHandler(this.General_Click);
            this.AnnexureIII.Click += new System.EventHandler(this.AnnexureIII_Click);
            this.button7.Click += new System.EventHandler(this.button7_Click);
            this.button8.Click += new System.EventHandler(this.button8_Click);
            this.btnViewReport.Click += new System.EventHandler(this.btnViewReport_Click);
            this.button23.Click += new System.EventHandler(this.button23_Click);
            this.btnAnx3AddNew.Click += new System.EventHandler(this.btnAnx3AddNew_Click);
            this.btnSaveInvestmentDetails.Click += new System.EventHandler(this.btnSaveInvestmentDetails_Click);
            this.btnAnx3Update.Click += new System.EventHandler(this.btnAnx3Update_Click);
            this.btnAnx3Delete.Click += new System.EventHandler(this.btnAnx3Delete_Click);
            this.btnRevert.Click += new System.EventHandler(this.btnRevert_Click);
            this.btnGetPincodeData.Click += new System.EventHandler(this.btnGetPincodeData_Click);
            this.txtAnx3Pincode.TextChanged += new System.EventHandler(this.txtAnx3Pincode_TextChanged);
            this.btnAnx1_4Add.Click += new System.EventHandler(this.btnAnx1_4Add_Click);
            this.btnAnx2_1Add.Click += new System.EventHandler(this.btnAnx2_1Add_Click);
            this.btnAnx2_2Add.Click += new System.EventHandler(this.btnAnx2_2Add_Click);
            this.btnAnx2_3Add.Click += new System.EventHandler(this.btnAnx2_3Add_Click);
            this.btnAnx2_4Add.Click += new System.EventHandler(this.btnAnx2_4Add_Click);
            this.btnAnx2_5Add.Click += new System.EventHandler(this.btnAnx2_5Add_Click);
            this.btnAnx2_6Add.Click += new System.EventHandler(this.btnAnx2_6Add_Click);
            this.btnAnx2_7Add.Click += new System.EventHandler(this.btnAnx2_7Add_Click);
            this.btnAnx2_8Add.Click += new System.EventHandler(this.btnAnx2_8Add_Click);
            this.btnAnx3Add.Click += new System.EventHandler(this.btnAnx3Add_Click);

            this.cmbsection11_1.SelectedIndexChanged += new System.EventHandler(this.cmbsection11_1_SelectedIndexChanged);
            this.cmbsection11_c.SelectedIndexChanged += new System.EventHandler(this.cmbsection11_c_SelectedIndexChanged);
            this.cmbincm11_2_b.SelectedIndexChanged += new System.EventHandler(this.cmbincm11_2_b_SelectedIndexChanged);
            this.cmbsection11_1_b.SelectedIndexChanged += new System.EventHandler(this.cmbsection11_1_b_SelectedIndexChanged);
            this.cmbotherthancharity.SelectedIndexChanged += new System.EventHandler(this.cmbotherthancharity_SelectedIndexChanged);
            this.cmbremaininvstd.SelectedIndexChanged += new System.EventHandler(this.cmbremaininvstd_SelectedIndexChanged);
            this.cmbnotUtilized.SelectedIndexChanged += new System.EventHandler(this.cmbnotUtilized_SelectedIndexChanged);
            this.cmbPropertyLent.SelectedIndexChanged += new System.EventHandler(this.cmbPropertyLent_SelectedIndexChanged);
            this.cmbPropertyMade.SelectedIndexChanged += new System.EventHandler(this.cmbPropertyMade_SelectedIndexChanged);
            this.cmbPaymentMade.SelectedIndexChanged += new System.EventHandler(this.cmbPaymentMade_SelectedIndexChanged);
            this.cmbServiceTrust.SelectedIndexChanged += new System.EventHandler(this.cmbServiceTrust_SelectedIndexChanged);
            this.cmbShareSecrty.SelectedIndexChanged += new System.EventHandler(this.cmbShareSecrty_SelectedIndexChanged);
            this.cmbShareSecrtyBhalf.SelectedIndexChanged += new System.EventHandler(this.cmbShareSecrtyBhalf_SelectedIndexChanged);
            this.cmbIncomePrprtyDivrt.SelectedIndexChanged += new System.EventHandler(this.cmbIncomePrprtyDivrt_SelectedIndexChanged);
            this.cmbIncomePrprty.SelectedIndexChanged += new System.EventHandler(this.cmbIncomePrprty_SelectedIndexChanged);
            this.cmbAnx3ConcernCompFlag.SelectedIndexChanged += new System.EventHandler(this.cmbAnx3ConcernCompFlag_SelectedIndexChanged);

            this.txtexamine.Validated += new System.EventHandler(this.txtexamine_Validated);
            this.txttname.Validated += new System.EventHandler(this.txttname_Validated);
            this.txtpan.Validated += new System.EventHandler(this.txtpan_Validated);
            this.txtbalancesheet.Validated += new System.EventHandler(this.txtbalancesheet_Validated);
            this.txtprofitloss.Validated += new System.EventHandler(this.txtprofitloss_Validated);
            this.txtplace.Validated += new System.EventHandler(this.txtplace_Validated);
            this.txtsign.Validated += new System.EventHandler(this.txtsign_Validated);
            this.txtcaname.Validated += new System.EventHandler(this.txtcaname_Validated);
            this.txtmemno.Validated += new System.EventHandler(this.txtmemno_Validated);
            this.txtcaaddr.Validated += new System.EventHandler(this.txtcaaddr_Validated);
            this.txtincomeprvs.Validated += new System.EventHandler(this.txtincomeprvs_Validated);
            this.txtsection11_1dtl.Validated += new System.EventHandler(this.txtsection11_1dtl_Validated);
            this.txtincmacuumulateddtl.Validated += new System.EventHandler(this.txtincmacuumulateddtl_Validated);
            this.txtincm11_2.Validated += new System.EventHandler(this.txtincm11_2_Validated);
            this.txtincm11_2_b_dtl.Validated += new System.EventHandler(this.txtincm11_2_b_dtl_Validated);
            this.txtsection11_1_b_dtl.Validated += new System.EventHandler(this.txtsection11_1_b_dtl_Validated);
            this.txtotherthancharityDtl.Validated += new System.EventHandler(this.txtotherthancharityDtl_Validated);
            this.txtremaininvstdDtl.Validated += new System.EventHandler(this.txtremaininvstdDtl_Validated);
            this.txtnotUtilizedDtl.Validated += new System.EventHandler(this.txtnotUtilizedDtl_Validated);
            this.txtexamine.Validating += new CancelEventHandler(this.txtexamine_Validating);
            this.txtbalancesheet.Validating += new CancelEventHandler(this.txtbalancesheet_Validating);
            this.txtprofitloss.Validating += new CancelEventHandler(this.txtprofitloss_Validating);
            this.txtsign.Validating += new CancelEventHandler(this.txtsign_Validating);

            this.gv_Section11_cdtl.CellValidating += new DataGridViewCellValidatingEventHandler(this.gv_Section11_cdtl_CellValidating);
            this.gv_propertyLentDtl.CellValidating += new DataGridViewCellValidatingEventHandler(this.gv_propertyLentDtl_CellValidating);
            this.gv_propertyMadeDtls.CellValidating += new DataGridViewCellValidatingEventHandler(this.gv_propertyMadeDtls_CellValidating);
            this.gv_paymentMadeDtl.CellValidating += new DataGridViewCellValidatingEventHandler(this.gv_paymentMadeDtl_CellValidating);
            this.gv_ServiceTrustDtls.CellValidating += new DataGridViewCellValidatingEventHandler(this.gv_ServiceTrustDtls_CellValidating);
            this.gv_ShareSecrty.CellValidating += new DataGridViewCellValidatingEventHandler(this.gv_ShareSecrty_CellValidating);
            this.gv_ShareSecrtyBhalf.CellValidating += new DataGridViewCellValidatingEventHandler(this.gv_ShareSecrtyBhalf_CellValidating);
            this.gv_IncomePrprtyDivrt.CellValidating += new DataGridViewCellValidatingEventHandler(this.gv_IncomePrprtyDivrt_CellValidating);
            this.gv_IncomePrprty.CellValidating += new DataGridViewCellValidatingEventHandler(this.gv_IncomePrprty_CellValidating);
            this.gv_InvstmtHeld.CellValidating += new DataGridViewCellValidatingEventHandler(this.gv_InvstmtHeld_CellValidating);
            this.gv_Section11_cdtl.Validated += new System.EventHandler(this.gv_Section11_cdtl_Validated);
            this.gv_propertyLentDtl.Validated += new System.EventHandler(this.gv_propertyLentDtl_Validated);
            this.gv_propertyMadeDtls.Validated += new System.EventHandler(this.gv_propertyMadeDtls_Validated);
            this.gv_paymentMadeDtl.Validated += new System.EventHandler(this.gv_paymentMadeDtl_Validated);
            this.gv_ServiceTrustDtls.Validated += new System.EventHandler(this.gv_ServiceTrustDtls_Validated);
            this.gv_ShareSecrty.Validated += new System.EventHandler(this.gv_ShareSecrty_Validated);
            this.gv_ShareSecrtyBhalf.Validated += new System.EventHandler(this.gv_ShareSecrtyBhalf_Validated);
            this.gv_IncomePrprtyDivrt.Validated += new System.EventHandler(this.gv_IncomePrprtyDivrt_Validated);
            this.gv_IncomePrprty.Validated += new System.EventHandler(this.gv_IncomePrprty_Validated);
            this.gv_InvstmtHeld.Validated += new System.EventHandler(this.gv_InvstmtHeld_Validated);
            this.gv_Section11_cdtl.MouseClick += new MouseEventHandler(this.gv_Section11_cdtl_MouseClick);
            this.gv_propertyLentDtl.MouseClick += new MouseEventHandler(this.gv_propertyLentDtl_MouseClick);
            this.gv_propertyMadeDtls.MouseClick += new MouseEventHandler(this.gv_propertyMadeDtls_MouseClick);
            this.gv_paymentMadeDtl.MouseClick += new MouseEventHandler(this.gv_paymentMadeDtl_MouseClick);
            this.gv_ServiceTrustDtls.MouseClick += new MouseEventHandler(this.gv_ServiceTrustDtls_MouseClick);
            this.gv_ShareSecrty.MouseClick += new MouseEventHandler(this.gv_ShareSecrty_MouseClick);
            this.gv_ShareSecrtyBhalf.MouseClick += new MouseEventHandler(this.gv_ShareSecrtyBhalf_MouseClick);
            this.gv_IncomePrprtyDivrt.MouseClick += new MouseEventHandler(this.gv_IncomePrprtyDivrt_MouseClick);
            this.gv_IncomePrprty.MouseClick += new MouseEventHandler(this.gv_IncomePrprty_MouseClick);
            this.gv_InvstmtHeld.MouseClick += new MouseEventHandler(this.gv_InvstmtHeld_MouseClick);
            this.gvAnx3SharesInfo.MouseClick += new MouseEventHandler(this.gvAnx3SharesInfo_MouseClick);
            HookEnterLeave(this);
        }

        /// <summary>
        /// Every text box and masked text box turns light blue while it has the focus (txt_Enter, txt_Leave).
        /// </summary>
        private void HookEnterLeave(Control parent)
        {
            // The walk recurses into every child, so boxes inside tab pages and group boxes are
            // hooked as well as those placed directly on the form.
            foreach (Control c in parent.Controls)
            {
                if (c is TextBoxBase)
                {
                    c.Enter += new System.EventHandler(this.txt_Enter);
                    c.Leave += new System.EventHandler(this.txt_Leave);
                }
                // Any control that is not a text box is still searched, because containers such as
                // tab pages hold the boxes.
                HookEnterLeave(c);
            }
        }

        private static TabPage Page(string text) =>
            new TabPage { Text = text, Name = text, AutoScroll = true, UseVisualStyleBackColor = true };

        private static ComboBox List(params string[] items)
        {
            var c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            c.Items.AddRange(items);
            return c;
        }

        private static MaskedTextBox Date() => new MaskedTextBox { Mask = "00/00/0000", ValidatingType = typeof(System.DateTime) };

        private static MaskedTextBox Amount() => new MaskedTextBox();

        /// <summary>
        /// A caption (or the given label) at the left of the row and the control at FieldX; moves y to
        /// the next row.
        /// </summary>
        private static T Field<T>(Control page, ref int y, string caption, T control, int width = 150, Label label = null) where T : Control
        {
            // When a label is passed in, the caption is ignored. The Amount rows on Annexure I (b)
            // pass an empty caption plus their own label, so the form keeps a field for that
            // label.
            label = label ?? new Label { Text = caption };
            label.Location = new Point(CaptionX, y + 3);
            label.AutoSize = true;
            control.Location = new Point(FieldX, y);
            control.Width = width;
            page.Controls.Add(label);
            page.Controls.Add(control);
            // The row is at least RowHeight tall, and taller controls push it further. For
            // example, a 50-pixel multiline box advances y by 56.
            y += System.Math.Max(RowHeight, control.Height + 6);
            return control;
        }

        private static DataGridView Grid(Control page, ref int y, string name, params DataGridViewColumn[] columns)
        {
            // Columns are not generated from the bound items, so a grid shows only the columns
            // passed in. Without an add row, its rows are only the bound items.
            var gv = new DataGridView
            {
                Name = name,
                Location = new Point(FieldX, y),
                Size = new Size(620, 110),
                AllowUserToAddRows = false,
                AutoGenerateColumns = false,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize,
            };
            gv.Columns.AddRange(columns);
            page.Controls.Add(gv);
            y += gv.Height + 6;
            return gv;
        }

        private static DataGridViewTextBoxColumn TextCol(string header, string property) =>
            new DataGridViewTextBoxColumn { HeaderText = header, DataPropertyName = property, Name = property, Width = 140 };

        private static DataGridViewMaskedTextColumn MaskedCol(string header, string property) =>
            new DataGridViewMaskedTextColumn { HeaderText = header, DataPropertyName = property, Name = property, Width = 140 };

        /// <summary>
        /// The input boxes of one grid row side by side under the grid, then its Add button.
        /// </summary>
        private static void AddRow(Control page, ref int y, Button add, params TextBoxBase[] boxes)
        {
            int x = FieldX;
            foreach (var b in boxes)
            {
                b.Location = new Point(x, y);
                b.Width = 110;
                page.Controls.Add(b);
                // Each 110-wide box is followed by a 5-pixel gap. With two boxes they sit at 330
                // and 445, and the Add button at 560.
                x += 115;
            }
            add.Text = "Add";
            // The button is set one pixel higher than the boxes.
            add.Location = new Point(x, y - 1);
            add.Width = 60;
            page.Controls.Add(add);
            y += RowHeight + 4;
        }

        private static Button Btn(Control parent, string text, int x, int y)
        {
            var b = new Button { Text = text, Location = new Point(x, y), Size = new Size(100, 28) };
            parent.Controls.Add(b);
            return b;
        }
    }
}
