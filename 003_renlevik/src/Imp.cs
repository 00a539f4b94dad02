/*
 * Where renlevik keeps its data: the Data folder beside the exe (the Form 10B schema and the local
 * database files), the connection string of the local database, and the schema version the program
 * expects. UpdateDb runs every migration step whose threshold is below ver once on a new database.
 */
using System.IO;
using System.Windows.Forms;

namespace renlevik
{
    public class Imp
    {
        /// <summary>
        /// The highest UpdateDb step is 1.5, so a new database runs every step once.
        /// </summary>
        public static double ver = 1.5;

        public string Dirvalue = Path.Combine(Application.StartupPath, "Data");

        public string Connstr;

        public Imp()
        {
            Directory.CreateDirectory(Dirvalue);
            Connstr = "Data Source=" + Dirvalue + "\\renlevik.sdf";
        }
    }
}
