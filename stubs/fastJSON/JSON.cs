// Stand-in for the fastJSON library (JSON, JSONParameters), handing on to Newtonsoft.Json: public
// fields and properties are matched by name.
using Newtonsoft.Json;

namespace fastJSON
{
    public class JSONParameters
    {
        /// <summary>Write each object's type name ("$type") so it can be read back as that type.</summary>
        public bool UseExtensions = true;
    }

    public static class JSON
    {
        /// <summary>Reads JSON text as a T; malformed text throws.</summary>
        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>Writes the object as indented JSON.</summary>
        public static string ToNiceJSON(object obj, JSONParameters param)
        {
            var settings = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                TypeNameHandling = param != null && param.UseExtensions ? TypeNameHandling.Objects : TypeNameHandling.None,
            };
            return JsonConvert.SerializeObject(obj, settings);
        }
    }
}
