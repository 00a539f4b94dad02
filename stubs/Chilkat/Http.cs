// Stands in for Chilkat.Http (commercial HTTP component): the members the callers use, over System.Net.
using System;

namespace Chilkat
{
    public class Http
    {
        public string LastErrorText { get; private set; } = "";
        public bool UseIEProxy { get; set; }
        public string CookieDir { get; set; }
        public string Accept { get; set; }
        public string AcceptLanguage { get; set; }
        public string Referer { get; set; }
        public string UserAgent { get; set; }
        public bool AutoAddHostHeader { get; set; } = true;
        public bool WasRedirected { get; private set; }
        public string FinalRedirectUrl { get; private set; } = "";
        public string LastHeader { get; private set; } = "";

        public bool UnlockComponent(string unlockCode) { throw new NotImplementedException(); }
        public bool AddQuickHeader(string headerFieldName, string headerFieldValue) { throw new NotImplementedException(); }
        public HttpResponse PostJson(string url, string jsonText) { throw new NotImplementedException(); }
        public HttpResponse QuickGetObj(string url) { throw new NotImplementedException(); }
        public HttpResponse PostUrlEncoded(string url, HttpRequest req) { throw new NotImplementedException(); }
        public HttpResponse SynchronousRequest(string domain, int port, bool ssl, HttpRequest req) { throw new NotImplementedException(); }
        public string PutText(string url, string textData, string charset, string contentType, bool md5, bool gzip) { throw new NotImplementedException(); }
        public bool Download(string url, string localFilePath) { throw new NotImplementedException(); }
        public string GetCookieXml(string domain) { throw new NotImplementedException(); }
    }
}
