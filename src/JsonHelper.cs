/*
 * Converts objects to and from JSON with one shared settings object, and signs saves with a
 * lowercase SHA-1 hex digest of their text. ToJson and FromJson both use Settings. FromSignedJson
 * recomputes the digest. On a mismatch it sets a static flag that WasHacked reports until
 * ClearHacking resets it, and it still returns the deserialized value.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// JSON for saves and copies: public fields and properties that can be set (privately too), enums
/// by name. A save carries a checksum of its JSON; one that does not match flags hacking.
/// </summary>
public static class JsonHelper
{
    private static bool hacked;

    public static bool WasHacked
    {
        get { return hacked; }
    }

    public static void ClearHacking()
    {
        hacked = false;
    }

    private class Resolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            var info = member as PropertyInfo;
            if (info != null)
            {
                // Private setters count as writable, so such properties are restored. Getter-only
                // properties are skipped on write, so the JSON holds only what can be read back.
                property.Writable = info.GetSetMethod(true) != null;
                property.ShouldSerialize = o => property.Writable;
            }
            return property;
        }
    }

    private class PintConverter : JsonConverter<pint>
    {
        public override void WriteJson(JsonWriter writer, pint value, JsonSerializer serializer)
        {
            writer.WriteValue(value.GetValue());
        }

        public override pint ReadJson(JsonReader reader, Type objectType, pint existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // Json.NET reads integer tokens as Int64, so the value is narrowed to int before it
            // becomes a pint.
            return Convert.ToInt32(reader.Value);
        }
    }

    /// <summary>
    /// Replace makes read collections overwrite ones created by constructors instead of adding to
    /// them. Ignore skips members that loop back to an object already being written.
    /// </summary>
    private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
    {
        ContractResolver = new Resolver(),
        Converters = { new StringEnumConverter(), new PintConverter() },
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore
    };

    public static string ToJson(object value)
    {
        return JsonConvert.SerializeObject(value, Settings);
    }

    public static T FromJson<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json, Settings);
    }

    public static string Checksum(string json)
    {
        using (var sha = SHA1.Create())
        {
            byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(json));
            // Bytes 0x0A, 0xFF become "0A-FF" and then "0aff", so a SHA-1 digest gives 40
            // characters.
            return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
        }
    }

    /// <summary>
    /// Reads JSON that was saved with its checksum; a mismatch flags hacking but still reads it.
    /// </summary>
    public static T FromSignedJson<T>(string json, string checksum)
    {
        // The comparison is case-sensitive, so a stored checksum must be lowercase, as Checksum
        // writes it.
        if (Checksum(json) != checksum)
        {
            hacked = true;
            Debug.LogError("Save checksum does not match");
            StatisticCollector.HackingAttempt("save checksum " + typeof(T).Name);
        }
        return FromJson<T>(json);
    }
}
