// Stands in for Chilkat.HttpResponse (commercial HTTP component): the members the callers use.
using System;

namespace Chilkat
{
    public class HttpResponse
    {
        public int StatusCode { get; internal set; }
        public string BodyStr { get; internal set; } = "";
        public byte[] Body { get; internal set; } = new byte[0];
        public string Header { get; internal set; } = "";
        public string FinalRedirectUrl { get; internal set; } = "";

        public string GetCookieValue(int index) { throw new NotImplementedException(); }
    }
}
