/*
 * Drives one complete Form 10IE filing over the portal's JSON services through the shared Chilkat
 * http object. It checks whether the form is already filed, loads any saved draft, overlays fixed
 * answers, profile data and the parameter file's sectors, then saves twice and reads back an
 * acknowledgement ID. That ID ties together the OTP request and validation, the final submit, the
 * result file and the optional PDF receipt. CheckKeyPerson runs midway for HUF profiles and can
 * end the run. Every outcome shows a message box and calls Environment.Exit(0), and retries share
 * the _tryCount field against _tryLimit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Chilkat;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;
using WebDriver = OpenQA.Selenium.IWebDriver;
using System.Windows.Forms;

namespace DorriRex.IncomeTaxNewSite
{

    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        /// <summary>
        /// userName is the login ID and is also sent as entityNum in every form request. pan is
        /// used only to find the key person when the profile is HUF. assttYear is the year as text,
        /// such as 2023. Every path ends in Environment.Exit or a rethrow, so nothing after this
        /// call runs.
        /// </summary>
        public void SaveAndOpenForm10Ie(string userName, string password, string pan, string assttYear, string paramFilePath, string resultFilePath)
        {
            // The parameter file is checked before login, so a wrong path opens no portal session.
            // The exit code is 0 here, as on every other exit, so callers learn the outcome only
            // from the result file.
            if (!File.Exists(paramFilePath))
            {
                System.Windows.Forms.MessageBox.Show("Parameter File does not exists...");
                Environment.Exit(0);
            }
            TimerStart();
            try
            {
                InitStatusWindow();
                SetStatus("Authenticating...");
                // Login comes first, because every later request goes through the same http
                // object.
                Auth(userName, password);
                SetStatus("Checking Existing Return Status...");
                // These headers stay on the shared http object for every later call, including the
                // calls made in CheckKeyPerson.
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.AutoAddHostHeader = true;
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in"); http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                SetStatus("Fetching Data...");
                string reqData;
                Chilkat.HttpResponse reqResp;
                // This retry pattern is used throughout. The request is posted up to _tryLimit
                // times, one second apart, while the response is null or not 200. After the loop
                // only a null response is treated as fatal, and a final non-200 response is parsed
                // like any other.
                _tryCount = 0;
                do
                {
                    // This asks the filed-form verification service about this year's F10IE.
                    // assttYear and userName are spliced into the JSON text unescaped, so they
                    // must not contain quotes.
                    reqData = "{\"metadata\":{\"filingType\":\"O\",\"operation\":\"save\",\"refYearType\":\"AY\",\"financialQtr\":\"0\",\"formName\":\"F10IE\",\"refYear\":\"" + assttYear + "\",\"sn\":\"filedFormVerificationService\",\"hash\":\"\"},\"data\":{\"entityNum\":\"" + userName + "\"}}";
                    reqResp = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", reqData);
                    if (reqResp == null || reqResp.StatusCode != 200) 
                    {
                        Thread.Sleep(1000);
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                } while (true);
                if (reqResp == null || (reqResp.StatusCode != 200 && !reqResp.BodyStr.Contains("invalidData")))
                {
                    System.Windows.Forms.MessageBox.Show("Error in fetching data...Try again...");
                    Environment.Exit(0);
                }
                // Any successful body without the text invalidData is taken as an existing filing. data.arn
                // and data.submittedDate are written to the result file as two lines, ARN first
                // and date second, and the run ends.
                if (!reqResp.BodyStr.Contains("invalidData"))
                {
                    string arn = JObject.Parse(reqResp.BodyStr).GetValue("data")["arn"].ToString();
                    string submittedDate = JObject.Parse(reqResp.BodyStr).GetValue("data")["submittedDate"].ToString();
                    System.Windows.Forms.MessageBox.Show("Return is already submitted on " + submittedDate + ". ARN:" + arn);
                    File.WriteAllText(resultFilePath, arn + Environment.NewLine + submittedDate);
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // The same retry pattern now fetches the current form contents with operation get.
                // When no draft exists, the body has no data object.
                _tryCount = 0;
                do
                {
                    reqData = "{\"metadata\":{\"filingType\":\"O\",\"operation\":\"get\",\"refYearType\":\"AY\",\"financialQtr\":\"0\",\"formName\":\"F10IE\",\"refYear\":\"" + assttYear + "\",\"sn\":\"manageForm\",\"hash\":\"\",\"workList\":\"N\"},\"data\":{\"entityNum\":\"" + userName + "\"}}";
                    reqResp = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", reqData);
                    if (reqResp == null || reqResp.StatusCode != 200) 
                    {
                        Thread.Sleep(1000);
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                } while (true);
                if (reqResp == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in fetching data...Try again...");
                    Environment.Exit(0);
                }
                var jsonData = JsonConvert.DeserializeObject<Form10IeSaveRequest>(reqResp.BodyStr);
                // A blank data object stands in for a missing draft, so the assignments below can
                // run.
                if (jsonData.data == null) jsonData.data = new Form10IeSaveRequestData();
                // These fixed values overwrite whatever the draft held, so a re-run always sends
                // the same answers.
                jsonData.data.jurisdiction = "JUR";
                // The full name joins the first, middle and last parts. With first A, middle B and
                // last C it gives A B C.
                jsonData.data.nameOfIndividual1 = jsonData.data.entityFirstName + (" " + jsonData.data.entityMidName).NullSafe() + " " + jsonData.data.entityLastName;
                jsonData.data.pan1 = jsonData.data.entityNumber;
                jsonData.data.incomeUnderHeadProfitOrGains = "Y";
                jsonData.data.unitInIFSC = "N";
                jsonData.data.optionExercised = "N";
                jsonData.data.optionExercisedName = jsonData.data.entityFirstName + " " + jsonData.data.entityLastName;                
                // For HUF, the person named here is the pc name rather than the entity's own name.
                // This name also becomes signeeName below.
                if (jsonData.data.userRoleCd == "HUF") jsonData.data.optionExercisedName = jsonData.data.pcFirstName + " " + jsonData.data.pcLastName;
                jsonData.data.onBehalfOfName = jsonData.data.entityFirstName + " " + jsonData.data.entityLastName;
                // This must run before pan2 is chosen. For HUF it ends the process when the key
                // person with the given pan is missing or has no designation.
                CheckKeyPerson(jsonData.data.userRoleCd, pan);
                // pan2 is later sent as verifPan for OTP validation and as verifiedBy on the
                // receipt. It takes the first of pcPan, userPan and entityNumber that is set.
                if (jsonData.data.pcPan.IsNotNull()) jsonData.data.pan2 = jsonData.data.pcPan;
                else if (jsonData.data.userPan.IsNotNull()) jsonData.data.pan2 = jsonData.data.userPan;
                else jsonData.data.pan2 = jsonData.data.entityNumber;
                jsonData.data.iDeclaration = true;
                jsonData.data.understandingDeclaration = true;
                // Only the IND and HUF role codes get past this point. Any other role ends the run
                // after logout.
                if (jsonData.data.userRoleCd == "IND")
                {
                    jsonData.data.understandingDeclarationAs = "me";
                    jsonData.data.signeeDesignation = "Individual";
                }                
                else if (jsonData.data.userRoleCd == "HUF") jsonData.data.understandingDeclarationAs = "Karta";
                else
                {
                    System.Windows.Forms.MessageBox.Show("Only Individual and HUF option is enabled.");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                jsonData.data.conditionsSatisfiedByCheckbox = true;
                // When conditionsSatisfiedAs is still empty, it falls back to pcDesig and then to
                // the taxpayer category code.
                if (jsonData.data.conditionsSatisfiedAs.IsNull()) jsonData.data.conditionsSatisfiedAs = jsonData.data.pcDesig;
                if (jsonData.data.conditionsSatisfiedAs.IsNull()) jsonData.data.conditionsSatisfiedAs = jsonData.data.entityTaxPayerCatgCd;
                jsonData.data.signeeName = jsonData.data.optionExercisedName;
                jsonData.data.signedPlace = _ipAddress;
                jsonData.data.signedDate = DateTime.Now.ToString("yyyy-MM-dd");
                // One comma-joined address feeds all three address fields. Empty parts keep their
                // separators, so a missing second line shows as ", , ".
                string completeAddress = jsonData.data.entityAddrLine1Txt + ", " + jsonData.data.entityAddrLine2Txt + ", " + jsonData.data.entityPostofficeDesc + ", " + jsonData.data.entityLocalityDesc + ", " + jsonData.data.entityDistrictDesc + ", " + jsonData.data.entityPinCd + ", " + jsonData.data.entityStateDesc + ", " + jsonData.data.entityCountryName;
                jsonData.data.companyFullAddress = completeAddress;
                jsonData.data.signatoryFullAddress = completeAddress;
                jsonData.data.registeredFullAddress = completeAddress;
                jsonData.data.panel1flag = true;
                jsonData.data.panel2flag = true;
                jsonData.data.panel3flag = true;
                jsonData.data.panel4flag = true;
                jsonData.data.panel1Fl = true;
                jsonData.data.panel2Fl = true;
                jsonData.data.panel3Fl = true;
                jsonData.data.panel4Fl = true;
                jsonData.data.panel1Save = false;
                jsonData.data.panel2Save = false;
                jsonData.data.panel3Save = false;
                jsonData.data.panel4Save = false;
                // The nested addresses and sector lists are replaced with empty ones. Sectors from
                // an earlier draft are therefore dropped, and only the parameter file's sectors
                // are sent.
                jsonData.data.form10ieResidenceAddress = new Form10ieresidenceaddress();
                jsonData.data.form10ieRegisteredAddress = new Form10ieregisteredaddress();
                jsonData.data.form10ieSigneeAddress = new Form10iesigneeaddress();
                jsonData.data.form10ieIfscDetails = new object[] { };
                jsonData.data.form10ieSectorDetails = new List<Form10iesectordetails>();

                // Each line has the form key^value. Keys not matched below and blank lines are
                // ignored. A matched key with no ^ throws IndexOutOfRangeException, which reaches
                // the outer catch.
                StreamReader str = new StreamReader(paramFilePath);
                string fileData = str.ReadToEnd();
                // Lines must end in the platform newline, which is CR LF on Windows. A file with
                // bare LF endings is read as a single line, so only its first key is recognised.
                string[] lines = fileData.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                for (int i1 = 0; i1 < lines.Length; i1++)
                {
                    string line = lines[i1];
                    var splitData = line.Split('^');
                    string column = splitData[0];
                    switch (column)
                    {
                        case "sector":
                            jsonData.data.sector = splitData[1];
                            break;
                        case "doHerebyDropdown":
                            jsonData.data.doHerebyDropdown = splitData[1];
                            break;
                        case "optionReferredYear":
                            jsonData.data.optionReferredYear = splitData[1];
                            break;
                        // The value has the form sector,subSector, and sub-sectors are grouped by
                        // sector. Lines S1,A then S1,B then S2,C give two sector entries: S1
                        // holding A and B, and S2 holding C.
                        case "form10ieSubSectorDetails":
                            var sectorDetails = new Form10iesectordetails();
                            string[] data = splitData[1].Split(',');
                            // The lookup matches on the exact sector text, so a differing case or
                            // extra space starts a separate sector entry.
                            Form10iesectordetails temp = jsonData.data.form10ieSectorDetails.FirstOrDefault(a => a.sector == data[0]);
                            if (temp == null || temp.sector.IsNull())
                            {
                                sectorDetails.form10IEDtlsFK = "";
                                sectorDetails.form10IESectorPK = "";
                                sectorDetails.selectedCheckbox1 = "";
                                sectorDetails.sector = data[0];
                                sectorDetails.form10ieSubSectorDetails = new List<Form10iesubsectordetails>();
                                sectorDetails.form10ieSubSectorDetails.Add(new Form10iesubsectordetails
                                {
                                    sector = data[0],
                                    subSector = data[1],
                                    subSectorTemp = "",
                                    selectedCheckbox2 = "",
                                    form10IESectorFK = ""
                                });
                                jsonData.data.form10ieSectorDetails.Add(sectorDetails);
                            }
                            else
                            {
                                temp.form10ieSubSectorDetails.Add(new Form10iesubsectordetails
                                {
                                    sector = data[0],
                                    subSector = data[1],
                                    subSectorTemp = "",
                                    selectedCheckbox2 = "",
                                    form10IESectorFK = ""
                                });
                            }
                            break;
                    }
                }
                str.Close();

                // The jurisdiction lookup is tried only once, with no retry. Its officer and range
                // codes fill the entityJursd fields, which the second save copies again under
                // other names.
                reqData = "{\"serviceName\":\"jurisdictionDetailsService\"}";
                reqResp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", reqData);
                if (reqResp == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in fetching Jurisdiction Details...Try again...");
                    Environment.Exit(0);
                }
                var jurisdictionData = JsonConvert.DeserializeObject<JurisdictionDetails>(reqResp.BodyStr);

                // Convert.ToInt32 turns a null value into 0 and throws on non-numeric text, which
                // the outer catch rethrows.
                jsonData.data.entityJursdAoNbr = Convert.ToInt32(jurisdictionData.aoNo);
                jsonData.data.entityJursdAreaCode = jurisdictionData.areaCd;
                jsonData.data.entityJursdAoTypeCode = jurisdictionData.aoType;
                jsonData.data.entityJursdRangeCode = Convert.ToInt32(jurisdictionData.rangeCd);

                // Fresh metadata replaces whatever came back from the get. Operation save with
                // preview N makes this the first save.
                jsonData.metadata = new Form10IeSaveRequestMetadata();
                jsonData.metadata.filingType = "O";
                jsonData.metadata.refYearType = "AY";
                jsonData.metadata.financialQtr = "0";
                jsonData.metadata.refYear = assttYear.INullSafe();
                jsonData.metadata.subMode = "";
                jsonData.metadata.formName = "F10IE";
                jsonData.metadata.preview = "N";
                jsonData.metadata.returnUrl = "";
                jsonData.metadata.ackId = "";
                jsonData.metadata.workList = "N";
                jsonData.metadata.hash = "";
                jsonData.metadata.operation = "save";
                jsonData.metadata.sn = "manageForm";

                // Nulls are serialised and then each null token is swapped for an empty string
                // literal, so the portal receives "" where a value is missing.
                string formData = JsonConvert.SerializeObject(jsonData,
                    Newtonsoft.Json.Formatting.None,
                    new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Include
                    });
                formData = formData.Replace("null", "\"\"");

                string allOk;
                Form10IeSaveRequest returnedData;
                string ackId;
                int verifyTryCount = 0;
                _tryCount = 0;
                // The outer loop runs the save, read-back, second save, EVC check and OTP request
                // in order. A continue anywhere inside it starts again at the first post, which by
                // then sends the second-save body held in formData.
                do
                {
                    reqResp = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", formData);
                    if (reqResp == null || reqResp.StatusCode != 200) 
                    {
                        Thread.Sleep(1000);
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    if (reqResp == null)
                    {
                        System.Windows.Forms.MessageBox.Show("Error in fetching data...Try again...");
                        Environment.Exit(0);
                    }
                    // allOk is read as text, so a JSON true comes back as True. Only a value equal
                    // to False, ignoring case, stops the run, and the portal's body is then shown
                    // as is.
                    allOk = JObject.Parse(reqResp.BodyStr).GetValue("allOk").ToString();
                    if (allOk.Equals("False", StringComparison.CurrentCultureIgnoreCase))
                    {
                        System.Windows.Forms.MessageBox.Show(reqResp.BodyStr);
                        LogOutHttp();
                        Environment.Exit(0);
                    }

                    // The form is read back after the save with the same get request as before.
                    _tryCount = 0;
                    do
                    {
                        reqData = "{\"metadata\":{\"filingType\":\"O\",\"operation\":\"get\",\"refYearType\":\"AY\",\"financialQtr\":\"0\",\"formName\":\"F10IE\",\"refYear\":\"" + assttYear + "\",\"sn\":\"manageForm\",\"hash\":\"\",\"workList\":\"N\"},\"data\":{\"entityNum\":\"" + userName + "\"}}";
                        reqResp = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", reqData);
                        if (reqResp == null || reqResp.StatusCode != 200) 
                        {
                            Thread.Sleep(1000);
                            _tryCount++;
                            if (_tryCount < _tryLimit) continue;
                        }
                        break;
                    } while (true);
                    if (reqResp == null)
                    {
                        System.Windows.Forms.MessageBox.Show("Error in fetching data...Try again...");
                        Environment.Exit(0);
                    }
                    allOk = JObject.Parse(reqResp.BodyStr).GetValue("allOk").ToString();
                    if (allOk.Equals("False", StringComparison.CurrentCultureIgnoreCase))
                    {
                        System.Windows.Forms.MessageBox.Show(reqResp.BodyStr);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    returnedData = JsonConvert.DeserializeObject<Form10IeSaveRequest>(reqResp.BodyStr);
                    // The run stops when either the sector count or the first sector's
                    // sub-sector count differs from what was sent. First() is reached only when the
                    // sector counts match and are not zero.
                    if (jsonData.data.form10ieSectorDetails.Count != returnedData.data.form10ieSectorDetails.Count ||
                        (jsonData.data.form10ieSectorDetails.Count > 0 && jsonData.data.form10ieSectorDetails.First().form10ieSubSectorDetails.Count != returnedData.data.form10ieSectorDetails.First().form10ieSubSectorDetails.Count))
                    {
                        System.Windows.Forms.MessageBox.Show("Data not saved properly...Try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    // This is the second save of the read-back form. Its metadata is rebuilt with
                    // preview Y and a return URL, and its response carries the acknowledgement ID.
                    returnedData.metadata = new Form10IeSaveRequestMetadata();
                    returnedData.metadata.filingType = "O";
                    returnedData.metadata.refYearType = "AY";
                    returnedData.metadata.financialQtr = "0";
                    returnedData.metadata.refYear = assttYear.INullSafe();
                    returnedData.metadata.subMode = "";
                    returnedData.metadata.formName = "F10IE";
                    returnedData.metadata.preview = "Y";
                    returnedData.metadata.returnUrl = "dashboard/fileIncomeTaxForm/F10IE";
                    returnedData.metadata.ackId = "";
                    returnedData.metadata.workList = "N";
                    returnedData.metadata.hash = "";
                    returnedData.metadata.operation = "save";
                    returnedData.metadata.sn = "manageForm";
                    // The jurisdiction codes stored under the entityJursd names are repeated under
                    // areaCode, aoType, rangeCode and aoNumber for this save.
                    returnedData.data.areaCode = returnedData.data.entityJursdAreaCode;
                    returnedData.data.aoType = returnedData.data.entityJursdAoTypeCode;
                    returnedData.data.rangeCode = returnedData.data.entityJursdRangeCode;
                    returnedData.data.aoNumber = returnedData.data.entityJursdAoNbr;
                    
                    formData =JsonConvert.SerializeObject(returnedData,
                        Newtonsoft.Json.Formatting.None,
                        new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Include
                        });
                    formData = formData.Replace("null", "\"\"");

                    // The EVC and OTP calls below count their failures in verifyTryCount, which
                    // the outer loop does not reset.
                    _tryCount = 0;
                    do
                    {
                        reqResp = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", formData);
                        if (reqResp == null || reqResp.StatusCode != 200) 
                        {
                            Thread.Sleep(1000);
                            _tryCount++;
                            if (_tryCount < _tryLimit) continue;
                        }
                        break;
                    } while (true);
                    if (reqResp == null)
                    {
                        System.Windows.Forms.MessageBox.Show("Error in saving data...Try again...");
                        Environment.Exit(0);
                    }
                    allOk = JObject.Parse(reqResp.BodyStr).GetValue("allOk").ToString();
                    if (allOk.Equals("False", StringComparison.CurrentCultureIgnoreCase))
                    {
                        System.Windows.Forms.MessageBox.Show(reqResp.BodyStr);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    // ackId links everything that follows: OTP validation, the submit metadata,
                    // the result file and the receipt.
                    ackId = JObject.Parse(reqResp.BodyStr).GetValue("data")["ackId"].ToString();
                    SetStatus("Checking EVC status...");
                    // In the EVC status check, any message whose type is not INFO ends the run,
                    // with one desc per line. For example, one INFO and one ERROR message shows
                    // only the ERROR text.
                    reqData = "{\"serviceName\":\"verifyOtpUsingAadhar\",\"header\":{\"formName\":\"FO-091-EVERI\"}}";
                    reqResp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/getEntity", reqData);
                    // A failed status call sends control back to the top of the outer loop, which
                    // repeats the saves before trying again. The EVC and OTP calls themselves have
                    // no delay between tries.
                    if (reqResp == null || reqResp.StatusCode != 200) 
                    {
                        verifyTryCount++;
                        if (verifyTryCount < _tryLimit) continue;
                    }
                    var itrResponse = reqResp == null ? null : JsonConvert.DeserializeObject<ItrSaveResponse>(reqResp.BodyStr);
                    if (itrResponse != null && itrResponse.messages != null && itrResponse.messages.Count > 0)
                    {
                        string errorMsg = "";
                        var errors = itrResponse.messages.Where(c => c.type != "INFO").ToList();
                        if (errors.Count > 0)
                        {
                            for (int i = 0; i < errors.Count; i++)
                            {
                                errorMsg += errors[i].desc + Environment.NewLine;
                            }
                            System.Windows.Forms.MessageBox.Show("Error in Verifying OTP:" + Environment.NewLine + errorMsg);
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }
                    if (reqResp == null)
                    {
                        System.Windows.Forms.MessageBox.Show("Error in Checking EVC status...Try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    SetStatus("Requesting OTP...");
                    reqData = "{\"serviceName\":\"verifyOtpUsingAadhar\",\"header\":{\"formName\":\"FO-091-EVERI\"}}";
                    // A failed OTP request also restarts the outer loop. break is reached either
                    // on success or once verifyTryCount reaches _tryLimit.
                    reqResp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/saveEntity", reqData);
                    if (reqResp == null || reqResp.StatusCode != 200)
                    {
                        verifyTryCount++;
                        if (verifyTryCount < _tryLimit) continue;
                    }
                    break;
                } while (true);
                if (reqResp == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in requesting OTP...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // The OTP request must report status SUCCESS. Its aadhaarTxnId has to be sent
                // along with the code at validation.
                string status = JObject.Parse(reqResp.BodyStr).GetValue("status").ToString();
                if (status != "SUCCESS")
                {
                    System.Windows.Forms.MessageBox.Show("Error in generating OTP...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                string aadhaarTxnId = JObject.Parse(reqResp.BodyStr).GetValue("aadhaarTxnId").ToString();
                string aadharOtp = "";
                // InputBox returns an empty string when the user cancels, so a cancel is handled
                // the same way as an empty entry.
                aadharOtp = Microsoft.VisualBasic.Interaction.InputBox("Pl provide the Aadhaar OTP received on phone???", "Enter EVC", "");
                if (string.IsNullOrEmpty(aadharOtp))
                {
                    System.Windows.Forms.MessageBox.Show("Error in getting OTP...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                SetStatus("Validating OTP...");
                // Validation ties the OTP to pan2, the assessment year and the ackId from the
                // second save. The OTP text is spliced in unescaped.
                reqData = "{\"serviceName\":\"verifyOtpUsingAadhar\",\"verifPan\":\"" + returnedData.data.pan2 + "\",\"otp\":\"" + aadharOtp + "\",\"assessmntYr\":\"" + assttYear + "\",\"ackNum\":\"" + ackId + "\",\"moduleCode\":\"NON-ITR\",\"selectionFlag\":\"N\",\"formCd\":\"F10IE\",\"aadhaarTxnId\":\"" + aadhaarTxnId + "\",\"header\":{\"formName\":\"FO-091-EVERI\"}}";
                _tryCount = 0;
                // Validation retries follow at once with no delay, and the same OTP is sent each
                // time.
                do
                {
                    reqResp = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/validateOTP", reqData);
                    if (reqResp == null || reqResp.StatusCode != 200) 
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                } while (true);
                if (reqResp == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in validating return...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                var otpValidationResp = JsonConvert.DeserializeObject<ItrSaveResponse>(reqResp.BodyStr);
                // Messages are screened as in the EVC check, so a non-INFO message ends the run
                // before submit.
                if (otpValidationResp != null && otpValidationResp.messages != null && otpValidationResp.messages.Count > 0)
                {
                    string errorMsg = "";
                    var errors = otpValidationResp.messages.Where(c => c.type != "INFO").ToList();
                    if (errors.Count > 0)
                    {
                        for (int i = 0; i < errors.Count; i++)
                        {
                            errorMsg += errors[i].desc + Environment.NewLine;
                        }
                        System.Windows.Forms.MessageBox.Show("Error in Saving Return:" + Environment.NewLine + errorMsg);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }

                SetStatus("Submitting Form...");
                // The submit reuses the second-save body and changes only ackId, operation and
                // hash in its metadata.
                returnedData.metadata.ackId = ackId;
                returnedData.metadata.operation = "submit";
                returnedData.metadata.hash = GenerateTdsHash("", "");
                reqData = JsonConvert.SerializeObject(returnedData,
                    Newtonsoft.Json.Formatting.None,
                    new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Include
                    });
                reqData = reqData.Replace("null", "\"\"");
                _tryCount = 0;
                do
                {
                    reqResp = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", reqData);
                    if (reqResp == null || reqResp.StatusCode != 200) 
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit) continue;
                    }
                    break;
                } while (true);
                if (reqResp == null)
                {
                    System.Windows.Forms.MessageBox.Show("Error in Filing return...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                allOk = JObject.Parse(reqResp.BodyStr).GetValue("allOk").ToString();
                if (allOk.Equals("False", StringComparison.CurrentCultureIgnoreCase))
                {
                    System.Windows.Forms.MessageBox.Show(reqResp.BodyStr);
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // data.formStatus must be S. txId is only shown to the user, while the result file
                // is overwritten with the ackId alone.
                string formStatus = JObject.Parse(reqResp.BodyStr).GetValue("data")["formStatus"].ToString();
                string txnNo = JObject.Parse(reqResp.BodyStr).GetValue("data")["txId"].ToString();
                if (formStatus != "S")
                {
                    System.Windows.Forms.MessageBox.Show("Error in Submitting Form...Try again...Status:" + formStatus);
                    LogOutHttp();
                    Environment.Exit(0);
                }
                string outMsg = "Form10IE Submitted Successfully. TransactionNo:" + txnNo;
                System.Windows.Forms.MessageBox.Show(outMsg);
                File.WriteAllText(resultFilePath, ackId);
                // The receipt is optional, and answering No goes straight to logout.
                var response = System.Windows.Forms.MessageBox.Show("Download Receipt???", "Confirmation!!!", System.Windows.Forms.MessageBoxButtons.YesNo);
                if (response == DialogResult.Yes)
                {                    
                    SetStatus("Downloading Receipt,This may take time depending on traffic on server...");
                    Thread.Sleep(2000);
                    try
                    {
                        // The receipt is saved next to the result file with a .pdf extension, so
                        // result.txt becomes result.pdf.
                        string outFile = Path.ChangeExtension(resultFilePath, ".pdf");
                        // The assessment year shows as a range. For a numeric year such as 2023,
                        // the following year is cut to its last two digits, giving 2023-24.
                        // dateOfEfiling is today in dd-MMM-yyyy form.
                        reqData = "{\"formName\":\"arn\",\"data\":{\"dateOfEfiling\":\"" + DateTime.Now.ToString("dd-MMM-yyyy") + "\",\"arn\":\"" + ackId + "\",\"name\":\"" + JsonText(returnedData.data.onBehalfOfName) + "\",\"entityNum\":\"" + returnedData.data.pan1 + "\",\"address\":\"" + JsonText(returnedData.data.registeredFullAddress) + "\",\"formNo\":\"Form 10IE\",\"formdescription\":\"Application for exercise/withdrawal of option under clause (i) of sub-section (5) of section 115BAC of the Income-tax Act, 1961. This form is in compliance with rule 21AG.\",\"assessmentYear\":\"" + assttYear + "-" + (assttYear.INullSafe() + 1).ToString().Substring(2, 2) + "\",\"financialYear\":\"-\",\"financialQtr\":\"-\",\"filingType\":\"Original\",\"entityType\":\"" + returnedData.data.entityDesig + "\",\"verifiedBy\":\"" + returnedData.data.pan2 + "\"}}";
                        _tryCount = 0;
                        do
                        {
                            reqResp = http.PostJson("https://eportal.incometax.gov.in/iec/pdfweb/pdf", reqData);
                            // The download is retried while the response or its body text is
                            // missing or the status is not 200, and the raw body bytes are
                            // written as the PDF. Any
                            // exception in this block is swallowed, so a failed download never
                            // stops the logout.
                            if (reqResp == null || reqResp.StatusCode != 200 || reqResp.BodyStr.IsNull()) 
                            {
                                _tryCount++;
                                Thread.Sleep(1000);
                                SetStatus("Retry Downloading Receipt..." + (_tryCount + 1));
                                if (_tryCount < _tryLimit) continue;
                            }
                            else File.WriteAllBytes(outFile, reqResp.Body);
                            break;
                        } while (true);
                    }
                    catch
                    {
                    }
                }
                // The success path also ends the process here, so the method never returns
                // normally.
                LogOutHttp();
                Environment.Exit(0);
            }
            catch (Exception e)
            {
                // Exceptions not handled above, such as JSON parse errors, are rethrown to the
                // caller.
                throw e;
            }
        }

        /// <summary>
        /// This runs only for HUF profiles. It loads the key-person list and requires an entry
        /// whose mbrPanTan equals pan and that has a position held. Otherwise it shows a message,
        /// logs out and exits.
        /// </summary>
        void CheckKeyPerson(string profileType, string pan)
        {
            if (profileType != "HUF") return;
            string reqData;
            Chilkat.HttpResponse reqResp;
            // _tryCount is not reset here, so the retries left depend on the count the caller's
            // last loop ended with.
            do
            {
                reqData = "{\"serviceName\":\"keyPersonDetailService\"}";
                reqResp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/getEntity", reqData);
                if (reqResp == null || reqResp.StatusCode != 200) 
                {
                    Thread.Sleep(1000);
                    _tryCount++;
                    if (_tryCount < _tryLimit) continue;
                }
                break;
            } while (true);
            if (reqResp == null)
            {
                System.Windows.Forms.MessageBox.Show("Error in fetching data for KeyPerson Info...Try again...");
                LogOutHttp();
                Environment.Exit(0);
            }
            // The body must be a JSON array of key persons. Exists and FirstOrDefault use the same
            // exact, case-sensitive PAN match.
            var keyMasterData = JsonConvert.DeserializeObject<List<KeyPersonMaster>>(reqResp.BodyStr);
            var exists = keyMasterData.Exists(delegate (KeyPersonMaster temp)
                    {
                        return temp.mbrPanTan == pan;
                    }); if (!exists)
            {
                System.Windows.Forms.MessageBox.Show("Key Person with PAN " + pan + " does not exists. Kindly update profile.");
                LogOutHttp();
                Environment.Exit(0);
            }
            var keyMaster = keyMasterData.FirstOrDefault(delegate (KeyPersonMaster temp)
                    {
                        return temp.mbrPanTan == pan;
                    });
            // A missing designation always ends the run. With Yes, the key person is first updated
            // to position MBR by a PUT, and the user must then start the filing again.
            if (keyMaster.positionHeld.IsNull())
            {
                System.Windows.Forms.MessageBox.Show("Key Person with PAN " + pan + " does not contain Designation/Position Held. Kindly update profile at ITD website.");
                var response = System.Windows.Forms.MessageBox.Show("Would you like to make PAN-" + pan + " as Designation-Member ???", "Confirmation !!!", System.Windows.Forms.MessageBoxButtons.YesNo);
                if (response == System.Windows.Forms.DialogResult.Yes)
                {
                    string reqDataVal = "{\"serviceName\":\"keyPersonDetailService\",\"mbrPanTan\":\"" + pan + "\",\"profileMbrId\":\"" + keyMaster.profileMbrId + "\",\"positionHeld\":\"MBR\"}";
                    // PutText sends the JSON with the utf-8 charset and the application/json
                    // content type, without MD5 or gzip.
                    string respVal = http.PutText("https://eportal.incometax.gov.in/iec/servicesapi/auth/updateEntity", reqDataVal, "utf-8", "application/json", false, false);
                    System.Windows.Forms.MessageBox.Show("KeyPerson has been set as Member Designation. Automation will logout. Kindly try filing again...");
                }
                LogOutHttp();
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Returns value escaped for use inside a JSON string literal, without the quotes.
        /// </summary>
        private static string JsonText(string value)
        {
            if (value == null) return "";
            string quoted = JsonConvert.ToString(value);
            return quoted.Substring(1, quoted.Length - 2);
        }
    }
}
