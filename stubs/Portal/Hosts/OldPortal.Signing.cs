// Part of the portal stand-in: the old e-filing portal's pages for the signing jobs (DSC
// registration, Form 15G/H, Form 61A, password reset). Each form keeps what it received as in
// OldPortal.cs (Received). See OldPortal.cs.
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Portal.Hosts
{
    public partial class OldPortal
    {
        static void MapSigning(RouteGroupBuilder g)
        {
            g.MapGet("/e-Filing/MyAccount/UpdateDscDetailsLink.html", (HttpContext ctx) => Authed(ctx, UpdateDscPage));
            g.MapPost("/e-Filing/MyAccount/UpdateDscDetails.html", (Func<HttpContext, Task<IResult>>)(ctx => Received(ctx, "UpdateDscDetails", "DSC registered successfully")));
            g.MapGet("/e-Filing/MyServices/SubmitForm15GHLink.html", (HttpContext ctx) => Authed(ctx, Form15GhPage));
            g.MapPost("/e-Filing/MyServices/SubmitForm15GH.html", (Func<HttpContext, Task<IResult>>)(ctx => Received(ctx, "SubmitForm15GH", "Form 15G/15H uploaded successfully")));
            g.MapGet("/e-Filing/MyAccount/SubmitForm61ALink.html", (HttpContext ctx) => Authed(ctx, Form61APage));
            g.MapPost("/e-Filing/MyAccount/SubmitForm61A.html", (Func<HttpContext, Task<IResult>>)(ctx => Received(ctx, "SubmitForm61A", "Form 61A uploaded successfully")));
            g.MapGet("/e-FilingGS/ResetPassword/UserIDCapturePage.html", () => ResetPasswordPage(null));
            g.MapPost("/e-FilingGS/ResetPassword/UserIDCapturePage.html", (Func<HttpContext, Task<IResult>>)ResetPasswordUser);
            g.MapPost("/e-FilingGS/ResetPassword/ResetPwdOption.html", (Func<HttpContext, Task<IResult>>)ResetPasswordOption);
            g.MapPost("/e-FilingGS/ResetPassword/ResetPasswordDscAction.html", (Func<HttpContext, Task<IResult>>)(ctx => Received(ctx, "ResetPasswordDsc", "Password reset request accepted", false)));
        }

        static string Form(string action, string inner) =>
            "<form method='post' enctype='multipart/form-data' action='" + action + "'>" + inner + "</form>";

        static IResult UpdateDscPage(HttpContext ctx, string user, string sid) => Page("Register Digital Signature Certificate", Header(user, sid) +
            Form("/e-Filing/MyAccount/UpdateDscDetails.html", "<input type='file' id='fileUpload' name='sigFile'>" + SubmitBar));

        // The choices come first; "Continue" (UpdateContactDtls_0) shows the file inputs.
        static IResult Form15GhPage(HttpContext ctx, string user, string sid) => Page("Submit Form 15G/15H", Header(user, sid) +
            Form("/e-Filing/MyServices/SubmitForm15GH.html",
                "<select id='formName' name='formName'>" + Values("15G", "15H") + "</select>" +
                "<select id='financialYear' name='financialYear'>" + Values("2019", "2020", "2021") + "</select>" +
                "<select id='quarter' name='quarter'>" + Values("Q1", "Q2", "Q3", "Q4") + "</select>" +
                "<select id='uploadType' name='uploadType'>" + Values("O", "C") + "</select>" +
                "<input type='button' id='UpdateContactDtls_0' value='Continue' onclick=\"document.getElementById('files').style.display='block'\">" +
                "<div id='files' style='display:none'><input type='file' id='SubmitForm15GH_fileUploadBean_file' name='zipFile'>" +
                "<input type='file' id='SubmitForm15GH_sigFileUploadBean_file' name='sigFile'>" + SubmitBar + "</div>"));

        static IResult Form61APage(HttpContext ctx, string user, string sid) => Page("Submit Form 61A", Header(user, sid) +
            Form("/e-Filing/MyAccount/SubmitForm61A.html",
                "<input type='file' id='SubmitForm61A_fileUploadBean_file' name='zipFile'>" +
                "<input type='file' id='SubmitForm61A_sigFileUploadBean_file' name='sigFile'>" + SubmitBar));

        static string Values(params string[] values) => string.Concat(Array.ConvertAll(values, v => "<option value='" + v + "'>" + v + "</option>"));

        // ---- password reset: user id and captcha, then the option (DSC), then the signature ----

        static IResult ResetPasswordPage(string message)
        {
            Record.Issue("captcha");
            return Page("Reset Password", (message != null ? "<div id='actionMessages'>" + H(message) + "</div>" : "") +
                "<form method='post' action='/e-FilingGS/ResetPassword/UserIDCapturePage.html'>" +
                "<input type='text' id='ResetPassword_accountNumber' name='userId'>" +
                "<img id='captchaImg' src='/e-Filing/CreateCaptcha.do?" + Guid.NewGuid().ToString("N") + "' width='180' height='60'>" +
                "<input type='text' id='ResetPassword_captchaCode' name='captchaCode'>" +
                "<input type='submit' id='submitbtn' value='Continue'></form>");
        }

        static async Task<IResult> ResetPasswordUser(HttpContext ctx)
        {
            var f = await ctx.Request.ReadFormAsync();
            var user = f["userId"].ToString();
            if (f["captchaCode"].ToString() != Record.Issued("captcha"))
            {
                Record.Log("OLDPORTAL ResetPassword rejected captcha user=" + user);
                return ResetPasswordPage("Invalid Code. Please enter the code as it appears in the image.");
            }
            // Once the captcha matches, this stub moves on to the reset options for any user id
            // without checking that the id is registered, unlike the real portal, which refuses an
            // unknown user id.
            Record.Log("OLDPORTAL ResetPassword user=" + user);
            return Page("Reset Password", "<form method='post' action='/e-FilingGS/ResetPassword/ResetPwdOption.html'>" +
                "<input type='hidden' name='userId' value='" + H(user) + "'>" +
                "<select id='ResetPwdOption' name='option'>" + Values("OTP", "DSC", "EVC") + "</select>" +
                "<input type='submit' id='UpdateContactDtls_0' value='Continue'></form>");
        }

        static async Task<IResult> ResetPasswordOption(HttpContext ctx)
        {
            var f = await ctx.Request.ReadFormAsync();
            return Page("Reset Password", Form("/e-FilingGS/ResetPassword/ResetPasswordDscAction.html",
                "<input type='hidden' name='userId' value='" + H(f["userId"]) + "'>" +
                "<input type='hidden' name='option' value='" + H(f["option"]) + "'>" +
                "<select id='dscCategory' name='dscCategory'>" + Values("newDSC", "regDSC") + "</select>" +
                "<input type='file' id='ResetPasswordDscAction_sigFileUploadBean_file' name='sigFile'>" + SubmitBar));
        }
    }
}
