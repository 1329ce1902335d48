// Stand-in for the JSONObject plugin for Unity (class JSONObject): a small replacement over
// System.Text.Json with the members the lobby calls: parse from text, the children in `list`
// (array items, or object values in order), and ToString giving the JSON text back.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
    private static readonly JsonSerializerOptions TextOptions =
        new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    private readonly JsonNode node;

    /// <summary>The children of an array or object; empty for any other value or text that is not JSON.</summary>
    public List<JSONObject> list = new List<JSONObject>();

    public JSONObject(string str) : this(Parse(str))
    {
    }

    private JSONObject(JsonNode node)
    {
        this.node = node;
        if (node is JsonArray array)
            foreach (JsonNode item in array) list.Add(new JSONObject(item));
        else if (node is JsonObject obj)
            foreach (KeyValuePair<string, JsonNode> field in obj) list.Add(new JSONObject(field.Value));
    }

    private static JsonNode Parse(string str)
    {
        try { return JsonNode.Parse(str); }
        catch (JsonException) { return null; }
    }

    public override string ToString()
    {
        return node == null ? "null" : node.ToJsonString(TextOptions);
    }
}
