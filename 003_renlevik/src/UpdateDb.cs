/*
 * Upgrades the local SQL Server Compact schema by stored version number. GetVersionInfo reads the
 * 'ver' row of ApplicationParams into _ver, creating that table with '0.0' the first time.
 * CheckDbVersion compares _ver with Imp.ver and, if it is lower, runs every migration step whose
 * threshold is above _ver, in ascending order. It then writes Imp.ver back. Every step opens its
 * own connection through the shared cn and cmd fields and catches any exception, so the run always
 * goes on to the next step and the new version is written even when a step throws.
 */
using Newtonsoft.Json;
using System;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace renlevik
{
    public class UpdateDb
    {
        /// <summary>
        /// Every method replaces cn and cmd with fresh objects, so neither keeps a meaningful value
        /// between calls.
        /// </summary>
        SqlCeConnection cn;
        SqlCeCommand cmd;
        Imp _con = new Imp();
        /// <summary>
        /// Stays 0 until GetVersionInfo sets it, and remains 0 when the table was just created or
        /// the stored value is empty, so every step runs.
        /// </summary>
        double _ver = 0;
        /// <summary>
        /// GetVersionInfo must run first because the comparisons below depend on _ver.
        /// </summary>
        internal void CheckDbVersion()
        {
            GetVersionInfo();
            if (Imp.ver > _ver)
            {
                MessageBox.Show("Updating Database");
                // The thresholds are checked independently, so an old database catches up in one
                // pass. For example, a stored 1.2 runs the 1.3, 1.4 and 1.5 steps in that order
                // and skips the earlier ones. The literal 1f compares as exactly 1.0.
                if (_ver < 1f) ModifyBriefInAssociatedEnterprise();
                if (_ver < 1.1) ModifyForm3CEBAnnexures();
                if (_ver < 1.2) AddUidInAnnexures();
                if (_ver < 1.3) ModifyForm3CEBAnnexuresPoint24New();


                if (_ver < 1.4)
                {
                    CreateForm10B2021Data();
                }

                if (_ver < 1.5)
                {
                    CreatePincodeMasterData();
                }
                MessageBox.Show("Db Updated");
                // Runs after all the steps, whatever their outcome, because each step absorbs its
                // own exceptions.
                UpdateVersionInfo();
            }
        }
        /// <summary>
        /// Creates a table keyed by postal code with a 4000-character val column. If the table
        /// already exists, CREATE throws and the catch absorbs it.
        /// </summary>
        private void CreatePincodeMasterData()
        {
            try
            {
                cn = new SqlCeConnection(_con.Connstr);
                cn.Open();
                cmd = new SqlCeCommand("CREATE TABLE [PincodeMasterData]([id] [int] primary key IDENTITY(1,1) NOT NULL,[pincode] [nvarchar](10) NOT NULL,[val] [nvarchar](4000) NOT NULL)", cn);
                cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception)
            {
                cn.Close();
            }
        }

        private void CreateForm10B2021Data()
        {
            try
            {
                cn = new SqlCeConnection(_con.Connstr);
                cn.Open();
                // Creating table like this for backward compatibility,so that saved records can be mapped easily
                cmd = new SqlCeCommand("CREATE TABLE [Form10B2021Data]([id] [int] primary key IDENTITY(1,1) NOT NULL,[subcode] [int] NOT NULL,[assttyr] [int] NOT NULL,[OriginalRevised] [nvarchar](1) NOT NULL,[type] [nvarchar](50) NOT NULL,[val] [nvarchar](4000) NOT NULL)", cn);
                cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception)
            {
                cn.Close();
            }
        }
        /// <summary>
        /// Adds a three-character column to form3CEBAnnexures.
        /// </summary>
        private void ModifyForm3CEBAnnexuresPoint24New()
        {
            try
            {
                cn = new SqlCeConnection(_con.Connstr);
                cn.Open();
                cmd = new SqlCeCommand("ALTER TABLE form3CEBAnnexures Add COLUMN DomesticBusinessTransctFlag Nvarchar(3)", cn);
                cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception)
            {
                cn.Close();
            }
        }
        /// <summary>
        /// Both ALTERs share one connection inside one try. If the first one throws, for example
        /// because the column already exists, the second is still run.
        /// </summary>
        private void AddUidInAnnexures()
        {
            try
            {
                cn = new SqlCeConnection(_con.Connstr);
                cn.Open();
                cmd = new SqlCeCommand("ALTER TABLE form10bAnnexures Add COLUMN Udin Nvarchar(50)", cn);
                try { cmd.ExecuteNonQuery(); } catch (Exception) { }

                cmd = new SqlCeCommand("ALTER TABLE annexures10BB Add COLUMN Udin Nvarchar(50)", cn);
                cmd.ExecuteNonQuery();

                cn.Close();
            }
            catch (Exception)
            {
                cn.Close();
            }
        }
        /// <summary>
        /// The same pattern applies here: if adding HaveBeen fails, QualifyReport is still
        /// added.
        /// </summary>
        private void ModifyForm3CEBAnnexures()
        {
            try
            {
                cn = new SqlCeConnection(_con.Connstr);
                cn.Open();
                cmd = new SqlCeCommand("ALTER TABLE form3CEBAnnexures Add COLUMN HaveBeen Nvarchar(50)", cn);
                try { cmd.ExecuteNonQuery(); } catch (Exception) { }
                cmd = new SqlCeCommand("ALTER TABLE form3CEBAnnexures Add COLUMN QualifyReport Nvarchar(1000)", cn);
                cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception)
            {
                cn.Close();
            }
        }
        /// <summary>
        /// Changes the existing Brief column to nvarchar(100) instead of adding a column.
        /// </summary>
        private void ModifyBriefInAssociatedEnterprise()
        {
            try
            {
                cn = new SqlCeConnection(_con.Connstr);
                cn.Open();
                cmd = new SqlCeCommand("ALTER TABLE AssociatedEnterprise Alter COLUMN Brief Nvarchar(100)", cn);
                cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception)
            {
                cn.Close();
            }
        }
        /// <summary>
        /// Either reads the stored version or initializes the version table; it never does both in
        /// one call.
        /// </summary>
        private void GetVersionInfo()
        {
            if (CheckIfTableExists())
            {
                cn = new SqlCeConnection(_con.Connstr);
                cmd = new SqlCeCommand("SELECT * from ApplicationParams where name like 'ver'", cn);
                cn.Open();
                SqlCeDataReader d = cmd.ExecuteReader();
                // Only the first matching row is read. With no row, _ver keeps its previous value.
                if (d.Read())
                {
                    // Treats an empty value as 0 and otherwise parses it as a double, so a stored
                    // "1.3" gives _ver = 1.3.
                    _ver = d["value"].ToString() == "" ? 0 : Convert.ToDouble(d["value"].ToString());
                }
                cn.Close();
            }
            else
            {
                // First-run path: it creates the table, adds its primary key and seeds 'ver' with
                // '0.0', leaving _ver at 0 so all migrations apply.
                cn = new SqlCeConnection(_con.Connstr);
                cn.Open();
                // create table
                cmd = new SqlCeCommand("create table ApplicationParams(Id int IDENTITY (1,1) NOT NULL,name nvarchar(100) NULL,value nvarchar(100) NULL)", cn);
                cmd.ExecuteNonQuery();

                // primary key
                cmd = new SqlCeCommand("ALTER TABLE ApplicationParams ADD CONSTRAINT [PK_ApplicationParams] PRIMARY KEY ([Id])", cn);
                cmd.ExecuteNonQuery();

                // insert data 1st time
                cmd = new SqlCeCommand("insert into ApplicationParams(name,value) values('ver','0.0')", cn);
                cmd.ExecuteNonQuery();

                cn.Close();
            }
        }
        /// <summary>
        /// Any row from INFORMATION_SCHEMA.TABLES for that name means the table exists. Errors
        /// close the connection and are rethrown to the caller.
        /// </summary>
        private bool CheckIfTableExists()
        {
            try
            {
                cn = new SqlCeConnection(_con.Connstr);
                cmd = new SqlCeCommand("SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'ApplicationParams'", cn);
                cn.Open();
                SqlCeDataReader d = cmd.ExecuteReader();
                if (d.Read())
                {
                    cn.Close();
                    return true;
                }
                cn.Close();
                return false;
            }
            catch (Exception e)
            {
                cn.Close();
                throw e;
            }
        }
        /// <summary>
        /// Stores Imp.ver as text through a parameter, and the next GetVersionInfo parses it back.
        /// </summary>
        private void UpdateVersionInfo()
        {
            cn = new SqlCeConnection(_con.Connstr);
            cmd = new SqlCeCommand("update ApplicationParams set value=@ver where name like 'ver'", cn);
            cmd.Parameters.AddWithValue("@ver", Imp.ver.ToString());
            cn.Open();
            cmd.ExecuteNonQuery();
            cn.Close();
        }

    }
}
