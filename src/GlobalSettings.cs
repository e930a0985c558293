/*
 * Provides one shared set of Json.NET serializer settings that writes no type names, null values
 * or default values, and replaces bool, float and int handling with custom converters. Bools are
 * written as 1 or 0, and reading yields true only when the value's text is exactly "1". Floats and
 * ints are read by parsing the value's text, yielding 0 when parsing fails.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

public class GlobalSettings 
{
    public const string CONFIG_FILE = "configs/config.json";

    private static JsonSerializerSettings _serializerSettings = new JsonSerializerSettings 
    {
        TypeNameHandling = TypeNameHandling.None,
        NullValueHandling = NullValueHandling.Ignore,
        DefaultValueHandling = DefaultValueHandling.Ignore,
        Converters = new List<JsonConverter>()
        {
            new BoolConverter(),
            new FloatConverter(),
            new IntConverter()
        }
    };

    public static JsonSerializerSettings SerializerSettings
    {
        get
        {
            return _serializerSettings;
        }
    }

    public class BoolConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((bool) value ? 1 : 0);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // For example, 1 gives "1" and so true, while 0 or any other text gives false.
            return string.Equals(reader.Value.ToString(), "1");
        }

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof (bool);
        }
    }

    public class FloatConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((float)value);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            float v = 0;
            // A failed parse leaves v at 0, so unreadable text becomes 0 instead of an error.
            float.TryParse(reader.Value.ToString(), out v);
            return v;
        }

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(float);
        }
    }

    public class IntConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((int)value);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            int v = 0;
            int.TryParse(reader.Value.ToString(), out v);
            return v;
        }

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(int);
        }
    }

}
