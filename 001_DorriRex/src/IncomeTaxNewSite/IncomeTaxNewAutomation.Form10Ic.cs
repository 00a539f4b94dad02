/*
 * Files a company's tax-regime option form through the portal's JSON services and ends the process
 * when it finishes. A single method drives the whole run on the shared http session. It logs in
 * and checks whether a filing already exists. It then reads the form's master data and overlays
 * values from a caret-separated parameter file. It saves twice, the second time in preview mode,
 * which returns an acknowledgement id. The same id is then used for Aadhaar OTP verification,
 * final submission and the receipt request. _tryCount is shared by every retry loop, so each loop
 * resets it to 0 before use.
 */
namespace DorriRex.IncomeTaxNewSite
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.Diagnostics;
    using Chilkat;
    using System.IO;
    using System.Drawing.Printing;
    using System.Threading;
    using Ionic.Zip;
    using Microsoft.VisualBasic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        /// <summary>
        /// Runs the whole filing in one fixed order and never returns normally: every path ends in
        /// Environment.Exit(0) or in an exception passed to the caller. On success resultFilePath
        /// holds the acknowledgement id. If an earlier filing is found, it holds that filing's ARN
        /// and submitted date on two lines instead. The preview and the receipt are both written
        /// beside it with a .pdf extension. userName is sent as entityNum, and assttYear is sent as
        /// the reference and assessment year of the requests.
        /// </summary>
        public void SaveAndOpenForm10Ic(string userName, string password, string pan, string assttYear, string paramFilePath, string resultFilePath)
        {
            // The parameter file is the only source of sector, address and label data, so a
            // missing file ends the process before anything is sent.
            if (!File.Exists(paramFilePath))
            {
                MessageBox.Show("Parameter File does not exists...");
                Environment.Exit(0);
            }
            // The preview and the receipt share this path, so an old PDF is removed first and
            // cannot be mistaken for output of this run.
            string pdfFile = Path.ChangeExtension(resultFilePath, ".pdf");
            if (File.Exists(pdfFile))
            {
                File.Delete(pdfFile);
            }
            TimerStart();
            try
            {

                InitStatusWindow();
                SetStatus("Authenticating...");
                // Login happens before the portal headers are set, and every later request uses
                // the same http object and its session.
                Auth(userName, password);
                SetStatus("Checking Existing Return Status...");

                // These headers stay on the shared http object and go with every later JSON post
                // in this method.
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.AutoAddHostHeader = true;
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                SetStatus("Fetching Data...");
                // Retry pattern used throughout: each failed attempt, meaning null or non-200,
                // waits 1 s and increments _tryCount. With _tryLimit 3, attempts 1 and 2 fail and
                // continue, attempt 3 fails with _tryCount 3 and breaks, so at most 3 posts are
                // made.
                _tryCount = 0;
                // Asks the filed-form verification service whether an F10-IC already exists for
                // this entity and year.
                string requestData = @"{""metadata"":{""filingType"":""O"",""operation"":""save"",""refYearType"":""AY"",""financialQtr"":""0"",""formName"":""F10-IC"",""refYear"":""" + assttYear + @""",""sn"":""filedFormVerificationService"",""hash"":""""},""data"":{""entityNum"":""" + userName + @"""}}";
                HttpResponse response;
                while (true)
                {
                    response = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", requestData);
                    if (response == null || response.StatusCode != 200)
                    {
                        Thread.Sleep(1000);
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                            continue;
                    }
                    // After the last attempt the loop breaks with whatever response it holds. Only
                    // a null response is stopped below.
                    break;
                }
                if (response == null)
                {
                    MessageBox.Show("Error in fetching data...Try again...");
                    Environment.Exit(0);
                }
                // A body containing invalidData means no earlier filing exists. Any other body is
                // read as an existing filing with data.arn and data.submittedDate, and the run
                // stops after saving those two values.
                if (!response.BodyStr.Contains("invalidData"))
                {
                    var arn = JObject.Parse(response.BodyStr).GetValue("data")["arn"].ToString();
                    var submittedDate = JObject.Parse(response.BodyStr).GetValue("data")["submittedDate"].ToString();
                    MessageBox.Show("Return is already submitted on " + submittedDate + ". ARN:" + arn);
                    File.WriteAllText(resultFilePath, arn + Environment.NewLine + submittedDate);
                    LogOutHttp();
                    Environment.Exit(0);
                }

                _tryCount = 0;
                while (true)
                {
                    // A get on manageForm returns the form with the entity's master data already
                    // filled, such as its address parts and principal contact names, and this
                    // object becomes the base of the save request.
                    requestData = @"{""metadata"":{""filingType"":""O"",""operation"":""get"",""refYearType"":""AY"",""financialQtr"":""0"",""formName"":""F10-IC"",""refYear"":""" + assttYear + @""",""sn"":""manageForm"",""hash"":"""",""workList"":""N""},""data"":{""entityNum"":""" + userName + @"""}}";
                    response = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", requestData);
                    if (response == null || response.StatusCode != 200)
                    {
                        Thread.Sleep(1000);
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                            continue;
                    }
                    break;
                }
                if (response == null)
                {
                    MessageBox.Show("Error in fetching data...Try again...");
                    Environment.Exit(0);
                }
                var dataPropResponse = JsonConvert.DeserializeObject<Form10IcSaveRequest>(response.BodyStr);
                if (dataPropResponse.data == null)
                {
                    MessageBox.Show("Master Data is NULL...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // Joins eight address parts with ", " in this fixed order; an empty part still
                // leaves its separator, for example "Line1, , PO, ...".
                var registeredAddress = dataPropResponse.data.entityAddrLine1Txt + ", " + dataPropResponse.data.entityAddrLine2Txt + ", " + dataPropResponse.data.entityPostofficeDesc + ", " + dataPropResponse.data.entityLocalityDesc + ", " + dataPropResponse.data.entityDistrictDesc + ", " + dataPropResponse.data.entityPinCd + ", " + dataPropResponse.data.entityStateDesc + ", " + dataPropResponse.data.entityCountryName;
                dataPropResponse.data.registeredAddress = registeredAddress;
                dataPropResponse.data.isDomesticCompany = "Yes";
                dataPropResponse.data.checkboxDeclarationAuthorizedSignatory = true;
                // Joins first, middle and last name with single spaces. When the middle part is
                // empty the result is "First  Last", and the Replace folds that double space to
                // "First Last".
                dataPropResponse.data.authorizedSignatory = (Extensions1.NullSafe(dataPropResponse.data.pcFirstName) + " " + Extensions1.NullSafe(dataPropResponse.data.pcMidName) + " " + Extensions1.NullSafe(dataPropResponse.data.pcLastName)).Replace("  ", " ");
                dataPropResponse.data.companyFullAddress = registeredAddress;
                dataPropResponse.data.authorizedSignatoryPan = dataPropResponse.data.pcPan;
                dataPropResponse.data.checkboxDeclarationForSubSection = true;
                dataPropResponse.data.checkboxDeclarationForSubSection115BAA = true;
                // The declaration date is always today's date in yyyy-MM-dd form.
                dataPropResponse.data.date = DateTime.Now.ToString("yyyy-MM-dd");
                dataPropResponse.data.place = _ipAddress;
                // All four panels get the same values: both flag fields true and the save flag
                // false.
                dataPropResponse.data.panel1flag = true;
                dataPropResponse.data.panel2flag = true;
                dataPropResponse.data.panel3flag = true;
                dataPropResponse.data.panel4flag = true;
                dataPropResponse.data.panel1Fl = true;
                dataPropResponse.data.panel2Fl = true;
                dataPropResponse.data.panel3Fl = true;
                dataPropResponse.data.panel4Fl = true;
                dataPropResponse.data.panel1Save = false;
                dataPropResponse.data.panel2Save = false;
                dataPropResponse.data.panel3Save = false;
                dataPropResponse.data.panel4Save = false;
                // These collections are replaced with empty ones, so any sector or address detail
                // returned by the portal is dropped. Only lines from the parameter file fill them.
                dataPropResponse.data.form10icIfscDetails = new object[] { };
                dataPropResponse.data.form10icPrincipalAddress = new Form10icprincipaladdress();
                dataPropResponse.data.form10icSectorDetails = new List<Form10icsectordetails>();
                dataPropResponse.data.form10icRegisteredAddress = new Form10icregisteredaddress();
                // Code-to-label maps read from the parameter file. They are used only to build the
                // PDF preview request, not the save.
                var sectors = new Dictionary<string, string>();
                var subSectors = new Dictionary<string, string>();
                var countries = new Dictionary<int, string>();
                var postOffices = new Dictionary<int, string>();
                var localities = new Dictionary<int, string>();
                var districts = new Dictionary<int, string>();
                var states = new Dictionary<int, string>();
                var streamReader = new StreamReader(paramFilePath);
                // Each line is one record with '^'-separated fields, and the first field is the
                // key. Lines are split on Environment.NewLine, and a line whose key matches no
                // case, including a blank line, is skipped.
                string[] lines = streamReader.ReadToEnd().Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i];
                    var arr = line.Split('^');
                    switch (arr[0])
                    {
                        case "sector":
                            dataPropResponse.data.sector = arr[1];
                            break;
                        // Only N is accepted here. Any other value shows a message, logs out and
                        // exits before anything is saved.
                        case "isCompanyIfsc":
                            dataPropResponse.data.isCompanyIfsc = arr[1];
                            if (dataPropResponse.data.isCompanyIfsc != "N")
                            {
                                MessageBox.Show("Company IFSC Yes is under development");
                                LogOutHttp();
                                Environment.Exit(0);
                            }
                            break;
                        // The value is "flag" or "flag,bool", for example "Y,true". The second
                        // part is read only when the flag is Y, and Convert.ToBoolean throws on
                        // text other than true or false.
                        case "whetherExercisedinForm10Ib":
                            var arr5 = arr[1].Split(',');
                            dataPropResponse.data.whetherExercisedinForm10Ib = arr5[0];
                            if (dataPropResponse.data.whetherExercisedinForm10Ib == "Y")
                                dataPropResponse.data.checkboxDeclaration = Convert.ToBoolean(arr5[1]);
                            break;
                        case "previousFinancialYear10IC":
                            dataPropResponse.data.previousFinancialYear10IC = arr[1];
                            break;
                        // Expects nine fields after the key: addrLine1, addrLine2, country,
                        // district, locality, pincode, postOffice, state and address. The six
                        // numeric ones go through Convert.ToInt32, which throws on non-numeric
                        // text.
                        case "form10icPrincipalAddress":
                            dataPropResponse.data.form10icPrincipalAddress.addrLine1 = arr[1];
                            dataPropResponse.data.form10icPrincipalAddress.addrLine2 = arr[2];
                            dataPropResponse.data.form10icPrincipalAddress.country = Convert.ToInt32(arr[3]);
                            dataPropResponse.data.form10icPrincipalAddress.district = Convert.ToInt32(arr[4]);
                            dataPropResponse.data.form10icPrincipalAddress.locality = Convert.ToInt32(arr[5]);
                            dataPropResponse.data.form10icPrincipalAddress.pincode = Convert.ToInt32(arr[6]);
                            dataPropResponse.data.form10icPrincipalAddress.postOffice = Convert.ToInt32(arr[7]);
                            dataPropResponse.data.form10icPrincipalAddress.state = Convert.ToInt32(arr[8]);
                            dataPropResponse.data.form10icPrincipalAddress.address = arr[9];
                            break;
                        // Same layout as the principal address but with eight fields after the
                        // key; there is no free-text address field.
                        case "form10icRegisteredAddress":
                            dataPropResponse.data.form10icRegisteredAddress.addrLine1 = arr[1];
                            dataPropResponse.data.form10icRegisteredAddress.addrLine2 = arr[2];
                            dataPropResponse.data.form10icRegisteredAddress.country = Convert.ToInt32(arr[3]);
                            dataPropResponse.data.form10icRegisteredAddress.district = Convert.ToInt32(arr[4]);
                            dataPropResponse.data.form10icRegisteredAddress.locality = Convert.ToInt32(arr[5]);
                            dataPropResponse.data.form10icRegisteredAddress.pincode = Convert.ToInt32(arr[6]);
                            dataPropResponse.data.form10icRegisteredAddress.postOffice = Convert.ToInt32(arr[7]);
                            dataPropResponse.data.form10icRegisteredAddress.state = Convert.ToInt32(arr[8]);
                            break;
                        // The value is "sector,subSector". The first line for a sector creates its
                        // entry, and later lines with the same sector, compared case-sensitively,
                        // add subsectors to it. For example "S1,A" then "S1,B" give one S1 entry
                        // with two subsectors.
                        case "form10icSectorDetails":
                            var form10IcSectorDetail = new Form10icsectordetails();
                            var data = arr[1].Split(',');
                            // Searches the sectors added by earlier lines of this file, because
                            // the list was emptied above.
                            var form10icSectorDetail = dataPropResponse.data.form10icSectorDetails.FirstOrDefault(c => !Extensions1.IsNull(c.sector) && c.sector.Equals(data[0]));
                            if (form10icSectorDetail == null || Extensions1.IsNull(form10icSectorDetail.sector))
                            {
                                form10IcSectorDetail.form10ICSectorPK = "";
                                form10IcSectorDetail.form10ICDtlsFK = "";
                                form10IcSectorDetail.selectedCheckbox1 = "";
                                form10IcSectorDetail.sector = data[0];
                                form10IcSectorDetail.form10icSubSectorDetails = new List<Form10icsubsectordetails>();
                                form10IcSectorDetail.form10icSubSectorDetails.Add(new Form10icsubsectordetails() { sector = data[0], subSector = data[1], subSectorTemp = "", selectedCheckbox2 = "", form10ICSectorFK = "" });

                                dataPropResponse.data.form10icSectorDetails.Add(form10IcSectorDetail);
                            }
                            else
                            {
                                form10icSectorDetail.form10icSubSectorDetails.Add(new Form10icsubsectordetails() { sector = data[0], subSector = data[1], subSectorTemp = "", selectedCheckbox2 = "", form10ICSectorFK = "" });
                            }
                            break;
                        // For this and the other label maps the first line for a code wins, and
                        // later duplicates are skipped. Address codes are keyed as integers, so
                        // they must be numeric.
                        case "SectorName":
                            if (!sectors.ContainsKey(arr[1]))
                                sectors.Add(arr[1], arr[2]);
                            break;
                        case "SubSectorName":
                            if (!subSectors.ContainsKey(arr[1]))
                                subSectors.Add(arr[1], arr[2]);
                            break;
                        case "CountryName":
                            if (!countries.ContainsKey(Convert.ToInt32(arr[1])))
                                countries.Add(Convert.ToInt32(arr[1]), arr[2]);
                            break;
                        case "PostOfficeName":
                            if (!postOffices.ContainsKey(Convert.ToInt32(arr[1])))
                                postOffices.Add(Convert.ToInt32(arr[1]), arr[2]);
                            break;
                        case "LocalityName":
                            if (!localities.ContainsKey(Convert.ToInt32(arr[1])))
                                localities.Add(Convert.ToInt32(arr[1]), arr[2]);
                            break;
                        case "DistrictName":
                            if (!districts.ContainsKey(Convert.ToInt32(arr[1])))
                                districts.Add(Convert.ToInt32(arr[1]), arr[2]);
                            break;
                        case "StateName":
                            if (!states.ContainsKey(Convert.ToInt32(arr[1])))
                                states.Add(Convert.ToInt32(arr[1]), arr[2]);
                            break;
                    }
                }
                streamReader.Close();
                #region Jurisdiction Details
                // Reads the entity's jurisdiction codes. They are stored on the long-named
                // entityJursd fields now and copied to the short-named fields before the second
                // save.
                requestData = @"{""serviceName"":""jurisdictionDetailsService""}";
                response = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", requestData);
                if (response == null)
                {
                    MessageBox.Show("Error in fetching Jurisdiction Details...Try again...");
                    Environment.Exit(0);
                }
                var jurisdictionDetails = JsonConvert.DeserializeObject<JurisdictionDetails>(response.BodyStr);
                dataPropResponse.data.entityJursdAoNbr = jurisdictionDetails.aoNo;
                dataPropResponse.data.entityJursdAreaCode = jurisdictionDetails.areaCd;
                dataPropResponse.data.entityJursdAoTypeCode = jurisdictionDetails.aoType;
                dataPropResponse.data.entityJursdRangeCode = jurisdictionDetails.rangeCd;
                #endregion



                // First save metadata: operation save with preview N. refYear here is the current
                // calendar year.
                dataPropResponse.metadata = new Form10IcSaveRequestMetadata();
                dataPropResponse.metadata.filingType = "O";
                dataPropResponse.metadata.refYearType = "AY";
                dataPropResponse.metadata.financialQtr = "0";
                dataPropResponse.metadata.refYear = DateTime.Now.Year;
                dataPropResponse.metadata.operation = "save";
                dataPropResponse.metadata.subMode = "";
                dataPropResponse.metadata.formName = "F10-IC";
                dataPropResponse.metadata.sn = "manageForm";
                dataPropResponse.metadata.preview = "N";
                dataPropResponse.metadata.returnUrl = "";
                dataPropResponse.metadata.ackId = "";
                dataPropResponse.metadata.workList = "N";
                dataPropResponse.metadata.hash = "";
                // Nulls are serialized explicitly, and then every occurrence of the text null is
                // replaced with an empty JSON string. The same step is repeated before each later
                // save and the submit.
                string saveRequestData = Newtonsoft.Json.JsonConvert.SerializeObject(dataPropResponse, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Include
                });
                saveRequestData = saveRequestData.Replace("null", "\"\"");
                string tds26d25DataPropAllOk;
                Form10IcSaveRequest finalData;
                string ackId;
                ItrSaveResponse itrSaveResponse;
                _tryCount = 0;
                // One pass does the following in order: save, read back and compare, optional
                // preview, save again in preview mode to obtain the ackId, check the EVC status
                // and request the OTP. A continue inside returns to the first save post.
                while (true)
                {
                    response = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", saveRequestData);
                    if (response == null || response.StatusCode != 200)
                    {
                        Thread.Sleep(1000);
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                            continue;
                    }
                    if (response == null)
                    {
                        MessageBox.Show("Error in fetching data...Try again...");
                        Environment.Exit(0);
                    }
                    // The portal reports success in a top-level allOk field. False shows the raw
                    // body, logs out and exits.
                    tds26d25DataPropAllOk = JObject.Parse(response.BodyStr).GetValue("allOk").ToString();

                    if (tds26d25DataPropAllOk.Equals("False", StringComparison.CurrentCultureIgnoreCase))
                    {
                        MessageBox.Show(response.BodyStr);
                        LogOutHttp();
                        Environment.Exit(0);
                    }

                    _tryCount = 0;
                    while (true)
                    {
                        // Reads the form back so finalData holds the portal's stored copy, which
                        // is the base for the second save and the submit.
                        requestData = @"{""metadata"":{""filingType"":""O"",""operation"":""get"",""refYearType"":""AY"",""financialQtr"":""0"",""formName"":""F10-IC"",""refYear"":""" + assttYear + @""",""sn"":""manageForm"",""hash"":"""",""workList"":""N""},""data"":{""entityNum"":""" + userName + @"""}}";
                        response = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", requestData);
                        if (response == null || response.StatusCode != 200)
                        {
                            Thread.Sleep(1000);
                            _tryCount++;
                            if (_tryCount < _tryLimit)
                                continue;
                        }
                        break;
                    }
                    if (response == null)
                    {
                        MessageBox.Show("Error in fetching data...Try again...");
                        Environment.Exit(0);
                    }
                    tds26d25DataPropAllOk = JObject.Parse(response.BodyStr).GetValue("allOk").ToString();

                    if (tds26d25DataPropAllOk.Equals("False", StringComparison.CurrentCultureIgnoreCase))
                    {
                        MessageBox.Show(response.BodyStr);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    finalData = JsonConvert.DeserializeObject<Form10IcSaveRequest>(response.BodyStr);
                    // The run stops only when both counts differ. For example, 2 sectors sent but
                    // 1 stored, together with 3 subsectors sent but 2 stored under the first
                    // sector.
                    if (dataPropResponse.data.form10icSectorDetails.Count != finalData.data.form10icSectorDetails.Count
                        && dataPropResponse.data.form10icSectorDetails.First().form10icSubSectorDetails.Count != finalData.data.form10icSectorDetails.First().form10icSubSectorDetails.Count)
                    {
                        MessageBox.Show("Data not saved properly...Try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    var dialogResult = MessageBox.Show("Do you want to preview Form before filing return???", "Confirmation", MessageBoxButtons.YesNo);
                    if (dialogResult == DialogResult.Yes)
                    {
                        // The preview request pairs the data that was sent with the label maps
                        // from the parameter file, so the PDF can show names instead of codes. The
                        // principal and registered addresses share the same maps.
                        var domnestic = new Form10IcPdfRequestData();
                        domnestic.formStatus = "";
                        domnestic.formName = "F10-IC";
                        domnestic.data = dataPropResponse.data;
                        domnestic.list = new Form10IcPdfRequestDataList();
                        domnestic.list.sector = sectors;
                        domnestic.list.subSector = subSectors;
                        domnestic.list.isCompanyIfsc = new Dictionary<string, string>
                        {
                            { "Y","Yes"},
                            { "N","No"},
                        };
                        domnestic.list.whetherExercisedinForm10Ib = new Dictionary<string, string>
                        {
                            { "Y","Yes"},
                            { "N","No"},
                        };
                        domnestic.childData = new Form10IcPdfRequestDataChilddata();
                        domnestic.childData.form10icPrincipalAddress = new Form10IcPdfRequestDataChilddataForm10icprincipaladdress();
                        domnestic.childData.form10icPrincipalAddress.country = countries;
                        domnestic.childData.form10icPrincipalAddress.postOffice = postOffices;
                        domnestic.childData.form10icPrincipalAddress.locality = localities;
                        domnestic.childData.form10icPrincipalAddress.district = districts;
                        domnestic.childData.form10icPrincipalAddress.state = states;
                        domnestic.childData.form10icRegisteredAddress = new Form10IcPdfRequestDataChilddataForm10icregisteredaddress();
                        domnestic.childData.form10icRegisteredAddress.country = countries;
                        domnestic.childData.form10icRegisteredAddress.postOffice = postOffices;
                        domnestic.childData.form10icRegisteredAddress.locality = localities;
                        domnestic.childData.form10icRegisteredAddress.district = districts;
                        domnestic.childData.form10icRegisteredAddress.state = states;
                        try
                        {
                            SetStatus("Downloading Preview File..." + (_tryCount + 1));
                            requestData = Newtonsoft.Json.JsonConvert.SerializeObject(domnestic, new JsonSerializerSettings()
                            {
                                NullValueHandling = NullValueHandling.Include
                            });
                            // Any exception while building or fetching the preview is caught and
                            // ignored below, so filing goes on without a preview.
                            requestData = requestData.Replace("null", "\"\"");
                            _tryCount = 0;
                            while (true)
                            {
                                response = http.PostJson("https://eportal.incometax.gov.in/iec/pdfweb/pdf", requestData);
                                // An empty body counts as a failed download and is retried up to
                                // _tryLimit times. When all tries fail, no file is written and
                                // filing continues.
                                if (response == null || Extensions1.IsNull(response.BodyStr))
                                {
                                    _tryCount++;
                                    Thread.Sleep(1000);
                                    SetStatus("Retry Downloading Preview File..." + (_tryCount + 1));
                                    if (_tryCount < _tryLimit)
                                        continue;
                                }
                                else
                                {
                                    File.WriteAllBytes(pdfFile, response.Body);
                                    // Opens the PDF with the program Windows associates with .pdf.
                                    // Answering No then logs out and exits without verifying or
                                    // submitting.
                                    Process.Start(pdfFile);
                                    dialogResult = MessageBox.Show("Review the saved Form and Click Yes to proceed for filing else click No...", "Confirmation", MessageBoxButtons.YesNo);
                                    if (dialogResult == DialogResult.No)
                                    {
                                        LogOutHttp();
                                        Environment.Exit(0);
                                    }
                                }
                                break;
                            }

                        }
                        catch { }
                    }

                    // The second save sends the stored copy with preview Y and a dashboard return
                    // path. Its response carries the ackId used by OTP validation and the submit.
                    finalData.metadata = new Form10IcSaveRequestMetadata();
                    finalData.metadata.filingType = "O";
                    finalData.metadata.refYearType = "AY";
                    finalData.metadata.financialQtr = "0";
                    finalData.metadata.refYear = DateTime.Now.Year;
                    finalData.metadata.subMode = "";
                    finalData.metadata.formName = "F10-IC";
                    finalData.metadata.preview = "Y";
                    finalData.metadata.returnUrl = "dashboard/fileIncomeTaxForm/F10-IC";
                    finalData.metadata.ackId = "";
                    finalData.metadata.workList = "N";
                    finalData.metadata.hash = "";
                    finalData.metadata.operation = "save";
                    finalData.metadata.sn = "manageForm";
                    // Copies the jurisdiction codes saved earlier onto the short field names this
                    // save sends.
                    finalData.data.areaCode = finalData.data.entityJursdAreaCode;
                    finalData.data.aoType = finalData.data.entityJursdAoTypeCode;
                    finalData.data.rangeCode = finalData.data.entityJursdRangeCode;
                    finalData.data.aoNumber = finalData.data.entityJursdAoNbr;
                    saveRequestData = Newtonsoft.Json.JsonConvert.SerializeObject(finalData, new JsonSerializerSettings()
                    {
                        NullValueHandling = NullValueHandling.Include
                    });
                    saveRequestData = saveRequestData.Replace("null", "\"\"");
                    _tryCount = 0;
                    while (true)
                    {
                        response = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", saveRequestData);
                        if (response == null || response.StatusCode != 200)
                        {
                            Thread.Sleep(1000);
                            _tryCount++;
                            if (_tryCount < _tryLimit)
                                continue;
                        }
                        break;
                    }
                    if (response == null)
                    {
                        MessageBox.Show("Error in saving data...Try again...");
                        Environment.Exit(0);
                    }
                    tds26d25DataPropAllOk = JObject.Parse(response.BodyStr).GetValue("allOk").ToString();

                    if (tds26d25DataPropAllOk.Equals("False", StringComparison.CurrentCultureIgnoreCase))
                    {
                        MessageBox.Show(response.BodyStr);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    // The ackId ties the OTP validation and the final submit to this saved form.
                    ackId = JObject.Parse(response.BodyStr).GetValue("data")["ackId"].ToString();
                    SetStatus("Checking EVC status...");
                    // Checks Aadhaar EVC availability for the verification form. Any message whose
                    // type is not INFO is shown and ends the run.
                    requestData = @"{""serviceName"":""verifyOtpUsingAadhar"",""header"":{""formName"":""FO-091-EVERI""}}";
                    response = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/getEntity", requestData);
                    if (response == null || response.StatusCode != 200)
                    {
                        _tryCount++;
                        // A failed status check returns to the top of the enclosing loop,
                        // repeating both saves before trying again.
                        if (_tryCount < _tryLimit)
                            continue;
                    }
                    itrSaveResponse = JsonConvert.DeserializeObject<ItrSaveResponse>(response.BodyStr);
                    if (itrSaveResponse != null && itrSaveResponse.messages != null && itrSaveResponse.messages.Count > 0)
                    {
                        var message = "";
                        var flgmsgs = itrSaveResponse.messages.Where(c => c.type != "INFO").ToList();
                        if (flgmsgs.Count > 0)
                        {
                            for (int i = 0; i < flgmsgs.Count; i++)
                            {
                                message += flgmsgs[i].desc + Environment.NewLine;
                            }
                            MessageBox.Show("Error in Verifying OTP:" + Environment.NewLine + message);
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }
                    if (response == null)
                    {
                        MessageBox.Show("Error in Checking EVC status...Try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }



                    SetStatus("Requesting OTP...");
                    requestData = @"{""serviceName"":""verifyOtpUsingAadhar"",""header"":{""formName"":""FO-091-EVERI""}}";
                    // saveEntity on the same service asks the portal to send the Aadhaar OTP. Its
                    // response carries the status and the aadhaarTxnId used below.
                    response = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/saveEntity", requestData);
                    if (response == null || response.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                            continue;
                    }

                    break;
                }
                if (response == null)
                {
                    MessageBox.Show("Error in requesting OTP...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // Only the exact status SUCCESS continues. The aadhaarTxnId must be sent back with
                // the OTP so the portal can match the two.
                var datasts = JObject.Parse(response.BodyStr).GetValue("status").ToString();
                if (datasts != "SUCCESS")
                {
                    MessageBox.Show("Error in generating OTP...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                var txnId = JObject.Parse(response.BodyStr).GetValue("aadhaarTxnId").ToString();
                // InputBox returns an empty string when the user cancels, which is handled the
                // same as no OTP entered.
                var otp = Interaction.InputBox("Pl provide the Aadhaar OTP received on phone???", "Enter EVC");
                if (string.IsNullOrEmpty(otp))
                {
                    MessageBox.Show("Error in getting OTP...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                SetStatus("Validating OTP...");
                // Validation links PAN, OTP, assessment year, ackId and the Aadhaar transaction id
                // to this F10-IC under the NON-ITR module.
                requestData = @"{""serviceName"":""verifyOtpUsingAadhar"",""verifPan"":""" + finalData.data.pan + @""",""otp"":""" + otp + @""",""assessmntYr"":""" + assttYear + @""",""ackNum"":""" + ackId + @""",""moduleCode"":""NON-ITR"",""selectionFlag"":""N"",""formCd"":""F10-IC"",""aadhaarTxnId"":""" + txnId + @""",""header"":{""formName"":""FO-091-EVERI""}}";
                _tryCount = 0;
                while (true)
                {
                    // Unlike the earlier loops, these retries and the submit retries below do not
                    // pause between attempts.
                    response = http.PostJson("https://eportal.incometax.gov.in/iec/verificationservices/auth/validateOTP", requestData);
                    if (response == null || response.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                            continue;
                    }
                    break;
                }
                if (response == null)
                {
                    MessageBox.Show("Error in validating return...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // Any non-INFO message from validation is shown and ends the run before
                // submitting.
                itrSaveResponse = JsonConvert.DeserializeObject<ItrSaveResponse>(response.BodyStr);
                if (itrSaveResponse != null && itrSaveResponse.messages != null && itrSaveResponse.messages.Count > 0)
                {
                    var message = "";
                    var flgmsgs = itrSaveResponse.messages.Where(c => c.type != "INFO").ToList();
                    if (flgmsgs.Count > 0)
                    {
                        for (int i = 0; i < flgmsgs.Count; i++)
                        {
                            message += flgmsgs[i].desc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Saving Return:" + Environment.NewLine + message);
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }

                SetStatus("Submitting Form...");
                // The submit reuses the stored copy with the ackId set, operation changed to
                // submit and the hash filled by GenerateTdsHash.
                finalData.metadata.ackId = ackId;
                finalData.metadata.operation = "submit";
                finalData.metadata.hash = this.GenerateTdsHash("", "");
                requestData = Newtonsoft.Json.JsonConvert.SerializeObject(finalData, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Include
                });
                requestData = requestData.Replace("null", "\"\"");

                _tryCount = 0;
                while (true)
                {
                    response = http.PostJson("https://eportal.incometax.gov.in/iec/itfweb/auth/invoke", requestData);
                    if (response == null || response.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                            continue;
                    }
                    break;
                }
                if (response == null)
                {
                    MessageBox.Show("Error in Filing return...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                tds26d25DataPropAllOk = JObject.Parse(response.BodyStr).GetValue("allOk").ToString();

                if (tds26d25DataPropAllOk.Equals("False", StringComparison.CurrentCultureIgnoreCase))
                {
                    MessageBox.Show(response.BodyStr);
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // data.formStatus must be S. data.txId is shown to the user as the transaction
                // number.
                var formSts = JObject.Parse(response.BodyStr).GetValue("data")["formStatus"].ToString();
                var txId = JObject.Parse(response.BodyStr).GetValue("data")["txId"].ToString();
                if (formSts != "S")
                {
                    MessageBox.Show("Error in Submitting Form...Try again...Status:" + formSts);
                    LogOutHttp();
                    Environment.Exit(0);
                }
                var messg = "Form Submitted Successfully. TransactionNo:" + txId;
                MessageBox.Show(messg);
                // Written before the receipt prompt, so the result file holds the ackId even if
                // the receipt download fails or is skipped.
                File.WriteAllText(resultFilePath, ackId);
                var downloadReceipt = MessageBox.Show("Download Receipt???", "Confirmation!!!", MessageBoxButtons.YesNo);
                if (downloadReceipt == DialogResult.Yes)
                {
                    SetStatus("Downloading Receipt,This may take time depending on traffic on server...");
                    Thread.Sleep(2000);
                    try
                    {

                        // Same path as the preview file, so the receipt replaces any preview
                        // written earlier.
                        var ackRecieptPath = Path.ChangeExtension(resultFilePath, ".pdf");
                        // The assessment year is written as the year, a dash, then two characters
                        // from position 2 of the next value, so a year of 2024 gives 2024-25. The
                        // filing date uses dd-MMM-yyyy, and the month abbreviation follows the
                        // current culture.
                        requestData = @"{""formName"":""arn"",""data"":{""dateOfEfiling"":""" + DateTime.Now.ToString("dd-MMM-yyyy") + @""",""arn"":""" + ackId + @""",""name"":""" + finalData.data.orgName + @""",""entityNum"":""" + finalData.data.pan + @""",""address"":""" + finalData.data.registeredAddress + @""",""formNo"":""Form 10IE"",""formdescription"":""Application for exercise/withdrawal of option under clause (i) of sub-section (5) of section 115BAC of the Income-tax Act, 1961. This form is in compliance with rule 21AG."",""assessmentYear"":""" + assttYear + @"-" + (assttYear.INullSafe() + 1).ToString().Substring(2, 2) + @""",""financialYear"":""-"",""financialQtr"":""-"",""filingType"":""Original"",""entityType"":""" + finalData.data.entityDesig + @""",""verifiedBy"":""" + finalData.data.pan + @"""}}";
                        _tryCount = 0;
                        while (true)
                        {
                            response = http.PostJson("https://eportal.incometax.gov.in/iec/pdfweb/pdf", requestData);
                            // An empty body is retried up to _tryLimit times with a 1 s pause.
                            // Errors in this block are ignored, because the form is already
                            // submitted.
                            if (response == null || Extensions1.IsNull(response.BodyStr))
                            {
                                _tryCount++;
                                Thread.Sleep(1000);
                                SetStatus("Retry Downloading Receipt..." + (_tryCount + 1));
                                if (_tryCount < _tryLimit)
                                    continue;
                            }
                            else
                                File.WriteAllBytes(ackRecieptPath, response.Body);

                            break;
                        }

                    }
                    catch
                    {

                    }
                }
                // Every successful path ends here by logging out and ending the process.
                LogOutHttp();
                Environment.Exit(0);
            }
            catch (Exception ex)
            {

                // Exceptions not handled inside, such as a malformed parameter line or an
                // unexpected portal body, go back to the caller.
                throw ex;
            }
        }
    }
}
