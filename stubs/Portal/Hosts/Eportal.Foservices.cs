// Part of the portal stand-in (e-filing portal): the browser pages at /iec/foservices/, one page
// whose script shows the view named by the address's #/ part, as the real site's does:
//  - #/login: user id, "Continue" (loginapi step 1), then the password view (secure access
//    message checkbox, password, "Continue": loginapi step 2); an open session gets the
//    "Login Here" button (the force login); once signed in, the dashboard;
//  - #/dashboard...: asks /iec/foservices/api/session who is signed in (AuthToken cookie; logged
//    as "FOSERVICES <view> user=..."), else back to the login; the pages behind the dashboard
//    first show the security-reason popup (its second footer button closes it); File Income Tax
//    Form lists the forms saved as draft (/iec/foservices/api/forms), and Resume, Let's Get
//    Started, Continue and [Annexure I] open the form's Annexure I figures; like a form that keeps
//    a draft, the page posts them to /iec/foservices/api/form-draft when they change (logged as
//    "FOSERVICES form draft user=... <field>=<value> ...");
//  - #/pre-login/bl-link-aadhaar: PAN, Aadhaar, name, mobile, "only year of birth" checkbox and
//    Validate (posted to /iec/foservices/api/link-aadhaar, logged as "FOSERVICES link-aadhaar ...",
//    answered with the OTP it issues).
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Portal.Hosts
{
    public partial class Eportal
    {
        /// <summary>
        /// Serves the e-filing single-page script and the small JSON endpoints it calls. The
        /// script's login views post to /iec/loginapi/login. After sign-in, /api/session resolves
        /// the AuthToken cookie to a user under the shared Gate lock through UserByToken, and
        /// /api/forms and /api/form-draft do the same through SignedIn. FormData entries, keyed
        /// "user|formName|refYear", feed the saved-drafts list, while the posted drafts are only
        /// logged and never stored. The Aadhaar link endpoint needs no sign-in and answers every
        /// call with a message the page shows.
        /// </summary>
        public sealed class FoservicesPages : IHostRoutes
        {
            public string[] Hosts => new[] { "eportal.incometax.gov.in" };

            public void Map(WebApplication app)
            {
                // Every route is tied to the e-filing host, so the same paths on another host do
                // not reach these handlers.
                var g = app.MapGroup("/iec/foservices").RequireHost(Hosts);
                // The one page serves every view. It picks the view from the address's hash on
                // load and on each hash change, so a view change loads nothing from the server.
                g.MapGet("/", () => Results.Content(Page, "text/html", Encoding.UTF8));
                g.MapGet("/api/session", (HttpContext ctx) =>
                {
                    // Without the cookie, the lookup is skipped and user stays null.
                    var token = ctx.Request.Cookies["AuthToken"];
                    string user = null;
                    // UserByToken is shared with other parts of the portal, so it is read only
                    // while Gate is held.
                    lock (Gate) if (token != null) UserByToken.TryGetValue(token, out user);
                    // The view query carries the hash path, such as dashboard/fileIncomeTaxForm,
                    // so the log shows which view asked and for whom, "-" for nobody.
                    Record.Log("FOSERVICES " + ctx.Request.Query["view"] + " user=" + (user ?? "-"));
                    // A null user goes out as {"user":null}, and the page's dashboard code then
                    // returns to #/login.
                    return Json.Reply(new { user });
                });
                g.MapPost("/api/link-aadhaar", (Func<HttpContext, Task<IResult>>)LinkAadhaar);
                g.MapGet("/api/forms", (HttpContext ctx) =>
                {
                    // SignedIn gives null when the request does not resolve to a signed-in user,
                    // and that case gets 401.
                    var user = SignedIn(ctx);
                    if (user == null) return Results.Unauthorized();
                    // ToList runs the query while Gate is still held, so FormData is not
                    // enumerated after the lock is released. The trailing "|" keeps one user id
                    // that is a prefix of another from matching that other user's drafts.
                    lock (Gate)
                        return Json.Reply(FormData.Where(f => f.Key.StartsWith(user + "|")).Select(f => new
                        {
                            formName = f.Key.Split('|')[1], refYear = f.Key.Split('|')[2],
                            totIncmTaxAmtAnnx1New = f.Value.Str("totIncmTaxAmtAnnx1New"), incmExSalTaxAmtAnnx1New = f.Value.Str("incmExSalTaxAmtAnnx1New"),
                        }).ToList());
                });
                // The page posts URLSearchParams, which the browser sends as
                // application/x-www-form-urlencoded, the form that ReadFormAsync expects here.
                g.MapPost("/api/form-draft", (Func<HttpContext, Task<IResult>>)(async ctx =>
                {
                    var user = SignedIn(ctx);
                    if (user == null) return Results.Unauthorized();
                    var f = await ctx.Request.ReadFormAsync();
                    // Every posted field goes to the log and nothing is saved, so /api/forms keeps
                    // returning the FormData figures. A field sent twice appears with its values
                    // joined by commas.
                    Record.Log("FOSERVICES form draft user=" + user + " " + string.Join(" ", f.Keys.Select(k => k + "=" + f[k])));
                    return Results.Ok();
                }));
            }

            /// <summary>
            /// Open to anyone: there is no cookie check.
            /// </summary>
            static async Task<IResult> LinkAadhaar(HttpContext ctx)
            {
                var b = await Json.Body(ctx.Request);
                var pan = b.Str("pan") ?? "";
                var aadhaar = b.Str("aadhaarNum") ?? "";
                // The attempt is logged before it is checked, so invalid entries show up in the
                // log too.
                Record.Log("FOSERVICES link-aadhaar pan=" + pan + " aadhaar=" + aadhaar + " name=" + b.Str("name") + " mobile=" + b.Str("mobileNo") +
                           " onlyYearOfBirth=" + b.Str("onlyYear"));
                // Only the lengths are checked: a PAN of 10 characters and an Aadhaar number of
                // 12. The error still comes back as a normal JSON reply, which the page shows
                // through its msg area.
                if (pan.Length != 10 || aadhaar.Length != 12)
                    return Json.Reply(new { messages = new[] { Json.Msg("ERROR", "Please enter a valid PAN and Aadhaar number") } });
                // Issue is called only when both lengths pass, so a rejected attempt issues no
                // OTP.
                Record.Issue("otp");
                return Json.Reply(new { messages = new[] { Json.Msg("INFO", "OTP has been sent to mobile number " + b.Str("mobileNo")) } });
            }

            const string Page = @"<!DOCTYPE html><html><head><meta charset='utf-8'><title>e-Filing Portal</title></head><body><div id='app'></div>
<script>
var app = document.getElementById('app'), login = {};
function esc(s) { var d = document.createElement('div'); d.textContent = s == null ? '' : s; return d.innerHTML; }
function api(url, body) {
  return fetch(url, { method: 'POST', headers: { 'Content-Type': 'application/json' }, body: JSON.stringify(body), credentials: 'same-origin' })
    .then(function (r) { return r.json(); });
}
function first(r) { return (r.messages && r.messages[0]) || {}; }
function msg(t) { document.getElementById('msg').textContent = t; }
function byName(n) { return document.getElementsByName(n)[0]; }
function loginView() {
  app.innerHTML = ""<h2>Login</h2>Enter your User ID <input type='text' name='panAdhaarUserId'><br>"" +
    ""<button id='continueUser'><span>Continue</span></button><div id='msg'></div>"";
  document.getElementById('continueUser').onclick = function () {
    var user = byName('panAdhaarUserId').value.trim();
    api('/iec/loginapi/login', { entity: user, serviceName: 'loginService' }).then(function (r) {
      if (first(r).type != 'INFO') { msg(first(r).desc); return; }
      login = { user: user, reqId: r.reqId };
      passwordView();
    });
  };
}
function passwordView() {
  app.innerHTML = ""<h2>Enter your password</h2><p>User ID: "" + esc(login.user) + ""</p>"" +
    ""<label><input type='checkbox' id='passwordCheckBox'> Please confirm your secure access message</label><br>"" +
    ""Password <input type='password' name='loginPasswordField'><br>"" +
    ""<button id='continuePassword'><span>Continue</span></button><div id='msg'></div>"";
  document.getElementById('continuePassword').onclick = function () {
    if (!document.getElementById('passwordCheckBox').checked) { msg('Please confirm your secure access message'); return; }
    api('/iec/loginapi/login', { entity: login.user, serviceName: 'loginService', reqId: login.reqId, pass: btoa(byName('loginPasswordField').value) })
      .then(function (r) {
        if (first(r).desc == 'Session already active') {
          app.insertAdjacentHTML('beforeend', ""<div id='dualLogin'>You are already logged in on another device or browser. "" +
            ""<button id='loginHere'>Login Here</button></div>"");
          document.getElementById('loginHere').onclick = function () {
            api('/iec/loginapi/login', { entity: login.user, serviceName: 'loginService', reqId: login.reqId, remark: 'Continue' }).then(signedIn);
          };
          return;
        }
        signedIn(r);
      });
  };
}
function signedIn(r) {
  if (first(r).type != 'INFO') { msg(first(r).desc); return; }
  location.hash = '#/dashboard';
}
function dashboard(view) {
  fetch('/iec/foservices/api/session?view=' + encodeURIComponent(view), { credentials: 'same-origin' }).then(function (r) { return r.json(); })
    .then(function (r) {
      if (!r.user) { location.hash = '#/login'; return; }
      var html = ""<h2>Dashboard</h2><p id='welcome'>Welcome "" + esc(r.user) + ""</p>"";
      if (view != 'dashboard')
        html += ""<div id='securityReasonPopup'><div><div><div><p>Please select the reason for accessing this service</p></div>"" +
          ""<div><label><input type='radio' name='reason' checked> Self</label></div>"" +
          ""<div><button>Cancel</button><button onclick=\""this.closest('#securityReasonPopup').remove()\"">Continue</button></div></div></div></div>"" +
          ""<div id='view'>"" + esc(view) + ""</div>"";
      app.innerHTML = html;
      if (view == 'dashboard/fileIncomeTaxForm') formsView();
    });
}
function formsView(html) {
  fetch('/iec/foservices/api/forms', { credentials: 'same-origin' }).then(function (r) { return r.json(); }).then(function (forms) {
    var list = document.createElement('div');
    list.id = 'savedForms';
    list.innerHTML = '<h3>Saved drafts</h3>' + forms.map(function (f, i) {
      return ""<div>Form "" + esc(f.formName) + "" A.Y. "" + esc(f.refYear) + "" <button onclick='resume("" + i + "")'><span>Resume</span></button></div>"";
    }).join('');
    window.savedForms = forms;
    document.getElementById('app').appendChild(list);
  });
}
function resume(i) {
  var f = window.savedForms[i];
  document.getElementById('view').innerHTML = ""<p>Form "" + esc(f.formName) + ""</p><button id='start'>Let's Get Started</button>"";
  document.getElementById('start').onclick = function () {
    document.getElementById('view').innerHTML = ""<p>Please keep the details ready.</p><button id='cont'>Continue</button>"";
    document.getElementById('cont').onclick = function () {
      document.getElementById('view').innerHTML = ""<form id='formData'><input type='hidden' name='formName' value='"" + esc(f.formName) + ""'>"" +
        ""<input type='hidden' name='refYear' value='"" + esc(f.refYear) + ""'><p onclick=\""document.getElementById('annx1').style.display='block'\"">[Annexure I]</p>"" +
        ""<div id='annx1' style='display:none'>Tax on total income <input type='text' id='totIncmTaxAmtAnnx1New' name='totIncmTaxAmtAnnx1New' value='"" + esc(f.totIncmTaxAmtAnnx1New) + ""'><br>"" +
        ""Tax on income excluding arrears <input type='text' id='incmExSalTaxAmtAnnx1New' name='incmExSalTaxAmtAnnx1New' value='"" + esc(f.incmExSalTaxAmtAnnx1New) + ""'></div></form>"";
      var sent = '';
      setInterval(function () {
        var d = new URLSearchParams(new FormData(document.getElementById('formData')));
        if (d.toString() != sent) { sent = d.toString(); fetch('/iec/foservices/api/form-draft', { method: 'POST', body: d, credentials: 'same-origin' }); }
      }, 500);
    };
  };
}
function linkAadhaarView() {
  app.innerHTML = ""<h2>Link Aadhaar</h2>PAN <input type='text' id='mat-input-0'><br>Aadhaar Number <input type='text' id='mat-input-1'><br>"" +
    ""Name as per Aadhaar <input type='text' id='mat-input-2'><br>Mobile Number <input type='text' id='mat-input-3'><br>"" +
    ""<label><input type='checkbox' id='mat-checkbox-1-input'> I have only year of birth in Aadhaar card</label><br>"" +
    ""<button id='validate'>Validate</button><div id='msg'></div>"";
  document.getElementById('validate').onclick = function () {
    function v(id) { return document.getElementById(id).value.trim(); }
    api('/iec/foservices/api/link-aadhaar', { pan: v('mat-input-0'), aadhaarNum: v('mat-input-1'), name: v('mat-input-2'), mobileNo: v('mat-input-3'),
      onlyYear: document.getElementById('mat-checkbox-1-input').checked ? 'Y' : 'N' }).then(function (r) { msg(first(r).desc); });
  };
}
function route() {
  var h = location.hash.replace(/^#\/?/, '') || 'login';
  if (h == 'login') loginView();
  else if (h.indexOf('pre-login/bl-link-aadhaar') == 0) linkAadhaarView();
  else if (h.indexOf('dashboard') == 0) dashboard(h);
  else app.innerHTML = '<p>Page not found</p>';
}
window.onhashchange = route;
route();
</script></body></html>";
        }
    }
}
