/*
 * Shows a captcha image and returns the text the user types in Captcha. When refresh is allowed,
 * the Refresh button closes the dialog with flagRefresh set, and the caller fetches a new image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorriRex
{
    /// <summary>
    /// OK stores the typed text, trimmed of leading and trailing spaces, in Captcha and returns
    /// DialogResult.OK, and Enter presses OK as well. Refresh returns DialogResult.Retry. Closing
    /// the window any other way leaves Captcha empty and flagRefresh false.
    /// </summary>
    public class FrmGetCaptcha : Form
    {
        public string Captcha = "";
        public bool flagRefresh;
        private PictureBox pbCaptcha;
        private TextBox txtCaptcha;
        private Button btnOk;
        private Button btnRefresh;

        public FrmGetCaptcha(Image captcha, bool allowRefresh)
        {
            InitializeComponent();
            pbCaptcha.Image = captcha;
            // When refresh is not allowed the button is hidden, so flagRefresh can only stay
            // false.
            btnRefresh.Visible = allowRefresh;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Captcha = txtCaptcha.Text.Trim();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            flagRefresh = true;
            DialogResult = DialogResult.Retry;
            Close();
        }

        private void InitializeComponent()
        {
            this.pbCaptcha = new PictureBox();
            this.txtCaptcha = new TextBox();
            this.btnOk = new Button();
            this.btnRefresh = new Button();
            this.SuspendLayout();
            // 
            // pbCaptcha
            // 
            this.pbCaptcha.Location = new Point(12, 12);
            this.pbCaptcha.Name = "pbCaptcha";
            this.pbCaptcha.Size = new Size(260, 70);
            this.pbCaptcha.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // txtCaptcha
            // 
            this.txtCaptcha.Location = new Point(12, 92);
            this.txtCaptcha.Name = "txtCaptcha";
            this.txtCaptcha.Size = new Size(260, 20);
            this.txtCaptcha.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(197, 122);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 25);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new Point(12, 122);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new Size(75, 25);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // FrmGetCaptcha
            // 
            this.AcceptButton = this.btnOk;
            this.ClientSize = new Size(284, 159);
            this.Controls.Add(this.pbCaptcha);
            this.Controls.Add(this.txtCaptcha);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnRefresh);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmGetCaptcha";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Enter Captcha";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
