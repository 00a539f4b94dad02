// Part of the portal stand-in (e-filing portal): master data, the user's profile, jurisdiction,
// key persons, bank accounts, principal contact, PAN-Aadhaar link status, CA links and work lists,
// and the upload of a return (ITR JSON) with its verification choice (DSC checks included).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public partial class Eportal
    {
        // ---- master data (no login needed) ----

        static object MasterDetails(JsonObject b) => b.Str("tokenName") switch
        {
            "assment_year" => new { data = new[]
            {
                new { assment_year_cd = 2026, assment_year_desc = "2026-27", itr_mode = "OFF" },
                new { assment_year_cd = 2025, assment_year_desc = "2025-26", itr_mode = "ON" },
                new { assment_year_cd = 2024, assment_year_desc = "2024-25", itr_mode = "ON" },
            } },
            "tan_natr_pymnt" => new { data = new[] { new { sec_cd = "192", sec_desc = "Salary", natr_pymnt_desc = "Payment of salary" }, new { sec_cd = "194C", sec_desc = "Payment to contractors", natr_pymnt_desc = "Contract work" }, new { sec_cd = "194J", sec_desc = "Fees for professional services", natr_pymnt_desc = "Professional fees" } } },   // sections of e-Pay Tax (Eportal.Payment.cs)
            _ => new { data = new object[0] },
        };

        // master/getDetails/join: locality, district, post_office or state of a pin code
        static object MasterJoin(JsonObject b)
        {
            var p = Pincode.Find(b.Str("includeDependentField", "pin_cd"));
            if (p == null) return new { data = new object[0] };
            object row = b.Str("tokenName") switch
            {
                "locality" => new { locality_cd = p.LocalityCd, locality_name = p.Locality },
                "district" => new { district_cd = p.DistrictCd, district_desc = p.District },
                "post_office" => new { post_office_cd = p.PostOfficeCd, post_office_name = p.PostOffice },
                "state" => new { state_cd = p.StateCd, state_desc = p.State },
                _ => null,
            };
            return new { data = row == null ? new object[0] : new[] { row } };
        }

        // ---- the signed-in user's profile ----

        static object UserProfile(Call c)
        {
            var u = c.User;
            return new
            {
                userId = u, orgName = "ASSESSEE " + u, pan = EntityType(u) == "TAN" ? null : u, tan = EntityType(u) == "TAN" ? u : null,
                priMobileNum = "98" + Digits(u, 8), priEmailId = u.ToLowerInvariant() + "@example.com",
                addrLine1Txt = "12 MG Road", addrLine3Txt = "Ashok Nagar", addrLine4Txt = "BENGALURU", pinCd = 560001, stateCd = "15",
                createdTmstmp = Ms(2021, 6, 7), lastUpdatedTmstmp = Ms(2024, 1, 5), incorpDt = Ms(1980, 1, 1), lastLoginTmstmp = Ms(2025, 5, 1),
                createdBy = u, lastUpdatedBy = u, panStatus = "A", roleCd = Role(u), status = "A", dscFlag = "N",
                userType = Role(u), roleDesc = Role(u), contactFirstName = "CONTACT", contactLastName = u, contanctPanNo = u,
                panOrdName = "ASSESSEE " + u, panAvailabityFlag = "Y", aadhaarLinkFlag = "Y", aadhaarNum = B64("9999" + Digits(u, 8)),
                isMigrated = "N", transactionNo = Digits(u + "profile", 9),
            };
        }

        // The assessing officer of the profile's area (Bengaluru): a ward for a person or HUF, else a
        // circle; range = first of the user id's four digits + 1, officer number = last digit + 1.
        static object Jurisdiction(Call c)
        {
            var u = c.User;
            var ward = Role(u) is "IND" or "HUF";
            var range = (DigitAt(u, 5) + 1).ToString();
            var ao = (DigitAt(u, 8) + 1).ToString();
            return new
            {
                areaCd = "BGL", areaDesc = "BENGALURU", aoType = ward ? "W" : "C", rangeCd = range, aoNo = ao,
                aoPplrName = (ward ? "WARD " : "CIRCLE ") + range + "(" + ao + "), BENGALURU", aoEmailId = "bengaluru." + (ward ? "ward" : "circle") + range + "." + ao + "@example.gov.in",
                aoBldgId = "51", aoBldgDesc = "C.R. BUILDING, QUEENS ROAD", messages = new object[0], errors = new object[0],
            };
        }

        static int DigitAt(string s, int i) => s.Length > i && char.IsDigit(s[i]) ? s[i] - '0' : 0;

        // ---- key persons: a HUF's Karta is the person whose PAN is the HUF's with P as its 4th letter ----

        public static string Karta(string huf) => huf.Substring(0, 3) + "P" + huf.Substring(4);

        // servicesapi/auth/getEntity keyPersonDetailService: the key persons of the signed-in user
        static object KeyPersons(Call c)
        {
            if (Role(c.User) != "HUF") return new object[0];
            var pan = Karta(c.User);
            return new[] { new
            {
                header = (object)null, messages = new object[0], errors = new object[0], userId = c.User, mbrPanTan = pan, mbrName = "ASSESSEE " + pan,
                positionHeld = "KARTA", residentialStatus = "RES", firstName = "ASSESSEE", lastName = pan, profileMbrId = Digits(c.User + pan, 6), activeFlag = "Y", contactFlag = "Y",
            } };
        }

        static object BankAccounts(Call c) => new
        {
            activeBank = new[]
            {
                new { bankAcctNum = B64("5010" + Digits(c.User, 10)), accountType = "SB", ifscCd = "HDFC0000001", bankName = "HDFC BANK", bankBrnchTxt = "MG ROAD",
                      nameAsPerBank = "ASSESSEE " + c.User, status = "V", refundFlag = "Y", activeFlag = "Y" },
            },
            messages = new object[0], errors = new object[0],
        };

        // ---- principal contact (an organisation names a person by PAN) ----

        static readonly Dictionary<string, List<string>> Principals = new Dictionary<string, List<string>>();

        static object PrincipalDetail(string pan, object[] messages) => new
        {
            header = (object)null, messages, errors = new object[0], userId = pan, mbrPanTan = pan, mbrName = "PERSON " + pan,
            firstName = "PERSON", lastName = pan, dscFlag = "Y", dscExpDate = "31-Dec-2027", residentialStatus = "RES", everifyAuthFlag = "Y",
            contactFlag = "Y", activeFlag = "Y",
        };

        static object PrincipalGet(Call c)
        {
            var pan = c.Body.Str("mbrPanTan");
            if (pan == null)
                lock (Gate) return (Principals.TryGetValue(c.User, out var l) ? l : new List<string>()).Select(p => PrincipalDetail(p, new object[0])).ToList();
            if (pan.Length != 10 || pan[3] != 'P') return PrincipalDetail(pan, new[] { Json.Msg("ERROR", "PAN is not of an individual") });
            return PrincipalDetail(pan, new object[0]);
        }

        static object PrincipalSave(Call c)
        {
            var pan = c.Body.Str("mbrPanTan");
            lock (Gate)
            {
                if (!Principals.TryGetValue(c.User, out var l)) Principals[c.User] = l = new List<string>();
                if (!l.Contains(pan)) l.Add(pan);
            }
            return new { header = (object)null, messages = new[] { Json.Msg("INFO", "Principal contact details updated successfully") }, errors = new object[0], transactionNo = Digits(c.User + pan, 9) };
        }

        // ---- PAN-Aadhaar link status before login: a PAN is linked to the Aadhaar number ending in its four digits ----

        static object AadhaarLinkStatus(JsonObject b)
        {
            var pan = b.Str("pan") ?? "";
            var aadhaar = b.Str("aadhaarNumber") ?? "";
            if (pan.Length != 10 || aadhaar.Length != 12)
                return new { messages = new[] { Json.Msg("ERROR", "Please enter a valid PAN and Aadhaar number") } };
            // Unlike the real service, no link record is looked up and the answer follows only
            // from the two strings: for example, PAN ABCDE1234F counts as linked to any 12-digit
            // number ending in 1234, since Substring(5, 4) gives "1234".
            return aadhaar.EndsWith(pan.Substring(5, 4))
                ? new { messages = new[] { Json.Msg("INFO", "Your PAN " + pan + " is already linked to given Aadhaar " + aadhaar.Substring(8)) } }
                : new { messages = new[] { Json.Msg("INFO", "PAN " + pan + " is not linked with Aadhaar " + aadhaar.Substring(8)) } };
        }

        // ---- CA links and work lists ----

        static readonly Dictionary<string, List<string>> CasOf = new Dictionary<string, List<string>>();       // assessee -> CA user ids
        static readonly Dictionary<string, List<JsonObject>> WorkOf = new Dictionary<string, List<JsonObject>>(); // CA user id -> requests

        static string CaName(string caUserId) => "CA " + caUserId.Replace("ARCA", "MEMBER ");

        static object MyCa(Call c)
        {
            var mbr = c.Body.Str("mbrNum");
            if (mbr != null)
                return new { header = (object)null, messages = new object[0], errors = new object[0], userId = "ARCA" + mbr, firstName = "CA", lastName = "MEMBER " + mbr, status = "A", isMigrated = "N", mbrNum = mbr };
            List<string> cas;
            lock (Gate) cas = CasOf.TryGetValue(c.User, out var l) ? l.ToList() : new List<string>();
            if (cas.Count == 0) return new { messages = new[] { Json.Msg("INFO", "You have not added any CA") } };
            return cas.Select(ca => new
            {
                header = (object)null, messages = new[] { Json.Msg("INFO", "Active") }, errors = new object[0], assesseCaId = Digits(c.User + ca, 6),
                entityNum = c.User, caUserId = ca, entityType = "P", caName = CaName(ca), status = "A", validFromDt = "01-Apr-2024", validToDt = "31-Mar-2027", listCount = cas.Count.ToString(),
            }).ToList();
        }

        static object MyCaSave(Call c)
        {
            var ca = c.Body.Str("caUserId");
            lock (Gate)
            {
                if (!CasOf.TryGetValue(c.User, out var l)) CasOf[c.User] = l = new List<string>();
                if (l.Contains(ca)) return new { messages = new object[0], errors = new[] { new { errCd = "EF40021", errFld = "caUserId", errCtg = "V", errDesc = "CA is already added" } }, caUserId = ca };
                l.Add(ca);
            }
            return new { header = (object)null, messages = new object[0], errors = new object[0], entityNum = c.User, caUserId = ca, entityType = "P", caName = c.Body.Str("caName"), assignDt = c.Body.Str("assignDt"), status = "S", transactionNo = Digits(c.User + ca, 9) };
        }

        static List<JsonObject> RequestsBy(string entity)
        {
            lock (Gate) return WorkOf.Values.SelectMany(l => l).Where(r => r.Str("entityNum") == entity).ToList();
        }

        // servicesapi/auth/saveEntity fileIncomeTaxUploadService: forms sent to a CA and not yet accepted
        static object FormsInProgress(Call c)
        {
            var pending = RequestsBy(c.User).Select(r => new
            {
                assttYr = r.Str("refYear"), formName = r.Str("formName"), formShortName = r.Str("formName"), formDesc = "Form " + r.Str("formName"), formCd = r.Str("formName"),
                filingTypeCd = r.Str("filingType"), refYear = int.Parse(r.Str("refYear") ?? "0"), refYearType = "AY", chapterDesc = "", sts = "P",
                sbtTo = CaName(r.Str("caUserId")), sbtDt = r.Str("date"), caMamNo = r.Str("caUserId").Replace("ARCA", ""), docId = "", mapId = r.Str("transactionNo"),
            }).ToList();
            return new { inPrgsCnt = 0, pndFrmCnt = pending.Count, catACnt = 0, catBCnt = 0, catCCnt = 0, submittedCnt = 0, inPrgrsFrms = new object[0], pndFrms = pending, cateCFrms = new object[0], entityNum = c.User, roleCd = Role(c.User) };
        }

        // itfweb invoke assignFormToCAServiceImpl: the assessee sends a form to a CA's work list
        static object AssignFormToCa(Call c)
        {
            var ca = c.Body.Str("data", "caUserId");
            bool linked;
            lock (Gate) linked = CasOf.TryGetValue(c.User, out var l) && l.Contains(ca);
            if (!linked) return new { allOk = false, messages = new[] { Json.Msg("ERROR", "CA is not linked to the assessee") } };
            var m = c.Body["metadata"];
            var req = new JsonObject
            {
                ["entityNum"] = c.User, ["caUserId"] = ca, ["formName"] = m.Str("formName"), ["refYear"] = m.Str("refYear"), ["filingType"] = m.Str("filingType"),
                ["transactionNo"] = Digits(c.User + ca + m.Str("formName") + m.Str("refYear"), 9), ["date"] = DateTime.UtcNow.ToString("dd-MMM-yyyy"),
                ["created"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            };
            lock (Gate)
            {
                if (!WorkOf.TryGetValue(ca, out var w)) WorkOf[ca] = w = new List<JsonObject>();
                w.Add(req);
            }
            return new { allOk = true, messages = new[] { Json.Msg("INFO", "Request sent to CA") }, data = new { transactionNo = req.Str("transactionNo") } };
        }

        // servicesapi/auth/saveEntity caWorklist / worklistInfoCa: the CA's form requests, pending
        // (formReqList) and accepted (filingReqList)
        static object CaWorklist(Call c)
        {
            List<JsonObject> reqs;
            lock (Gate) reqs = WorkOf.TryGetValue(c.User, out var w) ? w.ToList() : new List<JsonObject>();
            object Entry(JsonObject r, int i) => new
            {
                transactionId = r.Str("transactionNo"), processId = 7000 + i, workflowType = "FORM", actionButton = "ACCEPT", pendingSince = r.Str("date"),
                processList = new[]
                {
                    new
                    {
                        rcmTransId = r.Str("transactionNo"), taskId = 9000 + i, processId = 7000 + i, taskSeqId = 1, fromTaskId = 0, assignedTo = c.User,
                        taskCreatedBy = r.Str("entityNum"), refNum = r.Str("transactionNo"), taskStatus = "PEND", isClosed = "N", isRead = "N",
                        createdBy = r.Str("entityNum"), lastUpdatedBy = r.Str("entityNum"), isMigrated = "N",
                        createdTmstmp = (long)r["created"], createdTmstmpStr = r.Str("date"), lastUpdatedTmstmp = (long)r["created"],
                        closeTmstmp = (long?)null, closeTmstmpStr = (string)null, wfMasterCd = "FRMCA", formCd = r.Str("formName"),
                        assmentYear = int.Parse(r.Str("refYear") ?? "0"), wfData = "{}", taskSeqDesc = "Pending with CA", transactionNo = r.Str("transactionNo"),
                        statusCd = r.Str("state") ?? "PEND",
                    },
                },
                clientRequestDto = new
                {
                    ackNum = r.Str("ackId"), transactionNo = r.Str("transactionNo"), refNum = r.Str("transactionNo"), entityNum = r.Str("entityNum"), assesseeName = "ASSESSEE " + r.Str("entityNum"),
                    entityType = "P", filingType = r.Str("filingType"), formName = r.Str("formName"), requestSource = "ASSESSEE", caName = CaName(c.User),
                    referenceYear = r.Str("refYear"), financialQtr = "0", refYearType = "AY", viewFormFlg = true, udinFlg = false,
                },
            };
            var formReqList = reqs.Select((r, i) => (r, i)).Where(x => x.r.Str("state") == null).Select(x => Entry(x.r, x.i)).ToList();
            var filingReqList = reqs.Select((r, i) => (r, i)).Where(x => x.r.Str("state") != null).Select(x => Entry(x.r, x.i)).ToList();
            return new
            {
                header = (object)null, messages = new object[0], errors = new object[0], userId = c.User,
                pendingActions = new { clientReqList = new object[0], formReqList, filingReqList, verifyReqList = new object[0], authRepReqList = new object[0], udinReqList = new object[0], count = formReqList.Count + filingReqList.Count },
            };
        }

        // ---- uploading a return (ITR JSON) ----

        static readonly Dictionary<string, JsonObject> Uploaded = new Dictionary<string, JsonObject>();   // ack -> header sent

        static readonly Dictionary<string, object> Defects = new Dictionary<string, object>();   // ack -> the return's defect of category B

        // A deduction under section 80C above 150000 is a possible defect (category B): the return may still be filed.
        static object Defect(JsonNode itr) =>
            itr?["ITR"]?.ToJsonString() is string s && System.Text.RegularExpressions.Regex.Match(s, "\"Deduction80C\":(\\d+)") is var m && m.Success && long.Parse(m.Groups[1].Value) > 150000
                ? new { errCd = "ITR0101", errFld = "Deduction80C", errCtg = "B", errDesc = "Deduction under section 80C is more than 150000" } : null;

        // returns/submit/wzrd/xml {header{formName, ay, entityNum, incomeTaxSecCd, ...}, formData}: checks the file, gives an ack
        // (also when its only errors are of category B)
        static IResult UploadReturn(Call c)
        {
            var h = c.Body["header"] as JsonObject;
            JsonNode itr = null;
            try { itr = JsonNode.Parse(c.Body.Str("formData") ?? ""); } catch (JsonException) { }
            var errors = new List<object>();
            if (itr?["ITR"] == null) errors.Add(new { errCd = "ITR0001", errFld = "formData", errCtg = "A", errDesc = "Invalid return file" });
            else if (h?.Str("ay") != null && !itr.ToJsonString().Contains("\"" + h.Str("ay") + "\""))
                errors.Add(new { errCd = "ITR0002", errFld = "ay", errCtg = "A", errDesc = "Assessment year does not match the return" });
            var blocked = errors.Count > 0;   // errors of category A: no ack
            var defect = Defect(itr);
            if (defect != null) errors.Add(defect);
            if (blocked) return Json.Reply(new { messages = new object[0], errors, arnNumber = (string)null });
            var ack = Digits(c.User + h.Str("ay") + h.Str("formName") + h.Str("incomeTaxSecCd") + DateTime.UtcNow.Ticks, 13) + "71";
            lock (Gate) { Uploaded[ack] = h; if (defect != null) Defects[ack] = defect; }
            return Json.Reply(new { messages = new object[0], errors, arnNumber = ack, successFlag = true, transactionNo = (string)null });
        }

        // verificationservices/auth/saveEntity everifyLater / verifyThroughITRV: the verification chosen for an uploaded return
        static object VerifyLater(Call c)
        {
            var ack = c.Body.Str("ackNum");
            lock (Gate)
                if (ack == null || !Uploaded.ContainsKey(ack))
                    return new { messages = new[] { Json.Msg("ERROR", "Acknowledgement number not found") }, errors = new object[0] };
            return new { messages = new[] { Json.Msg("INFO", c.Service == "everifyLater" ? "Return to be e-verified later" : "Return to be verified through ITR-V") }, errors = new object[0], panNumber = c.Body.Str("panNumber"), ackNum = ack, assessmntYr = c.Body.Str("assessmntYr"), transactionNo = Digits(ack, 9) };
        }

        // returns/validation/dsc {ay, ackNum, formCode, flag44ab}: whether an uploaded return may be verified with a DSC
        static object DscReturnCheck(Call c)
        {
            JsonObject h;
            lock (Gate) Uploaded.TryGetValue(c.Body.Str("ackNum") ?? "", out h);
            if (h == null || h.Str("ay") != c.Body.Str("ay"))
                return new { messages = new object[0], errors = new[] { new { errCd = "EF50002", errFld = "ackNum", errCtg = "V", errDesc = "No return uploaded with this acknowledgement number and assessment year" } } };
            return new { messages = new object[0], errors = new object[0] };
        }

        // verificationservices/auth/getEntity verifyDsc {formData, dscId, formCd, assessmntYr}: the return to be signed
        static object DscFormCheck(Call c)
        {
            lock (Gate)
                if (!Uploaded.ContainsKey(c.Body.Str("dscId") ?? ""))
                    return new { messages = new object[0], errors = new[] { new { errCd = "EF50003", errFld = "dscId", errCtg = "V", errDesc = "Acknowledgement number not found" } } };
            return new { messages = new object[0], errors = new object[0], dscId = c.Body.Str("dscId"), formCd = c.Body.Str("formCd"), assessmntYr = c.Body.Str("assessmntYr") };
        }

        // returns/submit/wzrd {header{ackNum, ...}}: files the uploaded return
        static IResult SubmitReturn(Call c)
        {
            var ack = c.Body.Str("header", "ackNum");
            JsonObject h;
            lock (Gate) Uploaded.TryGetValue(ack ?? "", out h);
            if (h == null) return Json.Reply(new { messages = new object[0], errors = new[] { new { errCd = "ITR0009", errFld = "ackNum", errCtg = "A", errDesc = "Return not uploaded" } } });
            object defect;
            lock (Gate) { Filed[ack] = (h.Str("entityNum"), h.Str("ay")); Defects.TryGetValue(ack, out defect); }
            var errors = defect != null ? new[] { defect } : new object[0];
            return Json.Reply(new { messages = new object[0], errors, arnNumber = ack, successFlag = true, transactionNo = Digits(ack + "filed", 9) });
        }

        /// <summary>
        /// Filed returns, like uploads, defects and CA links, are kept only in this process's
        /// memory and are lost on restart, unlike the real portal's records.
        /// </summary>
        static readonly Dictionary<string, (string pan, string ay)> Filed = new Dictionary<string, (string, string)>();
    }
}
