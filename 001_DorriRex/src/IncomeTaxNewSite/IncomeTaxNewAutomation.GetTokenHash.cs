/*
 * Signs a form's hash with the user's DSC token through the local signer service; sets _tokenName
 * and _cert for the request that follows.
 */
using System;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation
    {
        private string _tokenName;

        public string GetTokenHash(string formName, string pan)
        {
            throw new NotImplementedException("GetTokenHash is not written yet");
        }
    }
}
