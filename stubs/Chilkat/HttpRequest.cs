// Stands in for Chilkat.HttpRequest (commercial HTTP component): the members the callers use.
using System;

namespace Chilkat
{
    public class HttpRequest
    {
        public string HttpVerb { get; set; } = "GET";
        public string ContentType { get; set; } = "";
        public string Path { get; set; } = "/";

        public void AddHeader(string name, string value) { throw new NotImplementedException(); }
        public void AddParam(string name, string value) { throw new NotImplementedException(); }
        public bool AddFileForUpload2(string name, string filePath, string contentType) { throw new NotImplementedException(); }
        public bool AddStringForUpload(string name, string filename, string strData, string charset) { throw new NotImplementedException(); }
        public string GenerateRequestText() { throw new NotImplementedException(); }
    }
}
