using System.IO;
using Domain.Entities;
using Newtonsoft.Json;

namespace App.Gateways.Cache
{
    /// <summary>
    /// The cache's bookkeeping as plain JSON files under AppPath.Local, read once and rewritten on
    /// every change.
    /// </summary>
    internal static class CacheFiles
    {
        public static T Load<T>(string name) where T : new()
        {
            var path = Path.Combine(AppPath.Local, name);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) ?? new T() : new T();
        }

        public static void Save(string name, object value)
        {
            Directory.CreateDirectory(AppPath.Local);
            var path = Path.Combine(AppPath.Local, name);
            File.WriteAllText(path + ".tmp", JsonConvert.SerializeObject(value));
            File.Move(path + ".tmp", path, true);
        }
    }
}
