using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

/// <summary>
/// A request to the game's server. Its url is relative to the server address; its body is its
/// public fields as JSON (enums by name).
/// </summary>
public abstract class Request
{
    public abstract string url { get; }

    internal static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        Converters = { new StringEnumConverter() },
        NullValueHandling = NullValueHandling.Include
    });

    public string ToJson()
    {
        var obj = new JObject();
        foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = field.GetValue(this);
            obj[field.Name] = value == null ? JValue.CreateNull() : JToken.FromObject(value, Serializer);
        }
        return obj.ToString(Formatting.None);
    }

    public override string ToString()
    {
        return GetType().Name + " " + url + " " + ToJson();
    }
}
