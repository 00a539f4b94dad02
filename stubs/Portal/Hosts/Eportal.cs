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
    public partial class Eportal : IHostRoutes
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

        // The route table. Endpoints that take a serviceName (or metadata.sn) dispatch on it.
        public void Map(WebApplication app)
        {
            var g = app.MapGroup("/iec").RequireHost(Hosts);
            g.MapPost("/loginapi/login", (Func<HttpContext, Task<IResult>>)Login);
            g.MapPost("/itrweb/auth/v0.1/returns/getPrefillCurrentYr", Authed(PreFill));
            g.MapPost("/itrweb/auth/v0.1/returns/pdf", Authed(ItrV));
            g.MapPost("/itrweb/auth/v0.1/returns/itrv", Authed(ItrV));
            g.MapPost("/itrweb/auth/v0.1/returns/downloadfile", Authed(DownloadFile));
            g.MapPost("/itrweb/auth/v0.1/returns/preview", Authed(Preview));
            g.MapPost("/itrweb/auth/v0.1/returns/verification", Authed(c => Json.Reply(Verification(c.Body))));
            g.MapPost("/itrweb/v0.1/returns/verification", Open(Verification));
            g.MapPost("/document/intimation", Authed(Intimation));
            g.MapPost("/servicesapi/auth/getEntity", Authed(c => Dispatch(c, new Dictionary<string, Func<Call, object>>
            {
                ["itrStatusService"] = c => Returns(c.Body.Str("entityNum")),
                ["eVerifyReturnPostLoginService"] = EvcPendingList,
                ["principalContactDetailService"] = PrincipalGet,
                ["myBankAccountService"] = BankAccounts,
                ["myCaService"] = MyCa,
                ["everifyReturnPostLoginRevisedValidation"] = c => new { messages = new object[0], errors = new object[0] },
                ["keyPersonDetailService"] = KeyPersons,
            })));
            g.MapPost("/servicesapi/auth/saveEntity", Authed(c => Dispatch(c, new Dictionary<string, Func<Call, object>>
            {
                ["viewFiledForms"] = FiledForms,
                ["userProfileService"] = UserProfile,
                ["jurisdictionDetailsService"] = Jurisdiction,
                ["principalContactDetailService"] = PrincipalSave,
                ["myCaService"] = MyCaSave,
                ["fileIncomeTaxUploadService"] = FormsInProgress,
                ["caWorklist"] = CaWorklist,
                ["aisIntegrationService"] = c => Insight.HandOff(c.User),
                ["worklistInfoCa"] = CaWorklist,
                ["worklistCaAction"] = CaAccept,
                ["worklist"] = AssesseeWorklist,
                ["worklistAction"] = AssesseeAccept,
            })));
            g.MapPost("/verificationservices/auth/getEntity", Authed(c => Json.Reply(c.Service == "verifyDsc" ? DscFormCheck(c) : AadhaarOtpCheck(c.Body))));
            g.MapPost("/verificationservices/auth/saveEntity", Authed(c => Dispatch(c, new Dictionary<string, Func<Call, object>>
            {
                ["verifyOtpUsingAadhar"] = c => AadhaarOtpSend(c.Body),
                ["everifyLater"] = VerifyLater,
                ["verifyThroughITRV"] = VerifyLater,
                ["verifyDsc"] = VerifyDsc,
            })));
            g.MapPost("/itrweb/auth/v0.1/returns/submit/wzrd/xml", Authed(UploadReturn));
            g.MapPost("/itrweb/auth/v0.1/returns/submit/wzrd", Authed(SubmitReturn));
            g.MapPost("/itrweb/auth/v0.1/returns/validation/dsc", Authed(c => Json.Reply(DscReturnCheck(c))));
            g.MapPost("/master/getDetails", Open(MasterDetails));
            g.MapPost("/master/getDetails/join", Open(MasterJoin));
            g.MapPost("/verificationservices/auth/validateOTP", Authed(c => Json.Reply(AadhaarOtpValidate(c.Body))));
            g.MapPost("/itfweb/auth/invoke", Authed(c => Dispatch(c, new Dictionary<string, Func<Call, object>>
            {
                ["viewFiledFormService"] = FiledForm,
                ["listService"] = ListService,
                ["assignFormToCAServiceImpl"] = AssignFormToCa,
                ["filedFormVerificationService"] = FiledFormCheck,
                ["manageForm"] = ManageForm,
                ["manageOfflineFormServiceImpl"] = OfflineForm,
                ["getAckToVerifyForm"] = AckToVerify,
            }, c.Body.Str("metadata", "sn"))));
            g.MapPost("/pdfweb/pdf", Authed(FormPdf));
            g.MapPost("/document/", (Func<HttpContext, Task<IResult>>)Document);

            // before login (pre-login e-verification, PAN-Aadhaar link status)
            g.MapPost("/servicesapi/getEntity", Open(b => b.Str("serviceName") switch
            {
                "eVerifyReturnPreLoginValidationService" => PreLoginValidate(b),
                "eVerifyReturnPreLoginService" => PreLoginEverify(b),
                "linkAadhaarPreLoginService" => AadhaarLinkStatus(b),
                _ => Unknown(b),
            }));
            g.MapPost("/servicesapi/saveEntity", Open(PreLoginOtpSend));
            g.MapPost("/servicesapi/validateOTP", Open(PreLoginOtpValidate));
            g.MapPut("/servicesapi/updateEntity", Open(PreLoginUpdate));
            g.MapPost("/verificationservices/getEntity", Open(AadhaarOtpCheck));
            g.MapPost("/verificationservices/saveEntity", Open(AadhaarOtpSend));
            g.MapPost("/verificationservices/validateOTP", Open(AadhaarOtpValidate));
        }

        static object Unknown(JsonObject b) => new { messages = new[] { Json.Msg("ERROR", "Unknown service " + b.Str("serviceName")) } };

        static Delegate Open(Func<JsonObject, object> handler) => (Func<HttpContext, Task<IResult>>)(async ctx =>
            Json.Reply(handler(await Json.Body(ctx.Request))));

        static Delegate Authed(Func<Call, IResult> handler) => (Func<HttpContext, Task<IResult>>)(async ctx =>
        {
            var user = SignedIn(ctx);
            if (user == null)
                return Json.Reply(new { messages = new[] { Json.Msg("ERROR", "Session expired, please login again") } }, 401);
            return handler(new Call { Ctx = ctx, Body = await Json.Body(ctx.Request), User = user });
        });

        static string SignedIn(HttpContext ctx)
        {
            var token = ctx.Request.Cookies["AuthToken"];
            lock (Gate) return token != null && UserByToken.TryGetValue(token, out var user) ? user : null;
        }

        static IResult Dispatch(Call c, Dictionary<string, Func<Call, object>> services, string name = null)
        {
            name ??= c.Service;
            if (name == null || !services.TryGetValue(name, out var f))
                return Json.Reply(new { messages = new[] { Json.Msg("ERROR", "Unknown service " + name) } }, 400);
            var r = f(c);
            return r is Zipped z ? z.ToResult() : r as IResult ?? Json.Reply(r);
        }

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
            // The decoded password is compared with one constant for every user id, whereas the
            // real portal checks the password of each account.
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

    }
}
