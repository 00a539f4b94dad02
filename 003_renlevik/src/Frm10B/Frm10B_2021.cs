/*
 * Sets up a Windows Forms editor for one year's audit report of one trust. The constructor reads a
 * plain-text parameter file: a subject code, an assessment year, an original/revised marker, then
 * up to fifteen detail lines. On load, the form fills its combos and resets them to their first
 * entries, then copies the parameter details into the general tab. Finally it looks up a saved
 * record in SQL Server Compact by subject code and year. If the record holds a decompressed JSON
 * document, the form's fields and grids are filled from it and `status` becomes "update" instead
 * of "insert".
 */
using System;
using System.ComponentModel;
using System.Data.SqlServerCe;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.XPath;
using JThomas.Controls;
using Newtonsoft.Json;
using renlevik.WebApi;

namespace renlevik.Frm10B
{
    public partial class Frm10B_2021 : Form
    {
        /// <summary>
        /// Holds "insert" until a saved record for this subject code and year is found and
        /// deserialized, and then "update".
        /// </summary>
        private string status;
        /// <summary>
        /// Supplies the connection string (`Connstr`) used to open the SQL Server Compact database
        /// when the saved record is looked up.
        /// </summary>
        Imp con = new Imp();

        /// <summary>
        /// The subject code and assessment year come from the first two lines of the parameter
        /// file, and together they form the key of the saved-record query.
        /// </summary>
        int _subcode;
        int _ayid;
        bool FormClosed = false;
        bool Section11_c = false;
        bool propertyLent = false;
        bool propertyMade = false;
        bool paymentMade = false;
        bool servicetrust = false;
        bool sharesecrety = false;
        bool sharesecretybhalf = false;
        bool incmpropertydivrt = false;
        bool incmproperty = false;
        bool invstmentHeld = false;
        bool allowkeypreview = true;
        bool _flagInvstmtHeldFirstTime = true;
        /// <summary>
        /// This is the default value, and `settxtfilevalues` always overwrites it with the ninth
        /// detail line of the parameter file.
        /// </summary>
        string _jsonFilePath = "form10B.xml";
        string err = null;
        int rowid;
        string _consultantName = "";
        string _consultantStatus = "";
        /// <summary>
        /// Holds the third parameter line, which must be "O" or "R", or the process exits in the
        /// constructor.
        /// </summary>
        string _originalRevised = "O";
        string _selectedConcern = "";
        DataGridView gvname;
        /// <summary>
        /// Holds the report deserialized from the saved record, and stays null when no row exists
        /// or the stored JSON gives null.
        /// </summary>
        Form10B2021 _form10b;
        /// <summary>
        /// Holds the parameter-file lines after the third, in file order, so index 0 is the fourth
        /// line of the file. `settxtfilevalues` reads fixed indexes from it.
        /// </summary>
        string[] controls = new string[15];

        private IContainer components = null;

