/*
 * One certificate as a row of the signature form's grid. The grid binds to properties, so these
 * are properties, not fields.
 */
using System;

namespace DorriRex
{
    public class CertStore
    {
        public string Subject { get; set; }
        public string Issuer { get; set; }
        public string Serial { get; set; }
        public DateTime Expiry { get; set; }
    }
}
