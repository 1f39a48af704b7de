/*
 * Looks up a nested value in a twin property collection by a colon-separated path, matching names
 * case-insensitively at each level. The walk descends through nested TwinCollection objects,
 * JObject properties and JArray positions. The final node is unwrapped: a JValue gives its raw
 * value, and a JArray gives an array of its element values.
 */
using Microsoft.Azure.Devices.Shared;

using Newtonsoft.Json.Linq;

using System;
using System.Linq;

namespace MeldaLin.Connect.Collectors.Common
{
    public static class TwinCollectionExtensions
    {
        /// <summary>
        /// Try get propertyName from twin collection.
        /// Case-insensitive propertyName.
        /// Property level delimiter is colon (ex. SendMessage:ReportUrl)
        /// </summary>
        public static bool TryGetValue(this TwinCollection twinCollection, string propertyName, out object result)
        {
            result = null;
            string[] arr = propertyName.Split(':');
            // Declared dynamic so that the indexer works on whichever type the current node has.
            dynamic prop = twinCollection;
            foreach (string name in arr)
            {
                if (prop is TwinCollection)
                {
                    string key = FindKey((TwinCollection)prop, name);
                    if (key != null)
                    {
                        prop = prop[key];
                        continue;
                    }
                    return false;
                }
                // A node that is not a TwinCollection, JObject or JArray is left unchanged. Any
                // remaining segments are then ignored, and that node is returned with true; for
                // example, "A:B" where A is a number yields A's value.
                switch (prop)
                {
                    case JObject obj:
                        if (obj.TryGetValue(name, StringComparison.OrdinalIgnoreCase, out var jToken))
                        {
                            prop = jToken;
                        }
                        else
                        {
                            return false;
                        }

                        break;
                    case JArray arr1:
                        // Array segments must be zero-based numbers in range; for example,
                        // "Items:1" picks the second element.
                        if (int.TryParse(name, out var index) && index >= 0 && index < arr1.Count)
                        {
                            prop = arr1[index];
                        }
                        else
                        {
                            return false;
                        }

                        break;
                }
            }

            switch (prop)
            {
                case JValue value:
                    result = value.Value;
                    break;
                case JArray array:
                    // Elements that are not JValue, such as nested objects, become null in the
                    // result.
                    result = array?
                        .Select(data => (data as JValue)?.Value)
                        .ToArray();
                    break;
                default:
                    result = prop;
                    break;
            }

            return true;
        }

        private static string FindKey(TwinCollection twin, string name)
        {
            if (twin.Contains(name))
            {
                return name;
            }
            // On a miss by exact name, the whole collection is serialized to JSON and the first
            // name that matches case-insensitively is returned, or null if none matches.
            return JObject.Parse(twin.ToJson()).Properties()
                .Select(p => p.Name)
                .FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
