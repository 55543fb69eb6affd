/*
 * Reads a JSON value that may be a single item or an array into a List<T>, so callers always
 * receive a list; writing is not supported.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CyreDor.JsonConverter
{
    /// <summary>
    /// Reads either an array or a single object into a list.
    /// </summary>
    public class SingleValueArrayConverter<T> : Newtonsoft.Json.JsonConverter
    {
        public override bool CanWrite => false;

        /// <summary>
        /// It returns true for any type, so the attribute that places it decides where it runs.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                    // A JSON null stays null rather than becoming an empty list.
                    return null;
                case JsonToken.StartArray:
                    // An array is read whole, so [a,b] gives two items.
                    return serializer.Deserialize<List<T>>(reader);
                default:
                    // Any other token, such as one object, becomes a list of one: {"id":"7"} gives
                    // a single-item list.
                    return new List<T> { serializer.Deserialize<T>(reader) };
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
