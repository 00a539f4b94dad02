/*
 * Validates a JSON file against a JSON schema, the way the Form 10B editor checks its saved file:
 * every schema error is collected, the errors are written to a text file (blank line between
 * them) and shown; a valid file gets the success message. The schema is read with JSchema
 * (stubs/JsonSchema).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;

namespace DorriRex
{
    public class XmlJsonHelpers
    {
        /// <summary>
        /// jsonFile is checked against schemaFile; errFile receives the errors, and an older errFile
        /// is removed when the file is valid, so its presence always means the last check failed.
        /// </summary>
        public void ValidateJson(string jsonFile, string schemaFile, string errFile)
        {
            JSchema schema = JSchema.Parse(File.ReadAllText(schemaFile));

            IList<string> messages;
            bool valid;
            try
            {
                JToken user = JToken.Parse(File.ReadAllText(jsonFile));
                // IsValid collects every schema error into messages instead of stopping at the
                // first one.
                valid = user.IsValid(schema, out messages);
            }
            catch (JsonReaderException ex)
            {
                // A file that is not JSON at all is reported like a schema error.
                messages = new List<string> { ex.Message };
                valid = false;
            }

            if (!valid)
            {
                string input_str = string.Join("\n\n", messages);
                File.WriteAllText(errFile, input_str);
                MessageBox.Show("Error in JSON:\n" + input_str);
                return;
            }

            if (File.Exists(errFile))
                File.Delete(errFile);
            MessageBox.Show("JSON file validated successfully" + Environment.NewLine + "File: " + jsonFile);
        }
    }
}
