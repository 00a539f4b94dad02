/*
 * Downloads a person's offline KYC file and fills e-sign registration pages. The file download
 * uses one Chilkat Http object: GetCaptcha fetches a captcha image and has the user read it, then
 * GetAadhaarXml posts the number and captcha to request an OTP, prompts for that OTP, posts it,
 * and writes the reply bytes to disk. The two form fillers start Chrome through the inherited
 * browser helpers, wait for a key field, then type values taken from fixed line positions of a
 * parameter file. Most failures here end the whole process with Environment.Exit rather than
 * throwing, except the page-load waits, which throw. A certificate extension attaches a PIN to a
 * key's CSP context.
 */
using Chilkat;
using Microsoft.VisualBasic;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using DorriRex.IncomeTaxNewSite;

namespace DorriRex
{
    public class UidAutomation: AutomationHelpers
    {
        /// <summary>
        /// The folder of the running assembly; only whether proxy.txt exists there is checked, and
        /// its content is never read.
        /// </summary>
        static readonly string _folderLoc = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// A single instance serves both the captcha fetch and the OTP posts, and GetCaptcha
        /// configures it, so GetCaptcha must run before the posts.
        /// </summary>
        private Http _http;
        private static readonly string _agent = "Mozilla/5.0 (Windows NT 10.0; WOW64; rv:53.0) Gecko/20100101 Firefox/53.0";
        /// <summary>
        /// A failed unlock only shows a message; construction continues and the object is still
        /// returned.
        /// </summary>
        public UidAutomation()
        {
            _http = new Chilkat.Http();
            bool success = _http.UnlockComponent("CHILKAT_UNLOCK_CODE");
            if (!success)
            {
                MessageBox.Show("Error in Initialising Automation Component");
            }
            if(File.Exists(_folderLoc + @"\proxy.txt"))
            {
                _http.UseIEProxy = true;
            }

        }

