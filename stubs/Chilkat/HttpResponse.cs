// Stands in for Chilkat.HttpResponse (commercial HTTP component): the members the callers use.
using System.IO;
using System.Net;
using System.Text;

namespace Chilkat
{
    public class HttpResponse
    {
        readonly string[] _setCookies;

        internal HttpResponse(int statusCode, byte[] body, WebHeaderCollection headers, string[] setCookies, string finalRedirectUrl)
        {
            StatusCode = statusCode;
            Body = body;
            _setCookies = setCookies;
            FinalRedirectUrl = finalRedirectUrl;

            // Raw header text, one "Name: value" line per value (each Set-Cookie on its own line).
            var sb = new StringBuilder();
            foreach (string name in headers.AllKeys)
            {
                var isSetCookie = name.Equals("Set-Cookie", System.StringComparison.OrdinalIgnoreCase);
                foreach (var value in isSetCookie ? setCookies : headers.GetValues(name) ?? new string[0])
                    sb.Append(isSetCookie ? "Set-Cookie" : name).Append(": ").Append(value).Append("\r\n");
            }
            Header = sb.ToString();

            string charset = null;
            var contentType = headers["Content-Type"] ?? "";
            var i = contentType.IndexOf("charset=", System.StringComparison.OrdinalIgnoreCase);
            if (i >= 0) charset = contentType.Substring(i + 8).Split(';')[0];
            using (var reader = new StreamReader(new MemoryStream(body), Http.GetEncoding(charset), true))
                BodyStr = reader.ReadToEnd();
        }

        public int StatusCode { get; }
        public string BodyStr { get; }
        public byte[] Body { get; }
        public string Header { get; }
        // The last address a redirect led to, or "" when the request was not redirected.
        public string FinalRedirectUrl { get; }

        // The value of the index-th Set-Cookie header of this response, or null when there is none.
        public string GetCookieValue(int index)
        {
            if (index < 0 || index >= _setCookies.Length) return null;
            var pair = _setCookies[index].Split(';')[0];
            var eq = pair.IndexOf('=');
            return eq < 0 ? "" : pair.Substring(eq + 1).Trim();
        }
    }
}
