/*
 * Challan status (CSI file) and GST details.
 */
using System;

namespace DorriRex
{
    public class ChallanHelper
    {
        public void GetCaptcha1(string a, string b, string c, string d, string e, string f, string g, string h)
        {
            throw new NotImplementedException("GetCaptcha1 is not written yet");
        }

        public void GetGstInfo(string a, string b)
        {
            throw new NotImplementedException("GetGstInfo is not written yet");
        }
    }
}
