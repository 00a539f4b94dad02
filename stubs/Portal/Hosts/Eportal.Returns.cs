// Part of the portal stand-in (e-filing portal): filed returns and forms of a PAN, their
// documents (pre-fill, ITR-V, return JSON, preview, intimation), audit forms and receipts.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public partial class Eportal
    {
        // Every PAN has filed three original ITR-1s: AY 2023 processed (efileStatus 62) with a
        // 143(1) intimation, AY 2024 e-verified and under processing, AY 2025 filed and pending
        // e-verification (until a verification reaches the stand-in). No other year has a return.
        static readonly string[] Years = { "2023", "2024", "2025" };
        static readonly string[] OpenYears = { "2024", "2025" };      // open for filing (master data assment_year, itr_mode ON): pre-fill
        /// <summary>
        /// Verification status is kept only in this process's memory, so after a restart every AY
        /// 2025 return shows as pending e-verification again, whereas the real portal keeps a
        /// return's verification status once it is recorded.
        /// </summary>
        static readonly HashSet<string> Verified = new HashSet<string>();

        public static long Ms(int y, int m, int d) => new DateTimeOffset(y, m, d, 10, 30, 0, TimeSpan.Zero).ToUnixTimeMilliseconds();
        public static string AckNum(string pan, string ay) => Digits(pan + ay, 13) + "01";
        /// <summary>
        /// The real portal opens an intimation with the assessee's own date of birth; this stub
        /// gives every PAN the same one, so two intimation passwords differ only in the lower-case
        /// PAN.
        /// </summary>
        public static string Dob => "01011980";                       // every assessee's date of birth, ddMMyyyy
        public static string IntimationPassword(string pan) => pan.ToLowerInvariant() + Dob;
        static string CommRefNo(string pan, string ay) => "CPC/" + ay + "/A6/" + Digits(pan + ay + "cpc", 9);

        // The PAN and year whose return has this ack number, or null.
        static (string pan, string ay)? FindAck(string ack, params string[] pans)
        {
            lock (Gate) if (ack != null && Filed.TryGetValue(ack, out var f)) return f;
            foreach (var pan in pans.Where(p => !string.IsNullOrEmpty(p)))
                foreach (var ay in Years)
                    if (AckNum(pan, ay) == ack) return (pan, ay);
            return null;
        }

        static bool IsVerified(string pan, string ay)
        {
            lock (Gate) return ay != "2025" || Verified.Contains(AckNum(pan, ay));
        }

        static List<object> Returns(string pan)
        {
            var list = new List<object>();
            if (string.IsNullOrEmpty(pan)) return list;
            foreach (var ay in Years)
            {
                var y = int.Parse(ay) - 1;
                var verified = IsVerified(pan, ay);
                var (status, desc) = ay == "2023" ? ("62", "ITR processed") : verified ? ("45", "Successfully e-Verified") : ("12", "Submitted and pending for e-Verification");
                var activities = new List<object>
                {
                    new { header = (object)null, messages = new object[0], errors = new object[0], itrActivityCd = status, activityDt = Ms(y + 1, 1, 10), activityTxt = desc, statusDesc = desc },
                };
                if (ay == "2023")
                    activities.Add(new { header = (object)null, messages = new object[0], errors = new object[0], itrActivityCd = "143", activityDt = Ms(y + 1, 1, 10),
                        activityTxt = "{\"commRefNo\":\"" + CommRefNo(pan, ay) + "\",\"section\":\"143(1)\"}", statusDesc = "Intimation u/s 143(1) issued" });
                list.Add(new
                {
                    header = (object)null, messages = new object[0], errors = new object[0],
                    assmentYear = ay, formTypeCd = "ITR-1", filingTypeCd = "O", submitUserId = pan,
                    ackNum = AckNum(pan, ay), ackDt = Ms(y, 7, 20), incmTaxSecCd = "11",
                    efileStatus = status, verStatus = verified ? "Y" : "N", rtrnFiledFlg = "Y",
                    demandAmt = "0", refundAmt = "0", transactionNo = Digits(pan + ay + "tx", 9),
                    submitBy = pan, submitTmstmp = Ms(y, 7, 20),
                    itrPanDetlList = activities,
                    computedRefndAmt = "0", computedDemndAmt = "0", refndDmndComputeFlag = "N",
                });
            }
            return list;
        }

        static IResult PreFill(Call c)
        {
            var pan = c.Body.Str("pan");
            var ay = c.Body.Str("assessmentYear");
            if (string.IsNullOrEmpty(pan) || !OpenYears.Contains(ay))
                return Json.Reply(new { responseCode = "1", responseDesc = "Pre-filled data is not available for the assessment year", content = (object)null });
            var y = int.Parse(ay);
            return Json.Reply(new
            {
                responseCode = "0",
                responseDesc = "Success",
                content = new
                {
                    personalInfo = new { pan, assesseeName = new { surNameOrOrgName = "ASSESSEE " + pan }, dob = "1980-01-01" },
                    assessmentYear = ay,
                    financialYear = (y - 1) + "-" + (y % 100).ToString("D2"),
                    tdsOnSalary = new[] { new { tan = Insight.Tan(pan, y - 1, 'S'), grossSalary = Insight.Salary(pan, y - 1), taxDeducted = Insight.Salary(pan, y - 1) / 20 } },
                },
            });
        }

        static IResult NotFound(string what) =>
            Json.Reply(new { messages = new[] { Json.Msg("ERROR", what + " not found") }, errors = new object[0] });

        // returns/pdf and returns/itrv: {ackNum, entitynum, ay}
        static IResult ItrV(Call c)
        {
            var ack = c.Body.Str("ackNum");
            var found = FindAck(ack, c.Body.Str("entitynum"), c.User);
            if (found == null) return NotFound("Acknowledgement " + ack);
            var (pan, ay) = found.Value;
            return Results.File(Pdf.Make("ITR-V Acknowledgement", new[] { "PAN: " + pan, "Assessment Year: " + ay, "Acknowledgement Number: " + ack }), "application/pdf");
        }

        // returns/downloadfile: {ackNum} -> the return as filed (JSON)
        static IResult DownloadFile(Call c)
        {
            var ack = c.Body.Str("ackNum");
            var found = FindAck(ack, c.User);
            if (found == null) return NotFound("Acknowledgement " + ack);
            var (pan, ay) = found.Value;
            return Json.Reply(new
            {
                ITR = new { ITR1 = new
                {
                    CreationInfo = new { SWVersionNo = "1.0", SWCreatedBy = "SW00000001" },
                    Form_ITR1 = new { FormName = "ITR-1", AssessmentYear = ay },
                    PersonalInfo = new { PAN = pan, AssesseeName = new { SurNameOrOrgName = "ASSESSEE " + pan } },
                    FilingStatus = new { ReturnFileSec = 11 },
                    AckNum = ack,
                } },
            });
        }

        // returns/preview: the return JSON -> its PDF
        static IResult Preview(Call c)
        {
            var itr = c.Body["ITR"]?["ITR1"];
            if (itr == null) return Json.Reply(new { messages = new[] { Json.Msg("ERROR", "Invalid return") } }, 400);
            return Results.File(Pdf.Make("Income Tax Return ITR-1", new[] { "PAN: " + itr.Str("PersonalInfo", "PAN"), "Assessment Year: " + itr.Str("Form_ITR1", "AssessmentYear"), "Acknowledgement Number: " + itr.Str("AckNum") }), "application/pdf");
        }

        // document/intimation: {refno, year, entityNum} -> the notice, opened with PAN (lower case) + DOB
        static IResult Intimation(Call c)
        {
            var pan = c.Body.Str("entityNum");
            var ay = c.Body.Str("year");
            if (pan == null || ay == null || c.Body.Str("refno") != CommRefNo(pan, ay)) return NotFound("Intimation");
            return Results.File(Pdf.Make("Intimation u/s 143(1)", new[] { "PAN: " + pan, "Assessment Year: " + ay, "Communication Reference: " + c.Body.Str("refno") }, IntimationPassword(pan)), "application/pdf");
        }

        // ---- forms filed by a CA (audit reports) ----

        public static string ClientPan(string user, int i) => "AAAF" + (char)('A' + i) + Digits(user + i, 4) + "K";
        static string FormAck(string user, int ay) => Digits(user + ay + "form", 13) + "51";

        // servicesapi/auth/saveEntity viewFiledForms: audit reports (3CA, 3CB) of type formTypeCd a CA
        // filed, AY 2024 and 2025; none for other forms and users
        static object FiledForms(Call c)
        {
            var user = c.Body.Str("entityNum") ?? "";
            var form = c.Body.Str("formTypeCd");
            var forms = new List<object>();
            if (Role(user) == "CA" && form is "3CA" or "3CB")
                for (int i = 0; i < 2; i++)
                {
                    var ay = 2024 + i;
                    forms.Add(new
                    {
                        status = "Success", formPanId = 1000 + i, entityNum = ClientPan(user, i), fillingMode = "ONLINE", reportingPan = user,
                        entityType = "FIRM", refYear = ay, refYearType = "AY", formTypeCd = form, filingTypeCd = "O", submitUserId = user,
                        ackNum = FormAck(user, ay), ackDt = "15-Sep-" + (ay - 1), formStatus = "Submitted", verStatus = "Y",
                        submitBy = user, transactionNo = Digits(user + ay, 9), refMonth = 0, enableWithdrawFlag = false,
                        activities = new object[0], tempAckNo = Digits(user + ay, 12),
                    });
                }
            return new { forms, messages = new object[0], errors = new object[0] };
        }

        // itfweb invoke viewFiledFormService: {metadata{formName[, requestedContentType pdf]}, data{ackNum}}
        static object FiledForm(Call c)
        {
            var formName = c.Body.Str("metadata", "formName") ?? "";
            var ack = c.Body.Str("data", "ackNum");
            int i = Array.FindIndex(new[] { 2024, 2025 }, ay => FormAck(c.User, ay) == ack);
            if (i < 0) return new { messages = new[] { Json.Msg("ERROR", "Form not found") }, data = (object)null };
            var ay = (2024 + i).ToString();
            var pan = ClientPan(c.User, i);
            if (c.Body.Str("metadata", "requestedContentType") == "pdf")
                return new Zipped("Form" + formName + ".pdf", Pdf.Make("Form " + formName, new[] { "PAN: " + pan, "Assessment Year: " + ay, "Acknowledgement Number: " + ack }));
            var f = new
            {
                PartA = new
                {
                    Status = 1, PAN = pan, AssessmentYear = ay, PartAStartDate = (2023 + i) + "-04-01", PartAEndDate = (2024 + i) + "-03-31", IndirectTaxFlag = "N",
                    AssesseeName = new { LastName = "CLIENT FIRM " + pan },
                    AddressDetail = new { AddrDetail1 = "12 MG Road", AddrDetail2 = "Ashok Nagar", LocalityOrAreaName = "Ashok Nagar", CityOrTownOrDistrict = "BENGALURU", StateCode = "15", CountryCode = "91", PinCode = "560001" },
                },
                Form_Details = new { SchemaVer = "Ver1.0", FormVer = "Ver1.0", FormName = formName, AssessmentYear = ay, Description = "Audit report under section 44AB" },
            };
            var everify = new { verMode = "DSC", menShipNo = "1" + Digits(c.User, 5), ackNumber = ack, submitDate = "15/09/" + (2023 + i), fullName = "CA " + c.User, verPan = c.User, dscIssuer = "Stand-in CA", verDate = "15/09/" + (2023 + i) + " 11:20:00" };
            var data = new JsonObject { ["everify"] = JsonNode.Parse(System.Text.Json.JsonSerializer.Serialize(everify)) };
            var key = formName.Contains("3CA") ? "3CA" : "3CB";
            data["FORM" + key] = new JsonObject { ["F" + key] = JsonNode.Parse(System.Text.Json.JsonSerializer.Serialize(f)) };
            return new { messages = new object[0], data };
        }

        // A reply that is a zip holding one file (see Dispatch).
        public sealed class Zipped
        {
            public readonly string Name; public readonly byte[] Content;
            public Zipped(string name, byte[] content) { Name = name; Content = content; }
            public IResult ToResult()
            {
                var ms = new MemoryStream();
                using (var z = new ZipArchive(ms, ZipArchiveMode.Create, true))
                using (var s = z.CreateEntry(Name).Open()) s.Write(Content, 0, Content.Length);
                return Results.File(ms.ToArray(), "application/zip");
            }
        }

        // itfweb invoke listService: {data{list stateList|districtList, key <pin>}} -> data.list [code, name]
        static object ListService(Call c)
        {
            var pin = Pincode.Find(c.Body.Str("data", "key"));
            if (pin == null) return new { data = new { list = new string[0] } };
            return c.Body.Str("data", "list") == "districtList"
                ? new { data = new { list = new[] { pin.DistrictCd, pin.District } } }
                : new { data = new { list = new[] { pin.StateCd, pin.State } } };
        }

        // pdfweb/pdf: {formName, data{...}} -> the receipt, one line per field sent
        static IResult FormPdf(Call c)
        {
            var data = c.Body["data"] as JsonObject;
            if (data == null) return Json.Reply(new { messages = new[] { Json.Msg("ERROR", "Invalid request") } }, 400);
            var lines = data.Select(kv => kv.Key + ": " + kv.Value?.ToString()).ToArray();
            return Results.File(Pdf.Make("Acknowledgement (" + c.Body.Str("formName") + ")", lines), "application/pdf");
        }

        // ---- e-verification ----

        // servicesapi/auth/getEntity eVerifyReturnPostLoginService: the user's returns pending e-verification
        static object EvcPendingList(Call c)
        {
            var pan = c.Body.Str("entityNum") ?? c.User;
            var pending = Years.Where(ay => !IsVerified(pan, ay)).Select(ay => new
            {
                efileStatus = "12", ackNum = AckNum(pan, ay), assmentYear = int.Parse(ay), entityNum = pan, noOfDelay = 0,
                submitTmstmp = Ms(int.Parse(ay) - 1, 7, 20), ackDt = Ms(int.Parse(ay) - 1, 7, 20), filingTypeCd = "O", formTypeCd = "ITR-1",
            }).ToList();
            if (pending.Count == 0) return new { messages = new[] { Json.Msg("ERROR", "No record found for the entered PAN") }, activeList = pending };
            return new { messages = new object[0], activeList = pending };
        }

        // returns/verification {ackNum}: marks the return e-verified
        static object Verification(JsonObject b)
        {
            var ack = b.Str("ackNum");
            lock (Gate)
                if (ack == null || !AadhaarOtpValidated.Contains(ack))
                    return new { messages = new[] { Json.Msg("ERROR", "Return not validated for e-verification") } };
            lock (Gate) Verified.Add(ack);
            return new { messages = new[] { Json.Msg("INFO", "DB Tables updated successfully") } };
        }
    }
}
