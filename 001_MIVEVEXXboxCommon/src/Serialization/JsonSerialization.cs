/*
 * Converts objects to and from JSON text with Json.NET; Deserialize reports unusable input as null
 * instead of throwing.
 */
namespace MIVEVEX.Xbox.Common.Serialization
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    /// JSON through Json.NET, so the models' Json attributes and converters apply.
    /// </summary>
    public class JsonSerialization : ISerialization
    {
        public T Deserialize<T>(string data) where T : class
        {
            // Null or empty text returns null without calling Json.NET.
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }

            try
            {
                return JsonConvert.DeserializeObject<T>(data);
            }
            catch (Exception)
            {
                // Any parse or conversion error also gives null, as does the JSON text null, so
                // callers see one outcome for all three.
                return null;
            }
        }

        public string Serialize<T>(T item) where T : class
        {
            return JsonConvert.SerializeObject(item);
        }
    }
}
