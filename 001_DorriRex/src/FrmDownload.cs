/*
 * Downloads one URL to a local file while showing the progress, and closes itself when the
 * download ends. A failed download leaves no partial file behind, so callers test File.Exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace DorriRex
{
    /// <summary>
    /// Starts the WebClient download from the Shown handler, so the window is already on screen,
    /// and feeds the download's percentage into the progress bar. The completion handler disposes
    /// the client, cleans up after an error or a cancellation and then closes the form. Closing the
    /// form while the download is still running asks the client to cancel.
    /// </summary>
    public class FrmDownload : Form
    {
        private readonly string _url;
        private readonly string _localFile;
        private WebClient _client;
        private Label lblStatus;
        private ProgressBar pbProgress;

        public FrmDownload(string url, string localFile)
        {
            _url = url;
            _localFile = localFile;
            InitializeComponent();
        }

        private void FrmDownload_Shown(object sender, EventArgs e)
        {
            lblStatus.Text = "Downloading " + Path.GetFileName(_localFile) + "...";
            _client = new WebClient();
            // WebClient raises this event through the context of the thread that began the
            // download, so the bar can be set directly; ProgressPercentage runs from 0 to 100,
            // which is the bar's default range.
            _client.DownloadProgressChanged += (s, a) => pbProgress.Value = a.ProgressPercentage;
            _client.DownloadFileCompleted += Client_DownloadFileCompleted;
            _client.DownloadFileAsync(new Uri(_url), _localFile);
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            _client.Dispose();
            if (e.Error != null || e.Cancelled)
            {
                if (File.Exists(_localFile)) File.Delete(_localFile);
                // A cancelled download is removed without a message; only an error is reported to
                // the user.
                if (e.Error != null) MessageBox.Show("Download Error: " + e.Error.Message);
            }
            Close();
        }

        private void FrmDownload_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_client != null && _client.IsBusy) _client.CancelAsync();
        }

        private void InitializeComponent()
        {
            this.lblStatus = new Label();
            this.pbProgress = new ProgressBar();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new Point(12, 12);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(360, 20);
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new Point(12, 38);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new Size(360, 23);
            // 
            // FrmDownload
            // 
            this.ClientSize = new Size(384, 75);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pbProgress);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDownload";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Download";
            this.TopMost = true;
            this.Shown += new EventHandler(this.FrmDownload_Shown);
            this.FormClosing += new FormClosingEventHandler(this.FrmDownload_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
