/*
 * Lets the user pick one entry of a list; the chosen text is in SelectedVal1, which stays empty
 * when the dialog is closed without a choice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorriRex
{
    /// <summary>
    /// The drop-down list limits the choice to the given items; OK copies the text of the selected
    /// item into SelectedVal1.
    /// </summary>
    public class FrmSelectData : Form
    {
        public string SelectedVal1 = "";
        private Label lblCaption;
        private ComboBox cmbData;
        private Button btnOk;

        public FrmSelectData(string caption, string[] items)
        {
            InitializeComponent();
            lblCaption.Text = caption;
            cmbData.Items.AddRange(items);
            // The first item is preselected, so pressing OK at once returns it; with an empty list
            // nothing is selected and OK returns an empty string.
            if (items.Length > 0) cmbData.SelectedIndex = 0;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            SelectedVal1 = cmbData.SelectedItem == null ? "" : cmbData.SelectedItem.ToString();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.lblCaption = new Label();
            this.cmbData = new ComboBox();
            this.btnOk = new Button();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.Location = new Point(12, 12);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new Size(360, 20);
            // 
            // cmbData
            // 
            this.cmbData.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbData.Location = new Point(12, 36);
            this.cmbData.Name = "cmbData";
            this.cmbData.Size = new Size(360, 21);
            this.cmbData.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(297, 68);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 25);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // FrmSelectData
            // 
            this.AcceptButton = this.btnOk;
            this.ClientSize = new Size(384, 105);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.cmbData);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSelectData";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Select";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
