/*
 * Converts between JSON text and objects with the shared Request.Serializer, both for WWWRequest
 * answers and for any other value or string.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Decodes the server's JSON answers into the response classes.
/// </summary>
public static class WWWRequestEncoder
{
    public static T DecodeResponse<T>(WWWRequest request)
    {
        return Decode<T>(request.text);
    }

    public static List<T> DecodeResponseArray<T>(WWWRequest request)
    {
        // A null or empty answer, or the JSON literal null, gives an empty list rather than null.
        return Decode<List<T>>(request.text) ?? new List<T>();
    }

    public static T Decode<T>(string json)
    {
        // Empty text skips the parser and gives default(T).
        if (string.IsNullOrEmpty(json)) return default(T);
        using (var reader = new JsonTextReader(new StringReader(json)))
        {
            return Request.Serializer.Deserialize<T>(reader);
        }
    }

    public static string Encode(object value)
    {
        var writer = new StringWriter();
        Request.Serializer.Serialize(writer, value);
        return writer.ToString();
    }
}
