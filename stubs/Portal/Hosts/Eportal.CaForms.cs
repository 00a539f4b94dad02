// Part of the portal stand-in (e-filing portal): an audit form a CA files for an assessee. The
// assessee's request (assignFormToCAServiceImpl) waits in the CA's work list; the CA accepts it
// (worklistCaAction), saves the form offline (manageOfflineFormServiceImpl save, preview Y gives the
// ack id), uploads the attachments (document/), verifies with the DSC (verifyDsc) and submits
// (SUBMITTOTP); the form then waits in the assessee's work list until the assessee accepts it
// (getAckToVerifyForm, verifyDsc, worklistAction ACCEPT).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public partial class Eportal
    {
        static readonly HashSet<string> DscVerified = new HashSet<string>();   // ack ids verified with a DSC
        static int _docId = 5000;

        // The CA's request for this form and year in the given state, or null.
        static JsonObject RequestOf(string ca, string form, string year, string state)
        {
            lock (Gate)
                return WorkOf.TryGetValue(ca, out var w)
                    ? w.FirstOrDefault(r => r.Str("formName") == form && r.Str("refYear") == year && r.Str("state") == state)
                    : null;
        }

        // servicesapi/auth/saveEntity worklistCaAction ACCEPT {submitTransactId}
        static object CaAccept(Call c)
        {
            lock (Gate)
            {
                var r = WorkOf.TryGetValue(c.User, out var w) ? w.FirstOrDefault(x => x.Str("transactionNo") == c.Body.Str("submitTransactId")) : null;
                if (r == null || c.Body.Str("action") != "ACCEPT")
                    return new { messages = new object[0], errors = new[] { new { errCd = "EF40031", errFld = "submitTransactId", errCtg = "V", errDesc = "Request not found" } } };
                r["state"] = "ACCEPTED";
            }
            return new { messages = new[] { Json.Msg("INFO", "Request accepted successfully") }, errors = new object[0] };
        }

        // itfweb invoke manageOfflineFormServiceImpl: get, save (preview Y gives the ack id), SUBMITTOTP
        static object OfflineForm(Call c)
        {
            var m = c.Body["metadata"];
            var form = m.Str("formName");
            var year = m.Str("refYear");
            switch (m.Str("operation"))
            {
                case "get":
                    return new { allOk = true, messages = new object[0], errors = new object[0], data = new { entityNum = c.Body.Str("data", "entityNum"), formName = form } };
                case "save":
                {
                    var r = RequestOf(c.User, form, year, "ACCEPTED");
                    if (r == null) return new { messages = new object[0], errors = new[] { new { errCd = "EF40032", errFld = "formName", errCtg = "V", errDesc = "No accepted request for this form" } } };
                    if (c.Body["data"] is not JsonObject) return new { messages = new object[0], errors = new[] { new { errCd = "EF40033", errFld = "data", errCtg = "V", errDesc = "Form data missing" } } };
                    var ackId = Digits(r.Str("transactionNo") + "ack", 13) + "61";
                    lock (Gate) r["ackId"] = ackId;
                    return new { messages = new object[0], errors = new object[0], data = new { ackId } };
                }
                case "SUBMITTOTP":
                {
                    var r = RequestOf(c.User, form, year, "ACCEPTED");
                    var ackId = m.Str("ackId");
                    var docs = c.Body["data"]?.ToJsonString() ?? "";
                    bool verified;
                    lock (Gate) verified = DscVerified.Contains(ackId ?? "");
                    if (r == null || r.Str("ackId") != ackId || !verified || !docs.Contains("\"attachmentDocument\""))
                        return new { messages = new object[0], errors = new[] { new { errCd = "EF40034", errFld = "ackId", errCtg = "V", errDesc = "Form not saved, verified or without its attachments" } }, data = new { txId = "" } };
                    lock (Gate) { r["state"] = "FILED"; r["ca"] = c.User; }
                    return new { messages = new object[0], errors = new object[0], data = new { txId = Digits(ackId + "tx", 9) } };
                }
            }
            return new { messages = new[] { Json.Msg("ERROR", "Unknown operation") } };
        }

        // POST document/ (multipart: file, ty, ap): keeps the file in the record folder
        static async Task<IResult> Document(HttpContext ctx)
        {
            if (SignedIn(ctx) == null) return Json.Reply(new { messages = new[] { Json.Msg("ERROR", "Session expired, please login again") } }, 401);
            var f = await ctx.Request.ReadFormAsync();
            var file = f.Files.GetFile("file");
            if (file == null) return Json.Reply(new { messages = new[] { Json.Msg("ERROR", "No file") } }, 400);
            var ms = new MemoryStream();
            await file.CopyToAsync(ms);
            var id = System.Threading.Interlocked.Increment(ref _docId);
            File.WriteAllBytes(Path.Combine(Record.Folder, "document-" + id + "-" + Path.GetFileName(file.FileName)), ms.ToArray());
            return Json.Reply(new { id, nm = Path.GetFileName(file.FileName), ct = file.ContentType, size = ms.Length, ty = f["ty"].ToString(), hash = Convert.ToHexString(SHA256.HashData(ms.ToArray())).ToLowerInvariant() });
        }

        // verificationservices/auth/saveEntity verifyDsc {dscId}
        static object VerifyDsc(Call c)
        {
            var id = c.Body.Str("dscId");
            if (string.IsNullOrEmpty(id)) return new { messages = new object[0], errors = new[] { new { errCd = "EF50001", errFld = "dscId", errCtg = "V", errDesc = "DSC id missing" } } };
            // Any non-empty dscId is recorded as verified here without checking a signature,
            // whereas the portal checks the signature made with the DSC before it accepts the
            // verification.
            lock (Gate) DscVerified.Add(id);
            return new { messages = new[] { Json.Msg("INFO", "DSC verified successfully") }, errors = new object[0], dscId = id, ackNum = id };
        }

        // servicesapi/auth/saveEntity worklist: the assessee's forms filed by a CA, waiting for acceptance
        static object AssesseeWorklist(Call c)
        {
            var filed = RequestsBy(c.User).Where(r => r.Str("state") == "FILED").Select((r, i) => new
            {
                secCode = r.Str("formName"), processId = 8000 + i, workflowType = "FPAR", actionButton = "ACCEPT", assessmentYear = r.Str("refYear"), formCode = r.Str("formName"),
                pendingSince = r.Str("date"),
                processList = new[]
                {
                    new { taskId = 9500 + i, processId = 8000 + i, taskSeqId = 2, fromTaskId = 0, assignedTo = c.User, taskCreatedBy = r.Str("ca"), refNum = r.Str("transactionNo"),
                          taskStatus = "ACPT", isClosed = "N", isRead = "N", createdBy = r.Str("ca"), lastUpdatedBy = r.Str("ca"), isMigrated = "N",
                          createdTmstmp = (long)r["created"], createdTmstmpStr = r.Str("date"), lastUpdatedTmstmp = (long)r["created"],
                          wfMasterCd = "FPAR", formCd = r.Str("formName"), assmentYear = int.Parse(r.Str("refYear") ?? "0"), wfData = "{}", taskSeqDesc = "Pending acceptance", transactionNo = r.Str("transactionNo"), statusCd = "ACPT" },
                },
                clientRequestDto = new { transactionNo = r.Str("transactionNo"), entityNum = c.User, refNum = r.Str("transactionNo"), filingType = r.Str("filingType"), formName = r.Str("formName"), caName = CaName(r.Str("ca")), referenceYear = r.Str("refYear"), refYearType = "AY", viewFormFlg = true, udinFlg = false },
            }).ToList();
            return new { header = (object)null, messages = new object[0], errors = new object[0], userId = c.User, pendingActions = new { formPendingAcceptanceReqList = filed, count = filed.Count } };
        }

        // itfweb invoke getAckToVerifyForm: the ack id of the form the CA filed
        static object AckToVerify(Call c)
        {
            var m = c.Body["metadata"];
            var r = RequestsBy(c.User).FirstOrDefault(x => x.Str("state") == "FILED" && x.Str("formName") == m.Str("formName") && x.Str("refYear") == m.Str("refYear"));
            if (r == null) return new { messages = new object[0], errors = new[] { new { errCd = "EF40035", errFld = "formName", errCtg = "V", errDesc = "No form filed by the CA for this year" } } };
            return new { messages = new object[0], errors = new object[0], data = new { ackId = r.Str("ackId") } };
        }

        // servicesapi/auth/saveEntity worklistAction ACCEPT {submitAckNum}: the assessee accepts the form
        static object AssesseeAccept(Call c)
        {
            var ack = c.Body.Str("submitAckNum");
            var r = RequestsBy(c.User).FirstOrDefault(x => x.Str("state") == "FILED" && x.Str("ackId") == ack);
            bool verified;
            lock (Gate) verified = DscVerified.Contains(ack ?? "");
            if (r == null || !verified || c.Body.Str("action") != "ACCEPT")
                return new { messages = new[] { Json.Msg("ERROR", "Form not found or not verified") }, errors = new object[0], submitTransactId = "" };
            lock (Gate) r["state"] = "DONE";
            return new { messages = new[] { Json.Msg("INFO", "Form accepted") }, errors = new object[0], submitTransactId = Digits(ack + "accept", 9) };
        }
    }
}
