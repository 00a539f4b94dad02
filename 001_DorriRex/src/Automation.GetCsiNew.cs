/*
 * The GetCsiNew task: challan status (CSI file) download.
 */
using System;

namespace DorriRex
{
    partial class Automation
    {
        public Automation(string p, string a, string b, string c, string d, string e, string f, string g, string h, string i)
        {
            throw new NotImplementedException("GetCsiNew is not written yet");
        }
    }
}
