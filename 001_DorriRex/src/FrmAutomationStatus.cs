/*
 * Small window that stays on top while an automation runs and shows its current step in
 * lblStatus; the automations write the text and call Refresh themselves.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DorriRex
{
    public class FrmAutomationStatus : Form
    {
        public Label lblStatus;

        public FrmAutomationStatus()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblStatus = new Label();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Dock = DockStyle.Fill;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Padding = new Padding(8);
            this.lblStatus.Text = "Status: ";
            this.lblStatus.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // FrmAutomationStatus
            // 
            this.ClientSize = new Size(420, 60);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "FrmAutomationStatus";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(0, 0);
            this.Text = "Automation Status";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
