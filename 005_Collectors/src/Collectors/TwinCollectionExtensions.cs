using Microsoft.Azure.Devices.Shared;

using Newtonsoft.Json.Linq;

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
            dynamic prop = twinCollection;
            foreach (string name in arr)
            {
                if (prop is TwinCollection)
                {
                    if (prop.Contains(name))
                    {
                        prop = prop[name];
                        continue;
                    }
                    return false;
                }
                switch (prop)
                {
                    case JObject obj:
                        if (obj.TryGetValue(name, out var jToken))
                        {
                            prop = jToken;
                        }
                        else
                        {
                            return false;
                        }

                        break;
                    case JArray arr1:
                        if (int.TryParse(name, out var index))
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
    }
}
