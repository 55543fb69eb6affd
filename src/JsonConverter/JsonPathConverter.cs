/*
 * A Newtonsoft converter that builds the target type by looking up paths in a JSON object rather
 * than matching member names. CanConvert refuses every type, so it takes effect only where a
 * JsonConverter attribute names it, and it cannot write.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CyreDor.JsonConverter
{
    /// <summary>
    /// Fills each property that has a JsonProperty from the dotted path it names ("data.attributes.price").
    /// A property's own JsonConverter is used to read its value.
    /// </summary>
    public class JsonPathConverter : Newtonsoft.Json.JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType)
        {
            return false;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null yields null without building an instance.
            if (reader.TokenType == JsonToken.Null)
                return null;

            var json = JObject.Load(reader);
            // Activator needs a public parameterless constructor on the target type.
            var target = Activator.CreateInstance(objectType);

            // Only settable properties are filled, so computed ones are skipped.
            foreach (var property in objectType.GetProperties().Where(x => x.CanWrite))
            {
                var path = property.GetCustomAttribute<JsonPropertyAttribute>()?.PropertyName;
                // SelectToken follows the dotted path: "attributes.price.display" reaches
                // {"attributes":{"price":{"display":"$1"}}}. A property with no JsonProperty, or
                // whose path is absent, keeps its default.
                var token = path == null ? null : json.SelectToken(path);
                if (token == null || token.Type == JTokenType.Null)
                    continue;

                var converterType = property.GetCustomAttribute<JsonConverterAttribute>()?.ConverterType;
                object value;
                if (converterType == null)
                {
                    // With no converter of its own, the token is converted using the outer
                    // serializer's settings.
                    value = token.ToObject(property.PropertyType, serializer);
                }
                else
                {
                    // A new token reader starts before its first token, and Read moves onto it,
                    // which is where a converter's ReadJson expects to begin. A fresh converter
                    // instance is created for each property.
                    var tokenReader = token.CreateReader();
                    tokenReader.Read();
                    value = ((Newtonsoft.Json.JsonConverter)Activator.CreateInstance(converterType)).ReadJson(tokenReader, property.PropertyType, null, serializer);
                }

                property.SetValue(target, value);
            }

            return target;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
