// Stand-in for MiniJSON (small JSON library): Json.Serialize / Json.Deserialize, handed on to
// System.Text.Json. Objects come back as Dictionary<string, object>, arrays as List<object>, integers as
// long, other numbers as double, then strings, bools and null. Bad JSON gives null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return Read(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Read(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    // An integer too big for long, or one written with e notation, comes back as a
                    // double here; MiniJSON gives 0 for those.
                    if (e.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        /// <summary>Dictionaries become objects (keys as text), lists and arrays become arrays, numbers and
        /// bools stay themselves; anything else is written as its text.</summary>
        public static string Serialize(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                JsonWriterOptions options = new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                    Write(writer, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            if (value == null) { w.WriteNullValue(); return; }
            if (value is string) { w.WriteStringValue((string)value); return; }
            if (value is bool) { w.WriteBooleanValue((bool)value); return; }
            if (value is char) { w.WriteStringValue(value.ToString()); return; }
            if (value is IDictionary)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    w.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
                return;
            }
            if (value is IEnumerable)
            {
                w.WriteStartArray();
                foreach (object item in (IEnumerable)value) Write(w, item);
                w.WriteEndArray();
                return;
            }
            if (value is float) { w.WriteNumberValue((float)value); return; }
            if (value is double) { w.WriteNumberValue((double)value); return; }
            if (value is decimal) { w.WriteNumberValue((decimal)value); return; }
            if (value is int || value is uint || value is long || value is sbyte || value is byte || value is short || value is ushort)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }
            if (value is ulong) { w.WriteNumberValue((ulong)value); return; }
            w.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
