/*
 * The status window, the stopwatch behind the "time taken" text of the final messages, the values
 * Auth keeps from the login reply, and the ITR error list read by GetItrErrList.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation
    {
        private Dictionary<string, string> _itrErrList = new Dictionary<string, string>();
        private string _timeTakenMsg = "";
        private bool _showTimeTaken;
        private string _rolecode;
        private string _ipAddress;
        private string _mobNo;
        private string _emailId;

        public void SetStatus(string p)
        {
            if (_frmStatus != null)
            {
                // Prefixes the text with "Status: " and repaints the form at once, so the new
                // label shows even while a blocking request follows.
                _frmStatus.lblStatus.Text = "Status: " + p;
                _frmStatus.Refresh();
            }
        }

        /// <summary>
        /// A closed form is disposed and cannot be shown again, so a new status window is created
        /// in that case.
        /// </summary>
        public void InitStatusWindow()
        {
            if (_frmStatus == null || _frmStatus.IsDisposed)
                _frmStatus = new FrmAutomationStatus();
            _frmStatus.Show();
        }

        public void HideStatus()
        {
            if (_frmStatus != null)
            {
                _frmStatus.Hide();
            }
        }

        public void TimerStart()
        {
            // Clears the earlier time text so that a message built before TimerStop shows no stale
            // time.
            _timeTakenMsg = "";
            _watch = Stopwatch.StartNew();
        }

        /// <summary>
        /// Stop keeps the elapsed time, so TimerResume goes on counting from it and the paused span
        /// is left out.
        /// </summary>
        public void TimerPause()
        {
            if (_watch != null) _watch.Stop();
        }

        public void TimerResume()
        {
            if (_watch != null) _watch.Start();
        }

        public void TimerStop()
        {
            if (_watch == null) return;
            _watch.Stop();
            // The hh part holds only hours below 24, so 1 h 2 min 5 s prints "01:02:05" and whole
            // days are dropped.
            _timeTakenMsg = "\nTime Taken: " + _watch.Elapsed.ToString(@"hh\:mm\:ss");
        }
    }
}
