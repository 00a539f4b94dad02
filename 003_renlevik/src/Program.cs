/*
 * Starts renlevik: brings the local database up to date, then opens the form that the first argument
 * names, handing it the rest of the arguments:
 *   renlevik.exe 10B <parameter file>
 *   renlevik.exe 35 <order id> <client file>
 */
using System;
using System.Windows.Forms;

namespace renlevik
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            new UpdateDb().CheckDbVersion();
            switch (args.Length > 0 ? args[0] : "")
            {
                case "10B":
                    Application.Run(new Frm10B.Frm10B_2021(args[1]));
                    break;
                case "35":
                    Application.Run(new Frm35.Frm35(Convert.ToInt32(args[1]), args[2]));
                    break;
                default:
                    MessageBox.Show("Usage: renlevik.exe 10B <parameter file> | 35 <order id> <client file>");
                    break;
            }
        }
    }
}
