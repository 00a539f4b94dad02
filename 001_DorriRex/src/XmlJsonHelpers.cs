/*
 * Validates a JSON file against a JSON schema.
 */
using System;

namespace DorriRex
{
    public class XmlJsonHelpers
    {
        public void ValidateJson(string a, string b, string c)
        {
            throw new NotImplementedException("ValidateJson is not written yet");
        }
    }
}