        /// <summary>
        /// Loops until the user types a captcha. A null fetch asks whether to retry, and a refresh
        /// request from the dialog fetches a new image. An empty entry or any exception ends the
        /// process.
        /// </summary>
        private string GetCaptcha()
        {
            try
            {
                // These settings sit on the shared Http object and are made once, before the retry
                // label, so every retry reuses them.
                _http.CookieDir = "memory";
                _http.AddQuickHeader("Host", "resident.uidai.gov.in");
                _http.UserAgent = _agent;
                _http.Accept = "image/avif,image/webp,image/apng,image/svg+xml,image/*,*/*;q=0.8";
                _http.AddQuickHeader("AcceptEncoding", "gzip, deflate, br");
                _http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                _http.Referer = "https://resident.uidai.gov.in/offline-kyc";
            // Each pass through this label fetches a fresh image, because the server generates a
            // new captcha per request.
            RedoCaptcha:
                var resp = _http.QuickGetObj("https://resident.uidai.gov.in/CaptchaSecurityImages.php?width=100&height=40&characters=5");
                if (resp == null)
                {
                    // Yes jumps back for another fetch; any other answer falls through to Exit and
                    // ends the program.
                    DialogResult result = MessageBox.Show("Captcha Service not responding. Trying Again", "Confirmation", System.Windows.Forms.MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                        goto RedoCaptcha;
                    Environment.Exit(0);
                }

                // The raw response bytes are turned into a Bitmap; if the body is not an image the
                // conversion throws, and the catch below reports it and exits.
                Bitmap b = (Bitmap)new ImageConverter().ConvertFrom(resp.Body);
                FrmGetCaptcha frmGetCaptcha = new FrmGetCaptcha(b, true);
                frmGetCaptcha.ShowDialog();

                if(frmGetCaptcha.flagRefresh)
                {
                    goto RedoCaptcha;
                }

                var captcha = frmGetCaptcha.Captcha;
                // An empty captcha, which is also what a closed dialog leaves, is treated as a
                // cancel.
                if(string.IsNullOrEmpty(captcha))
                {
                    Environment.Exit(0);
                }
                return captcha;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in Captcha: " + ex.Message);
                Environment.Exit(0);
            }
            return "";

        }

        /// <summary>
        /// Any old file at filePath is deleted first. Every failure path exits before the write, so
        /// after a run the file exists only if the OTP step succeeded.
        /// </summary>
        public void GetAadhaarXml(string aadhaarNo, string filePath)
        {
            if (File.Exists(filePath))
                File.Delete(filePath);
            var captcha = GetCaptcha();

            // First Request for OTP
            var reqOtp = new HttpRequest();
            reqOtp.HttpVerb = "POST";
            reqOtp.AddHeader("Host", "resident.uidai.gov.in");
            reqOtp.AddHeader("Connection", "keep-alive");
            reqOtp.AddHeader("Origin", "https://resident.uidai.gov.in");
            reqOtp.AddHeader("User-Agent", _agent);
            reqOtp.ContentType = "application/x-www-form-urlencoded";
            reqOtp.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/avif,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            reqOtp.AddHeader("Referer", "https://resident.uidai.gov.in/offline-kyc");
            reqOtp.AddHeader("Accept-Encoding", "gzip, deflate, br");
            reqOtp.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            // The first post carries the number, the captcha text and task genOtp, which asks the
            // portal to send an OTP.
            reqOtp.AddParam("uidno", aadhaarNo);
            reqOtp.AddParam("security_code", captcha);
            reqOtp.AddParam("task", "genOtp");
            reqOtp.AddParam("boxchecked", "0");
            reqOtp.AddParam("task", "genOtp");
            reqOtp.AddParam("boxchecked", "0");


        string url = "https://resident.uidai.gov.in/offline-kyc";
            HttpResponse resp = null;

        // A retry re-sends the same request with the same captcha text; it does not fetch a new
        // captcha.
        RetryOtp:


            resp = _http.PostUrlEncoded(url, reqOtp);
            if (resp == null)
            {

        DialogResult result = MessageBox.Show("Website not responding. Trying Again", "Confirmation", System.Windows.Forms.MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                    goto RetryOtp;
                Environment.Exit(0);
            }
         
            

            // Only this one message is detected. Any other error page in the reply still falls
            // through to the OTP prompt.
            if (resp.BodyStr.Contains("Aadhaar number does not have mobile number"))
            {
                MessageBox.Show("Aadhaar number does not have mobile number.");
                Environment.Exit(0);
            }
            // InputBox returns an empty string on Cancel, which is handled below as a request to
            // quit.
            var otp = Interaction.InputBox("Pl provide the Aadhaar OTP received on phone???", "Enter OTP");
            if(string.IsNullOrEmpty(otp))
            {
                Environment.Exit(0);
            }

            // A fresh request with the same headers is built for the second post, so the genOtp
            // fields are not sent again; it carries task valOtp and the OTP.
            reqOtp = new HttpRequest();
            reqOtp.HttpVerb = "POST";
            reqOtp.AddHeader("Host", "resident.uidai.gov.in");
            reqOtp.AddHeader("Connection", "keep-alive");
            reqOtp.AddHeader("Origin", "https://resident.uidai.gov.in");
            reqOtp.AddHeader("User-Agent", _agent);
            reqOtp.ContentType = "application/x-www-form-urlencoded";
            reqOtp.AddHeader("Accept", "text/html,application/xhtml+xml,application/xml;q=0.9,image/avif,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9");
            reqOtp.AddHeader("Referer", "https://resident.uidai.gov.in/offline-kyc");
            reqOtp.AddHeader("Accept-Encoding", "gzip, deflate, br");
            reqOtp.AddHeader("Accept-Language", "en-GB,en-US;q=0.9,en;q=0.8");

            reqOtp.AddParam("task", "valOtp");
            reqOtp.AddParam("boxchecked", "0");
            reqOtp.AddParam("zipcode", "1234");
            reqOtp.AddParam("totp", otp);
            reqOtp.AddParam("task", "valOtp");
            reqOtp.AddParam("boxchecked", "0");

            url = "https://resident.uidai.gov.in/offline-kyc";
            resp = _http.PostUrlEncoded(url, reqOtp);
            // A successful reply is expected to be file bytes, so any body containing the text
            // "html" is taken as an error page.
            if (resp == null || resp.BodyStr.Contains("html"))
            {
                MessageBox.Show("Try again...");
                Environment.Exit(0);
            }
                
            
            // The body is written byte for byte, with no unpacking or check of its content.
            File.WriteAllBytes(filePath, resp.Body);
            MessageBox.Show("File Downloaded...");
        }

        public void PantaSignUsingAadhaar(string link, string filePath)
        {

            if (!File.Exists(filePath))
            {
                MessageBox.Show("Paramter FIle does not exists.");
                Environment.Exit(0);
            }
            this.Init(AutomationHelpers.Browser.Chrome, "", false);
            MaximizeBrowser();
            Goto(link);
            // Polls for up to 100 seconds until the XmlFile field is displayed, counting lookup
            // exceptions as not ready yet. On timeout it throws a generic exception instead of
            // exiting.
            WebDriverWait wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(100));
            try
            {
                wait.Until((d) =>
                {
                    try
                    {
                        var panElement = _browser.FindElementById("XmlFile");
                        return panElement.Displayed;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
            }
            catch
            {
                throw new Exception("Error in loading login page...");
            }
            var lines = File.ReadAllLines(filePath);
            TypeById("XmlFile", lines[0]);
            TypeById("ShareCode", lines[1]);
            // The PAN field is filled only when lines[2] passes IsNotNull; every other line is
            // typed unconditionally.
            if(lines[2].IsNotNull())
                TypeById("PanNo", lines[2]);
            TypeById("PhoneNumber", lines[3]);
            TypeById("Email", lines[4]);
            TypeById("Password", lines[5]);
            TypeById("CPassword", lines[6]);
            ClickById("BtnNext");    

        }

        /// <summary>
        /// Needs at least thirteen lines: 0 PAN, 1 full name, 2 gender, 3 date of birth, 4 email, 5
        /// phone, 6 pincode, 7 city, 8 state, 9 country, 10 and 11 password and confirmation, 12
        /// address. Nothing is submitted; the method stops after typing.
        /// </summary>
        public void PantaSignUsingPan(string link, string filePath)
        {

            if(!File.Exists(filePath))
            {
                MessageBox.Show("Paramter FIle does not exists.");
                Environment.Exit(0);
            }
            this.Init(AutomationHelpers.Browser.Chrome, "", false);
            MaximizeBrowser();
            Goto(link);
            WebDriverWait wait = new WebDriverWait(_browser, TimeSpan.FromSeconds(100));
            try
            {
                wait.Until((d) =>
                {
                    try
                    {
                        var panElement = _browser.FindElementById("PanNo");
                        return panElement.Displayed;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
            }
            catch
            {
                throw new Exception("Error in loading login page...");
            }
            var lines = File.ReadAllLines(filePath);
            
            TypeById("FullName", lines[1]);
            // Gender matches M, F or O without regard to case, and each clicks a different element
            // id. Any other value clicks nothing and leaves gender unset.
            if (lines[2].Equals("M", StringComparison.CurrentCultureIgnoreCase))
                ClickById("Male");
            else if (lines[2].Equals("F", StringComparison.CurrentCultureIgnoreCase))
                ClickById("female");
            else if (lines[2].Equals("O", StringComparison.CurrentCultureIgnoreCase))
                ClickById("others");
            TypeById("DateOfBirth", lines[3]);
            TypeById("Email", lines[4]);
            TypeById("PhoneNumber", lines[5]);
            TypeById("City", lines[7]);
            TypeById("State", lines[8]);
            TypeById("CountryId", lines[9]);
            TypeById("Password", lines[10]);
            TypeById("CPassword", lines[11]);
            TypeById("Address", lines[12]);
            TypeById("Pincode", lines[6]);
            TypeById("PanNo", lines[0]);
            

        }
    }
    internal static class X509Certificate2Extension
    {
        /// <summary>
        /// Opens a handle to the certificate's own key container without UI, sets the key-exchange
        /// PIN on that handle, and stores the handle in the certificate context. Later private-key
        /// use through this certificate then goes through the PIN-set provider instead of showing a
        /// PIN dialog.
        /// </summary>
        public static void SetPinForPrivateKey(this System.Security.Cryptography.X509Certificates.X509Certificate2 certificate, string pin)
        {
            if (certificate == null)
                throw new ArgumentNullException("certificate");

            // The explicit cast throws InvalidCastException when the private key is not held by an
            // RSACryptoServiceProvider, so only CSP-based RSA keys work here.
            var key = (System.Security.Cryptography.RSACryptoServiceProvider)certificate.PrivateKey;
            IntPtr providerHandle = IntPtr.Zero;

            // The PIN is encoded as ASCII, so any character outside that range becomes a question
            // mark in the buffer.
            byte[] pinBuffer = System.Text.Encoding.ASCII.GetBytes(pin);

            //Acquire new CSP and keycontainer and prompt for password.
            SafeNativeMethods.Execute(() => SafeNativeMethods.CryptAcquireContext(
                                          ref providerHandle,
                                          key.CspKeyContainerInfo.KeyContainerName,
                                          key.CspKeyContainerInfo.ProviderName,
                                          key.CspKeyContainerInfo.ProviderType,
                                          SafeNativeMethods.CryptContextFlags.Silent));



            //Specify PIN to bypass PIN dialog 
            SafeNativeMethods.Execute(() => SafeNativeMethods.CryptSetProvParam(
                                           providerHandle,
                                           SafeNativeMethods.CryptParameter.KeyExchangePin,
                                           pinBuffer,
                                           0));

            //Set the new CSP on the certificateContext.
            SafeNativeMethods.Execute(() => SafeNativeMethods.CertSetCertificateContextProperty(
                                          certificate.Handle,
                                          SafeNativeMethods.CertificateProperty.CryptoProviderHandle,
                                          0,
                                          providerHandle));
        }
    }
}
