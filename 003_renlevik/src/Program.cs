/*
 * Starts renlevik: brings the local database up to date, then opens the form that the first argument
 * names, handing it the rest of the arguments:
 *   renlevik.exe 10B <parameter file>
 *   renlevik.exe 35 <order id> <client file>
 *   renlevik.exe 10BBReport <Form 10BB XML>
 *   renlevik.exe 10BBPdf <Form 10BB XML> <PDF to write>
 *   renlevik.exe 10BReport <Form 10B JSON>
 */
using System;
using System.IO;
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
                case "10BBReport":
                    Application.Run(Frm10BB.Form10BBFile.Report(Frm10BB.Form10BBFile.Read(args[1])));
                    break;
                case "10BBPdf":
                    new Frm10BB.HtmlToPdf10BB().genPdf(Frm10BB.Form10BBFile.Read(args[1]), Path.Combine(new Imp().Dirvalue, "Form10BB.html"), args[2]);
                    break;
                case "10BReport":
                    Application.Run(Frm10B.Form10BReport.Open(args[1]));
                    break;
                default:
                    MessageBox.Show("Usage: renlevik.exe 10B <parameter file> | 35 <order id> <client file>");
                    break;
            }
        }
    }
}
