/*
 * Prepares an appeal form by loading data in a fixed order: first the lookup lists, then the
 * client file, then any saved records. The constructor creates one Teldelix35Repository per entity
 * type and an empty instance of each appeal section, and it records whether a saved order is being
 * reopened. On load, the form fills its combos and lookup lists, then reads the client file line
 * by line into the login, identity, address and year fields. It then fetches the master detail by
 * the file's subcode and, for a saved order, each appeal section by order id. Last, it refreshes
 * the four grids.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JThomas.Controls;
using renlevik.Form35DAL;
namespace renlevik.Frm35
{
    public partial class Frm35 : Form
    {
        /// <summary>
        /// Lookup lists and their repositories; each repository is created once in the constructor
        /// and lives as long as the form.
        /// </summary>
        private List<State> _stateList;
        private readonly Teldelix35Repository<State> _stateContext;
        private List<Country> _countryList;
        private readonly Teldelix35Repository<Country> _countryContext;
        private List<AssttYr> _asstYrList;
        private List<AssttYr> _asstYrList2;
        private List<AssttYr> _asstYrList3;
        /// <summary>
        /// A single assessment-year repository serves all three year lists above.
        /// </summary>
        private readonly Teldelix35Repository<AssttYr> _asstYrContext;
        private List<Section> _sectionList;
        private readonly Teldelix35Repository<Section> _sectionContext;
        private List<StateList> _statelistTableList;
        private List<CityList> _citylistTableList;
        private List<CitaList> _citalistTableList;
        private readonly Teldelix35Repository<StateList> _statelistTableContext;
        private readonly Teldelix35Repository<CityList> _citylistTableContext;
        private readonly Teldelix35Repository<CitaList> _citalistTableContext;
        /// <summary>
        /// Repositories for the saved appeal data; Load queries each of them by subcode or by
        /// OrderId.
        /// </summary>
        private readonly Teldelix35Repository<MasterDetail> _masterDetailContext;
        private Teldelix35Repository<AppealInformation> _appealInformationContext;
        private readonly Teldelix35Repository<PendingAppeal> _pendingAppealContext;
        private readonly Teldelix35Repository<PendingAppealDetail> _pendingAppealDetailContext;
        private readonly Teldelix35Repository<DetailsOfTaxPaid> _detailsOfTaxPaidContext;
        private readonly Teldelix35Repository<TaxPayment> _taxPaymentContext;
        private readonly Teldelix35Repository<TaxDepositedUnder195> _taxDepositedUnder195Context;
        private readonly Teldelix35Repository<StatementOfFact> _statementOfFactsContext;
        private readonly Teldelix35Repository<GroundsOfAppeal> _groundsOfAppealContext;
        private readonly Teldelix35Repository<AppealFilingDetail> _appealFilingDetailContext;
        private readonly Teldelix35Repository<DetailsOfAppealFee> _detailsOfAppealFeeContext;
        private readonly Teldelix35Repository<VerificationAndAttachment> _verificationAndAttachmentContext;
        /// <summary>
        /// Working records for each appeal section. The constructor creates them empty, and Load
        /// replaces each with its stored row or a fresh instance, so for a saved order none is null
        /// after Load.
        /// </summary>
        private AppealInformation _appealInformation;
        /// <summary>
        /// Unlike the other section records, this one is replaced by a lookup with no fallback, so
        /// it is null after Load when no master row matches _subcode.
        /// </summary>
        private MasterDetail _masterdetail;
        private PendingAppeal _pendingAppeal;
        private PendingAppealDetail _pendingAppealDetails;
        private DetailsOfTaxPaid _detailsOfTaxPaid;
        private StatementOfFact _stf;
        private AppealFilingDetail _appealFDetail;
        private VerificationAndAttachment _verificationAndAttachment;
        /// <summary>
        /// Row collections for the repeating sections; the constructor starts each one empty.
        /// </summary>
        private List<TaxPayment> _taxpaymntList;
        private List<TaxDepositedUnder195> _taxUnder195List;
        private List<GroundsOfAppeal> _groundList;
        private List<DetailsOfAppealFee> _detailsOfAppealFeeList;
        /// <summary>
        /// True when the constructor received an order id greater than zero; it is fixed for the
        /// life of the form.
        /// </summary>
        private readonly bool _existing;
        private readonly string _filePath;
        private string _errLoc;
        /// <summary>
        /// _oid is the order id that every per-section lookup in Load filters on.
        /// </summary>
        private int _oid, _id, _rowid;
        /// <summary>
        /// Taken from the first line of the client file; it is the only key used to find the master
        /// detail.
        /// </summary>
        private long _subcode;
        /// <summary>
        /// Controls below are created and laid out in InitializeComponent; the constructor and Load
        /// only set their values and states.
        /// </summary>
        TabControl tabControl1;
        TabPage tabPage1;
        Label label5;
        Label label4;
        Label label3;
        TextBox txtlastName;
        Label lblMiddleName;
        TextBox txtMiddleName;
        Label label1;
        TextBox txtFirstName;
        TabPage tabPage2;
        MaskedTextBox txtPan;
        MaskedTextBox txtTan;
        ComboBox ddState;
        Label label10;
        Label label9;
        TextBox txtCity;
        Label label8;
        TextBox txtAdd4;
        Label label7;
        TextBox txtAdd3;
        Label label6;
        TextBox txtAdd2;
        Label label2;
        TextBox txtAdd1;
        ComboBox ddCountry;
        Label label11;
        MaskedTextBox txtPincode;
        Label label13;
        MaskedTextBox txtMobile;
        Label label22;
        ComboBox ddWhetherNotices;
        Label label16;
        Label label15;
        TextBox txtEmail;
        Label label14;
        TextBox txtPhone;
        Label label12;
        TextBox txtStdCode;
        Label label31;
        Label label30;
        Label label29;
        Label label28;
        Label label27;
        Label label26;
        Label label25;
        Label label24;
        Label label23;
        Label label21;
        Label label20;
        Label label19;
        ComboBox ddFinancialYear;
        Label label18;
        ComboBox ddAssessmentYear;
        Label label17;
        TextBox txtIncomeTaxAuthority;
        MaskedTextBox txtDateOfService;
        MaskedTextBox txtDateOfOrder;
        ComboBox ddSection;
        ComboBox ddWhetherAppealPoint4;
        Label label32;
        Label label33;
        Panel panelPoint4;
        Label label38;
        Label label37;
        Label label36;
        TextBox txtCommissionerAppeal;
        Label label35;
        Label label34;
        Label label39;
        MaskedTextBox txtDateOfFilingAppeal;
        TextBox txtAppealNo;
        ComboBox ddYear;
        ComboBox ddAsstYearOrFinanYear;
        Label label40;
        ComboBox ddSectionPoint4;
        TextBox txtIncomeTaxAuthPoint4;
        MaskedTextBox txtDateOfOrderPoint4;
        Label label41;
        Label label44;
        TabPage tabPage3;
        Label label46;
        Label label45;
        TextBox txtPoint5;
        Label label43;
        Label label42;
        Panel panelPoint6;
        Label label50;
        Label label49;
        Label label47;
        Label label48;
        ComboBox ddPoint6;
        Label label51;
        TextBox txtAmtDisputedDemand;
        TextBox txtAdditionalLoss;
        TextBox txtInCasePoint6c;
        TextBox txtTotalAdditionPoint6b;
        TextBox txtAmtIncPoint6a;
        ComboBox ddPoint7;
        Panel panelPoint7;
        Label label55;
        Label label54;
        Label label53;
        Label label52;
        TextBox txtAmtPoint7b;
        TextBox txtAmtPoint7a;
        TabPage tabPage4;
        Label label57;
        Label label56;
        Label label58;
        ComboBox ddPoint8;
        Panel panelPoint8;
        MaskedTextBox txtDatePoint8b;
        Label label63;
        Label label62;
        Label label61;
        Label label60;
        Label label59;
        TextBox txtTotalTaxPoint8c;
        TextBox txtAckNoPoint8;
        Label label65;
        Label lbl9;
        ComboBox ddPoint9;
        Panel panelPoint9;
        Label label67;
        Label label66;
        Label label64;
        Label label69;
        Label label68;
        DataGridView gvPoint9;
        Panel panelPoint10;
        DataGridView gvPoint10;
        TabPage tabPage5;
        TextBox txtListOfDocumentary;
        Label label74;
        TextBox txtFactsofTheCase;
        Label label73;
        Label label72;
        Label label71;
        Label label70;
        Label label76;
        Label label75;
        ComboBox ddPoint12;
        TextBox txtIfReplyPoint12;
        Label label77;
        Panel panel2;
        Label label78;
        Label label80;
        Label label79;
        DataGridView gvPoint13;
        TabPage tabPage6;
        ComboBox ddPoint14;
        Label label83;
        Label label82;
        Label label81;
        Label label84;
        Label label85;
        TextBox txtPoint15;
        Label label87;
        Label label86;
        Panel panelPoint16;
        DataGridView gvPoint16;
        Label label89;
        Label label88;
        Label label91;
        TextBox txtAddress2Email;
        MaskedTextBox txtAddress2Mobile;
        Label label94;
        MaskedTextBox txtAddress2Pin;
        Label label95;
        ComboBox txtAddress2Country;
        Label label96;
        ComboBox ddAddress2State;
        Label label97;
        Label label98;
        TextBox txtAddress2City;
        Label label99;
        TextBox txtAddress2Add4;
        Label label100;
        TextBox txtAddress2Add3;
        Label label101;
        TextBox txtAddress2Add2;
        Label label102;
        TextBox txtAddress2Add1;
        /// <summary>
        /// Standard Windows Forms component for showing validation icons next to controls.
        /// </summary>
        ErrorProvider errorProvider1;
        TabPage tabPage7;
        Label label90;
        Label label93;
        Label label92;
        Label label103;
        MaskedTextBox txtDateOfBirth;
        TextBox txtPassword;
        TextBox txtUserID;
        TextBox txtFormName;
        Button btnSelectFile;
        Label lblSignaturePath;
        ComboBox ddLoginCita;
        Label label106;
        ComboBox ddLoginCity;
        Label label105;
        ComboBox ddLoginState;
        Label label104;
        MaskedTextBox txtDateOfCreation;
        Label label107;
        Button btnDeletePoint9;
        Button btnDeletePoint10;
        Button btnDeletePoint13;
        Button btnDeletePoint16;
        DataGridViewTextBoxColumn IdP10;
        DataGridViewTextBoxColumn snoP10;
        DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        DataGridViewTextBoxColumn bsrcodeP10;
        DataGridViewMaskedTextColumn dopP10;
        DataGridViewTextBoxColumn serialnoP10;
        DataGridViewTextBoxColumn AmountP10;
        DataGridViewTextBoxColumn Id;
        DataGridViewTextBoxColumn sno;
        DataGridViewCheckBoxColumn Column1;
        DataGridViewTextBoxColumn bsrcode;
        DataGridViewMaskedTextColumn dop;
        DataGridViewTextBoxColumn serialno;
        DataGridViewTextBoxColumn Amount;
        DataGridViewTextBoxColumn IdP13;
        DataGridViewTextBoxColumn snoP13;
        DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
        DataGridViewTextBoxColumn relevantsectionP13;
        DataGridViewTextBoxColumn IssueP13;
        DataGridViewTextBoxColumn appealP13;
        DataGridViewTextBoxColumn IdP16;
        DataGridViewTextBoxColumn snoP16;
        DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn3;
        DataGridViewTextBoxColumn bsrcodeP16;
        DataGridViewMaskedTextColumn dopP16;
        DataGridViewTextBoxColumn serialnoP16;
        DataGridViewTextBoxColumn AmountP16;
        MenuStrip menuStrip1;
        ToolStripMenuItem saveToolStripMenuItem;
        ToolStripMenuItem saveAutomateToolStripMenuItem;
        /// <summary>
        /// Applies the IrisSkin look to the form; the constructor sets its skin file path.
        /// </summary>
        Sunisoft.IrisSkin.SkinEngine skinEngine1;
        TabPage tabPage8;
        Label label108;
        Label label109;
        Label label110;
        TextBox txtPlace;
        Label label111;
        Label lblDate;
        Label label112;
        Label label113;
        Label label115;
        Label label114;
        Button btnSelFile1;
        Button btnSelFile3;
        Button btnSelFile2;
        Label lblFile1;
        Label lblFile3;
        Label lblFile2;
        private OpenFileDialog openFileDialog1;
        private Button btnCopyFromPerInfo;
        private TextBox txtAppellantName;
        private Button btnSaveAuto;
        private Button btnSave;
        /// <summary>
        /// Designer container holding the components that need disposal with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Takes an order id and the path of the client file. A positive oid reopens a saved
        /// appeal, and zero or a negative value starts a new one. It reads no data itself; all
        /// loading happens in Frm35_Load.
        /// </summary>
        public Frm35(int oid, string filePath)
        {
            InitializeComponent();
            // Builds the skin path from the folder of the executing assembly, so mp10.ssk has to
            // sit beside the program rather than in the working directory.
            skinEngine1.SkinFile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\mp10.ssk";
            _stateContext = new Teldelix35Repository<State>();
            _countryContext = new Teldelix35Repository<Country>();
            _asstYrContext = new Teldelix35Repository<AssttYr>();
            _sectionContext = new Teldelix35Repository<Section>();
            _statelistTableContext = new Teldelix35Repository<StateList>();
            _citylistTableContext = new Teldelix35Repository<CityList>();
            _citalistTableContext = new Teldelix35Repository<CitaList>();
            _masterDetailContext = new Teldelix35Repository<MasterDetail>();
            _appealInformationContext = new Teldelix35Repository<AppealInformation>();
            _pendingAppealContext = new Teldelix35Repository<PendingAppeal>();
            _pendingAppealDetailContext = new Teldelix35Repository<PendingAppealDetail>();
            _detailsOfTaxPaidContext = new Teldelix35Repository<DetailsOfTaxPaid>();
            _taxPaymentContext = new Teldelix35Repository<TaxPayment>();
            _taxDepositedUnder195Context = new Teldelix35Repository<TaxDepositedUnder195>();
            _statementOfFactsContext = new Teldelix35Repository<StatementOfFact>();
            _groundsOfAppealContext = new Teldelix35Repository<GroundsOfAppeal>();
            _appealFilingDetailContext = new Teldelix35Repository<AppealFilingDetail>();
            _detailsOfAppealFeeContext = new Teldelix35Repository<DetailsOfAppealFee>();
            _verificationAndAttachmentContext = new Teldelix35Repository<VerificationAndAttachment>();

            // These empty instances stay in use for a new appeal, because Load only replaces them
            // when _existing is true.
            _appealInformation = new AppealInformation();
            _masterdetail = new MasterDetail();
            _pendingAppeal = new PendingAppeal();
            _pendingAppealDetails = new PendingAppealDetail();
            _detailsOfTaxPaid = new DetailsOfTaxPaid();
            _stf = new StatementOfFact();
            _appealFDetail = new AppealFilingDetail();
            _verificationAndAttachment = new VerificationAndAttachment();
            _taxpaymntList = new List<TaxPayment>();
            _taxUnder195List = new List<TaxDepositedUnder195>();
            _groundList = new List<GroundsOfAppeal>();
            _detailsOfAppealFeeList = new List<DetailsOfAppealFee>();
            // For example, oid 0 gives a new appeal, and the creation date is stamped with today's
            // date in dd/MM/yyyy form; for oid 42 the field is left for saved data to fill.
            _existing = oid > 0;
            if (!_existing)
                txtDateOfCreation.Text = DateTime.Now.ToString("dd/MM/yyyy");
            _oid = oid;
            _filePath = filePath;
            // All four grid delete buttons start disabled.
            btnDeletePoint9.Enabled = false;
            btnDeletePoint10.Enabled = false;
            btnDeletePoint13.Enabled = false;
            btnDeletePoint16.Enabled = false;

        }

        /// <summary>
        /// Setting the details present in the file into the forms
        /// </summary>
        private void SetFileParams()
        {
            // Reads a plain text file whose meaning depends only on line order: subcode, user id,
            // password, date of birth, one ignored line, first, middle and last name, PAN, TAN,
            // four address lines, city, state id, country id, pincode, mobile, STD code, phone,
            // email, assessment year id, place and appellant name. A blank or non-numeric line in
            // a numeric slot makes Convert throw FormatException. A line past the end of the file
            // reads as null, which Convert turns into 0.
            using (var rd = System.IO.File.OpenText(_filePath))
            {
            // Setting form file params
            _subcode = Convert.ToInt64(rd.ReadLine());
            txtUserID.Text = rd.ReadLine();
            txtPassword.Text = rd.ReadLine();
            txtDateOfBirth.Text = rd.ReadLine();
            // The fifth line is read and discarded so that every later line keeps its position.
            rd.ReadLine();
            // Setting assessee details
            txtFirstName.Text = rd.ReadLine();
            txtMiddleName.Text = rd.ReadLine();
            txtlastName.Text = rd.ReadLine();
            txtPan.Text = rd.ReadLine();
            txtTan.Text = rd.ReadLine();
            // Setting login assessee address details
            txtAdd1.Text = rd.ReadLine();
            txtAdd2.Text = rd.ReadLine();
            txtAdd3.Text = rd.ReadLine();
            txtAdd4.Text = rd.ReadLine();
            txtCity.Text = rd.ReadLine();
            // State and country are stored as numeric ids and matched against the combos' value
            // members, not against their display text.
            ddState.SelectedValue = Convert.ToInt32(rd.ReadLine());
            ddCountry.SelectedValue = Convert.ToInt32(rd.ReadLine());
            txtPincode.Text = rd.ReadLine();
            txtMobile.Text = rd.ReadLine();
            txtStdCode.Text = rd.ReadLine();
            txtPhone.Text = rd.ReadLine();
            txtEmail.Text = rd.ReadLine();
            // Setting other params
            var currAsstId = Convert.ToInt64(rd.ReadLine());
            ddAssessmentYear.SelectedValue = currAsstId;
            ddFinancialYear.SelectedValue = currAsstId - Convert.ToInt64(1);

            txtPlace.Text = rd.ReadLine();
            txtAppellantName.Text = rd.ReadLine();
            // The reader is closed only after the last read, so every field is set before the file
            // is released.
            rd.Close();
            }
        }

        /// <summary>
        /// Runs the loading sequence. The combos and lookup lists come first, then the client file,
        /// which selects values in those combos and sets _subcode. The master detail follows, then
        /// the saved sections for an existing order, and finally the grid refreshes.
        /// </summary>
        private void Frm35_Load(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Maximized;
            // Turning off auto-generation keeps each grid to its designer-defined columns instead
            // of adding one column per property of the bound rows.
            gvPoint9.AutoGenerateColumns = false;
            gvPoint10.AutoGenerateColumns = false;
            gvPoint13.AutoGenerateColumns = false;
            gvPoint16.AutoGenerateColumns = false;
            #region Yes/No combos
            SetYesNoCombo();
            SetAssYearFinYearCombo();
            SetYesNoNotApplicableCombo();
            #endregion
            // The state, country, year and section lists are filled here, before SetFileParams
            // selects values in the matching combos.
            GetStateList();
            GetCountryList();
            GetAsstYrList();
            GetSectionList();
            GetLoginStateCity();
            
            // Must run before the master lookup below, because it supplies the _subcode that
            // lookup filters on.
            SetFileParams();

            #region Get Master Details

            // Runs for new and existing appeals alike, so a new appeal still shows the master data
            // for the file's subcode. If several rows share the subcode, only the first one found
            // is used.
            _masterdetail = _masterDetailContext.FirstOrDefault(d => d.Subcode == _subcode);
            if (_masterdetail != null)
            {
                // The form is filled from the master record only when one exists; otherwise the
                // values from the client file stay as they are.
                SetMasterIntoFormOnUpdate();
            }
            #endregion

            #region Get Detalis by ORDER_ID
            // Saved section data is looked up only for a positive order id; a new appeal keeps the
            // empty records from the constructor.
            if (_existing)
            {
                // Each section is fetched as a single record by OrderId; if more than one row
                // matches, only the first is shown.
                _appealInformation = _appealInformationContext.FirstOrDefault(d => d.OrderId == _oid);
                if (_appealInformation != null)
                    SetAppealInformationIntoFormOnUpdate();
                else 
                    _appealInformation = new AppealInformation();

                // Pending appeal data is split across two tables, and each is looked up and filled
                // independently, so either one can exist without the other.
                _pendingAppeal = _pendingAppealContext.FirstOrDefault(d => d.OrderId == _oid);
                if (_pendingAppeal != null)
                {
                    SetPendingAppealOnUpdate();
                }
                else
                {
                    _pendingAppeal = new PendingAppeal();
                }
                
                _pendingAppealDetails = _pendingAppealDetailContext.FirstOrDefault(d => d.OrderId == _oid);
                if(_pendingAppealDetails != null)
                    SetPendingAppealDetailsOnUpdate();
                else 
                    _pendingAppealDetails = new PendingAppealDetail();
                
                // The same pattern applies: fill the form from the stored row, or start a fresh
                // record when none exists for this order.
                _detailsOfTaxPaid =
                    _detailsOfTaxPaidContext.FirstOrDefault(d => d.OrderId == _oid);
                if (_detailsOfTaxPaid != null)
                    SetDetailsOfTaxPaidOnUpdate();
                else 
                    _detailsOfTaxPaid = new DetailsOfTaxPaid();
                
                // The under-195 deposits are a collection, so this call loads and displays them
                // itself instead of using the single-record pattern around it.
                SetTaxDepositedUnder195OnUpdate();

                // Statement of facts, appeal filing details, and verification and attachments
                // follow the same lookup-or-new pattern; each is optional for a saved order.
                _stf = _statementOfFactsContext.FirstOrDefault(d => d.OrderId == _oid);
                if (_stf != null)
                    SetStatementOfFactsOnUpdate();
                else 
                    _stf = new StatementOfFact();
                
                _appealFDetail = _appealFilingDetailContext.FirstOrDefault(d => d.OrderId == _oid);
                if (_appealFDetail != null)
                    SetAppealFilingDetailsOnUpdate();
                else 
                    _appealFDetail = new AppealFilingDetail();
                
                _verificationAndAttachment = _verificationAndAttachmentContext.FirstOrDefault(d => d.OrderId == _oid);
                if(_verificationAndAttachment != null)
                    SetVerificationAndAttachmentOnUpdate();
                else 
                    _verificationAndAttachment = new VerificationAndAttachment();
            }
           #endregion

           // The grids are refreshed for every appeal, new or existing, and only after all records
           // are loaded, so they show whatever the steps above put into the row lists.
           RefreshGridPoint9();
           RefreshGridPoint10();
           RefreshGridPoint13();
           RefreshGridPoint16();
        }
    }
}
