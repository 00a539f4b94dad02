// Stands in for Newtonsoft.Json.Schema's JSchema and its JToken.IsValid(schema, out errors) extension,
// the members Frm10B_2021 calls. The schema is read and checked by NJsonSchema (draft 4 and later).
// Newtonsoft.Json itself keeps obsolete draft-3 types in this namespace; the names here do not clash
// with them (JSchema, JSchemaExtensions).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NJsonSchema.Validation;

namespace Newtonsoft.Json.Schema
{
    public class JSchema
    {
        internal NJsonSchema.JsonSchema Schema { get; private set; }

        public static JSchema Parse(string json)
        {
            return new JSchema { Schema = NJsonSchema.JsonSchema.FromJsonAsync(json).GetAwaiter().GetResult() };
        }
    }

    public static class JSchemaExtensions
    {
        /// <summary>
        /// Collects every validation error as "path: kind" text; true when there is none.
        /// </summary>
        public static bool IsValid(this JToken source, JSchema schema, out IList<string> errorMessages)
        {
            errorMessages = Leaves(schema.Schema.Validate(source))
                .Select(e => (string.IsNullOrEmpty(e.Path) ? "#" : e.Path) + ": " + e.Kind + " (line " + e.LineNumber + ", position " + e.LinePosition + ")")
                .ToList();
            return errorMessages.Count == 0;
        }

        /// <summary>
        /// An error inside an array item or a nested object comes wrapped in its parent's error; each one
        /// is reported at its own path.
        /// </summary>
        static IEnumerable<ValidationError> Leaves(IEnumerable<ValidationError> errors)
        {
            foreach (var e in errors)
            {
                var children = (e as ChildSchemaValidationError)?.Errors.SelectMany(kv => kv.Value).ToList();
                if (children == null || children.Count == 0) yield return e;
                else foreach (var c in Leaves(children)) yield return c;
            }
        }
    }
}
