/*
 * Signs with the user's DSC token through the local signer service (emBridge, the one
 * CheckEmBridgeActive probes): lists the tokens (TokenList), then the certificates on the chosen
 * token (DscCertificates), and has the token sign the PAN the request is made for. The chosen
 * token and certificate are kept in _tokenName and _cert for the signing request that follows;
 * the signed data (base64) is returned as its responseData. Where there is more than one token
 * or certificate the user picks one. With no token, no certificate or a refused signature the
 * user is told, signed out and the process ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation
    {
        private string _tokenName;

        public string GetTokenHash(string formName, string pan)
        {
            SetStatus("Reading DSC Token...");
            TokenList tokens = JsonConvert.DeserializeObject<TokenList>(PostToEmBridge("ListToken", "{}"));
            if (tokens == null || tokens.tokenList == null || tokens.tokenList.Count == 0)
                StopSigning("No DSC token found...Kindly insert the DSC token and try again...");
            _tokenName = PickOne("Select DSC Token", tokens.tokenList);

            SetStatus("Reading DSC Certificates...");
            DscCertificates certs = JsonConvert.DeserializeObject<DscCertificates>(
                PostToEmBridge("ListCertificate", JsonConvert.SerializeObject(new { tokenName = _tokenName })));
            if (certs == null || certs.certificateList == null || certs.certificateList.Count == 0)
                StopSigning("No certificate found on DSC token " + _tokenName + "...");
            string commonName = PickOne("Select DSC Certificate", certs.certificateList.Select(c => c.commonName).ToList());
            _cert = certs.certificateList.First(c => c.commonName == commonName);

            SetStatus("Signing " + formName + " with DSC...");
            JObject signed = JObject.Parse(PostToEmBridge("PKCSSign", JsonConvert.SerializeObject(new
            {
                tokenName = _tokenName,
                certificateId = _cert.certificateId,
                data = Convert.ToBase64String(Encoding.UTF8.GetBytes(pan))
            })));
            string signedData = signed.Value<string>("signedData");
            if (string.IsNullOrEmpty(signedData))
                StopSigning("Error in signing with DSC: " + signed.Value<string>("errorMessage"));
            return signedData;
        }

        /// <summary>
        /// POSTs JSON to the signer's /DSC/ endpoint, with the portal as the page it serves.
        /// </summary>
        private string PostToEmBridge(string endpoint, string json)
        {
            HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create("https://localhost.emudhra.com:26769/DSC/" + endpoint);
            httpWReq.Method = "POST";
            httpWReq.ContentType = "application/json";
            httpWReq.Headers["Origin"] = "https://eportal.incometax.gov.in";
            httpWReq.Referer = "https://eportal.incometax.gov.in/";
            try
            {
                byte[] body = Encoding.UTF8.GetBytes(json);
                using (Stream s = httpWReq.GetRequestStream())
                    s.Write(body, 0, body.Length);
                using (var result = (HttpWebResponse)httpWReq.GetResponse())
                using (var sr = new StreamReader(result.GetResponseStream()))
                    return sr.ReadToEnd();
            }
            catch (WebException)
            {
                StopSigning("Make sure EmBridge is running...");
                return null;
            }
        }

        private string PickOne(string caption, List<string> items)
        {
            if (items.Count == 1)
                return items[0];
            var frm = new FrmSelectData(caption, items.ToArray());
            frm.ShowDialog();
            if (frm.SelectedVal1.IsNull())
                StopSigning("DSC not selected...");
            return frm.SelectedVal1;
        }

        private void StopSigning(string message)
        {
            MessageBox.Show(message);
            LogOutHttp();
            Environment.Exit(0);
        }
    }
}
