/*
 * Drives renlevik.exe in its 10B mode as a separate GUI process through Gui clicks and key
 * presses, then checks the JSON file, error file and database it leaves behind. Each test gets its
 * own temporary folder, which holds the parameter file and the JSON output path named inside it.
 * Each test also starts from a deleted database, so the first Open must answer the database update
 * boxes. Open stores the process in app, which CloseWithoutSaving and Dispose later end.
 * GenerateJson must follow Open and returns a key-to-text lookup over the written JSON. Tests that
 * reopen the same parameter file pass newDatabase false, because the database then already exists.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Renlevik
{
    /// <summary>
    /// renlevik.exe 10B &lt;parameter file&gt;, driven from outside through the Form 10B window.
    /// </summary>
    public class Form10BEditorTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder per test instance, so one test's parameter and output files never
        /// collide with another's.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "f10b-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Deleted in the constructor so each test meets the update-database boxes on its first
        /// start.
        /// </summary>
        readonly string db = Path.Combine(ProgramRunner.BinDir, "Data", "renlevik.sdf");
        GuiProcess app;

        public Form10BEditorTests()
        {
            Directory.CreateDirectory(dir);
            // File.Delete does nothing when the file is absent, so a first run needs no existence
            // check.
            File.Delete(db);
        }

        public void Dispose()
        {
            // app stays null when a test fails before starting the program, hence the
            // null-conditional call.
            app?.Ended(0);
            // The recursive delete removes every parameter, JSON and script file the test wrote.
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Writes the seventeen lines the program reads in order: originalRevised is the third
        /// line, trustName the fifth, and the twelfth names out10b.json in this test's folder,
        /// which GenerateJson later reads.
        /// </summary>
        string ParamFile(string originalRevised = "O", string trustName = "Sunrise Charitable Trust")
        {
            // The name is fixed, so a second call overwrites the first file.
            string path = Path.Combine(dir, "param.txt");
            File.WriteAllLines(path, new[]
            {
                "101", "2021-22", originalRevised, "We", trustName, "AAATS1234K", "", "Ravi Kumar", "123456", "001234N",
                "12 MG Road, Pune", Path.Combine(dir, "out10b.json"), "Pune", "15/07/2021", "Kumar & Co", "Partner", "21123456AAAAAA1234"
            });
            return path;
        }

        /// <summary>
        /// Starts the editor; on a new database UpdateDb's two boxes come first and are answered.
        /// </summary>
        string Open(string paramFile, bool newDatabase)
        {
            // The handle is kept in app so CloseWithoutSaving and Dispose can wait on the process.
            app = Gui.Start("renlevik.exe", "10B", paramFile);
            if (newDatabase)
            {
                Gui.ClickButton("OK");   // Updating Database
                Gui.ClickButton("OK");   // Db Updated
            }
            // Returns the window handle that tests pass to Gui.Click for window-relative
            // coordinates.
            return Gui.WaitWindow("^Form 10B$");
        }

        /// <summary>
        /// The written JSON file's top-level values by key, as text.
        /// </summary>
        Func<string, string> GenerateJson(string message = "OK")
        {
            // Three boxes in order: the button, the save confirmation, then the validation result,
            // whose button text is message.
            Gui.ClickButton("Generate JSON");
            Gui.ClickButton("OK");       // Data Added / Updated Successfully
            Gui.ClickButton(message);    // validated successfully, or the errors
            string text = File.ReadAllText(Path.Combine(dir, "out10b.json"));
            // The lookup expects two-space indentation at the top level: for the line `
            // "trustName": "X",` it returns X. The quotes and trailing comma are optional, so
            // numbers such as plaDt come back bare. A key that is missing or nested deeper does
            // not match, and the lookup returns an empty string.
            return key => Regex.Match(text, "\n  \"" + key + "\": \"?([^\"\\n]*?)\"?,?\r?\n").Groups[1].Value;
        }

        void CloseWithoutSaving()
        {
            // Answering No to the save prompt closes without writing; app.Output becomes the
            // failure message if the process does not end within 20 seconds.
            Gui.ClickButton("Close");
            Gui.ClickButton("No");
            Assert.True(app.Ended(20000), app.Output);
        }

        [Fact]
        public void OpensWithTheValuesOfItsParameterFileAndGeneratesValidJson()
        {
            // The schema-error file is deleted first, so its absence after GenerateJson shows that
            // validation passed.
            string err = Path.Combine(ProgramRunner.BinDir, "errForm10BJson.txt");
            File.Delete(err);
            Open(ParamFile(trustName: "Sunrise Charitable Trust No.05"), true);
            var json = GenerateJson();
            Assert.False(File.Exists(err));
            Assert.Equal("Sunrise Charitable Trust No.05", json("trustName"));
            Assert.Equal("AAATS1234K", json("trustPan"));
            Assert.Equal("Ravi Kumar", json("verName"));
            Assert.Equal("123456", json("verRegNum"));
            Assert.Equal("001234N", json("verFirmRegNum"));
            // The parameter file's 15/07/2021 is expected back as 2021-07-15.
            Assert.Equal("2021-07-15", json("auditDt"));
            Assert.Equal("2021", json("plaDt"));
            Assert.Equal("We", json("verSalut1"));
            CloseWithoutSaving();
        }

        [Fact]
        public void SaveThenReopeningTheSameYearShowsTheSavedValues()
        {
            string param = ParamFile();
            string win = Open(param, true);
            // These coordinates are pixels relative to the window, so a layout change breaks them.
            Gui.Click(win, 400, 520);                 // Comments box on the General page
            Gui.Type("Checked");
            Gui.ClickButton("Save");
            Gui.ClickButton("OK");                    // Data Added Successfully
            Gui.Click(win, 400, 520);
            // End moves the caret past "Checked" so the typed text appends; the second Save then
            // updates the row the first one added.
            Gui.Key("End");
            Gui.Type(" by the test");
            Gui.ClickButton("Save");
            Gui.ClickButton("OK");                    // Data Updated Successfully
            CloseWithoutSaving();

            // The same parameter file, and so the same year, loads the saved row; false because
            // the database already exists.
            Open(param, false);
            var json = GenerateJson();
            Assert.Equal("Checked by the test", json("comments"));
            CloseWithoutSaving();
        }

        [Fact]
        public void AnInvalidFormWritesItsSchemaErrors()
        {
            string err = Path.Combine(ProgramRunner.BinDir, "errForm10BJson.txt");
            File.Delete(err);
            // The desktop's folder opener is a stand-in on PATH that notes the folder it is given: the real xdg-open
            // falls back to a browser here, whose window covers this form and the next tests' forms and outlives them.
            string opener = Path.Combine(dir, "xdg-open"), opened = Path.Combine(dir, "opened.txt");
            // The script writes its first argument to a temporary file and renames it, so
            // opened.txt only appears once its full content is written.
            File.WriteAllText(opener, "#!/bin/sh\nprintf '%s' \"$1\" > \"$0.tmp\" && mv \"$0.tmp\" '" + opened + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + opener + "\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Prepended so the program started by Open finds this script first; the finally block
            // restores PATH for later tests.
            Environment.SetEnvironmentVariable("PATH", dir + Path.PathSeparator + path);
            // An empty trust name makes the schema check fail.
            try { Open(ParamFile(trustName: ""), true); }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
            Gui.ClickButton("Generate JSON");
            Gui.ClickButton("OK");                    // Data Added Successfully
            Gui.ClickButton("OK");                    // Error in JSON
            Assert.True(File.Exists(err));
            Assert.Contains("trustName", File.ReadAllText(err));
            // The folder may open after the error box, hence polling for up to ten seconds.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => File.Exists(opened), 10000), "the JSON's folder was not opened");
            Assert.Equal(dir, File.ReadAllText(opened));
            CloseWithoutSaving();
        }

        [Fact]
        public void UpdateDbCreatesItsTablesOnceAndRecordsTheVersion()
        {
            string param = ParamFile();
            Open(param, true);
            CloseWithoutSaving();
            // Gui.Start is called directly rather than Open, so any unexpected OK box is caught
            // instead of answered.
            Assert.True(File.Exists(db));

            // The recorded version is current: the second start goes straight to the form.
            app = Gui.Start("renlevik.exe", "10B", param);
            Assert.False(Gui.Appears("^OK$", 5000), "UpdateDb ran again");
            Gui.WaitWindow("^Form 10B$");
            CloseWithoutSaving();
        }

        [Fact]
        public void ThePincodeButtonFillsTheInvestmentAddressFromThePortal()
        {
            // Fails at once when the portal environment variable is absent.
            Assert.NotNull(Environment.GetEnvironmentVariable("PORTAL_RECORD"));   // runs inside stubs/Portal/run-with-portal.sh
            string win = Open(ParamFile(), true);
            Gui.Click(win, 590, 10);                  // Annexure III tab
            Gui.ClickButton("Add New");
            Gui.Click(win, 400, 212);                 // Name of the concern
            Gui.Type("Acme Ltd");
            Gui.Click(win, 400, 268);                 // Address line 1
            Gui.Type("1 Main St");
            Gui.Click(win, 370, 324);                 // Pincode
            Gui.Type("560001");
            Gui.ClickButton("Get Pincode Data");
            Gui.ClickButton("OK");                    // the HTTP component's licence message
            Gui.WaitWindow("^Save Investment$");
            // A fixed three-second pause gives the filled fields time to settle before the
            // investment is saved.
            System.Threading.Thread.Sleep(3000);
            Gui.ClickButton("Save Investment");
            GenerateJson();
            // The raw text is read because the address values sit below the top level, where the
            // GenerateJson lookup does not reach.
            string text = File.ReadAllText(Path.Combine(dir, "out10b.json"));
            Assert.Contains("\"pincode\": 560001", text);
            Assert.Contains("\"state\": 15", text);
            Assert.Contains("\"district\": 572", text);
            Assert.Contains("\"postOffice\": 56000101", text);
            CloseWithoutSaving();
        }

        [Fact]
        public void AWrongOriginalRevisedLineEndsTheProgramWithItsMessage()
        {
            // An originalRevised of X is rejected only after the database update, so the three
            // boxes come in this order and the form never opens.
            app = Gui.Start("renlevik.exe", "10B", ParamFile(originalRevised: "X"));
            Gui.ClickButton("OK");                    // Updating Database
            Gui.ClickButton("OK");                    // Db Updated
            Gui.ClickButton("OK");                    // Invalid Original Revised Param
            Assert.True(app.Ended(20000), app.Output);
            // The rejection still ends the program with exit code 0.
            Assert.Equal(0, app.ExitCode);
            Assert.False(Gui.Appears("^Form 10B$", 1000));
        }
    }
}
