// Part of the game server stand-in: reads the game data files, JSON written in the shape of the
// message classes. A value of type object, and a whole file, names its class in "$type".
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Belsavel.Core.Protobuf;

namespace Belsavel.Stubs
{
    public static class DataReader
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            Converters = { new JsonStringEnumConverter(), new TypedObjectConverter() }
        };

        public static T Read<T>(string path)
        {
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                return (T)ReadValue(document.RootElement, typeof(T));
            }
        }

        /// <summary>
        /// The message class with this name: a full name, or the class name a change event is keyed
        /// by.
        /// </summary>
        public static Type MessageType(string name)
        {
            Type type = typeof(ProtobufMessage).Assembly.GetType(name) ?? typeof(S8ProtobufTypeModel).Assembly.GetType(name);
            return type ?? new[] { typeof(ProtobufMessage).Assembly, typeof(Belsavel.Game.AppCellMessage).Assembly, typeof(S8ProtobufTypeModel).Assembly }
                .SelectMany(assembly => assembly.GetTypes())
                .Single(t => t.FullName == name || (t.Name == name && typeof(ProtobufMessage).IsAssignableFrom(t)));
        }

        private static object ReadValue(JsonElement element, Type declared)
        {
            JsonElement typeName;
            if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty("$type", out typeName))
            {
                return element.Deserialize(MessageType(typeName.GetString()), Options);
            }
            return element.Deserialize(declared, Options);
        }

        /// <summary>
        /// Reads a value declared as object: a message naming its class, or a plain number, string
        /// or bool.
        /// </summary>
        private class TypedObjectConverter : JsonConverter<object>
        {
            public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using (JsonDocument document = JsonDocument.ParseValue(ref reader))
                {
                    JsonElement element = document.RootElement;
                    switch (element.ValueKind)
                    {
                        case JsonValueKind.Object:
                            return element.Deserialize(MessageType(element.GetProperty("$type").GetString()), options);
                        case JsonValueKind.Number:
                            return element.TryGetInt64(out long number) ? (object)number : element.GetDouble();
                        case JsonValueKind.String:
                            return element.GetString();
                        case JsonValueKind.True:
                        case JsonValueKind.False:
                            return element.GetBoolean();
                        default:
                            return null;
                    }
                }
            }

            public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
            {
                JsonSerializer.Serialize(writer, value, value.GetType(), options);
            }
        }
    }
}
