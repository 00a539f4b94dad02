// Part of the portal stand-in: reading request bodies and writing JSON replies as they are
// named (no case change), so the programs' model classes read them.
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Portal
{
    public static class Json
    {
        static readonly JsonSerializerOptions Opt = new JsonSerializerOptions { PropertyNamingPolicy = null };

        public static async Task<JsonObject> Body(HttpRequest req)
        {
            req.Body.Position = 0;
            var text = await new StreamReader(req.Body, Encoding.UTF8).ReadToEndAsync();
            try { return JsonNode.Parse(text) as JsonObject ?? new JsonObject(); }
            catch (JsonException) { return new JsonObject(); }
        }

        public static string Str(this JsonNode node, params string[] path)
        {
            foreach (var p in path)
            {
                if (node is not JsonObject o || !o.TryGetPropertyValue(p, out node) || node == null) return null;
            }
            return node is JsonValue v ? v.ToString() : node.ToJsonString();
        }

        public static IResult Reply(object value, int status = 200) =>
            Results.Text(JsonSerializer.Serialize(value, Opt), "application/json", Encoding.UTF8, status);

        public static object Msg(string type, string desc) => new { type, desc, code = (string)null, fieldName = (string)null };
    }
}
