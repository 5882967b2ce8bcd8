/*
 * Wraps Json.NET conversions. A null object serializes to an empty string, and null, empty or
 * all-zero byte input deserializes to default(T).
 */
using Newtonsoft.Json;
using System.Linq;
using System.Text;

namespace JalneTo.Service.Utility
{
    public class Serializer
    {
        public static string SerializeObject<T>(T data)
        {
            // For a non-nullable value type T the check is always true, so the value is always
            // serialized.
            if (data != null)
            {
                return JsonConvert.SerializeObject(data);
            }
            else
            {
                return string.Empty;
            }
        }

        public static string SerializeObject<T>(T data, Formatting formatting, JsonSerializerSettings jsonSerializerSettings)
        {
            if (data != null)
            {
                return JsonConvert.SerializeObject(data, formatting, jsonSerializerSettings);
            }
            else
            {
                return string.Empty;
            }

        }

        public static T DeserializeObject<T>(byte[] data)
        {
            if (data != null && data.Length > 0)
            {
                // Removes every zero byte anywhere in the array, not just trailing ones. For
                // example, the bytes of {"a":1} followed by padding zeros decode to {"a":1}.
                byte[] result = data.Where(b => b != 0x00).ToArray(); //remove the null byte
                string jsonString = Encoding.UTF8.GetString(result, 0, result.Length);
                // An array made only of zero bytes leaves an empty string here and falls through
                // to default(T).
                if (!string.IsNullOrEmpty(jsonString))
                {
                    T newData = JsonConvert.DeserializeObject<T>(jsonString);
                    return newData;
                }
            }

            return default(T);
        }
    }
}
