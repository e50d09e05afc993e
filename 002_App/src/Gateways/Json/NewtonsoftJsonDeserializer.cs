using Domain.Contracts.Legacy;
using Newtonsoft.Json;

namespace App.Gateways.Json
{
    /// <summary>
    /// Untyped values come back as long, double, bool or string (Configuration.Value converts them).
    /// </summary>
    public class NewtonsoftJsonDeserializer<T> : IJsonDeserializer<T>
    {
        public T Deserialize(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
