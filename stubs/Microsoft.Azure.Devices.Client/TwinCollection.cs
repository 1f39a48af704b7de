// Stand-in for Microsoft.Azure.Devices.Shared (Azure IoT Hub device SDK, not served): the twin types the suite calls.
// Like the real ones, a TwinCollection sits on a Newtonsoft JObject: nested objects come back as TwinCollection,
// leaves as JValue / JArray.
using System.Collections;
using Newtonsoft.Json.Linq;

namespace Microsoft.Azure.Devices.Shared
{
    public class TwinCollection : IEnumerable
    {
        public TwinCollection() : this(new JObject()) { }

        public TwinCollection(JObject json) => JObject = json;

        internal JObject JObject { get; }

        /// <summary>The value under <paramref name="propertyName"/>, or null when it is absent.</summary>
        public dynamic this[string propertyName]
        {
            get => Wrap(JObject[propertyName]);
            set => JObject[propertyName] = value is TwinCollection collection ? collection.JObject
                : value == null ? JValue.CreateNull() : JToken.FromObject(value);
        }

        public bool Contains(string propertyName) => JObject.ContainsKey(propertyName);

        public int Count => JObject.Count;

        public string ToJson() => JObject.ToString(Newtonsoft.Json.Formatting.None);

        public override string ToString() => ToJson();

        public IEnumerator GetEnumerator()
        {
            foreach (var property in JObject.Properties())
            {
                yield return new KeyValuePair<string, object>(property.Name, Wrap(property.Value));
            }
        }

        private static object Wrap(JToken token) => token is JObject json ? new TwinCollection(json) : token;
    }

    public class TwinProperties
    {
        public TwinCollection Desired { get; set; } = new TwinCollection();

        public TwinCollection Reported { get; set; } = new TwinCollection();
    }

    public class Twin
    {
        public string DeviceId { get; set; }

        public TwinProperties Properties { get; set; } = new TwinProperties();
    }
}
