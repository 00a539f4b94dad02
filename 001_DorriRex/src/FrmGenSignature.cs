/*
 * Lists the current user's personal certificates, lets the user pick one, and runs an external
 * signer with that certificate's serial number to write a signature file. The constructors only
 * fill _Params and AutoType. Load fills the grid, and a row click puts the serial number in
 * lblSerial. btnSelectSignature_Click then does the rest: it builds the signer's command line for
 * the job type, waits for the output file and reports any error file. Depending on AutoType and on
 * whether a browser name was given, it next drives Automation through the portal with values read
 * line by line from a parameter file. Almost every path ends the whole process with
 * Environment.Exit.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;

namespace DorriRex
{
    /// <summary>
    /// Each instance handles one job. Its only state is _Params, AutoType and the certificate list,
    /// because the process exits once the job finishes.
    /// </summary>
    internal class FrmGenSignature : Form
    {
        /// <summary>
        /// Static so that the browser session outlives this method. The UploadReturn and UploadForm
        /// branches declare a local variable with the same name, which hides this field, so in
        /// those branches the field stays unset.
        /// </summary>
        private static Automation _auto;
        /// <summary>
        /// Chooses both the signer mode (ZIP, OL or XML) and which browser flow runs after signing.
        /// </summary>
        public AutomationType AutoType;

        /// <summary>
        /// The first constructor parses this enum from a string by name or by number. For example,
        /// "UploadTds" and "4" both give UploadTds, while an unknown name throws ArgumentException.
        /// </summary>
        public enum AutomationType
        {
            UploadXml=0,
            SubmitItr=1,
            BulkUpload=2,
            RegisterSignatureAtItd=3,
            UploadTds=4,
            UploadReturn=5,
            EvcNo=6,
            EvcYes=7,
            UploadForm=8,
            ApproveForm=9,
            RegisterSignatureAtItdPan=10,
            ItdReinEfile=11,
            ResetPassword=12
        }

        /// <summary>
        /// Carries the job inputs. Each constructor sets a different subset, and fields it does not
        /// set keep whatever AutomationParamsClass gives them.
        /// </summary>
        private AutomationParamsClass _Params = new AutomationParamsClass();

        /// <summary>
        /// One CertStore per certificate in the store. The grid binds to it, and the search filter
        /// builds new lists from it without changing it.
        /// </summary>
        private List<CertStore> _certList = new List<CertStore>();

        /// <summary>
        /// Every constructor ends the process at once unless the first argument equals a fixed
        /// string. This one keeps the input, output, parameter file and browser name, but not
        /// UserId or Pan, so the ZIP command line carries those fields as AutomationParamsClass
        /// leaves them.
        /// </summary>
        public FrmGenSignature(string p, string inputFilePath, string outputFilePath, string autoType, string browser = "",string paramFilePath="")
        {
            if (!p.Equals("Hello.123")) Environment.Exit(0);
            InitializeComponent();
            gbCaptcha.Visible = false;
            AutoType = (AutomationType) Enum.Parse(typeof (AutomationType), autoType);
            _Params.Browser = browser;
            _Params.ParamsFile = paramFilePath;
            _Params.InputFile = inputFilePath;
            _Params.OutputFile = outputFilePath;
        }

        /// <summary>
        /// Always a SubmitItr job with no browser, so a successful signing ends with the "Signature
        /// Created" message and process exit.
        /// </summary>
        public FrmGenSignature(string p, string userid, string pan, string outputFilePath)
        {
            if (!p.Equals("Hello.123")) Environment.Exit(0);
            InitializeComponent();
            gbCaptcha.Visible = false;
            _Params.UserId = userid;
            _Params.Pan = pan;
            _Params.OutputFile = outputFilePath;
            AutoType = AutomationType.SubmitItr;
        }

        /// <summary>
        /// The browser name is kept only for RegisterSignatureAtItd. For any other type Browser
        /// stays unset, so no browser automation follows signing.
        /// </summary>
        public FrmGenSignature(string p,string userid, string pan, string outputFilePath,string password, AutomationType type,string browser="")
        {
            if (!p.Equals("Hello.123")) Environment.Exit(0);
            InitializeComponent();
            gbCaptcha.Visible = false;
            AutoType = type;

            if(type==AutomationType.RegisterSignatureAtItd)            
                _Params.Browser = browser;

            _Params.UserId = userid;
            _Params.Pan = pan;
            _Params.Password = password;
            _Params.OutputFile = outputFilePath;
        }

        /// <summary>
        /// Unlike the constructor above, this one keeps the browser name for every type.
        /// </summary>
        public FrmGenSignature(string p, string userid, string pan, string outputFilePath, AutomationType type,string browser="")
        {
            if (!p.Equals("Hello.123")) Environment.Exit(0);
            InitializeComponent();
            gbCaptcha.Visible = false;
            AutoType = type;
            _Params.Browser = browser;
            _Params.UserId = userid;
            _Params.Pan = pan;
            _Params.OutputFile = outputFilePath;
        }

        /// <summary>
        /// Dob is used only by the RegisterSignatureAtItdPan login, which is also the only type for
        /// which this constructor keeps the browser name.
        /// </summary>
        public FrmGenSignature(string p,string userid, string pan, string dob, string outputFilePath, string password, AutomationType type, string browser = "")
        {
            if (!p.Equals("Hello.123")) Environment.Exit(0);
            InitializeComponent();
            gbCaptcha.Visible = false;
            AutoType = type;

            if (type == AutomationType.RegisterSignatureAtItdPan)
                _Params.Browser = browser;

            _Params.UserId = userid;
            _Params.Pan = pan;
            _Params.Dob = dob;
            _Params.Password = password;
            _Params.OutputFile = outputFilePath;
        }


        /// <summary>
        /// Sets every field the browser flows read: user, PAN, input, output, browser and parameter
        /// file.
        /// </summary>
        public FrmGenSignature(string p, string inputFilePath, string userid, string pan,  string outputFilePath, string browser, string paramFilePath, AutomationType type)
        {
            if (!p.Equals("Hello.123")) Environment.Exit(0);
            InitializeComponent();
            gbCaptcha.Visible = false;
            AutoType = type;
            _Params.UserId = userid;
            _Params.Pan = pan;
            _Params.InputFile = inputFilePath;
            _Params.OutputFile = outputFilePath;
            _Params.Browser = browser;
            _Params.ParamsFile = paramFilePath;
        }


        /// <summary>
        /// The PAN label falls back to an empty value when Pan is null, so it reads "PAN: ".
        /// </summary>
        private void frmCaptcha_Load(object sender, EventArgs e)
        {
            GetStoreCertList();
            lblPan.Text = "PAN: " + (_Params.Pan??"");
        }

        /// <summary>
        /// Reads the CurrentUser "My" store read-only. Subject and Issuer are simple names (the
        /// second GetNameInfo argument picks the issuer), Serial is the hex serial-number string
        /// and Expiry is NotAfter. The list is cleared first so that Refresh does not add
        /// duplicates. Any exception shows a message box and leaves the grid as it was.
        /// </summary>
        public void GetStoreCertList()
        {
            try
            {
                _certList.Clear();
                X509Store mystore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                mystore.Open(OpenFlags.ReadOnly);
                foreach (X509Certificate2 item in mystore.Certificates)
                {
                    CertStore getItem = new CertStore();
                    getItem.Subject = item.GetNameInfo(X509NameType.SimpleName, false);
                    getItem.Issuer = item.GetNameInfo(X509NameType.SimpleName, true);
                    getItem.Serial = item.SerialNumber;
                    getItem.Expiry = item.NotAfter;
                    _certList.Add(getItem);
                }

                dataGridView1.ClearSelection();
                dataGridView1.DataSource = null;
                dataGridView1.DataSource = _certList;
                dataGridView1.Refresh();
                mystore.Close(); // Close to release resources.
            }

            catch (Exception ex)
            {
                MessageBox.Show("Error in Getting Cert List: " + ex.Message);
            }
        }

        /// <summary>
        /// Clicking a header row gives RowIndex -1 and is ignored. The cells are looked up by the
        /// column names set in InitializeComponent. lblSerial is the only selection state the
        /// signing step reads.
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            lblSubject.Text = dataGridView1.Rows[e.RowIndex].Cells["Subject"].Value.ToString();
            lblSerial.Text = dataGridView1.Rows[e.RowIndex].Cells["Serial"].Value.ToString();           
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            GetStoreCertList();
        }

        /// <summary>
        /// Matches case-insensitively by upper-casing both sides, so "abc" matches the subject
        /// "XABCY". Empty text matches every row, because Contains("") is true. Filtering leaves
        /// lblSerial untouched, so a row picked before filtering stays selected.
        /// </summary>
        private void txtSearchSubject_TextChanged(object sender, EventArgs e)
        {
            dataGridView1.DataSource = _certList.FindAll(c => c.Subject.ToUpper().Contains(txtSearchSubject.Text.ToUpper()));
            dataGridView1.Refresh();            
        }
     

        /// <summary>
        /// Needs a row picked first. lblSerial starts as "-" in the designer, and that value is
        /// refused here.
        /// </summary>
        private void btnSelectSignature_Click(object sender, EventArgs e)
        {
            if (lblSerial.Text == "-" || string.IsNullOrEmpty(lblSerial.Text))
            {
                MessageBox.Show("Select token");
                return;
            }
            // Paths sit next to the executable and are named after the serial number. For example,
            // serial "1A2B" gives "<exe dir>\1A2B_ERR.txt".
            string errFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + lblSerial.Text + "_ERR.txt";
            string debugFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + lblSerial.Text + "_debug.txt";

            // Stale output and error files are removed first, so their presence afterwards
            // reflects this run only.
            if (File.Exists(_Params.OutputFile))
                File.Delete(_Params.OutputFile);

            if (File.Exists(errFilePath))
                File.Delete(errFilePath);

            // Arguments are positional: a fixed leading token, the mode, the quoted input, STORE,
            // the serial, the quoted output, the quoted error file, then the user id and PAN. OL
            // passes an empty quoted input, and XML passes two empty quoted values in place of the
            // user id and PAN. All thirteen AutoType values fall into one of the three groups.
            string arguments="";

            if (AutoType == AutomationType.BulkUpload || AutoType==AutomationType.UploadTds || AutoType==AutomationType.ItdReinEfile)
            {
                arguments = "HackIt!!! ZIP \"" + _Params.InputFile + "\" STORE " + lblSerial.Text + " \"" + _Params.OutputFile + "\" \"" + errFilePath + "\" " +  _Params.UserId + " " + _Params.Pan;
            }
            else if(AutoType==AutomationType.SubmitItr || AutoType==AutomationType.RegisterSignatureAtItd || AutoType==AutomationType.ResetPassword || AutoType==AutomationType.RegisterSignatureAtItdPan || AutoType==AutomationType.ApproveForm)
            {
                arguments = "HackIt!!! OL \"\" STORE " + lblSerial.Text + " \"" + _Params.OutputFile + "\" \"" + errFilePath + "\" " + _Params.UserId + " " + _Params.Pan;
            }
            else if (AutoType == AutomationType.UploadXml || AutoType==AutomationType.UploadReturn || AutoType==AutomationType.UploadForm || AutoType==AutomationType.EvcNo|| AutoType==AutomationType.EvcYes)
            {
                arguments = "HackIt!!! XML \"" + _Params.InputFile + "\" STORE " + lblSerial.Text + " \"" + _Params.OutputFile + "\" \"" + errFilePath + "\" \"\" \"\"";
            }


            // Uses sf.exe by default. If sf.jar is present, Java runs it instead, with "-jar
            // sf.jar" placed in front of the same arguments. The Java executable comes from the
            // full path stored in javaPath.txt, or else from the detected home: removing "\bin"
            // and then adding "\bin\java.exe" turns both "C:\J\jre" and "C:\J\jre\bin" into
            // "C:\J\jre\bin\java.exe".
            // The full path beside the executable: Windows looks there first for a bare name, Mono
            // only on the PATH.
            string fname = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "sf.exe");
            if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\sf.jar"))
            {
                if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\javaPath.txt"))
                {
                    fname = Path.GetFullPath(File.ReadAllText(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\javaPath.txt").Trim());
                }
                else
                {
                    string javaHome = GetJavaInstallationPath();
                    fname = javaHome != null ? javaHome.Replace("\\bin", "") + "\\bin\\java.exe" : "java.exe";
                }
                
                arguments = "-jar sf.jar " + arguments;
            }

            ProcessStartInfo startInfo = new ProcessStartInfo(fname, arguments);
            // The working directory is the executable's folder, so the relative "sf.jar" argument
            // resolves there.
            startInfo.WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            startInfo.CreateNoWindow = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            startInfo.UseShellExecute = false;
            // Standard error is redirected so it can be read after the signer finishes.
            startInfo.RedirectStandardError = true;

            // The mere presence of javaShow.txt, whatever it contains, makes the signer's console
            // window visible.
            if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\javaShow.txt"))
            {
                startInfo.CreateNoWindow = false;
                startInfo.WindowStyle = ProcessWindowStyle.Normal;
            }

            
            Process processInfo = Process.Start(startInfo);
            processInfo.EnableRaisingEvents = true;
            // Waits up to 10 seconds for the signer to exit, then polls once a second for up to 10
            // more seconds for the output file, about 20 seconds at most in all.
            processInfo.WaitForExit(10*1000);

            int tm = 10;
            for (int i = 0; i < tm; i++)
            {
                if (File.Exists(_Params.OutputFile))
                {
                    break;
                }
                Thread.Sleep(1000);
            }
            // ReadToEnd returns only when the signer closes its standard error. Any text is
            // written to error.txt, resolved against this process's current directory, and
            // replaces that file's earlier contents.
            string errText = processInfo.StandardError.ReadToEnd();
            if(errText!="")
            {
                  StreamWriter writer = File.CreateText("error.txt");
                writer.Write(errText);
                writer.Close();
            }
                

            // An error file means the signer reported a failure. The PAN mismatch marker gets its
            // own message, and any other text is shown raw. Processing goes on after the message
            // either way.
            if (File.Exists(errFilePath))
            {
                StreamReader readerErrFile = File.OpenText(errFilePath);
                string errFileData = readerErrFile.ReadToEnd();
                readerErrFile.Close();

                if (errFileData.Contains("error.pan.dsc.invalid"))
                    MessageBox.Show("Error: PAN does not match with the signature, Plz check the PAN " + _Params.Pan);
                else
                    MessageBox.Show("Error: " + errFileData);
            }

            // On success with no browser, the message box gets a TopMost owner so it appears above
            // other windows, and then the process exits. When a browser is set, control falls
            // through to automation. On failure, answering Yes also continues into automation
            // without a signature file.
            if (File.Exists(_Params.OutputFile))
            {
                if (string.IsNullOrEmpty(_Params.Browser))
                {
                    Form f = new Form {TopMost = true};
                    MessageBox.Show(f, @"Signature Created");
                    Environment.Exit(0);
                }
            }
            else
            {
                var res = MessageBox.Show("Not able to create signature,Do you want to continue???", "Confirmation", MessageBoxButtons.YesNo);
                if (res != DialogResult.Yes)
                    Environment.Exit(0);
            }

            // ApproveForm only needs the signature, so the form closes and returns to its caller
            // instead of exiting the process.
            if (AutoType == AutomationType.ApproveForm)
            {
                Close();
                return;
            }
            
            #region Continue for browser automation
            // Each branch runs only when the browser name contains the expected text. If it does
            // not, control drops to the final exit with nothing done.
            if (!string.IsNullOrEmpty(_Params.Browser))
            {
                if (AutoType == AutomationType.BulkUpload)
                {
                    // The parameter file lines, in order, are: id, password, status type, batch
                    // id, CSV, PAN. ReadLine returns null past the end of the file, so a short
                    // file gives null values.
                    if (_Params.Browser.Contains("Chrome"))
                    {
                        _auto = new Automation();
                        _auto.Init(Automation.Browser.Chrome, "",false);
                        _auto.GotoLoginUrl();

                        StreamReader fr = File.OpenText(_Params.ParamsFile);
                        string id = fr.ReadLine();
                        string pass = fr.ReadLine();
                        string statusType = fr.ReadLine();
                        string batchid = fr.ReadLine();
                        string csv = fr.ReadLine();
                        string pan = fr.ReadLine();
                        fr.Close();

                        string inputExcelCsvFilePath = _Params.InputFile;
                        string zip = _Params.OutputFile;

                        // Logs in, waits for the captcha step, then fills the bulk form with the
                        // input file and the ZIP the signer just wrote.
                        _auto.LoginAndWaitForCaptcha(id, pass, "");
                        _auto.FillForm15Gh(statusType, batchid, csv, pan, inputExcelCsvFilePath, zip);
                    }
                }
                else if (AutoType==AutomationType.UploadReturn || AutoType==AutomationType.EvcNo || AutoType==AutomationType.EvcYes)
                {
                    // The parameter file lines, in order, are: id, password, DOB, ARN, assessment
                    // year, PAN, three flags with the mobile, OTP and Aadhaar values between them,
                    // then the XML path, TAN, base path and the ITR-V flag. A flag is true only
                    // for "true" in any case. A missing flag line makes Equals throw, and the
                    // catch below reports that.
                    Automation _auto = new Automation();
                    try
                    {
                        StreamReader fr = File.OpenText(_Params.ParamsFile);
                        string Id = fr.ReadLine();
                        string pass = fr.ReadLine();
                        string Dob = fr.ReadLine();
                        string Arn = fr.ReadLine();
                        string ass = fr.ReadLine();
                        string pan = fr.ReadLine();

                        bool origOrRev = fr.ReadLine().Equals("true", StringComparison.CurrentCultureIgnoreCase);
                        bool submitVarificaationLater = fr.ReadLine().Equals("true", StringComparison.CurrentCultureIgnoreCase);
                        string verificationMobNum = fr.ReadLine();
                        string verificationMobOTPNumber = fr.ReadLine();
                        string verificationAadharNumber = fr.ReadLine();


                        string xmlPath = fr.ReadLine();
                        string tanNumber = fr.ReadLine();
                        string path = fr.ReadLine();

                        bool itrvRequired = fr.ReadLine().Equals("true", StringComparison.CurrentCultureIgnoreCase);
                        // Output names come from the base path. For example, "D:\out\A1" gives
                        // "D:\out\A1.pdf" and "D:\out\A1.txt", and downloads go to
                        // "D:\out\<Id>_tmp".
                        string pdfFilePath = path + ".pdf";
                        string evcFilePath = path + ".txt";


                        String downloadPath2 = Path.GetDirectoryName(pdfFilePath) + "\\" + Id + "_tmp";
                        fr.Close();

                        // The order is required: log in, upload the return, download ITR-V, then
                        // log out, all in the one browser session opened with the download folder.
                        _auto.Init(Automation.Browser.ChromeI, downloadPath2,true);
                        _auto.GotoLoginUrl();

                        _auto.SetStatus("Getting Captcha...");
                        _auto.LoginAndGetCaptcha(Id, pass, Dob,"",false);
                        _auto.SetStatus("Uploading Return...");
                        Thread.Sleep(1000);

                        _auto.UploadReturn(Arn, ass, origOrRev, submitVarificaationLater, verificationMobNum, verificationMobOTPNumber, verificationAadharNumber, xmlPath, tanNumber);
                        _auto.SetStatus("Return Uploaded...");
                        _auto.HideStatus();
                        MessageBox.Show("Return Uploaded...");
                        Thread.Sleep(1000);

                        _auto.DownloadItrV(Id, Dob, ass, Arn, pan, downloadPath2, pdfFilePath, evcFilePath, itrvRequired);

                        _auto.LogoutIncomeTaxSite();

                        // On success the process exits inside the try block, so the finally block
                        // does not run. On an exception, the catch shows the message and the
                        // current browser URL, and then the finally block shuts the browser helper
                        // down and exits.
                        Automation.ExitPhanthom();
                        Environment.Exit(0);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        MessageBox.Show(Automation._browser.Url);
                    }
                    finally
                    {
                        Automation.ExitPhanthom();
                        Environment.Exit(0);
                    }

                }
                else if(AutoType==AutomationType.UploadForm)
                {
                    // The parameter file holds 20 lines in fixed order: login details, PANs, form
                    // name, year, filing type, four reason flags, the reason text, the XML and
                    // signature paths, then seven attachment paths P1 to P7. A missing flag line
                    // throws, and nothing here catches it.
                    Automation _auto = new Automation();
                    StreamReader fr = File.OpenText(_Params.ParamsFile);
                    string id = fr.ReadLine();
                    string pass = fr.ReadLine();
                    string dob = fr.ReadLine();
                    string pan = fr.ReadLine();
                    string caPan = fr.ReadLine();
                    string formName = fr.ReadLine();
                    string ass = fr.ReadLine();
                    string filingType = fr.ReadLine();

                    bool belatedInitiatedByAO = fr.ReadLine().Equals("true",StringComparison.OrdinalIgnoreCase);
                    bool belatedOnOtherGrounds = fr.ReadLine().Equals("true", StringComparison.OrdinalIgnoreCase);
                    bool lateFees = fr.ReadLine().Equals("true", StringComparison.OrdinalIgnoreCase);
                    bool otherReason = fr.ReadLine().Equals("true", StringComparison.OrdinalIgnoreCase);
                    string specify = fr.ReadLine();

                    string xmlPath = fr.ReadLine();
                    string signaturePath = fr.ReadLine();
                    string P1 = fr.ReadLine();
                    string P2 = fr.ReadLine();
                    string P3 = fr.ReadLine();
                    string P4 = fr.ReadLine();
                    string P5 = fr.ReadLine();
                    string P6 = fr.ReadLine();
                    string P7 = fr.ReadLine();
                    fr.Close();

                    // The browser enum is parsed from the browser name, which must match a member
                    // exactly or the parse throws.
                    _auto.Init((Automation.Browser)Enum.Parse(typeof(Automation.Browser), _Params.Browser),"",false);
                    _auto.GotoLoginUrl();
                    _auto.LoginAndGetCaptcha(id, pass, dob, "", false);
                    Thread.Sleep(2000);

                    Automation._browser.Manage().Window.Maximize();

                    // A session id read from the logged-in page is passed to the CA forms page as
                    // its ID parameter.
                    string caSessionId = _auto.GetFrmSessionId();

                    _auto.Goto("https://portal.incometaxindiaefiling.gov.in/e-Filing/OnlineForms/CommonFormsHomeLinkCA.html?ID=" +
                               caSessionId);

                    _auto.TypeById("panOfAssessee", pan);
                    _auto.TypeById("CommonFormsLinkCA_formBean_caPanNumber", caPan);

                    // The form name is sent to two dropdown ids and the mode value to both "mode "
                    // and "mode", so one call sequence covers both ids.
                    Automation.DropDownById("UploadForms_formDetailsBean_formName", formName);
                    Automation.DropDownById("formType", formName);
                    Automation.DropDownById("mode ", "OF");
                    Automation.DropDownById("mode", "OF");
                    // Only the first letter of the filing type is used. For example, "Revised"
                    // gives "R", which also turns on the reason checkboxes. An empty filing type
                    // makes Substring throw.
                    Automation.DropDownById("filingType", filingType.Substring(0, 1));
                    Automation.DropDownById("finYear", ass);

                    if (filingType.Substring(0, 1) == "R")
                    {
                        if (belatedInitiatedByAO)
                            _auto.ClickById("reasons-1");
                        if (belatedOnOtherGrounds)
                            _auto.ClickById("reasons-2");
                        if (lateFees)
                            _auto.ClickById("reasons-3");
                        if (otherReason)
                        {
                            _auto.ClickById("reasons-4");
                            _auto.TypeById("description", specify);
                        }
                    }

                  
                    _auto.ClickById("UpdateContactDtls_0");
                    Thread.Sleep(1000);

                   // Typing a path into a file input selects that file for upload.
                   _auto.TypeById("UploadOfflineFormsAsyncCA_uploadFile", xmlPath);
                    _auto.TypeById("UploadOfflineFormsAsyncCA_uploadSignature", signaturePath);

                    // Which attachments are typed depends on the form: FORM3CB and FORM3CA use P1
                    // to P4, FORM10BB uses P5 to P7, and FORM29B uses P1 and P2. Any other form
                    // name adds no attachments.
                    switch (formName)
                    {
                        case "FORM3CB":
                        case "FORM3CA":
                            _auto.TypeById("UploadOfflineFormsAsyncCA_formAttachements_balanceSheet_attachment", P1);
                            _auto.TypeById("UploadOfflineFormsAsyncCA_formAttachements_profitLossStatement_attachment", P2);
                            _auto.TypeById("UploadOfflineFormsAsyncCA_formAttachements_costAuditReport_attachment", P3);
                            _auto.TypeById("UploadOfflineFormsAsyncCA_formAttachements_otherReport_attachment", P4);
                            break;
                        case "FORM10BB":
                            _auto.TypeById("UploadOfflineFormsAsyncCA_formAttachements_profitLossAccount_attachment", P5);
                            _auto.TypeById("UploadOfflineFormsAsyncCA_formAttachements_balanceSheet10BB_attachment", P6);
                            _auto.TypeById("UploadOfflineFormsAsyncCA_formAttachements_miscellaneous_attachment", P7);
                            break;
                        case "FORM29B":
                            _auto.TypeById("UploadOfflineFormsAsyncCA_formAttachements_slNo9PartA_attachment", P1);
                            _auto.TypeById("UploadOfflineFormsAsyncCA_formAttachements_slNo10PartA_attachment", P2);
                            break;
                    }

                    // The process exits as soon as the fields are filled.
                    Environment.Exit(0);
                }
                else if (AutoType==AutomationType.UploadTds)
                {
                    if (_Params.Browser.Contains("Chrome"))
                    {
                        _auto = new Automation();
                        _auto.Init(Automation.Browser.Chrome, "",false);
                        _auto.GotoLoginUrl();

                        // The parameter file lines, in order, are: id, password, TAN, assessment
                        // year, deductor type, preparer type, return type, task id, share, then
                        // the captcha setting.
                        StreamReader fr = File.OpenText(_Params.ParamsFile);
                        string id = fr.ReadLine();
                        string pass = fr.ReadLine();
                        string tanNumber = fr.ReadLine();
                        string assessmentYear = fr.ReadLine();
                        string typeOfDeductor = fr.ReadLine();
                        string preparerType = fr.ReadLine();
                        string returnType = fr.ReadLine();
                        string taskId = "";
                        try
                        {
                            taskId = fr.ReadLine();
                        }
                        catch { }

                        // An empty or missing task-id line falls back to "token.txt".
                        if (string.IsNullOrEmpty(taskId))
                        {
                            taskId = "token.txt";
                        }
                        string share=fr.ReadLine();                        
                        string capChar = fr.ReadLine();
                        fr.Close();

                        string inputFilePath = _Params.InputFile;
                        string outputZipFile = _Params.OutputFile;

                        _auto.LoginAndWaitForCaptcha(id, pass, "");
                        _auto.UploadTds(id,tanNumber, assessmentYear, typeOfDeductor, preparerType, returnType, inputFilePath, outputZipFile, taskId,share,capChar);
                    }
                }
                else if (AutoType==AutomationType.RegisterSignatureAtItd)
                {
                    if (_Params.Browser.Contains("Chrome"))
                    {
                        _auto = new Automation();                        
                        _auto.Init(Automation.Browser.Chrome,"",false);
                        _auto.GotoLoginUrl();
                        // Logs in with user id and password but no DOB, then registers the
                        // signature file the signer just wrote.
                        _auto.LoginAndWaitForCaptcha(_Params.UserId, _Params.Password,"");
                        _auto.RegisterSignature(_Params.OutputFile);
                    }
                }
                else if (AutoType==AutomationType.ResetPassword)
                {
                    // The browser name is parsed before the Chrome check, so a name that is not an
                    // Automation.Browser member throws even when this branch would otherwise be
                    // skipped.
                    var bname = (Automation.Browser)Enum.Parse(typeof(Automation.Browser), _Params.Browser);
                    if (_Params.Browser.Contains("Chrome"))
                    {
                        _auto = new Automation();
                        _auto.Init(bname, "", false);
                        // Password reset starts at the reset page without logging in, and the
                        // signer's output file is passed along.
                        _auto.Goto("https://www1.incometaxindiaefiling.gov.in/e-FilingGS/ResetPassword/UserIDCapturePage.html");
                        _auto.ResetPassword(_Params.UserId, _Params.OutputFile);
                    }
                }
                else if (AutoType==AutomationType.RegisterSignatureAtItdPan)
                {
                    if (_Params.Browser.Contains("Chrome"))
                    {
                        _auto = new Automation();
                        _auto.Init(Automation.Browser.Chrome, "",false);
                        _auto.GotoLoginUrl();
                        // Same as the RegisterSignatureAtItd flow, except that the login also
                        // passes the DOB.
                        _auto.LoginAndWaitForCaptcha(_Params.UserId, _Params.Password, _Params.Dob);
                        _auto.RegisterSignature(_Params.OutputFile);
                    }
                }
                else if (AutoType==AutomationType.ItdReinEfile)
                {
                    // Needs "ChromeI" in the name, not just "Chrome".
                    if (_Params.Browser.Contains("ChromeI"))
                    {
                        _auto = new Automation();
                        _auto.Init(Automation.Browser.ChromeI,"",false);
                        _auto.GotoLoginUrl();

                        // The password is the third line here, after the TAN, unlike the other
                        // parameter files.
                        StreamReader fr = File.OpenText(_Params.ParamsFile);
                        string id = fr.ReadLine();
                        string tan = fr.ReadLine();
                        string pass = fr.ReadLine();
                        fr.Close();

                        string inputFilePath = _Params.InputFile;
                        string outputFile = _Params.OutputFile;

                        // The TAN goes in as the fourth login argument, and the DOB is left empty.
                        _auto.LoginAndGetCaptcha(id, pass, "",tan, false);
                        _auto.ItdReinEfile(inputFilePath, outputFile);
                    }
                }
            }
            #endregion

            // Reached when no browser flow ran or when a flow returned normally, and ends the
            // process.
            Environment.Exit(0);
        }
        
        
       

        
        /// <summary>
        /// True for Windows version 5.1 or 5.2 (for example 5.1 gives true), false for 6.x and
        /// later.
        /// </summary>
        private static bool IsWinXP()
        {
            var v = Environment.OSVersion;
            return v.Version.Major == 5 && v.Version.Minor >= 1;
        }



        private void btnProceed_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reads the 64-bit registry view under HKLM. The CurrentVersion value names a subkey whose
        /// JavaHome value is the result, so CurrentVersion "1.8" leads to subkey "...\1.8". Any
        /// failure, including a missing key, falls back to the JAVA_HOME variable, which may be
        /// null.
        /// </summary>
        private static string GetJavaInstallationPath()
        {
            try
            {
                string environmentPath;
                string javaKey = "SOFTWARE\\JavaSoft\\Java Runtime Environment";


                using (
                    Microsoft.Win32.RegistryKey rk =
                        Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
                            Microsoft.Win32.RegistryView.Registry64).OpenSubKey(javaKey))
                {
                    string currentVersion = rk.GetValue("CurrentVersion").ToString();
                    using (Microsoft.Win32.RegistryKey key = rk.OpenSubKey(currentVersion))
                    {
                        environmentPath = key.GetValue("JavaHome").ToString();
                    }
                }
                return environmentPath;
            }

            catch
            {
                return Environment.GetEnvironmentVariable("JAVA_HOME");
            }
        }

        
        private void btnRefreshCaptcha_Click(object sender, EventArgs e)
        {

        }

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid columns bind by DataPropertyName to the CertStore properties Subject, Serial,
        /// Issuer and Expiry. The column names Subject and Serial are the keys the cell-click
        /// handler reads. The captcha group starts hidden and Proceed starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbHard = new GroupBox();
            this.btnSelectSignature = new Button();
            this.lblSubject = new Label();
            this.label8 = new Label();
            this.lblSerial = new Label();
            this.label6 = new Label();
            this.btnRefresh = new Button();
            this.label1 = new Label();
            this.txtSearchSubject = new TextBox();
            this.dataGridView1 = new DataGridView();
            this.Subject = new DataGridViewTextBoxColumn();
            this.Serial = new DataGridViewTextBoxColumn();
            this.Issuer = new DataGridViewTextBoxColumn();
            this.ExpirationDate = new DataGridViewTextBoxColumn();
            this.btnProceed = new Button();
            this.btnRefreshCaptcha = new Button();
            this.label21 = new Label();
            this.txtCaptcha = new TextBox();
            this.pbCaptcha = new PictureBox();
            this.lblStatus = new Label();
            this.pbProgress = new ProgressBar();
            this.gbCaptcha = new GroupBox();
            this.lblPan = new Label();
            this.gbHard.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((ISupportInitialize)(this.pbCaptcha)).BeginInit();
            this.gbCaptcha.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbHard
            // 
            this.gbHard.Controls.Add(this.lblPan);
            this.gbHard.Controls.Add(this.btnSelectSignature);
            this.gbHard.Controls.Add(this.lblSubject);
            this.gbHard.Controls.Add(this.label8);
            this.gbHard.Controls.Add(this.lblSerial);
            this.gbHard.Controls.Add(this.label6);
            this.gbHard.Controls.Add(this.btnRefresh);
            this.gbHard.Controls.Add(this.label1);
            this.gbHard.Controls.Add(this.txtSearchSubject);
            this.gbHard.Controls.Add(this.dataGridView1);
            this.gbHard.Location = new Point(9, 12);
            this.gbHard.Name = "gbHard";
            this.gbHard.Size = new Size(660, 221);
            this.gbHard.TabIndex = 8;
            this.gbHard.TabStop = false;
            this.gbHard.Text = "1. Select Hard Token For Signature File";
            // 
            // btnSelectSignature
            // 
            this.btnSelectSignature.BackColor = Color.White;
            this.btnSelectSignature.FlatStyle = FlatStyle.Flat;
            this.btnSelectSignature.Location = new Point(476, 189);
            this.btnSelectSignature.Name = "btnSelectSignature";
            this.btnSelectSignature.Size = new Size(176, 26);
            this.btnSelectSignature.TabIndex = 14;
            this.btnSelectSignature.Text = "Select Signature";
            this.btnSelectSignature.UseVisualStyleBackColor = false;
            this.btnSelectSignature.Click += new EventHandler(this.btnSelectSignature_Click);
            // 
            // lblSubject
            // 
            this.lblSubject.Location = new Point(58, 194);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new Size(178, 17);
            this.lblSubject.TabIndex = 13;
            this.lblSubject.Text = "-";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(6, 194);
            this.label8.Name = "label8";
            this.label8.Size = new Size(46, 13);
            this.label8.TabIndex = 12;
            this.label8.Text = "Subject:";
            // 
            // lblSerial
            // 
            this.lblSerial.Location = new Point(301, 194);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Size = new Size(98, 13);
            this.lblSerial.TabIndex = 11;
            this.lblSerial.Text = "-";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(242, 194);
            this.label6.Name = "label6";
            this.label6.Size = new Size(53, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Serial No:";
            // 
            // btnRefresh
            // 
            this.btnRefresh.BackColor = Color.White;
            this.btnRefresh.FlatStyle = FlatStyle.Flat;
            this.btnRefresh.Location = new Point(357, 15);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new Size(150, 23);
            this.btnRefresh.TabIndex = 6;
            this.btnRefresh.Text = "Refresh Token List";
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(83, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Search Subject:";
            // 
            // txtSearchSubject
            // 
            this.txtSearchSubject.Location = new Point(95, 16);
            this.txtSearchSubject.Name = "txtSearchSubject";
            this.txtSearchSubject.Size = new Size(256, 20);
            this.txtSearchSubject.TabIndex = 1;
            this.txtSearchSubject.TextChanged += new EventHandler(this.txtSearchSubject_TextChanged);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.Subject,
            this.Serial,
            this.Issuer,
            this.ExpirationDate});
            this.dataGridView1.Location = new Point(5, 42);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.Size = new Size(647, 143);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellClick += new DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            // 
            // Subject
            // 
            this.Subject.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Subject.DataPropertyName = "Subject";
            this.Subject.HeaderText = "Subject";
            this.Subject.Name = "Subject";
            this.Subject.ReadOnly = true;
            // 
            // Serial
            // 
            this.Serial.DataPropertyName = "Serial";
            this.Serial.HeaderText = "Serial";
            this.Serial.Name = "Serial";
            this.Serial.ReadOnly = true;
            // 
            // Issuer
            // 
            this.Issuer.DataPropertyName = "Issuer";
            this.Issuer.HeaderText = "Issuer";
            this.Issuer.Name = "Issuer";
            this.Issuer.ReadOnly = true;
            // 
            // ExpirationDate
            // 
            this.ExpirationDate.DataPropertyName = "Expiry";
            this.ExpirationDate.HeaderText = "Expiration Date";
            this.ExpirationDate.Name = "ExpirationDate";
            this.ExpirationDate.ReadOnly = true;
            // 
            // btnProceed
            // 
            this.btnProceed.BackColor = Color.White;
            this.btnProceed.Enabled = false;
            this.btnProceed.FlatStyle = FlatStyle.Flat;
            this.btnProceed.Location = new Point(478, 43);
            this.btnProceed.Name = "btnProceed";
            this.btnProceed.Size = new Size(176, 26);
            this.btnProceed.TabIndex = 9;
            this.btnProceed.Text = "Proceed";
            this.btnProceed.UseVisualStyleBackColor = false;
            this.btnProceed.Click += new EventHandler(this.btnProceed_Click);
            // 
            // btnRefreshCaptcha
            // 
            this.btnRefreshCaptcha.BackColor = Color.White;
            this.btnRefreshCaptcha.FlatStyle = FlatStyle.Flat;
            this.btnRefreshCaptcha.Font = new Font("Microsoft Sans Serif", 9F);
            this.btnRefreshCaptcha.Location = new Point(222, 19);
            this.btnRefreshCaptcha.Name = "btnRefreshCaptcha";
            this.btnRefreshCaptcha.Size = new Size(76, 50);
            this.btnRefreshCaptcha.TabIndex = 34;
            this.btnRefreshCaptcha.Text = "Refresh Captcha";
            this.btnRefreshCaptcha.UseVisualStyleBackColor = false;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label21.Location = new Point(447, 16);
            this.label21.Name = "label21";
            this.label21.Size = new Size(87, 15);
            this.label21.TabIndex = 32;
            this.label21.Text = "Enter Captcha:";
            // 
            // txtCaptcha
            // 
            this.txtCaptcha.Location = new Point(537, 15);
            this.txtCaptcha.Name = "txtCaptcha";
            this.txtCaptcha.Size = new Size(117, 20);
            this.txtCaptcha.TabIndex = 31;
            // 
            // pbCaptcha
            // 
            this.pbCaptcha.BackColor = Color.Transparent;
            this.pbCaptcha.Location = new Point(9, 19);
            this.pbCaptcha.Name = "pbCaptcha";
            this.pbCaptcha.Size = new Size(207, 50);
            this.pbCaptcha.TabIndex = 30;
            this.pbCaptcha.TabStop = false;
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new Point(11, 321);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(658, 18);
            this.lblStatus.TabIndex = 40;
            this.lblStatus.Text = "Status:";
            this.lblStatus.TextAlign = ContentAlignment.MiddleCenter;
            this.lblStatus.Visible = false;
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new Point(9, 340);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new Size(657, 26);
            this.pbProgress.Style = ProgressBarStyle.Marquee;
            this.pbProgress.TabIndex = 39;
            this.pbProgress.Visible = false;
            // 
            // gbCaptcha
            // 
            this.gbCaptcha.Controls.Add(this.btnRefreshCaptcha);
            this.gbCaptcha.Controls.Add(this.btnProceed);
            this.gbCaptcha.Controls.Add(this.label21);
            this.gbCaptcha.Controls.Add(this.txtCaptcha);
            this.gbCaptcha.Controls.Add(this.pbCaptcha);
            this.gbCaptcha.Location = new Point(9, 239);
            this.gbCaptcha.Name = "gbCaptcha";
            this.gbCaptcha.Size = new Size(660, 79);
            this.gbCaptcha.TabIndex = 15;
            this.gbCaptcha.TabStop = false;
            this.gbCaptcha.Text = "2. Enter Captcha and Click Proceed";
            this.gbCaptcha.Visible = false;
            // 
            // lblPan
            // 
            this.lblPan.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblPan.Location = new Point(513, 19);
            this.lblPan.Name = "lblPan";
            this.lblPan.Size = new Size(139, 18);
            this.lblPan.TabIndex = 41;
            this.lblPan.Text = "-";
            this.lblPan.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // FrmGenSignature
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.LightSteelBlue;
            this.ClientSize = new Size(676, 371);
            this.Controls.Add(this.gbCaptcha);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.gbHard);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FrmGenSignature";
            this.Text = "Generate Signature File";
            this.Load += new EventHandler(this.frmCaptcha_Load);
            this.gbHard.ResumeLayout(false);
            this.gbHard.PerformLayout();
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            ((ISupportInitialize)(this.pbCaptcha)).EndInit();
            this.gbCaptcha.ResumeLayout(false);
            this.gbCaptcha.PerformLayout();
            this.ResumeLayout(false);
        }

        private GroupBox gbHard;
        private Label lblSubject;
        private Label label8;
        private Label lblSerial;
        private Label label6;
        private Button btnRefresh;
        private Label label1;
        private TextBox txtSearchSubject;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn Subject;
        private DataGridViewTextBoxColumn Serial;
        private DataGridViewTextBoxColumn Issuer;
        private DataGridViewTextBoxColumn ExpirationDate;
        private Button btnProceed;
        private Button btnRefreshCaptcha;
        private Label label21;
        private TextBox txtCaptcha;
        private PictureBox pbCaptcha;
        private Label lblStatus;
        private ProgressBar pbProgress;
        private Button btnSelectSignature;
        private GroupBox gbCaptcha;
        private Label lblPan;
    }
}