        private TabControl tabControl1;
        private TabPage General;
        private Button button7;
        private Button button8;
        private MaskedTextBox txtsign;
        private MaskedTextBox txtexamine;
        private Label label43;
        private TextBox txtcomments;
        private TextBox txtregno;
        private TextBox txtmemno;
        private TextBox txtcaname;
        private TextBox txtcaaddr;
        private TextBox txttname;
        private TextBox txtplace;
        private Label label42;
        private Label label41;
        private Label label40;
        private Label label39;
        private Label label34;
        private Label label37;
        private Label label36;
        private Label label35;
        private ComboBox cmbctype;
        private MaskedTextBox txtpan;
        private Label label33;
        private Label label30;
        private Label label27;
        private Label label23;
        private Label label22;
        private TabPage AnnexureIa;
        private Button button5;
        private Button button6;
        private Label label11;
        private Label label10;
        private Label label2;
        private Label label1;
        private TabPage AnnexureIIa;
        private Button button3;
        private Button button4;
        private TabPage AnnexureIII;
        private Button button2;
        private Button button1;
        private ComboBox cmborgtype;
        private MaskedTextBox txtprofitloss;
        private Label label38;
        private MaskedTextBox txtbalancesheet;
        private Label label44;
        private MaskedTextBox txtincomeprvs;
        private ComboBox cmbaccmltdtype;
        private Label label5;
        private ComboBox cmbpropertytype;
        private MaskedTextBox txtincmacuumulateddtl;
        private Label label3;
        private Label label4;
        private MaskedTextBox txtsection11_1dtl;
        private ComboBox cmbsection11_1;
        private Label label46;
        private Label label6;
        private Label label7;
        private ComboBox cmbsection11_c;
        private ComboBox cmbincm11_2_b;
        private Label label8;
        private MaskedTextBox txtincm11_2;
        private Label label9;
        private Label label12;
        private DataGridView gv_Section11_cdtl;
        private TextBox txtincm11_2_b_dtl;
        private TabPage AnnexureIb;
        private TextBox txtsection11_1_b_dtl;
        private ComboBox cmbsection11_1_b;
        private Label label13;
        private Label label45;
        private Label label47;
        private Label label49;
        private TextBox txtotherthancharityDtl;
        private ComboBox cmbotherthancharity;
        private Label label48;
        private Label label52;
        private TextBox txtnotUtilizedDtl;
        private ComboBox cmbnotUtilized;
        private Label label53;
        private Label label50;
        private TextBox txtremaininvstdDtl;
        private ComboBox cmbremaininvstd;
        private Label label51;
        private Button button9;
        private Button button10;
        private Label label14;
        private DataGridView gv_propertyLentDtl;
        private ComboBox cmbPropertyLent;
        private Label label15;
        private Label label16;
        private ComboBox cmbPaymentMade;
        private Label label26;
        private Label label29;
        private DataGridView gv_propertyMadeDtls;
        private ComboBox cmbPropertyMade;
        private Label label17;
        private Label label25;
        private DataGridView gv_paymentMadeDtl;
        private TabPage AnnexureIIb;
        private DataGridView gv_ServiceTrustDtls;
        private ComboBox cmbShareSecrtyBhalf;
        private Label label31;
        private Label label54;
        private DataGridView gv_ShareSecrty;
        private ComboBox cmbShareSecrty;
        private Label label55;
        private Label label56;
        private ComboBox cmbServiceTrust;
        private Label label57;
        private Label label58;
        private Button button11;
        private Button button12;
        private TabPage AnnexureIIc;
        private DataGridView gv_ShareSecrtyBhalf;
        private DataGridView gv_IncomePrprtyDivrt;
        private DataGridView gv_IncomePrprty;
        private ComboBox cmbIncomePrprty;
        private Label label59;
        private Label label60;
        private ComboBox cmbIncomePrprtyDivrt;
        private Label label61;
        private Label label62;
        private Button button13;
        private Button button14;
        private DataGridView gv_InvstmtHeld;
        private Label label18;
        private Label label19;
        private ErrorProvider errorProvider1;
        private Button button23;
        private Button button15;
        private Button button16;
        private Button button17;
        private Button button18;
        private Button button19;
        private Button button20;
        private TextBox txtAssttYr;
        private Button btnViewReport;
        private Button button21;
        private Button button22;
        private Button button24;
        private Button button25;
        private Button button26;
        private Button button27;
        private TextBox txtFirmName;
        private Label label20;
        private TextBox txtUdin;
        private Label label21;
        private ComboBox cmbAnx3Country;
        private TextBox txtAmx3ConcernName;
        private Label label28;
        private Label label24;
        private MaskedTextBox txtAnx3Pincode;
        private TextBox txtAnx3Addr2;
        private Label label63;
        private TextBox txtAnx3Addr1;
        private Label label64;
        private Label label32;
        private ComboBox cmbAnx3PostOfc;
        private Label label65;
        private GroupBox gpAnnexure3Form;
        private Button btnAnx3Delete;
        private Button btnSaveInvestmentDetails;
        private Button btnAnx3AddNew;
        private ComboBox cmbAnx3PrevExcFlag;
        private GroupBox groupBox1;
        private ComboBox cmbAnx3State;
        private Label label66;
        private Label label68;
        private ComboBox cmbAnx3Locality;
        private ComboBox cmbAnx3District;
        private Label label67;
        private MaskedTextBox txtAnx3IncomeInvstAmount;
        private Label label72;
        private MaskedTextBox txtAnx3InvstAmount;
        private Label label71;
        private Label label69;
        private ComboBox cmbAnx3ConcernCompFlag;
        private Label label70;
        private DataGridView gvAnx3SharesInfo;
        private MaskedTextBox txtsection11_1_b_amt;
        private Label lblnotUtilizedAmt;
        private Label lblremaininvstdAmt;
        private Label lblotherthancharityAmt;
        private Label lblsection11_1_b_amt;
        private MaskedTextBox txtnotUtilizedAmt;
        private MaskedTextBox txtremaininvstdAmt;
        private MaskedTextBox txtotherthancharityAmt;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewMaskedTextColumn dataGridViewMaskedTextColumn1;
        private DataGridViewTextBoxColumn colPerName6;
        private DataGridViewMaskedTextColumn dataGridViewMaskedTextColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridViewTextBoxColumn colPerName4;
        private DataGridViewMaskedTextColumn dataGridViewMaskedTextColumn7;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private DataGridViewTextBoxColumn colPerName5;
        private DataGridViewMaskedTextColumn dataGridViewMaskedTextColumn6;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private DataGridViewTextBoxColumn colPerName7;
        private DataGridViewMaskedTextColumn dataGridViewMaskedTextColumn8;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private DataGridViewTextBoxColumn colPerName8;
        private DataGridViewMaskedTextColumn dataGridViewMaskedTextColumn9;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewMaskedTextColumn dataGridViewMaskedTextColumn10;
        private DataGridViewMaskedTextColumn income;
        private Button btnAnx3Update;
        private Button btnRevert;
        private Button btnAnx2_1Add;
        private TextBox txtAnx2_1Nature;
        private MaskedTextBox txtAnx2_1Rate;
        private MaskedTextBox txtAnx2_1Amt;
        private TextBox txtAnx2_1Details;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewMaskedTextColumn2;
        private DataGridViewTextBoxColumn rate;
        private DataGridViewTextBoxColumn nature;
        private Button btnAnx2_2Add;
        private MaskedTextBox txtAnx2_2Amt;
        private TextBox txtAnx2_2Details;
        private Button btnAnx2_3Add;
        private MaskedTextBox txtAnx2_3Amt;
        private TextBox txtAnx2_3Details;
        private Button btnAnx1_4Add;
        private MaskedTextBox txtAnx1_4Amt;
        private TextBox txtAnx1_4Details;
        private Button btnAnx2_4Add;
        private TextBox txtAnx2_4Details;
        private MaskedTextBox txtAnx2_4Amt;
        private TextBox txtAnx2_4PerName;
        private Button btnAnx2_6Add;
        private TextBox txtAnx2_6Details;
        private MaskedTextBox txtAnx2_6Amt;
        private TextBox txtAnx2_6PerName;
        private Button btnAnx2_5Add;
        private TextBox txtAnx2_5Details;
        private MaskedTextBox txtAnx2_5Amt;
        private TextBox txtAnx2_5PerName;
        private Button btnAnx2_8Add;
        private TextBox txtAnx2_8Details;
        private MaskedTextBox txtAnx2_8Amt;
        private TextBox txtAnx2_8PerName;
        private Button btnAnx2_7Add;
        private TextBox txtAnx2_7Details;
        private MaskedTextBox txtAnx2_7Amt;
        private TextBox txtAnx2_7PerName;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewMaskedTextColumn dataGridViewMaskedTextColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewMaskedTextColumn dataGridViewMaskedTextColumn3;
        private Button btnAnx3Add;
        private ComboBox cmbAnx3ClassShares;
        private MaskedTextBox txtAnx3NoOfShares;
        private DataGridViewMaskedTextColumn dataGridViewNoOfShares;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn13;
        private Button btnGetPincodeData;

