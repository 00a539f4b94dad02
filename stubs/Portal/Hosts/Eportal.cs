// Part of the portal stand-in: the new e-filing portal's JSON API (eportal.incometax.gov.in/iec).
// Every user id has the password Eportal.Password; a second login while a session is open gets
// "Session already active" and needs the force login. Replies are built from the request: the
// PAN, assessment year and ack number sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public class Eportal : IHostRoutes
    {
        public const string Password = "Portal@123";
        public string[] Hosts => new[] { "eportal.incometax.gov.in" };

        static readonly object Gate = new object();
        static readonly Dictionary<string, string> ActiveByUser = new Dictionary<string, string>();   // user -> token
        static readonly Dictionary<string, string> UserByToken = new Dictionary<string, string>();
        static readonly Dictionary<string, string> PendingForce = new Dictionary<string, string>();   // reqId -> user

        // A request on an /auth/ path, with the signed-in user it came from.
        public sealed class Call
        {
            public HttpContext Ctx;
            public JsonObject Body;
            public string User;
            public string Service => Body.Str("serviceName");
        }

        public void Map(WebApplication app)
        {
            var g = app.MapGroup("/iec").RequireHost(Hosts);
            g.MapPost("/loginapi/login", (Func<HttpContext, Task<IResult>>)Login);
            g.MapPost("/itrweb/auth/v0.1/returns/getPrefillCurrentYr", Authed(PreFill));
            g.MapPost("/servicesapi/auth/getEntity", Authed(c => Dispatch(c, GetEntity)));
            g.MapPost("/servicesapi/auth/saveEntity", Authed(c => Dispatch(c, SaveEntity)));
        }

        static Delegate Authed(Func<Call, IResult> handler) => (Func<HttpContext, Task<IResult>>)(async ctx =>
        {
            string user = null;
            var token = ctx.Request.Cookies["AuthToken"];
            lock (Gate) if (token != null) UserByToken.TryGetValue(token, out user);
            if (user == null)
                return Json.Reply(new { messages = new[] { Json.Msg("ERROR", "Session expired, please login again") } }, 401);
            return handler(new Call { Ctx = ctx, Body = await Json.Body(ctx.Request), User = user });
        });

        static IResult Dispatch(Call c, Dictionary<string, Func<Call, object>> services) =>
            c.Service != null && services.TryGetValue(c.Service, out var f)
                ? Json.Reply(f(c))
                : Json.Reply(new { messages = new[] { Json.Msg("ERROR", "Unknown service " + c.Service) } }, 400);

        static readonly Dictionary<string, Func<Call, object>> GetEntity = new Dictionary<string, Func<Call, object>>
        {
            ["itrStatusService"] = c => Returns(c.Body.Str("entityNum")),
        };

        static readonly Dictionary<string, Func<Call, object>> SaveEntity = new Dictionary<string, Func<Call, object>>
        {
        };

        // ---- login / logout ----

        static async Task<IResult> Login(HttpContext ctx)
        {
            var b = await Json.Body(ctx.Request);
            var service = b.Str("serviceName");
            if (service == "logoutService")
            {
                var token = ctx.Request.Cookies["AuthToken"];
                lock (Gate)
                    if (token != null && UserByToken.TryGetValue(token, out var u))
                    {
                        UserByToken.Remove(token);
                        ActiveByUser.Remove(u);
                    }
                ctx.Response.Cookies.Delete("AuthToken");
                return Json.Reply(new { messages = new[] { Json.Msg("INFO", "Logged out successfully") } });
            }
            if (service != "loginService")
                return Json.Reply(new { messages = new[] { Json.Msg("ERROR", "Invalid request") } }, 400);

            var user = b.Str("entity");
            if (string.IsNullOrEmpty(user))
                return Json.Reply(new { messages = new[] { Json.Msg("ERROR", "Please enter User ID") } });

            if (b.Str("remark") == "Continue")                   // force login over an open session
            {
                string pending;
                lock (Gate) PendingForce.TryGetValue(b.Str("reqId") ?? "", out pending);
                if (pending != user)
                    return Json.Reply(LoginReply(user, b.Str("reqId"), Json.Msg("ERROR", "Invalid login request")));
                lock (Gate) PendingForce.Remove(b.Str("reqId"));
                return SignIn(ctx, user, b.Str("reqId"));
            }

            if (!b.ContainsKey("pass"))                          // step 1: the user id
                return Json.Reply(LoginReply(user, Guid.NewGuid().ToString("N"), Json.Msg("INFO", "OK")));

            string pwd;                                          // step 2: the password, base64
            try { pwd = Encoding.ASCII.GetString(Convert.FromBase64String(b.Str("pass") ?? "")); }
            catch (FormatException) { pwd = null; }
            if (pwd != Password)
                return Json.Reply(LoginReply(user, b.Str("reqId"), Json.Msg("ERROR", "Invalid Password, Please retry.")));
            lock (Gate)
                if (ActiveByUser.ContainsKey(user))
                {
                    PendingForce[b.Str("reqId") ?? ""] = user;
                    return Json.Reply(LoginReply(user, b.Str("reqId"), Json.Msg("ERROR", "Session already active")));
                }
            return SignIn(ctx, user, b.Str("reqId"));
        }

        static IResult SignIn(HttpContext ctx, string user, string reqId)
        {
            var token = Guid.NewGuid().ToString("N");
            lock (Gate)
            {
                if (ActiveByUser.TryGetValue(user, out var old)) UserByToken.Remove(old);
                ActiveByUser[user] = token;
                UserByToken[token] = user;
            }
            ctx.Response.Cookies.Append("AuthToken", token, new CookieOptions { Path = "/", Secure = true, HttpOnly = true });
            return Json.Reply(LoginReply(user, reqId, Json.Msg("INFO", "OK")));
        }

        static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));

        // The login reply (LoginStep1Class): the same shape for each step.
        static object LoginReply(string user, string reqId, object message) => new
        {
            header = (object)null,
            messages = new[] { message },
            errors = new object[0],
            reqId,
            entity = user,
            entityType = EntityType(user),
            role = Role(user),
            uidValdtnFlg = "true",
            aadhaarMobileValidated = "true",
            secAccssMsg = "Welcome " + user,
            imagePath = (string)null,
            secLoginOptions = "NONE",
            aadhaarLinkedWithUserId = "Y",
            exemptedPan = "N",
            userConsent = "Y",
            imgByte = (string)null,
            userType = Role(user),
            passValdtnFlg = (string)null,
            mobileNo = B64("98" + Digits(user, 8)),
            email = B64(user.ToLowerInvariant() + "@example.com"),
            lastLoginSuccessFlag = "Y",
            clientIp = "127.0.0.1",
        };

        static string EntityType(string user) => user.StartsWith("ARCA") ? "CA" : IsTan(user) ? "TAN" : "PAN";

        // IND for a person's PAN (4th letter P), HUF (H), TDS for a TAN, CA for ARCA ids, else ORG.
        public static string Role(string user)
        {
            if (user.StartsWith("ARCA")) return "CA";
            if (IsTan(user)) return "TDS";
            if (user.Length == 10 && user[3] == 'P') return "IND";
            if (user.Length == 10 && user[3] == 'H') return "HUF";
            return "ORG";
        }

        static bool IsTan(string s) => s.Length == 10 && s.Take(4).All(char.IsLetter) && s.Skip(4).Take(5).All(char.IsDigit);

        // A stable string of digits derived from the text, for ack numbers, mobile numbers etc.
        public static string Digits(string s, int n)
        {
            ulong h = 1469598103934665603;
            foreach (var ch in s ?? "") h = (h ^ ch) * 1099511628211;
            var d = (h % 10000000000000000000UL).ToString().PadLeft(19, '0');
            while (d.Length < n) d += d;
            return d.Substring(0, n);
        }

        // ---- filed returns of a PAN ----
        // AY 2023: processed (efileStatus 62), verified; AY 2024: verified, under processing;
        // AY 2025: filed, not verified. No other year has a return.

        public static long Ms(int y, int m, int d) => new DateTimeOffset(y, m, d, 10, 30, 0, TimeSpan.Zero).ToUnixTimeMilliseconds();

        public static string AckNum(string pan, string ay) => Digits(pan + ay, 13) + "01";

        static List<object> Returns(string pan)
        {
            var list = new List<object>();
            if (string.IsNullOrEmpty(pan)) return list;
            foreach (var (ay, status, ver, desc) in new[]
            {
                ("2023", "62", "Y", "ITR processed"),
                ("2024", "45", "Y", "Successfully e-Verified"),
                ("2025", "12", "N", "Submitted and pending for e-Verification"),
            })
            {
                var y = int.Parse(ay) - 1;
                list.Add(new
                {
                    header = (object)null, messages = new object[0], errors = new object[0],
                    assmentYear = ay, formTypeCd = "ITR-1", filingTypeCd = "O", submitUserId = pan,
                    ackNum = AckNum(pan, ay), ackDt = Ms(y, 7, 20), incmTaxSecCd = "11",
                    efileStatus = status, verStatus = ver, rtrnFiledFlg = "Y",
                    demandAmt = "0", refundAmt = "0", transactionNo = Digits(pan + ay + "tx", 9),
                    submitBy = pan, submitTmstmp = Ms(y, 7, 20),
                    itrPanDetlList = new[]
                    {
                        new { header = (object)null, messages = new object[0], errors = new object[0],
                              itrActivityCd = status, activityDt = Ms(y, 9, 1), activityTxt = desc, statusDesc = desc },
                    },
                    computedRefndAmt = "0", computedDemndAmt = "0", refndDmndComputeFlag = "N",
                });
            }
            return list;
        }

        // ---- returns ----

        static IResult PreFill(Call c)
        {
            var pan = c.Body.Str("pan");
            var ay = c.Body.Str("assessmentYear");
            if (string.IsNullOrEmpty(pan) || string.IsNullOrEmpty(ay) || !int.TryParse(ay, out var y))
                return Json.Reply(new { responseCode = "1", responseDesc = "Failure", content = (object)null });
            return Json.Reply(new
            {
                responseCode = "0",
                responseDesc = "Success",
                content = new
                {
                    personalInfo = new { pan, assesseeName = new { surNameOrOrgName = "Assessee " + pan.Substring(0, Math.Min(5, pan.Length)) }, dob = "1980-01-01" },
                    assessmentYear = ay,
                    financialYear = (y - 1) + "-" + (y % 100).ToString("D2"),
                    tdsOnSalary = new[] { new { tan = "MUMA" + Digits(pan, 5) + "A", grossSalary = 900000, taxDeducted = 45000 } },
                },
            });
        }
    }
}
