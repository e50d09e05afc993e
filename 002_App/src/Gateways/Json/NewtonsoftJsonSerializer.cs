using Domain.Contracts.Legacy;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace App.Gateways.Json
{
    /// <summary>
    /// Indented JSON, enums by name (the settings file stays readable).
    /// </summary>
    public class NewtonsoftJsonSerializer : IJsonSerializer
    {
        public string Serialize(object value) => JsonConvert.SerializeObject(value, Formatting.Indented, new StringEnumConverter());
    }
}
