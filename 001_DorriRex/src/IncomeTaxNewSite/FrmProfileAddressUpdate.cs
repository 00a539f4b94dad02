/*
 * Updates the profile address on the new portal. On opening it signs in, shows the address the
 * profile holds (userProfileService) and fills the locality, post office, district and state lists
 * for the pin code from the portal's master data. The address line and pin code come from the
 * caller, else from the profile; "Get Details" reloads the lists for another pin code, and
 * "Aadhaar Address" takes the address from Aadhaar after an OTP. "Update" sends the address
 * (updateEntity); once the portal reports success the user is signed out and the form closes.
 * Closing the form signs out too.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorriRex.IncomeTaxNewSite
{
    /// <summary>
    /// Every portal call runs synchronously on the UI thread through one IncomeTaxNewAutomation
    /// instance. Its signed-in session is shared by the profile read, the master-data lookups, the
    /// update and the sign-out. The Shown handler signs in, loads the profile and binds the lists,
    /// and only then enables Update. The _loggedIn flag limits the sign-out on close to a session
    /// whose sign-in completed.
    /// </summary>
    public class FrmProfileAddressUpdate : Form
    {
        private readonly string _userId;
        private readonly string _password;
        private readonly string _pan;
        private readonly IncomeTaxNewAutomation _automation = new IncomeTaxNewAutomation();
        private bool _loggedIn;

        private Label lblCurrent;
        private Label lblAddress;
        private TextBox txtAddress;
        private Label lblPincode;
        private TextBox txtPincode;
        private Button btnGetPincodeData;
        private Label lblPostOffice;
        private ComboBox cmbPostOffice;
        private Label lblLocality;
        private ComboBox cmbLocality;
        private Label lblDistrict;
        private ComboBox cmbDistrict;
        private Label lblState;
        private ComboBox cmbState;
        private Button btnAadhaar;
        private Button btnUpdate;

        /// <summary>
        /// address and pincode may be empty; the profile's own values are then shown.
        /// </summary>
        public FrmProfileAddressUpdate(string userId, string password, string pan, string address, string pincode)
        {
            _userId = userId;
            _password = password;
            _pan = pan;
            InitializeComponent();
            txtAddress.Text = address;
            txtPincode.Text = pincode;
            Shown += FrmProfileAddressUpdate_Shown;
            FormClosed += FrmProfileAddressUpdate_FormClosed;
        }

        private void FrmProfileAddressUpdate_Shown(object sender, EventArgs e)
        {
            // Repaints the form before the blocking sign-in, so the "Loading profile..." text is
            // visible while Auth runs.
            Refresh();
            _automation.Auth(_userId, _password);
            // This is set only after Auth returns; if Auth throws, the flag stays false and
            // closing the form does not try to sign out.
            _loggedIn = true;

            UserProfile profile = _automation.GetUserProfileData();
            lblCurrent.Text = "Current Address: " + profile.addrLine1Txt + ", " + profile.addrLine3Txt + ", " + profile.addrLine4Txt + ", " +
                              _automation.GetStateName(profile.stateCd) + " - " + profile.pinCd;
            if (txtAddress.Text.IsNull())
                txtAddress.Text = profile.addrLine1Txt;
            if (txtPincode.Text.IsNull())
                txtPincode.Text = profile.pinCd.ToString();

            LoadPincodeData();
            // Update is enabled only after the lists are bound, so it cannot run against empty
            // combo boxes.
            btnUpdate.Enabled = true;
        }

        private void LoadPincodeData()
        {
            ProfileAddressMasterData obj = _automation.GetProfileAddressMasterData(txtPincode.Text.Trim());
            // Each list binds to the returned objects. DisplayMember picks the property that is
            // shown, and SelectedItem is the whole object, which btnUpdate_Click casts back to its
            // type.
            cmbPostOffice.DataSource = obj.postOfficeData;
            cmbLocality.DataSource = obj.localityData;
            cmbDistrict.DataSource = obj.districtData;
            cmbState.DataSource = obj.stateData;
        }

        private void btnGetPincodeData_Click(object sender, EventArgs e)
        {
            LoadPincodeData();
        }

        private void btnAadhaar_Click(object sender, EventArgs e)
        {
            UserProfile aadhaar = _automation.GetAadhaarAddressData(_pan);
            txtAddress.Text = aadhaar.addrLine1Txt;
            txtPincode.Text = aadhaar.pinCd.ToString();
            // The Aadhaar pin code may differ from the current one, so the lists are reloaded to
            // match it.
            LoadPincodeData();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (txtAddress.Text.IsNull() || cmbPostOffice.SelectedItem == null || cmbLocality.SelectedItem == null || cmbState.SelectedItem == null)
            {
                MessageBox.Show("Kindly enter the address and select post office, locality and state...");
                return;
            }

            UpdateProfileAddressRequest request = new UpdateProfileAddressRequest
            {
                serviceName = "userProfileService",
                addrLine1Txt = txtAddress.Text.Trim(),
                addrLine3Txt = ((PostOfficeData)cmbPostOffice.SelectedItem).post_office_name,
                addrLine4Txt = ((LocalityData)cmbLocality.SelectedItem).locality_name,
                pinCd = txtPincode.Text.Trim().INullSafe(),
                stateCd = ((StateData)cmbState.SelectedItem).state_cd.ToString("00")
            };

            // When the portal does not report success, the form stays open with the entered
            // values, so the user can correct them and press Update again.
            if (_automation.UpdateProfileAddressMasterData(request))
                Close();
        }

        private void FrmProfileAddressUpdate_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_loggedIn)
                _automation.LogOutHttp();
        }

        /// <summary>
        /// Update starts disabled, the pin code box accepts at most six characters, and each combo
        /// box is a drop-down list that allows only bound items.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCurrent = new Label();
            this.lblAddress = new Label();
            this.txtAddress = new TextBox();
            this.lblPincode = new Label();
            this.txtPincode = new TextBox();
            this.btnGetPincodeData = new Button();
            this.lblPostOffice = new Label();
            this.cmbPostOffice = new ComboBox();
            this.lblLocality = new Label();
            this.cmbLocality = new ComboBox();
            this.lblDistrict = new Label();
            this.cmbDistrict = new ComboBox();
            this.lblState = new Label();
            this.cmbState = new ComboBox();
            this.btnAadhaar = new Button();
            this.btnUpdate = new Button();
            this.SuspendLayout();
            // 
            // lblCurrent
            // 
            this.lblCurrent.Location = new Point(12, 12);
            this.lblCurrent.Name = "lblCurrent";
            this.lblCurrent.Size = new Size(460, 34);
            this.lblCurrent.Text = "Loading profile...";
            // 
            // lblAddress
            // 
            this.lblAddress.Location = new Point(12, 55);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new Size(120, 20);
            this.lblAddress.Text = "Flat / Door / Street";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new Point(140, 52);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new Size(332, 20);
            this.txtAddress.TabIndex = 0;
            // 
            // lblPincode
            // 
            this.lblPincode.Location = new Point(12, 85);
            this.lblPincode.Name = "lblPincode";
            this.lblPincode.Size = new Size(120, 20);
            this.lblPincode.Text = "Pincode";
            // 
            // txtPincode
            // 
            this.txtPincode.Location = new Point(140, 82);
            this.txtPincode.MaxLength = 6;
            this.txtPincode.Name = "txtPincode";
            this.txtPincode.Size = new Size(100, 20);
            this.txtPincode.TabIndex = 1;
            // 
            // btnGetPincodeData
            // 
            this.btnGetPincodeData.Location = new Point(250, 80);
            this.btnGetPincodeData.Name = "btnGetPincodeData";
            this.btnGetPincodeData.Size = new Size(90, 24);
            this.btnGetPincodeData.TabIndex = 2;
            this.btnGetPincodeData.Text = "Get Details";
            this.btnGetPincodeData.Click += new EventHandler(this.btnGetPincodeData_Click);
            // 
            // lblPostOffice
            // 
            this.lblPostOffice.Location = new Point(12, 115);
            this.lblPostOffice.Name = "lblPostOffice";
            this.lblPostOffice.Size = new Size(120, 20);
            this.lblPostOffice.Text = "Post Office";
            // 
            // cmbPostOffice
            // 
            this.cmbPostOffice.DisplayMember = "post_office_name";
            this.cmbPostOffice.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPostOffice.Location = new Point(140, 112);
            this.cmbPostOffice.Name = "cmbPostOffice";
            this.cmbPostOffice.Size = new Size(332, 21);
            this.cmbPostOffice.TabIndex = 3;
            // 
            // lblLocality
            // 
            this.lblLocality.Location = new Point(12, 145);
            this.lblLocality.Name = "lblLocality";
            this.lblLocality.Size = new Size(120, 20);
            this.lblLocality.Text = "Area / Locality";
            // 
            // cmbLocality
            // 
            this.cmbLocality.DisplayMember = "locality_name";
            this.cmbLocality.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLocality.Location = new Point(140, 142);
            this.cmbLocality.Name = "cmbLocality";
            this.cmbLocality.Size = new Size(332, 21);
            this.cmbLocality.TabIndex = 4;
            // 
            // lblDistrict
            // 
            this.lblDistrict.Location = new Point(12, 175);
            this.lblDistrict.Name = "lblDistrict";
            this.lblDistrict.Size = new Size(120, 20);
            this.lblDistrict.Text = "District";
            // 
            // cmbDistrict
            // 
            this.cmbDistrict.DisplayMember = "district_desc";
            this.cmbDistrict.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDistrict.Location = new Point(140, 172);
            this.cmbDistrict.Name = "cmbDistrict";
            this.cmbDistrict.Size = new Size(332, 21);
            this.cmbDistrict.TabIndex = 5;
            // 
            // lblState
            // 
            this.lblState.Location = new Point(12, 205);
            this.lblState.Name = "lblState";
            this.lblState.Size = new Size(120, 20);
            this.lblState.Text = "State";
            // 
            // cmbState
            // 
            this.cmbState.DisplayMember = "state_desc";
            this.cmbState.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbState.Location = new Point(140, 202);
            this.cmbState.Name = "cmbState";
            this.cmbState.Size = new Size(332, 21);
            this.cmbState.TabIndex = 6;
            // 
            // btnAadhaar
            // 
            this.btnAadhaar.Location = new Point(12, 240);
            this.btnAadhaar.Name = "btnAadhaar";
            this.btnAadhaar.Size = new Size(120, 26);
            this.btnAadhaar.TabIndex = 8;
            this.btnAadhaar.Text = "Aadhaar Address";
            this.btnAadhaar.Click += new EventHandler(this.btnAadhaar_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Enabled = false;
            this.btnUpdate.Location = new Point(372, 240);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(100, 26);
            this.btnUpdate.TabIndex = 7;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            // 
            // FrmProfileAddressUpdate
            // 
            this.ClientSize = new Size(484, 278);
            this.Controls.Add(this.lblCurrent);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.lblPincode);
            this.Controls.Add(this.txtPincode);
            this.Controls.Add(this.btnGetPincodeData);
            this.Controls.Add(this.lblPostOffice);
            this.Controls.Add(this.cmbPostOffice);
            this.Controls.Add(this.lblLocality);
            this.Controls.Add(this.cmbLocality);
            this.Controls.Add(this.lblDistrict);
            this.Controls.Add(this.cmbDistrict);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.cmbState);
            this.Controls.Add(this.btnAadhaar);
            this.Controls.Add(this.btnUpdate);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FrmProfileAddressUpdate";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Update Profile Address";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
