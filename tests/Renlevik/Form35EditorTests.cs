using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests.Renlevik
{
    /// <summary>
    /// renlevik.exe 35 &lt;order id&gt; &lt;client file&gt;, driven from outside through the Form 35 window; what
    /// it saved is read back from its SQLite database under bin/Data/Files.
    /// </summary>
    public class Form35EditorTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "f35-" + Guid.NewGuid().ToString("N"));
        readonly string db = Path.Combine(ProgramRunner.BinDir, "Data", "Files", "Teldelix35Db.sdf");
        GuiProcess app;
        string win;

        public Form35EditorTests()
        {
            Directory.CreateDirectory(dir);
            File.Delete(db);
        }

        public void Dispose()
        {
            app?.Ended(0);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The client file: subcode, login, names, PAN/TAN, address, state 5 (Maharashtra), country 91 (India),
        /// contacts, assessment year 2021, place and appellant name.
        /// </summary>
        string ClientFile()
        {
            string path = Path.Combine(dir, "client.txt");
            File.WriteAllLines(path, new[]
            {
                "1001", "user1", "pass1", "01/02/1980", "x", "Ravi", "K", "Sharma", "ABCDE1234F", "MUMA12345B",
                "Flat 1", "Sun Tower", "MG Road", "Andheri", "Mumbai", "5", "91", "400001", "9876543210", "022",
                "22334455", "ravi@example.com", "2021", "Mumbai", "Ravi Sharma"
            });
            return path;
        }

        /// <summary>
        /// Starts the editor; on a new main database UpdateDb's two boxes come first and are answered.
        /// </summary>
        void Open(int orderId)
        {
            app = Gui.Start("renlevik.exe", "35", orderId.ToString(), ClientFile());
            var until = DateTime.Now.AddSeconds(60);
            while (!Gui.Appears("^Form 35$", 1000) && DateTime.Now < until)
                if (Gui.Appears("^OK$", 500))
                    Gui.ClickButton("OK");
            win = Gui.WaitWindow("^Form 35$", 1000);
        }

        // The tab headers, left to right, and a control's place: its position on the tab page plus the page's
        // offset in the window.
        static readonly int[] TabX = { 66, 189, 283, 355, 434, 515, 595, 655 };

        void Tab(int index) => Gui.Click(win, TabX[index], 39);

        void At(int x, int y) => Gui.Click(win, x + 12, y + 64);

        void Fill(int x, int y, string text)
        {
            At(x, y);
            Gui.Key("ctrl+a");
            Gui.Type(text);
        }

        /// <summary>
        /// Moves a drop-down list by the given number of items from where it stands, down or (negative) up.
        /// </summary>
        void Choose(int x, int y, int moves)
        {
            At(x, y);
            Thread.Sleep(300);
            Gui.Key("Escape");
            for (int i = 0; i < Math.Abs(moves); i++)
            {
                Thread.Sleep(200);
                Gui.Key(moves > 0 ? "Down" : "Up");
            }
            Thread.Sleep(300);
        }

        /// <summary>
        /// Answers every required question of a new appeal that the client file leaves open, except the facts
        /// of the case when facts is null.
        /// </summary>
        void FillRequired(string facts)
        {
            Tab(0);
            Choose(880, 190, 1);                 // notices on email: Yes
            Tab(1);
            Choose(320, 70, 1);                  // section 143(3)
            Fill(320, 100, "01062023");          // date of order
            Fill(320, 130, "05062023");          // date of service
            Fill(320, 160, "ITO Ward 1");
            Choose(320, 190, 2);                 // no pending appeal
            Tab(3);
            Choose(320, 10, 2);                  // no return filed
            Choose(320, 160, 2);                 // no tax paid without return
            Tab(4);
            if (facts != null)
                Fill(320, 35, facts);
            Choose(320, 195, 2);                 // no other evidence
            Tab(5);
            Choose(320, 10, 2);                  // no delay
            Gui.ClickButton("Copy from Personal Information");
            Tab(7);
            Choose(320, 160, 1);                 // login state Delhi, so city DEL and CIT(A) DEL-1
        }

        void Save()
        {
            Gui.ClickButton("Save");
            Assert.True(Gui.Appears("^OK$", 20000), app.Output);
            Gui.ClickButton("OK");               // Data Saved
        }

        List<string[]> Query(string sql)
        {
            var rows = new List<string[]>();
            using (var connection = new SqliteConnection("Data Source=" + db))
            {
                connection.Open();
                using (var command = new SqliteCommand(sql, connection))
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        var row = new string[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = Convert.ToString(reader.GetValue(i));
                        rows.Add(row);
                    }
            }
            return rows;
        }

        void Execute(string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + db))
            {
                connection.Open();
                using (var command = new SqliteCommand(sql, connection))
                    command.ExecuteNonQuery();
            }
        }

        string One(string sql) => string.Join("|", Query(sql).Single());

        [Fact]
        public void OpensWithTheClientFileValuesAndTheLookupLists()
        {
            Open(0);
            FillRequired("Addition of 5 lakh is wrong");
            Save();

            Assert.Equal("1001|Sharma|ABCDE1234F|Flat 1|Andheri|Mumbai|5|91|400001|9876543210|ravi@example.com|user1|01/02/1980",
                One("SELECT Subcode, NameOfEntity, Pan, BlockNo, Area, City, State, Country, Pincode, MobileNo, Email, UserId, Dob FROM MasterDetails"));
            Assert.Equal("1001|21|2021|2020|143(3)|07|DEL|DEL-1|Y",
                One("SELECT Subcode, Ayid, AssesessmentYear, FinancialYear, SectionIncomeTaxAct, State, City, Cita, WhetherNoticesSentOnEmail FROM AppealInformations"));
            Assert.Equal("Ravi Sharma|Mumbai", One("SELECT AppellantName, Place FROM VerificationAndAttachments"));
        }

        [Fact]
        public void SaveWritesEveryPartAndReopeningTheOrderShowsThem()
        {
            Open(0);
            FillRequired("Addition of 5 lakh is wrong");
            Tab(1);
            Choose(320, 190, -1);                // an appeal is pending: Yes
            Fill(320, 245, "CIT(A)-2 Mumbai");
            Fill(320, 275, "ITA 12/2022");
            Fill(320, 305, "10012023");
            Choose(320, 335, 1);                 // assessment year
            Fill(320, 395, "ITO Ward 2");
            Choose(320, 425, 1);                 // section 143(3)
            Fill(320, 455, "20122022");
            Tab(2);
            Choose(320, 260, 1);                 // not a penalty: so it relates to an assessment
            Fill(320, 95, "500000");
            Fill(320, 125, "100000");
            Fill(320, 215, "30000");
            Tab(3);
            Choose(320, 10, -1);                 // return filed: Yes
            Fill(320, 60, "ACK123");
            Fill(320, 90, "31072022");
            Fill(320, 120, "10000");
            Tab(5);
            Choose(320, 10, -1);                 // delay: Yes
            Fill(320, 40, "Illness");
            Save();

            Assert.Equal("1|Y|CIT(A)-2 Mumbai|ITA 12/2022|10/01/2023|A|ITO Ward 2|143(3)|20/12/2022",
                One("SELECT OrderId, WhetherAppeal, CommissionerName, AppealNo, DateOfAppealFiling, YearType, IncomeTaxAuthority, SectionAppealAgainst, OrderDate FROM PendingAppeals"));
            Assert.Equal("1|Y|500000|100000|30000|NA",
                One("SELECT OrderId, IfAppealRelatesToAsmtYr, AmtIncomeAssessed, TotalAdditionToIncome, AmtDisputedDemand, IfAppealRelatesToPenalty FROM PendingAppealDetails"));
            Assert.Equal("1|Y|ACK123|31/07/2022|10000|N",
                One("SELECT OrderId, WhetherReturnFiled, AckNo, DateOfFiling, TotalTaxPaid, WhetherNoReturnFiled FROM DetailsOfTaxPaids"));
            Assert.Equal("1|Addition of 5 lakh is wrong|N", One("SELECT OrderId, FactsInBrief, WhetherAnyOtherDocEvidence FROM StatementOfFacts"));
            Assert.Equal("1|Y|Illness|Flat 1|Andheri|Mumbai|5|91|400001",
                One("SELECT OrderId, WhetherDelayFilingAppeal, GroundsOfCondonationDelay, FlatNo, Area, City, State, Country, Pincode FROM AppealFilingDetails"));
            Assert.Equal("1|Ravi Sharma|Mumbai", One("SELECT OrderId, AppellantName, Place FROM VerificationAndAttachments"));
            Assert.Empty(Query("SELECT * FROM TaxDepositedUnder195"));
            app.Ended(0);

            // Reopened by its order id, the form shows every saved part: saving it again after one change
            // updates the same rows and keeps the rest.
            Open(1);
            Tab(4);
            Fill(320, 35, "Addition is not justified");
            Save();
            Assert.Equal("1|Addition is not justified|N", One("SELECT OrderId, FactsInBrief, WhetherAnyOtherDocEvidence FROM StatementOfFacts"));
            Assert.Equal("1|Y|CIT(A)-2 Mumbai|ITA 12/2022", One("SELECT OrderId, WhetherAppeal, CommissionerName, AppealNo FROM PendingAppeals"));
            Assert.Equal("1|Y|500000|30000", One("SELECT OrderId, IfAppealRelatesToAsmtYr, AmtIncomeAssessed, AmtDisputedDemand FROM PendingAppealDetails"));
            Assert.Equal("1|Y|ACK123", One("SELECT OrderId, WhetherReturnFiled, AckNo FROM DetailsOfTaxPaids"));
            Assert.Equal("1|Y|Illness|Flat 1", One("SELECT OrderId, WhetherDelayFilingAppeal, GroundsOfCondonationDelay, FlatNo FROM AppealFilingDetails"));
            Assert.Equal("1|143(3)|01/06/2023|07", One("SELECT OrderId, SectionIncomeTaxAct, DateOfOrder, State FROM AppealInformations"));
            Assert.Equal("1", One("SELECT count(*) FROM MasterDetails"));
        }

        [Fact]
        public void AnEmptyRequiredFieldStopsTheSaveOnItsTab()
        {
            Open(0);
            FillRequired(null);
            Tab(0);
            Gui.ClickButton("Save");

            // The first tab with an error is shown: the facts of the case, on Points 11-13.
            Assert.True(Gui.Appears("^Facts of the case in brief \\*$", 5000));
            Assert.False(Gui.Appears("^OK$", 3000), "the save went on");
            Assert.Empty(Query("SELECT * FROM AppealInformations"));
            Assert.Empty(Query("SELECT * FROM MasterDetails"));
        }

        [Fact]
        public void DeleteRemovesTheChosenTaxPaymentRow()
        {
            Open(0);                              // creates the database with its tables
            app.Ended(0);
            Execute("INSERT INTO AppealInformations (OrderId, Subcode, State, City, Cita, WhetherNoticesSentOnEmail, AssesessmentYear, FinancialYear, " +
                  "SectionIncomeTaxAct, DateOfCreation, DateOfOrder, DateOfNoticeOfDemand) " +
                  "VALUES (1, 1001, '07', 'DEL', 'DEL-1', 'Y', '2021', '2020', '143(3)', '01/07/2023', '01/06/2023', '05/06/2023');" +
                  "INSERT INTO DetailsOfTaxPaids (OrderId, WhetherReturnFiled, WhetherNoReturnFiled) VALUES (1, 'N', 'Y');" +
                  "INSERT INTO TaxPayments (OrderId, BsrCode, DateOfPayment, SerialNo, Amount) VALUES (1, '0512340', '15/05/2020', '00001', '1000');" +
                  "INSERT INTO TaxPayments (OrderId, BsrCode, DateOfPayment, SerialNo, Amount) VALUES (1, '0512341', '16/05/2020', '00002', '2000');");

            Open(1);
            Tab(3);
            Thread.Sleep(500);
            Gui.Click(win, 20 + 12 + 300, 210 + 64 + 48);     // the second row of the tax payment grid
            Gui.ClickButton("Delete Row");
            for (int i = 0; i < 50 && Query("SELECT * FROM TaxPayments").Count > 1; i++)
                Thread.Sleep(200);
            Assert.Equal("0512340", One("SELECT BsrCode FROM TaxPayments"));
        }

        [Fact]
        public void ATaxPaymentRowTypedIntoTheGridIsSaved()
        {
            Open(0);
            FillRequired("Addition of 5 lakh is wrong");
            Tab(3);
            Choose(320, 160, -1);                // tax paid without return: Yes
            At(100, 229);                        // S.No. of the grid's new row
            foreach (var value in new[] { "1", null, "0512340", "15052020", "00001", "1000" })
            {
                if (value != null)
                    Gui.Type(value);
                if (value != "1000")
                    Gui.Key("Tab");              // on to the next cell; the select box is passed over
                Thread.Sleep(300);
            }
            Save();

            Assert.Equal("1|0512340|15/05/2020|00001|1000",
                One("SELECT OrderId, BsrCode, DateOfPayment, SerialNo, Amount FROM TaxPayments"));
        }

        [Fact]
        public void GridRowsAreKeptOnlyWhileTheirAnswerAsksForThem()
        {
            Open(0);
            FillRequired("Addition of 5 lakh is wrong");
            Tab(1);
            Choose(320, 70, 4);                  // section 195
            Save();
            app.Ended(0);
            Execute("UPDATE DetailsOfTaxPaids SET WhetherNoReturnFiled = 'Y';" +
                    "INSERT INTO TaxPayments (OrderId, BsrCode, DateOfPayment, SerialNo, Amount, Count) VALUES (1, '0512340', '15/05/2020', '00001', '1000', 1);" +
                    "INSERT INTO TaxDepositedUnder195 (OrderId, BsrCode, DateOfPayment, SerialNo, Amount, Count) VALUES (1, '0512349', '20/05/2020', '00009', '900', 1);");

            // Section 195 and tax paid without a return: saving keeps both rows (their grid count is not stored).
            Open(1);
            Save();
            app.Ended(0);
            Assert.Equal("1|0512340|0", One("SELECT OrderId, BsrCode, Count FROM TaxPayments"));
            Assert.Equal("1|0512349|0", One("SELECT OrderId, BsrCode, Count FROM TaxDepositedUnder195"));

            // Another section and no such tax: saving deletes them.
            Open(1);
            Tab(1);
            Choose(320, 70, -4);                 // section 143(3)
            Tab(3);
            Choose(320, 160, 1);                 // no tax paid without return
            Save();
            Assert.Empty(Query("SELECT * FROM TaxPayments"));
            Assert.Empty(Query("SELECT * FROM TaxDepositedUnder195"));
            Assert.Equal("143(3)|N", One("SELECT SectionIncomeTaxAct, WhetherNoReturnFiled FROM AppealInformations, DetailsOfTaxPaids"));
        }
    }
}
