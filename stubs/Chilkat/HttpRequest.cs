// Stands in for Chilkat.HttpRequest (commercial HTTP component): the members the callers use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Chilkat
{
    /// <summary>
    /// Collects a request's verb, path, headers, params and uploads and turns them into body bytes
    /// and wire text. GenerateRequestText calls BuildBody to choose the body. It is multipart when
    /// there are uploads or ContentType starts with multipart/form-data. It is form-encoded params
    /// for any other verb but GET and HEAD. GET and HEAD get no body, and their params are appended
    /// to the path as a query. The multipart boundary is made on the first build and kept, so later
    /// builds reuse it.
    /// </summary>
    public class HttpRequest
    {
        class Upload
        {
            public string Name, FileName, FilePath, ContentType;
            public byte[] Data;
        }

        internal readonly List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
        internal readonly List<KeyValuePair<string, string>> Params = new List<KeyValuePair<string, string>>();
        readonly List<Upload> _uploads = new List<Upload>();
        string _boundary;

        public string HttpVerb { get; set; } = "GET";
        public string ContentType { get; set; } = "";
        public string Path { get; set; } = "/";

        // A second header with the same name replaces the first.
        public void AddHeader(string name, string value)
        {
            Headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            Headers.Add(new KeyValuePair<string, string>(name, value));
        }

        // Parameters keep their order, and a name may repeat.
        public void AddParam(string name, string value)
        {
            Params.Add(new KeyValuePair<string, string>(name, value));
        }

        // The file is read when the request is sent; false when it does not exist.
        public bool AddFileForUpload2(string name, string filePath, string contentType)
        {
            if (!File.Exists(filePath)) return false;
            _uploads.Add(new Upload { Name = name, FileName = System.IO.Path.GetFileName(filePath), FilePath = filePath, ContentType = contentType });
            return true;
        }

        public bool AddStringForUpload(string name, string filename, string strData, string charset)
        {
            _uploads.Add(new Upload { Name = name, FileName = filename, Data = Http.GetEncoding(charset).GetBytes(strData ?? "") });
            return true;
        }

        // The request as it goes on the wire (the body decoded as UTF-8).
        public string GenerateRequestText()
        {
            var body = BuildBody(out var contentType);
            var path = Path ?? "/";
            if (!path.StartsWith("/")) path = "/" + path;
            if (body == null && Params.Count > 0) path += (path.Contains("?") ? "&" : "?") + EncodeParams();
            var sb = new StringBuilder();
            sb.Append(string.IsNullOrEmpty(HttpVerb) ? "GET" : HttpVerb.ToUpperInvariant()).Append(' ').Append(path).Append(" HTTP/1.1\r\n");
            foreach (var h in Headers.Where(h => !h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)))
                sb.Append(h.Key).Append(": ").Append(h.Value).Append("\r\n");
            if (body != null)
            {
                if (contentType != null) sb.Append("Content-Type: ").Append(contentType).Append("\r\n");
                sb.Append("Content-Length: ").Append(body.Length).Append("\r\n");
            }
            sb.Append("\r\n");
            if (body != null) sb.Append(Encoding.UTF8.GetString(body));
            return sb.ToString();
        }

        internal string EncodeParams()
        {
            return string.Join("&", Params.Select(p => WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value ?? "")));
        }

        // multipart/form-data when there are uploads or the content type asks for it; form-encoded params for
        // any other verb that carries a body; null (params go in the query) for GET and HEAD.
        internal byte[] BuildBody(out string contentType)
        {
            var verb = string.IsNullOrEmpty(HttpVerb) ? "GET" : HttpVerb.ToUpperInvariant();
            var type = string.IsNullOrEmpty(ContentType) ? null : ContentType;
            if (_uploads.Count > 0 || (type != null && type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)))
            {
                if (_boundary == null) _boundary = "------------------------" + Guid.NewGuid().ToString("N").Substring(0, 24);
                contentType = "multipart/form-data; boundary=" + _boundary;
                var ms = new MemoryStream();
                void Write(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var p in Params)
                    Write("--" + _boundary + "\r\nContent-Disposition: form-data; name=\"" + p.Key + "\"\r\n\r\n" + p.Value + "\r\n");
                foreach (var u in _uploads)
                {
                    Write("--" + _boundary + "\r\nContent-Disposition: form-data; name=\"" + u.Name + "\"");
                    if (!string.IsNullOrEmpty(u.FileName)) Write("; filename=\"" + u.FileName + "\"");
                    Write("\r\n");
                    if (!string.IsNullOrEmpty(u.ContentType)) Write("Content-Type: " + u.ContentType + "\r\n");
                    Write("\r\n");
                    var data = u.Data ?? File.ReadAllBytes(u.FilePath);
                    ms.Write(data, 0, data.Length);
                    Write("\r\n");
                }
                Write("--" + _boundary + "--\r\n");
                return ms.ToArray();
            }
            contentType = type;
            if (verb == "GET" || verb == "HEAD") return null;
            if (Params.Count > 0)
            {
                contentType = type ?? "application/x-www-form-urlencoded";
                return Encoding.UTF8.GetBytes(EncodeParams());
            }
            return new byte[0];
        }
    }
}
