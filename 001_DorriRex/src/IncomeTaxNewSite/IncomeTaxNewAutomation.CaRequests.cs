/*
 * Drives the income-tax portal's JSON endpoints over an authenticated Chilkat HTTP session for
 * three practitioner tasks: a taxpayer assigning a return to a linked CA, a CA exporting pending
 * requests for one year, and a CA accepting a matching pending request. Each public method opens
 * the status window, calls Auth, then posts hand-built or serialized JSON through the shared http
 * object. Most of these posts are retried against the shared _tryCount and _tryLimit counters.
 * SendRequestToCa and GetCaWorkList always end the process, and AcceptRequestByCa returns true
 * only when the accept is confirmed. Portal messages and errors are shown to the user through
 * MessageBox dialogs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using OpenQA.Selenium;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        /// <summary>
        /// Assigns the return for assttYr and formCd to a CA linked to the userName profile. It
        /// loads the linked CAs, stops if the same form for the same year is already in progress or
        /// pending for pan, lets the user pick a CA by name, and posts the assignment. It never
        /// returns normally: every path ends in Environment.Exit or a rethrown exception.
        /// </summary>
        public void SendRequestToCa(string userName, string password, string pan, string assttYr, string filingType,
            string formCd)
        {

            // Maps caUserId to caName. Add throws ArgumentException on a repeated caUserId, and
            // that exception lands in the catch below.
            var caList = new Dictionary<string,string>();
            try
            {
                InitStatusWindow();
                SetStatus("Authenticating...");
                Auth(userName, password);

                SetStatus("Fetching CA info...");
                var strRequest = "{\"serviceName\":\"myCaService\",\"entityNum\":\"" + userName + "\"}";
                Chilkat.HttpResponse respon;
                // A null response or any status other than 200 adds one to _tryCount and repeats
                // the post until the count reaches _tryLimit. With the count at 0 and a limit of
                // 3, failures raise it to 1 and 2 and retry, and the third failure breaks, so at
                // most three posts are made. After the limit the last response is kept even if its
                // status is not 200.
                while (true)
                {
                    respon = http.PostJson(
                        "https://eportal.incometax.gov.in/iec/servicesapi/auth/getEntity", strRequest);
                    if ((respon == null || respon.StatusCode != 200))
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                        {
                            continue;
                        }
                    }
                    break;
                }
                // Only a null response stops here. A non-200 response left after the retries goes
                // on to deserialization.
                if ((respon == null))
                {
                    MessageBox.Show("Error in Fetching CA Data...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // The body is read as a JSON array of CA entries, each carrying its own messages
                // list.
                var myCaServiceData =
                    JsonConvert.DeserializeObject<List<MyCaServiceClass>>(respon.BodyStr);

                if (myCaServiceData != null && myCaServiceData.Count > 0)
                {
                    var allmsg = "";
                    for (var i=0; i< myCaServiceData.Count;i++)
                    {
                        var msg = myCaServiceData[i].messages;
                        caList.Add(myCaServiceData[i].caUserId,myCaServiceData[i].caName);
                        // Only descriptions of non-INFO messages are collected, one per line,
                        // across all CA entries.
                        if (msg.Exists(c => c.type != "INFO"))
                        {
                            for (var j=0;j< msg.Count;j++)
                            {
                                var ms = msg[j];
                                if (ms.type != "INFO")
                                    allmsg += ms.desc + Environment.NewLine;
                            }
                        }
                    }

                    // The collected messages are shown but do not stop the flow. CAs already added
                    // to caList stay selectable.
                    if (allmsg.IsNotNull())
                        MessageBox.Show("Error in Fetching CA Data:" + Environment.NewLine + allmsg);
                }

                SetStatus("Checking Existing Requests...");
                
                // Queries the existing returns for pan under _rolecode. The reply carries counts
                // and lists of in-progress and pending forms.
                strRequest = "{\"entityNum\":\"" + pan + "\",\"roleCd\":\"" + _rolecode + "\",\"serviceName\":\"fileIncomeTaxUploadService\"}";
                
                // Reset so this request gets its own retry allowance.
                _tryCount = 0;
                while (true)
                {

                    respon = http.PostJson(
                        "https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity",
                        strRequest);
                    if ((respon == null || respon.StatusCode != 200))
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                        {
                            continue;
                        }
                    }
                    break;
                }
                if ((respon == null))
                {
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                var existingFormData = JsonConvert.DeserializeObject<ExistingReturns>(respon.BodyStr);
                // A duplicate is looked for only when either count is positive.
                if (existingFormData.inPrgsCnt > 0 || existingFormData.pndFrmCnt > 0)
                {
                    if (existingFormData.inPrgrsFrms != null && existingFormData.inPrgrsFrms.Count > 0)
                    {
                        // Any in-progress entry whose assttYr and formCd both match is found. A
                        // match means the same form for the same year is already being filed, so
                        // the user is told and the process ends.
                        var frm = existingFormData.inPrgrsFrms.FirstOrDefault(c => c.assttYr == assttYr && c.formCd == formCd);
                        if (frm != null && frm.formCd == formCd)
                        {
                            MessageBox.Show("Request is already placed and is in progress...");
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }
                    if (existingFormData.pndFrms != null && existingFormData.pndFrms.Count > 0)
                    {
                        // The pending list gets the same year-and-form check. The message
                        // includes sbtTo from the matching entry.
                        var frm = existingFormData.pndFrms.FirstOrDefault(c => c.assttYr == assttYr && c.formCd == formCd);
                        if (frm != null && frm.formCd == formCd)
                        {
                            MessageBox.Show("Request is already in pending list...Make sure it is accepted by your CA - " + frm.sbtTo);
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                    }
                }

                
                
                SetStatus("Placing Request for CA...");

                var selectedCaUId = "";
                // With no linked CA there is nothing to assign, so the process ends before any
                // dialog opens.
                if (caList.Count == 0)
                {
                    MessageBox.Show("No CA is attached to your profile...Kindly select \"Link New CA\" button to link CA to Profile, then try filing again...");
                    Environment.Exit(0);
                }

                if (caList.Count > 0)
                {
                    // The dialog lists CA names only, and the chosen name is mapped back to its
                    // caUserId.
                    var frmSelectData = new FrmSelectData("Select CA Name: ",
                        caList.Select(c => c.Value).ToArray());
                    frmSelectData.ShowDialog();
                    if (frmSelectData.SelectedVal1.IsNotNull())
                    {
                        // When two CAs share a name, FirstOrDefault maps the choice to the first
                        // one in caList order.
                        selectedCaUId = caList.FirstOrDefault(c => c.Value == frmSelectData.SelectedVal1).Key;
                    }
                    else
                    {
                        MessageBox.Show("No CA was selected...");
                        Environment.Exit(0);
                    }
                }

                if (selectedCaUId.IsNull())
                {
                    MessageBox.Show("No CA Selected");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                // Builds the assignment payload. The metadata names the filing type, form and
                // year, with refYearType AY and a save operation. The data pairs the taxpayer's
                // userName with the chosen caUserId.
                var strassignFormData = "{\"metadata\":{\"filingType\":\"" + filingType + "\",\"operation\":\"save\",\"refYearType\":\"AY\",\"financialQtr\":\"0\",\"formName\":\"" +
                                        formCd + "\",\"refYear\":\"" + assttYr +
                                        "\",\"sn\":\"assignFormToCAServiceImpl\",\"hash\":\"\"},\"data\":{\"entityNum\":\"" + userName +
                                        "\",\"caUserId\":\"" + selectedCaUId + "\"}}";
                _tryCount = 0;
                while (true)
                {
                    respon =
                        http.PostJson(
                            "https://eportal.incometax.gov.in/iec/itfweb/auth/invoke",
                            strassignFormData);
                    if ((respon == null || respon.StatusCode != 200))
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                        {
                            continue;
                        }
                    }
                    break;
                }
                // The assignment response body is not inspected. Any non-null reply is treated as
                // done, and the process logs out and ends.
                if ((respon == null))
                {
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                LogOutHttp();
                Environment.Exit(0);

            }
            catch (Exception ex)
            {
                // Closes the browser before passing the exception on to the caller.
                ExitBrowser();
                throw ex;
            }
        }




        /// <summary>
        /// Writes one CSV line per distinct transaction for assttYr from the CA worklist to
        /// outputFilePath, calling two worklist services in turn. The columns are formName,
        /// entityNum, filingType, statusCd, createdTmstmpStr, closeTmstmpStr and ackNum, with no
        /// header row. Exceptions are shown in a message box. The finally block always logs out and
        /// exits the process, so the return statement is never reached.
        /// </summary>
        public bool GetCaWorkList(string userName, string password, string assttYr,string outputFilePath)
        {
            var postStrBuilder = new StringBuilder();
            // Holds the transaction numbers already written. It is shared by both lists and both
            // passes, so a request seen twice yields one line.
            var trnsNumer=new List<string>();
            try
            {
                InitStatusWindow();
                SetStatus("Authenticating...");
                Auth(userName, password);
                SetStatus("Fetching Worklist...");
                // False during the first pass, which uses the caWorklist service. It is set true
                // before the second pass, which uses worklistInfoCa, and the loop ends after that
                // pass.
                bool isSecondPass = false;
                var strRequest = "{\"header\":{\"formName\":\"FO-083-WRKLT\"},\"serviceName\":\"caWorklist\",\"userId\":\"" + userName + "\"}";
                // Both passes and their retries draw on the same _tryCount, which this method does
                // not reset.
                while (true)
                {
                    Chilkat.HttpResponse respon = http.PostJson(
                    "https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity",
                    strRequest);
                    if ((respon == null || respon.StatusCode != 200))
                    {
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                        {
                            continue;
                        }
                    }
                    // Only a null response is fatal. A non-200 reply left after the retries is
                    // still parsed.
                    if ((respon == null))
                    {
                        MessageBox.Show("Error in Fetching CA Worklist...Try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    var caworkList = JsonConvert.DeserializeObject<CaWorkListClass>(respon.BodyStr);
                    if (caworkList != null && caworkList.pendingActions != null)
                    {
                        if (caworkList.pendingActions.filingReqList != null &&
                            caworkList.pendingActions.filingReqList.Count > 0)
                        {
                            var filingReqList = caworkList.pendingActions.filingReqList;
                            for (int i = 0; i < filingReqList.Count; i++)
                            {
                                // Entries for other years are skipped before any dedup
                                // bookkeeping.
                                if (filingReqList[i].clientRequestDto.referenceYear != assttYr)
                                    continue;
                                var processList = filingReqList[i].processList;
                                // Status and timestamps come from the last process entry. Last
                                // throws on an empty processList; the catch then shows that
                                // message, and the finally exits.
                                var processObj = processList.Last();
                                // Dedup is by transactionNo, and the first occurrence wins. For
                                // example, a transaction listed in both filingReqList and
                                // formReqList, or returned by both passes, is written once, from
                                // wherever it appeared first.
                                if (trnsNumer.Contains(filingReqList[i].clientRequestDto.transactionNo))
                                    continue;
                                trnsNumer.Add(filingReqList[i].clientRequestDto.transactionNo);
                                // Fields are joined with commas and are not quoted. NullSafe is
                                // applied only to closeTmstmpStr and ackNum.
                                var postStr = filingReqList[i].clientRequestDto.formName + "," +
                                              filingReqList[i].clientRequestDto.entityNum+ "," +
                                              filingReqList[i].clientRequestDto.filingType + "," +
                                              processObj.statusCd + "," +
                                              processObj.createdTmstmpStr + "," +
                                              processObj.closeTmstmpStr.NullSafe()+","+
                                              filingReqList[i].clientRequestDto.ackNum.NullSafe();
                                postStrBuilder.AppendLine(postStr);
                            }
                        }
                        // formReqList rows go through the same year filter, last-process lookup
                        // and dedup as filingReqList rows.
                        if (caworkList.pendingActions.formReqList != null && caworkList.pendingActions.formReqList.Count>0)
                        {
                            var formReqList = caworkList.pendingActions.formReqList;
                            for (int i = 0; i < formReqList.Count; i++)
                            {
                                if(formReqList[i].clientRequestDto.referenceYear!=assttYr)
                                    continue;
                                var processList = formReqList[i].processList;
                                var processObj = processList.Last();
                                if (trnsNumer.Contains(formReqList[i].clientRequestDto.transactionNo))
                                    continue;
                                trnsNumer.Add(formReqList[i].clientRequestDto.transactionNo);
                                var postStr = formReqList[i].clientRequestDto.formName + "," +
                                              formReqList[i].clientRequestDto.entityNum + "," +
                                              formReqList[i].clientRequestDto.filingType + "," +
                                              processObj.statusCd + "," +
                                              processObj.createdTmstmpStr + "," +
                                              processObj.closeTmstmpStr.NullSafe()+","+formReqList[i].clientRequestDto.ackNum.NullSafe();
                                postStrBuilder.AppendLine(postStr);
                            }
                        }
                    }
                    else if (!isSecondPass)
                    {
                        // Reached on the first pass when pendingActions is missing. The process
                        // ends before the file is written.
                        MessageBox.Show("No pending actions available in work list...Make sure request is sent by Assessee...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    // After the first pass the request switches to worklistInfoCa and the loop
                    // runs once more. The second pass then breaks.
                    if (!isSecondPass)
                    {
                        isSecondPass = true;
                        strRequest = "{\"header\":{\"formName\":\"FO-083-WRKLT\"},\"serviceName\":\"worklistInfoCa\",\"userId\":\"" + userName + "\"}";
                        continue;
                    }
                    break;
                }

                // Written once after both passes, replacing any existing file. A year with no
                // matching rows produces an empty file.
                File.WriteAllText(outputFilePath,postStrBuilder.ToString());
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Runs on success and on failure alike, so the method always ends the process.
                LogOutHttp();
                Environment.Exit(0);
            }
            return true;
        }

        /// <summary>
        /// Accepts the taxpayer's pending form request that matches pan, formCd and assttYr in the
        /// CA worklist, then checks that the request has reached filingReqList. It returns true
        /// when the request is found there or when the user confirms a manual accept. Every other
        /// outcome ends the process, and exceptions close the browser and are rethrown.
        /// </summary>
        public bool AcceptRequestByCa(string userName, string password, string pan, string assttYr, string filingType, string formCd)
        {
            try
            {
                InitStatusWindow();
                SetStatus("Authenticating...");
                Auth(userName, password);
                SetStatus("Fetching Worklist...");

                CaWorkListClass caworkList;
                // Set only by the filingReqList check after the loop or by the user's
                // confirmation.
                var reqestFound = false;
                var acceptPosted = false;
                // Each pass refetches the worklist and accepts the matching formReqList entry. The
                // loop ends when pendingActions, formReqList or the matching entry is missing, or
                // when the entry is still pending after its accept was posted. For example, pass
                // one finds and accepts the request, and pass two no
                // longer finds it in formReqList and breaks.
                while (true)
                {
                    var strRequest = "{\"header\":{\"formName\":\"FO-083-WRKLT\"},\"serviceName\":\"caWorklist\",\"userId\":\"" + userName + "\"}";
                    Chilkat.HttpResponse respon = http.PostJson(
                        "https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity",
                        strRequest);
                    if ((respon == null || respon.StatusCode != 200))
                    {
                        // _tryCount is not reset between passes, so one allowance covers every
                        // fetch in this loop.
                        _tryCount++;
                        if (_tryCount < _tryLimit)
                        {
                            continue;
                        }
                    }
                    if ((respon == null))
                    {
                        MessageBox.Show("Error in Fetching CA Worklist...Try again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    caworkList = JsonConvert.DeserializeObject<CaWorkListClass>(respon.BodyStr);
                    if (caworkList == null || caworkList.pendingActions == null)
                    {
                        break;
                    }
                    if (caworkList.pendingActions.formReqList == null || caworkList.pendingActions.formReqList.Count == 0)
                    {
                        break;
                    }
                    // Matches on pan, form code and year, and the first such entry is used.
                    var pendingReqObj =
                        caworkList.pendingActions.formReqList.FirstOrDefault(
                            c =>
                                c.clientRequestDto.entityNum == pan && c.clientRequestDto.formName == formCd &&
                                c.clientRequestDto.referenceYear == assttYr);
                    if (pendingReqObj == null || acceptPosted)
                    {
                        break;
                    }
                    // The process entry to act on is the one whose rcmTransId equals the request's
                    // transactionId. Its task id, workflow data, workflow code, timestamp and
                    // comments go into the accept payload.
                    var reqProcess = pendingReqObj.processList.FirstOrDefault(c => c.rcmTransId == pendingReqObj.transactionId);
                    if (reqProcess == null)
                    {
                        MessageBox.Show("Error whilw fetching Request Details...Try Again...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    
                        // Builds the accept payload: fixed header and service name, and action
                        // ACCEPT on the Forms Request List workflow. Identifiers come partly from
                        // the request (refNum, processId, contact fields) and partly from the
                        // chosen process entry.
                        var reqObj = new CaAcceptRejectRequestClass();
                        reqObj.header = new Header();
                        reqObj.header.formName = "FO-083-WRKLT";
                        reqObj.serviceName = "worklistCaAction";
                        reqObj.userId = userName;
                        reqObj.action = "ACCEPT";
                        reqObj.workflowType = "Forms Request List";
                        reqObj.submitTransactId = pendingReqObj.clientRequestDto.refNum;
                        reqObj.processId = pendingReqObj.processId;
                        reqObj.actionDate = reqProcess.createdTmstmpStr;
                        reqObj.wfData = reqProcess.wfData;
                        reqObj.wfTaskId = reqProcess.taskId;
                        reqObj.formName = formCd;
                        reqObj.userData = pendingReqObj.clientRequestDto.entityNum;
                        reqObj.reportEntityEmail = pendingReqObj.clientRequestDto.reportEntityEmail;
                        reqObj.wfCode = reqProcess.wfMasterCd;
                        reqObj.refNum = pendingReqObj.clientRequestDto.refNum;
                        reqObj.referenceYear = pendingReqObj.clientRequestDto.referenceYear;
                        reqObj.reportEntityName = pendingReqObj.clientRequestDto.reportEntityName;
                        reqObj.reportEntityPh = pendingReqObj.clientRequestDto.reportEntityPh;
                        reqObj.userComment = reqProcess.userComments;
                        reqObj.repAssesseeEmail = pendingReqObj.clientRequestDto.repAssesseeEmail;
                        // NullValueHandling.Include writes null properties as explicit JSON nulls,
                        // so every key is sent even when the worklist left it empty.
                        strRequest = JsonConvert.SerializeObject(reqObj,
                            new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Include });

                        // The accept post is not retried, and only a null response stops here.
                        respon = http.PostJson(
                           "https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity",
                           strRequest);
                        if ((respon == null))
                        {
                            MessageBox.Show("Error while Accepting Request...Try Again...");
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                        acceptPosted = true;
                        // The reply is read with the worklist type to pick up its errors and
                        // messages lists.
                        var queryRespon = JsonConvert.DeserializeObject<CaWorkListClass>(respon.BodyStr);
                        // Any error entry ends the process after each errCd and errDesc is listed.
                        if (queryRespon != null && queryRespon.errors != null && queryRespon.errors.Count > 0)
                        {
                            var errMsg = "";
                            for (int i = 0; i < queryRespon.errors.Count; i++)
                            {
                                errMsg += queryRespon.errors[i].errCd + ": " + queryRespon.errors[i].errDesc + Environment.NewLine;
                            }
                            MessageBox.Show("Error in Accepting Request: " + Environment.NewLine + errMsg);
                            LogOutHttp();
                            Environment.Exit(0);
                        }
                        // Non-INFO messages are shown. Either way, control returns to the top of
                        // the loop to refetch the worklist.
                        if (queryRespon != null && queryRespon.messages != null && queryRespon.messages.Count > 0)
                        {
                            var msgTxt = "";
                            for (int i = 0; i < queryRespon.messages.Count; i++)
                            {
                                if (queryRespon.messages[i].type != "INFO")
                                    msgTxt += queryRespon.messages[i].desc + Environment.NewLine;
                            }
                            if (msgTxt.IsNotNull())
                                MessageBox.Show(msgTxt);
                            else
                                continue;
                        }
                    
                }

                // caworkList holds the last worklist fetched in the loop.
                if (caworkList != null && caworkList.pendingActions != null)
                {
                    if (caworkList.pendingActions.filingReqList != null &&
                    caworkList.pendingActions.filingReqList.Count > 0)
                    {
                        // An entry in filingReqList with the same pan, form and year is taken as
                        // proof that the accept took effect.
                        var reqObj = caworkList.pendingActions.filingReqList.FirstOrDefault(
                            c =>
                                c.clientRequestDto.entityNum == pan && c.clientRequestDto.formName == formCd &&
                                c.clientRequestDto.referenceYear == assttYr);
                        if (reqObj != null)
                        {
                            reqestFound = true;
                        }
                       
                    }
                }
                else
                {
                    // A missing pendingActions on the last fetch ends the process.
                    MessageBox.Show("No pending actions available in work list...Make sure request is sent by Assessee...");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // When the request is not in filingReqList, the user decides: No logs out and
                // exits, and Yes treats the request as accepted.
                if (!reqestFound)
                {
                    MessageBox.Show("Error in fetching request in work list...Make sure request is sent by Assessee...");
                    var userFlag =
                        MessageBox.Show("Have you manually accepted the request???", "Confirmation",
                            MessageBoxButtons.YesNo);
                    if (userFlag== DialogResult.No)
                    {
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    else
                    {
                        reqestFound = true;
                    }
                }
                // Only true can be returned, because every failure path exits instead.
                return reqestFound;

            }
            catch (Exception ex)
            {
                ExitBrowser();
                throw ex;
            }
        }

    }
}
