/*
 * Asks how the downloaded file is to be signed: with a soft token (a .pfx file and its password)
 * or with a hard token chosen from the current user's certificate store (its subject and serial
 * number). SignSelected stays false when the user closes the dialog without choosing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace DorriRex
{
    public class FrmCert : Form
    {
        /// <summary>
        /// Becomes true only at the end of btnOk_Click, after the chosen branch has filled its
        /// fields; a failed check returns before reaching it.
        /// </summary>
        public bool SignSelected;
        /// <summary>
        /// Holds "Soft Token" or "Hard Token" after OK; only the chosen branch's fields are filled,
        /// and the others keep their empty defaults.
        /// </summary>
        public string SignType = "";
        public string SoftSignPath = "";
        public string SoftSignPass = "";
        public string HardSignSubject = "";
        public string HardSignserial = "";
        /// <summary>
        /// Filled in the same loop and order as cmbHard's entries, so a combo index picks the
        /// matching certificate, e.g. the third entry maps to _certs[2].
        /// </summary>
        private readonly List<X509Certificate2> _certs = new List<X509Certificate2>();
        private RadioButton rbSoft;
        private RadioButton rbHard;
        private TextBox txtSoftPath;
        private Button btnBrowse;
        private TextBox txtSoftPass;
        private ComboBox cmbHard;
        private Button btnOk;
        private Label label1;
        private Label label2;

        public FrmCert()
        {
            InitializeComponent();
        }

        private void FrmCert_Load(object sender, EventArgs e)
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            try
            {
                // If opening or reading the store throws, the message is shown and the list stays
                // empty or partly filled; the finally block still closes the store.
                store.Open(OpenFlags.ReadOnly);
                foreach (X509Certificate2 item in store.Certificates)
                {
                    _certs.Add(item);
                    cmbHard.Items.Add(item.GetNameInfo(X509NameType.SimpleName, false) + " (" + item.SerialNumber + ")");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                store.Close();
            }
            // Preselecting the first entry means the hard-token check below only fails when the
            // store yielded no certificates.
            if (cmbHard.Items.Count > 0) cmbHard.SelectedIndex = 0;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog { Filter = "Signature (*.pfx)|*.pfx|All files (*.*)|*.*" })
            {
                if (dlg.ShowDialog() == DialogResult.OK) txtSoftPath.Text = dlg.FileName;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (rbSoft.Checked)
            {
                // Only emptiness is checked here, so an empty password is accepted as entered.
                if (string.IsNullOrEmpty(txtSoftPath.Text))
                {
                    MessageBox.Show("Select the signature file...");
                    return;
                }
                SignType = "Soft Token";
                SoftSignPath = txtSoftPath.Text;
                SoftSignPass = txtSoftPass.Text;
            }
            else
            {
                if (cmbHard.SelectedIndex < 0)
                {
                    MessageBox.Show("Select the certificate...");
                    return;
                }
                var cert = _certs[cmbHard.SelectedIndex];
                SignType = "Hard Token";
                // Uses the simple name, not the full distinguished name, which is the same text
                // shown before the serial in the combo.
                HardSignSubject = cert.GetNameInfo(X509NameType.SimpleName, false);
                HardSignserial = cert.SerialNumber;
            }
            SignSelected = true;
            // Without this, closing a modal form with Close reports Cancel to ShowDialog rather
            // than OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.rbSoft = new RadioButton();
            this.rbHard = new RadioButton();
            this.txtSoftPath = new TextBox();
            this.btnBrowse = new Button();
            this.txtSoftPass = new TextBox();
            this.cmbHard = new ComboBox();
            this.btnOk = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.SuspendLayout();
            // 
            // rbSoft
            // 
            this.rbSoft.Checked = true;
            this.rbSoft.Location = new Point(12, 12);
            this.rbSoft.Name = "rbSoft";
            this.rbSoft.Size = new Size(200, 20);
            this.rbSoft.Text = "Soft Token";
            // 
            // label1
            // 
            this.label1.Location = new Point(30, 38);
            this.label1.Name = "label1";
            this.label1.Size = new Size(60, 20);
            this.label1.Text = "File:";
            // 
            // txtSoftPath
            // 
            this.txtSoftPath.Location = new Point(96, 36);
            this.txtSoftPath.Name = "txtSoftPath";
            this.txtSoftPath.Size = new Size(250, 20);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new Point(352, 34);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(30, 23);
            this.btnBrowse.Text = "...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // label2
            // 
            this.label2.Location = new Point(30, 64);
            this.label2.Name = "label2";
            this.label2.Size = new Size(60, 20);
            this.label2.Text = "Password:";
            // 
            // txtSoftPass
            // 
            this.txtSoftPass.Location = new Point(96, 62);
            this.txtSoftPass.Name = "txtSoftPass";
            this.txtSoftPass.PasswordChar = '*';
            this.txtSoftPass.Size = new Size(250, 20);
            // 
            // rbHard
            // 
            this.rbHard.Location = new Point(12, 94);
            this.rbHard.Name = "rbHard";
            this.rbHard.Size = new Size(200, 20);
            this.rbHard.Text = "Hard Token";
            // 
            // cmbHard
            // 
            this.cmbHard.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbHard.Location = new Point(30, 118);
            this.cmbHard.Name = "cmbHard";
            this.cmbHard.Size = new Size(352, 21);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(307, 150);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 25);
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // FrmCert
            // 
            this.AcceptButton = this.btnOk;
            this.ClientSize = new Size(394, 187);
            this.Controls.Add(this.rbSoft);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSoftPath);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtSoftPass);
            this.Controls.Add(this.rbHard);
            this.Controls.Add(this.cmbHard);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCert";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Select Signature";
            this.TopMost = true;
            this.Load += new EventHandler(this.FrmCert_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