        /// <summary>
        /// Reads the parameter file before the designer controls are built. Any exception while
        /// reading, such as a missing file or a non-numeric code, is only written to the console.
        /// `InitializeComponent` still runs in that case, leaving `_subcode` and `_ayid` at 0 and
        /// the `controls` entries null.
        /// </summary>
        public Frm10B_2021(string filepath)
        {
            try
            {
                // The reader is disposed by the using block, so the file is released before the
                // form is built.
                using (StreamReader sr = new StreamReader(filepath))
                {
                    string s = null;
                    // The first line must parse as an integer after trimming, or `Convert.ToInt32`
                    // throws and the rest of the file is not read.
                    _subcode = Convert.ToInt32(sr.ReadLine().Trim());
                    // Only the first four characters of the second line are used. For example,
                    // "2021-22" gives "2021" and `_ayid` 2021. A line shorter than four characters
                    // makes `Substring` throw, and that exception goes to the catch below.
                    _ayid = Convert.ToInt32(sr.ReadLine().Trim().Substring(0, 4));
                    _originalRevised = sr.ReadLine().Trim();
                    // The comparison is case-sensitive, so "o" or "r" are rejected here too.
                    if (_originalRevised != "O" && _originalRevised != "R")
                    {
                        MessageBox.Show("Invalid Original Revised Param");
                        // Ends the whole process with exit code 0 rather than just closing this
                        // form.
                        Environment.Exit(0);
                    }
                    int i = 0;
                    // Every remaining line, blank ones included, takes the next slot of `controls`
                    // in order. The array has fifteen slots.
                    while ((s = sr.ReadLine()) != null)
                    {
                        controls[i] = s;
                        i++;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("The file could not be read:");
                Console.WriteLine(e.Message);
            }
            // Builds the designer controls, which must exist before `Frm10B_Load` touches any of
            // them.
            InitializeComponent();
        }

        /// <summary>
        /// Runs the setup steps in an order they depend on. `populate_combos` gives the combos
        /// their items before `set_combo` selects index 0. The parameter values are written next.
        /// `status` is set to "insert" just before `getexistingvalues`, which may change it to
        /// "update".
        /// </summary>
        private void Frm10B_Load(object sender, EventArgs e)
        {
            try
            {
                // Column auto-generation is turned off before any binding, so the investments grid
                // shows only its designer columns and not one column per property of the bound
                // objects.
                gv_InvstmtHeld.AutoGenerateColumns = false;
                populate_combos();
                set_combo();
                // Throws a NullReferenceException when the parameter file had too few detail
                // lines. That exception reaches the catch below.
                settxtfilevalues();
                status = "insert";

                getexistingvalues();
                // This runs only after loading has finished, so it happens whether or not a saved
                // record was found.
                SetAllAnx3Btns("crud");
            }
            catch (Exception ex)
            {
                // The message is shown to the user, and the exception is then rethrown to the
                // caller, so the load does not continue silently.
                MessageBox.Show(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Loads at most one saved report, the first row matching the subject code and year. The
        /// `val` column passes through `NullSafe`, then `Decompress`, and is then deserialized as
        /// JSON into `Form10B2021`. Each field of that object is copied into its control or grid.
        /// When no row matches, the defaults set earlier stay in place and `status` stays "insert".
        /// </summary>
        private void getexistingvalues()
        {
            string sConnectionstring = con.Connstr;
            SqlCeConnection cn = new SqlCeConnection(sConnectionstring);
            SqlCeDataReader dr = null;
            SqlCeCommand cmd1 = null;
            try
            {
                string str;
                // The key values are passed as parameters, not joined into the SQL text.
                str = "select * from Form10B2021Data where subcode=@subcode and assttyr=@assttyr";

                cn.Open();
                cmd1 = new SqlCeCommand(str, cn);
                cmd1.Parameters.AddWithValue("@subcode", _subcode);
                cmd1.Parameters.AddWithValue("@assttyr", _ayid);
                dr = cmd1.ExecuteReader();
                // Only the first row is read, so any further rows with the same subject code and
                // year are ignored.
                if (dr.Read())
                {
                    var val = dr["val"].NullSafe();
                    val = val.Decompress();
                    // A null result from deserializing, for example when the stored JSON is the
                    // literal null, skips the whole block below and leaves `status` as "insert".
                    _form10b = JsonConvert.DeserializeObject<Form10B2021>(val);

                    if (_form10b != null)
                    {
                        status = "update";
                        txtcomments.Text = _form10b.Comments;
                        txtincomeprvs.Text = _form10b.PrevYrAmt.ToString();
                        // Flags are stored as single letters. Only "Y" maps to "Yes", and any
                        // other value, including null, shows as "No".
                        cmbsection11_1.Text = _form10b.ExpSecFlag == "Y" ? "Yes" : "No";
                        txtsection11_1dtl.Text = _form10b.PrevDeemRegAmt.ToString();
                        // A `CharityType` of 1 selects "Accumulated or set apart", and any other
                        // number selects "Finally set apart". `CharitypartType` is mapped the same
                        // way to "wholly" or "in part only".
                        cmbpropertytype.Text = _form10b.CharityType == 1 ? "Accumulated or set apart" : "Finally set apart";
                        cmbaccmltdtype.Text = _form10b.CharitypartType == 1 ? "wholly" : "in part only";
                        txtincmacuumulateddtl.Text = _form10b.SetRegAmt.ToString();
                        cmbsection11_c.Text = _form10b.EligExmptIncmFlag == "Y" ? "Yes" : "No";
                        if (_form10b.Form10BApplnIncmEligexmptincmDetails != null)
                        {
                            // Each list grid is bound only when its saved list is non-null.
                            // Otherwise the grid keeps its designer state.
                            gv_Section11_cdtl.DataSource =
                            _form10b.Form10BApplnIncmEligexmptincmDetails
                            .ToBindingSource();
                        }
                        txtincm11_2.Text = _form10b.AddnSetAmt.ToString();
                        // These flags are matched against the combo's value member through
                        // `SelectedValue`, unlike the "Yes"/"No" combos, which are matched by
                        // display text.
                        cmbincm11_2_b.SelectedValue = _form10b.DepSecFlag;
                        txtincm11_2_b_dtl.Text = _form10b.DepSecTxt;
                        cmbsection11_1_b.SelectedValue = _form10b.DeemIncmFlag;
                        // The amount and detail text are copied only when the flag is "Y". For any
                        // other flag, the boxes keep whatever text they had before this method
                        // ran. The same pattern applies to the next three flag groups.
                        if (_form10b.DeemIncmFlag == "Y")
                        {
                            txtsection11_1_b_amt.Text = _form10b.DeemIncmAmt.ToString();
                            txtsection11_1_b_dtl.Text = _form10b.DeemIncmTxt;
                        }
                        cmbotherthancharity.SelectedValue = _form10b.NonCharRegFlag;
                        if (_form10b.NonCharRegFlag == "Y")
                        {
                            txtotherthancharityAmt.Text = _form10b.NonCharRegAmt.ToString();
                            txtotherthancharityDtl.Text = _form10b.NonCharRegTxt;
                        }
                        cmbremaininvstd.SelectedValue = _form10b.InvstDepFlag;
                        if (_form10b.InvstDepFlag == "Y")
                        {
                            txtremaininvstdAmt.Text = _form10b.InvstDepAmt.ToString();
                            txtremaininvstdDtl.Text = _form10b.InvstDepTxt;
                        }
                        cmbnotUtilized.SelectedValue = _form10b.NonUtlFlag;
                        if (_form10b.NonUtlFlag == "Y")
                        {
                            txtnotUtilizedAmt.Text = _form10b.NonUtlAmt.ToString();
                            // `Convert.ToString` is used so a null detail text on a "Y" record
                            // leaves the box empty.
                            txtnotUtilizedDtl.Text = Convert.ToString(_form10b.NonUtlTxt);
                        }
                        cmbPropertyLent.Text = _form10b.PrevLentFlag == "Y" ? "Yes" : "No";

                        if (_form10b.Form10BApplnIncmPrevlentDetails != null)
                        {
                            // This grid gets a `BindingList` wrapped around the saved list itself.
                            // The other grids use `ToBindingSource`.
                            gv_propertyLentDtl.DataSource = new BindingList<Form10BApplnIncmPrevlentDetails10B>(_form10b.Form10BApplnIncmPrevlentDetails);
                        }

                        cmbPropertyMade.Text = _form10b.CompChgFlag == "Y" ? "Yes" : "No";
                        if (_form10b.Form10BApplnIncmCompchgDetails != null)
                        {
                            gv_propertyMadeDtls.DataSource =
                                _form10b.Form10BApplnIncmCompchgDetails
                                    .ToBindingSource();
                        }

                        cmbPaymentMade.Text = _form10b.PymtFlag == "Y" ? "Yes" : "No";
                        if (_form10b.Form10BApplnIncmPymtDetails != null)
                        {
                            gv_paymentMadeDtl.DataSource =
                                _form10b.Form10BApplnIncmPymtDetails
                                    .ToBindingSource();
                        }

                        cmbServiceTrust.Text = _form10b.RemCompFlag == "Y" ? "Yes" : "No";
                        if (_form10b.Form10BApplnIncmRemcompDetails != null)
                        {
                            gv_ServiceTrustDtls.DataSource =
                                _form10b.Form10BApplnIncmRemcompDetails
                                    .ToBindingSource();
                        }

                        cmbShareSecrty.Text = _form10b.ConPaidFlag == "Y" ? "Yes" : "No";
                        if (_form10b.Form10BApplnIncmConpaidDetails != null)
                        {
                            gv_ShareSecrty.DataSource =
                                _form10b.Form10BApplnIncmConpaidDetails
                                    .ToBindingSource();
                        }

                        cmbShareSecrtyBhalf.Text = _form10b.ConRecvFlag == "Y" ? "Yes" : "No";
                        if (_form10b.Form10BApplnIncmConrecvDetails != null)
                        {
                            gv_ShareSecrtyBhalf.DataSource =
                                _form10b.Form10BApplnIncmConrecvDetails
                                    .ToBindingSource();
                        }

                        cmbIncomePrprtyDivrt.Text = _form10b.DivFlag == "Y" ? "Yes" : "No";
                        if (_form10b.Form10BApplnIncmDivDetails != null)
                        {
                            gv_IncomePrprtyDivrt.DataSource =
                                _form10b.Form10BApplnIncmDivDetails
                                    .ToBindingSource();
                        }

                        cmbIncomePrprty.Text = _form10b.IncmPropAppFlag == "Y" ? "Yes" : "No";
                        if (_form10b.Form10BApplnIncmIncmpropappDetails != null)
                        {
                            gv_IncomePrprty.DataSource =
                                _form10b.Form10BApplnIncmIncmpropappDetails
                                    .ToBindingSource();
                        }
                        // `ToList` gives the grid a new list holding the same item objects. Adding
                        // or removing rows through that list leaves the collection on `_form10b`
                        // unchanged, while edits to an item's properties still reach the shared
                        // objects.
                        if (_form10b.Form10BInvestmentDetails != null)
                            gv_InvstmtHeld.DataSource = _form10b.Form10BInvestmentDetails.ToList();
                    }
                }
                // This line is reached only when no exception is thrown, so the connection is
                // closed on the normal path here and on the database-error path in the catch.
                cn.Close();
            }
            catch (SqlCeException ex)
            {
                MessageBox.Show("Previous data ERROR:" + ex.Message);
                cn.Close();
                throw ex;
            }
            finally
            {
                if (dr != null) dr.Close();
                if (cmd1 != null) cmd1.Dispose();
                cn.Close();
            }
        }

        /// <summary>
        /// Copies the fixed-position parameter lines into the general tab. Each index from 0 to 12
        /// used here must hold a line, or `Trim` on a null entry throws. Index 13, the UDIN, is
        /// optional and is checked before use.
        /// </summary>
        private void settxtfilevalues()
        {
            // Shows the year as a range. For example, `_ayid` 2021 gives "2021-2022".
            txtAssttYr.Text = _ayid + "-" + (_ayid + 1);
            // Setting `SelectedItem` to text that is not among the combo's items leaves the
            // selection unchanged, so the index 0 chosen by `set_combo` remains.
            cmbctype.SelectedItem = controls[0].Trim();
            txttname.Text = controls[1].Trim();
            txtpan.Text = controls[2].Trim();
            txtcaname.Text = controls[4].Trim();
            txtmemno.Text = controls[5].Trim();
            txtregno.Text = controls[6].Trim();
            txtcaaddr.Text = controls[7].Trim();
            _jsonFilePath = controls[8].Trim();
            txtplace.Text = controls[9].Trim();
            txtsign.Text = controls[10].Trim();
            // The firm name is both shown and kept in `_consultantName` from the same trimmed
            // line.
            txtFirmName.Text = _consultantName = controls[11].Trim();
            _consultantStatus = controls[12].Trim();
            if (controls[13].IsNotNull()) txtUdin.Text = controls[13].Trim();
            // All three dates default to 31 March of the assessment year. For example, `_ayid`
            // 2021 gives "31/03/2021" in each masked box.
            txtexamine.Text = txtbalancesheet.Text = txtprofitloss.Text = "31/03/" + _ayid;
        }

        /// <summary>
        /// Resets every listed combo to its first item, so each starts with a defined choice before
        /// saved values are applied. Each combo must already have at least one item, or setting
        /// index 0 throws an ArgumentOutOfRangeException. That is why this runs after
        /// `populate_combos` and before `getexistingvalues` overwrites the saved choices.
        /// </summary>
        private void set_combo()
        {
            var combos = new[]
            {
                cmbctype,
                cmborgtype,
                cmbpropertytype,
                cmbaccmltdtype,
                cmbsection11_1,
                cmbsection11_c,
                cmbincm11_2_b,
                cmbsection11_1_b,
                cmbotherthancharity,
                cmbremaininvstd,
                cmbnotUtilized,
                cmbPropertyLent,
                cmbPropertyMade,
                cmbPaymentMade,
                cmbServiceTrust,
                cmbShareSecrty,
                cmbShareSecrtyBhalf,
                cmbIncomePrprtyDivrt,
                cmbIncomePrprty
            };
            for (int i = 0; i < combos.Length; i++)
            {
                combos[i].SelectedIndex = 0;
            }
        }
    }
}
