/*
 * Parses a JSON settings stream into a flat dictionary of configuration keys. Parse reads the
 * whole stream as one JsonDocument, skips comments, allows trailing commas and rejects any root
 * that is not an object. Visit then walks the tree depth first and builds each key with Join. Only
 * leaves write entries: JSON null stays null, strings lose their quotes, and numbers and booleans
 * keep their raw JSON text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace DorvoRix.Utils.Configuration
{
    /// <summary>
    /// Turns a JSON settings file into configuration keys: nested objects join their names with
    /// ':' ("BralaVoApi:BaseUrl") and array items take their index ("Hosts:0"). Keys ignore case.
    /// </summary>
    internal static class JsonConfigurationFileParser
    {
        public static IDictionary<string, string> Parse(Stream input)
        {
            // Keys that differ only in case collide, so the one visited later overwrites the
            // value: "a":1 then "A":2 leaves a single entry with "2".
            var data = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var options = new JsonDocumentOptions
            {
                CommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true
            };

            using (var document = JsonDocument.Parse(input, options))
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new FormatException("A settings file must hold a JSON object.");
                }

                Visit(document.RootElement, null, data);
            }

            return data;
        }

        private static void Visit(JsonElement element, string path, IDictionary<string, string> data)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    // An empty object or array writes no key at all, so it cannot be told apart
                    // from a missing one.
                    foreach (var property in element.EnumerateObject())
                    {
                        Visit(property.Value, Join(path, property.Name), data);
                    }
                    break;
                case JsonValueKind.Array:
                    int index = 0;
                    foreach (var item in element.EnumerateArray())
                    {
                        Visit(item, Join(path, index.ToString(CultureInfo.InvariantCulture)), data);
                        index++;
                    }
                    break;
                case JsonValueKind.Null:
                    data[path] = null;
                    break;
                case JsonValueKind.String:
                    data[path] = element.GetString();
                    break;
                default:
                    // Numbers and true/false land here; GetRawText keeps them as written, so 1.50
                    // stays "1.50" rather than "1.5".
                    data[path] = element.GetRawText();
                    break;
            }
        }

        private static string Join(string path, string key)
        {
            // The root call passes null, so top-level names get no prefix; path "Hosts" with key
            // "0" gives "Hosts:0".
            return path == null ? key : path + ":" + key;
        }
    }
}
