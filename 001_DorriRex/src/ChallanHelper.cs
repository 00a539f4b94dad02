/*
 * Challan status (CSI file) and GST details. Nothing in this program shows which site these tasks
 * reach or which fields they read and write, so neither is carried out here: each tells the user
 * so and returns, and the program then ends as after any task.
 */
using System.Windows.Forms;

namespace DorriRex
{
    public class ChallanHelper
    {
        public void GetCaptcha1(string a, string b, string c, string d, string e, string f, string g, string h)
        {
            MessageBox.Show("GetCsi (challan status file download) is not available in this version.");
        }

        public void GetGstInfo(string a, string b)
        {
            MessageBox.Show("GetGstInfo (GST details) is not available in this version.");
        }
    }
}
