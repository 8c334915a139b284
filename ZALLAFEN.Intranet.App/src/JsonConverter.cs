using Newtonsoft.Json;

namespace ZALLAFEN.Intranet.App
{
    /// <summary>
    /// Turns the values that Store keeps as text into JSON and back.
    /// </summary>
    public static class JsonConverter
    {
        public static string Serialize<T>(T value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
