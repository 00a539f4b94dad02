// Stands in for Chilkat.Http (commercial HTTP component): the members the callers use, over System.Net.HttpWebRequest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Chilkat
{
    public class Http
    {
        const int MaxRedirects = 20;
        // A dead host must not hang the callers' retry loops, so every request has a time limit.
        const int TimeoutMs = 60000;

        // One cookie jar per object; CookieDir "memory" (the only value the callers set) means exactly this.
        readonly CookieContainer _cookies = new CookieContainer();
        // Every address a response came from, so GetCookieXml can list the cookies the jar holds for a domain.
        readonly List<Uri> _cookieSources = new List<Uri>();
        readonly List<KeyValuePair<string, string>> _quickHeaders = new List<KeyValuePair<string, string>>();

        public string LastErrorText { get; private set; } = "";
        // There is no Internet Explorer here, so its proxy settings cannot be read: setting this changes nothing
        // (HttpWebRequest keeps Mono's default proxy handling).
        public bool UseIEProxy { get; set; }
        public string CookieDir { get; set; } = "memory";
        public string Accept { get; set; }
        public string AcceptLanguage { get; set; }
        public string Referer { get; set; }
        public string UserAgent { get; set; }
        // HttpWebRequest always sends a Host header (HTTP/1.1 needs it), so false cannot suppress it.
        public bool AutoAddHostHeader { get; set; } = true;
        public bool WasRedirected { get; private set; }
        public string FinalRedirectUrl { get; private set; } = "";
        // The header text of the last request sent.
        public string LastHeader { get; private set; } = "";

        // Licence check: no licence key exists here, so the component always stays locked.
        public bool UnlockComponent(string unlockCode)
        {
            // Chilkat accepts any string here during its trial period and returns true; this stub
            // always returns false.
            LastErrorText = "UnlockComponent: the component is not unlocked (no licence key here); the unlock code was refused.";
            return false;
        }

        // The header is kept on the object and sent with every later request; a second call with the same name replaces it.
        public bool AddQuickHeader(string headerFieldName, string headerFieldValue)
        {
            SetHeader(_quickHeaders, headerFieldName, headerFieldValue);
            return true;
        }

        public HttpResponse PostJson(string url, string jsonText)
        {
            return Send("POST", url, null, "application/json", Encoding.UTF8.GetBytes(jsonText ?? ""));
        }

        public HttpResponse QuickGetObj(string url)
        {
            return Send("GET", url, null, null, null);
        }

        public HttpResponse PostUrlEncoded(string url, HttpRequest req)
        {
            var contentType = string.IsNullOrEmpty(req.ContentType) ? "application/x-www-form-urlencoded" : req.ContentType;
            return Send("POST", url, req.Headers, contentType, Encoding.UTF8.GetBytes(req.EncodeParams()));
        }

        public HttpResponse SynchronousRequest(string domain, int port, bool ssl, HttpRequest req)
        {
            string contentType;
            byte[] body;
            try
            {
                body = req.BuildBody(out contentType);
            }
            catch (Exception ex)
            {
                LastErrorText = "SynchronousRequest: the request body could not be built: " + ex.Message;
                return null;
            }
            var verb = string.IsNullOrEmpty(req.HttpVerb) ? "GET" : req.HttpVerb.ToUpperInvariant();
            var path = req.Path ?? "/";
            if (!path.StartsWith("/")) path = "/" + path;
            if (body == null && req.Params.Count > 0)
                path += (path.Contains("?") ? "&" : "?") + req.EncodeParams();
            var url = (ssl ? "https://" : "http://") + domain + ((ssl && port == 443) || (!ssl && port == 80) ? "" : ":" + port) + path;
            return Send(verb, url, req.Headers, contentType, body);
        }

        // Returns the response body text whatever the status, or null when the request fails outright.
        public string PutText(string url, string textData, string charset, string contentType, bool md5, bool gzip)
        {
            var body = GetEncoding(charset).GetBytes(textData ?? "");
            var extra = new List<KeyValuePair<string, string>>();
            if (md5)
            {
                using (var h = MD5.Create())
                    extra.Add(new KeyValuePair<string, string>("Content-MD5", Convert.ToBase64String(h.ComputeHash(body))));
            }
            if (gzip)
            {
                using (var ms = new MemoryStream())
                {
                    using (var gz = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress))
                        gz.Write(body, 0, body.Length);
                    body = ms.ToArray();
                }
                extra.Add(new KeyValuePair<string, string>("Content-Encoding", "gzip"));
            }
            var type = string.IsNullOrEmpty(charset) ? contentType : contentType + "; charset=" + charset;
            var resp = Send("PUT", url, extra, type, body);
            return resp?.BodyStr;
        }

        // Saves the response body to localFilePath; a failed request or a non-2xx status returns false.
        public bool Download(string url, string localFilePath)
        {
            var resp = Send("GET", url, null, null, null);
            if (resp == null) return false;
            if (resp.StatusCode < 200 || resp.StatusCode > 299)
            {
                LastErrorText = "Download " + url + ": the server answered with status " + resp.StatusCode + "; nothing was saved.";
                return false;
            }
            try
            {
                File.WriteAllBytes(localFilePath, resp.Body);
                return true;
            }
            catch (Exception ex)
            {
                LastErrorText = "Download " + url + ": could not write " + localFilePath + ": " + ex.Message;
                return false;
            }
        }

        // One element per cookie held for the domain (or its subdomains), named after the cookie, under <cookies>.
        public string GetCookieXml(string domain)
        {
            var d = (domain ?? "").TrimStart('.').ToLowerInvariant();
            var seen = new HashSet<string>();
            var sb = new StringBuilder("<cookies>");
            foreach (var uri in _cookieSources)
            {
                var host = uri.Host.ToLowerInvariant();
                if (host != d && !host.EndsWith("." + d)) continue;
                foreach (Cookie c in _cookies.GetCookies(uri))
                {
                    if (!seen.Add(c.Name + "\n" + c.Domain + "\n" + c.Path)) continue;
                    sb.Append('<').Append(c.Name).Append('>').Append(SecurityElement.Escape(c.Value))
                      .Append("</").Append(c.Name).Append('>');
                }
            }
            return sb.Append("</cookies>").ToString();
        }

        static void SetHeader(List<KeyValuePair<string, string>> headers, string name, string value)
        {
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        internal static Encoding GetEncoding(string charset)
        {
            try { return string.IsNullOrEmpty(charset) ? Encoding.UTF8 : Encoding.GetEncoding(charset.Trim().Trim('"')); }
            catch (ArgumentException) { return Encoding.UTF8; }
        }

        // Sends one request, following redirects. Headers: the properties, then the quick headers, then the
        // request's own (a later one with the same name wins). Returns null when no response arrives.
        HttpResponse Send(string method, string url, List<KeyValuePair<string, string>> requestHeaders, string contentType, byte[] body)
        {
            WasRedirected = false;
            FinalRedirectUrl = "";
            LastErrorText = "";
            var headers = new List<KeyValuePair<string, string>>();
            if (!string.IsNullOrEmpty(Accept)) SetHeader(headers, "Accept", Accept);
            if (!string.IsNullOrEmpty(AcceptLanguage)) SetHeader(headers, "Accept-Language", AcceptLanguage);
            if (!string.IsNullOrEmpty(Referer)) SetHeader(headers, "Referer", Referer);
            if (!string.IsNullOrEmpty(UserAgent)) SetHeader(headers, "User-Agent", UserAgent);
            foreach (var h in _quickHeaders) SetHeader(headers, h.Key, h.Value);
            if (requestHeaders != null)
                foreach (var h in requestHeaders) SetHeader(headers, h.Key, h.Value);

            try
            {
                var firstUri = new Uri(url);
                var uri = firstUri;
                for (var hop = 0; ; hop++)
                {
                    var sameHost = string.Equals(uri.Host, firstUri.Host, StringComparison.OrdinalIgnoreCase);
                    var wr = (HttpWebRequest)WebRequest.Create(uri);
                    wr.Method = method;
                    wr.AllowAutoRedirect = false;
                    // Sets Accept-Encoding to what can be decoded (a caller's "br" cannot be).
                    wr.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                    wr.Timeout = TimeoutMs;
                    wr.ReadWriteTimeout = TimeoutMs;
                    string explicitCookies = null;
                    var type = contentType;
                    foreach (var h in headers)
                    {
                        var value = h.Value ?? "";
                        switch (h.Key.Trim().ToLowerInvariant())
                        {
                            case "host": if (sameHost) wr.Host = value; break;
                            case "cookie": if (sameHost) explicitCookies = value; break;
                            case "content-type": if (type == null) type = value; break;
                            case "accept": wr.Accept = value; break;
                            case "referer": wr.Referer = value; break;
                            case "user-agent": wr.UserAgent = value; break;
                            case "connection":
                                if (value.Equals("keep-alive", StringComparison.OrdinalIgnoreCase)) wr.KeepAlive = true;
                                else if (value.Equals("close", StringComparison.OrdinalIgnoreCase)) wr.KeepAlive = false;
                                else wr.Connection = value;
                                break;
                            case "date": wr.Date = DateTime.Parse(value); break;
                            case "if-modified-since": wr.IfModifiedSince = DateTime.Parse(value); break;
                            // Set by HttpWebRequest itself.
                            case "accept-encoding": case "content-length": case "transfer-encoding":
                            case "expect": case "proxy-connection": case "range":
                                break;
                            default: wr.Headers[h.Key] = value; break;
                        }
                    }
                    var cookieHeader = MergeCookies(explicitCookies, _cookies.GetCookieHeader(uri));
                    if (cookieHeader.Length > 0) wr.Headers[HttpRequestHeader.Cookie] = cookieHeader;
                    if (body != null && type != null) wr.ContentType = type;
                    LastHeader = method + " " + uri.PathAndQuery + " HTTP/1.1\r\nHost: " + (wr.Host ?? uri.Authority) + "\r\n" + wr.Headers;

                    if (body != null)
                    {
                        wr.ContentLength = body.Length;
                        using (var rs = wr.GetRequestStream())
                            rs.Write(body, 0, body.Length);
                    }

                    HttpWebResponse resp;
                    try
                    {
                        resp = (HttpWebResponse)wr.GetResponse();
                    }
                    catch (WebException ex) when (ex.Response is HttpWebResponse)
                    {
                        // Non-2xx statuses are answers, not failures.
                        resp = (HttpWebResponse)ex.Response;
                    }

                    using (resp)
                    {
                        var setCookies = SetCookieValues(resp.Headers);
                        foreach (var sc in setCookies)
                        {
                            try { _cookies.SetCookies(uri, sc); }
                            catch (CookieException) { }
                        }
                        if (setCookies.Length > 0 && !_cookieSources.Contains(uri)) _cookieSources.Add(uri);

                        var status = (int)resp.StatusCode;
                        var location = resp.Headers["Location"];
                        if ((status == 301 || status == 302 || status == 303 || status == 307 || status == 308)
                            && !string.IsNullOrEmpty(location) && hop < MaxRedirects)
                        {
                            uri = new Uri(uri, location);
                            WasRedirected = true;
                            FinalRedirectUrl = uri.AbsoluteUri;
                            if (status == 303 || ((status == 301 || status == 302) && method == "POST"))
                            {
                                method = "GET";
                                body = null;
                            }
                            continue;
                        }

                        byte[] bytes;
                        using (var stream = resp.GetResponseStream())
                        using (var ms = new MemoryStream())
                        {
                            stream.CopyTo(ms);
                            bytes = ms.ToArray();
                        }
                        return new HttpResponse(status, bytes, resp.Headers, setCookies, FinalRedirectUrl);
                    }
                }
            }
            catch (Exception ex)
            {
                var text = new StringBuilder(method + " " + url + " failed: " + ex.Message);
                for (var inner = ex.InnerException; inner != null; inner = inner.InnerException)
                    text.Append(" -> ").Append(inner.Message);
                LastErrorText = text.ToString();
                return null;
            }
        }

        // Mono splits Set-Cookie values at every comma, also the one in "Expires=Wed, 21 Oct ..."; join those again.
        static string[] SetCookieValues(WebHeaderCollection headers)
        {
            var values = new List<string>();
            foreach (var v in headers.GetValues("Set-Cookie") ?? new string[0])
            {
                if (values.Count > 0 && Regex.IsMatch(values[values.Count - 1], @"expires\s*=\s*[A-Za-z]+$", RegexOptions.IgnoreCase))
                    values[values.Count - 1] += ", " + v.Trim();
                else
                    values.Add(v.Trim());
            }
            return values.ToArray();
        }

        // The explicit Cookie header comes first; jar cookies of the same name are left out.
        static string MergeCookies(string explicitCookies, string jarCookies)
        {
            var parts = new List<string>();
            var names = new HashSet<string>();
            foreach (var source in new[] { explicitCookies, jarCookies })
            {
                if (string.IsNullOrEmpty(source)) continue;
                foreach (var p in source.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    var name = p.Split('=')[0].Trim();
                    if (names.Add(name)) parts.Add(p);
                }
            }
            return string.Join("; ", parts);
        }
    }
}
