/*
 * Keeps application settings in a static dictionary keyed by Cfg and persists them as JSON at
 * AppPath.ConfigPath. Load or UseDefaultAndWriteToDisk must run before Set or Value. Load reads
 * the file, or writes defaults when the file is missing or cannot be deserialized. It then fills
 * missing keys from defaultConfig, repairs an unknown language, turns stored AppDomain and
 * ApiDomain entries into a Jurisdiction, and saves only when something changed. Value<T> converts
 * the stored object to the requested type, while AppDomain and ApiDomain are never read from
 * storage but derived from Jurisdiction through JurisdictionTable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Domain.Contracts.Legacy;
using UnityEngine;

namespace Domain.Entities
{
    /// <summary>
    /// Глобальные настройки и глобальное состояние.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// Live settings. This is null until Load or UseDefaultAndWriteToDisk assigns it, so Set or
        /// Value called before that throws NullReferenceException.
        /// </summary>
        private static Dictionary<Cfg, object> config;

        /// <summary>
        /// Fallback values, copied whole by UseDefaultAndWriteToDisk and per missing key by Load.
        /// The Lang entry is computed once, when the class is first used, so Localization.Init must
        /// already have filled LangTable, otherwise the default is always "en". There are no
        /// AppDomain or ApiDomain entries here.
        /// </summary>
        private static readonly Dictionary<Cfg, object> defaultConfig = new Dictionary<Cfg, object>
        {
            { Cfg.FilesDomain, AppPath.DefaultCache},
            { Cfg.Fps, 120},
            { Cfg.Lang, GetLangDefaultConfig()},
            { Cfg.UseAzimuth, true },
            { Cfg.HintMode, HintMode.OncePerLaunch},
            { Cfg.TeleportDistance, 8f},
            { Cfg.Teleport, true},
            { Cfg.Volume, 100},
            { Cfg.TargetCubemapFaceResolution, 9000},
            { Cfg.RenderScale, 1f},
            { Cfg.Jurisdiction, JurisdictionId.JurisdictionRu},
        };

        public class JurisdictionDomain
        {
            public string AppDomain;
            public string ApiDomain;

            public JurisdictionDomain(string appDomain, string apiDomain)
            {
                AppDomain = appDomain;
                ApiDomain = apiDomain;
            }
        }

        public enum JurisdictionId
        {
            JurisdictionCom, JurisdictionRu
        }


        /// <summary>
        /// Maps each jurisdiction to its site and API base addresses. Value&lt;T&gt; reads
        /// AppDomain and ApiDomain from here, and Load matches legacy stored domains against the
        /// AppDomain column.
        /// </summary>
        public static readonly Dictionary<JurisdictionId, JurisdictionDomain> JurisdictionTable = new Dictionary<JurisdictionId, JurisdictionDomain>
        {
            { JurisdictionId.JurisdictionCom, new JurisdictionDomain("https://tours-com.example/", "https://tours-com.example/api/")},
            { JurisdictionId.JurisdictionRu, new JurisdictionDomain("https://tours-ru.example/", "https://tours-ru.example/api/")},
        };

        public static class TargetCubemapWeakDevice
        {
            public const int TargetCubemapFaceResolution = 500;
            public const int minSystemMemorySize = 2048; //Размер памяти в Мб при котором девайс считается слабым.
        }

        /// <summary>
        /// Also returns false while LangTable has not been loaded, so every code then counts as
        /// unknown.
        /// </summary>
        private static bool IsLangCodeContainsInLangTable(string langIsoCode)
        {
            return Localization.LangTable != null && Localization.LangTable.ContainsKey(langIsoCode);

        }

        /// <summary>
        /// Takes the two-letter ISO code of the installed OS UI culture, e.g. "ru" for ru-RU, and
        /// keeps it only if LangTable lists it; otherwise returns "en".
        /// </summary>
        private static string GetLangDefaultConfig()
        {
            string langIsoCode = System.Globalization.CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;

            if (IsLangCodeContainsInLangTable(langIsoCode)) return langIsoCode;

            return "en";
        }

        /// <summary>
        /// Replaces the current settings with a fresh copy of the defaults, so later Set calls
        /// leave defaultConfig itself untouched, then writes the copy to disk.
        /// </summary>
        public static void UseDefaultAndWriteToDisk(IJsonSerializer serializer)
        {
            config = new Dictionary<Cfg, object>(defaultConfig);
            Save(serializer);
        }

        /// <summary>
        /// A missing or unparsable file ends with defaults being written and no exception. A read
        /// failure or any later failure is logged and rethrown.
        /// </summary>
        public static void Load(IJsonDeserializer<Dictionary<Cfg, object>> deserializer, IJsonSerializer serializer)
        {
            if (!File.Exists(AppPath.ConfigPath))
            {
                UseDefaultAndWriteToDisk(serializer);
                return;
            }

            try
            {
                var json = File.ReadAllText(AppPath.ConfigPath); 

                try
                {
                    // Any deserializer exception, not only malformed JSON, discards the file
                    // contents and falls back to defaults.
                    config = deserializer.Deserialize(json);
                }
                catch (Exception)
                {
                    UseDefaultAndWriteToDisk(serializer);
                    return;
                }

                var changed = false;

                // Adds a default for each Cfg key the file lacks. A key with no default, such as
                // AppDomain or ApiDomain, stays absent but still sets changed, which triggers a
                // save.
                foreach (Cfg enumValue in Enum.GetValues(typeof(Cfg)))
                {

                    if (!config.ContainsKey(enumValue))
                    {
                        changed = true;

                        if (defaultConfig.ContainsKey(enumValue))
                        {
                            config.Add(enumValue, defaultConfig[enumValue]);
                        }
                    }
                }

                // A stored code that LangTable does not list is replaced by the computed default;
                // e.g. "xx" becomes "en" when the OS language is also unlisted.
                if (!IsLangCodeContainsInLangTable(config[Cfg.Lang].ToString()))
                {
                    config[Cfg.Lang] = defaultConfig[Cfg.Lang];
                    changed = true;
                }

                // If the stored AppDomain exactly equals one table entry's AppDomain, that entry's
                // key becomes Jurisdiction; with no match, Jurisdiction keeps its value. The key
                // is removed either way, so Value<T> derives it from then on.
                if (config.ContainsKey(Cfg.AppDomain))
                {
                    //пробуем определить пользовательский домен в перечень доступных
                    foreach (var jurisdiction in JurisdictionTable)
                    {
                        if (jurisdiction.Value.AppDomain == config[Cfg.AppDomain].ToString())
                        {
                            config[Cfg.Jurisdiction] = jurisdiction.Key;
                            break;
                        }
                    }

                    config.Remove(Cfg.AppDomain);
                    changed = true;

                }

                // A stored ApiDomain is dropped without any lookup, because Value<T> derives it
                // from Jurisdiction.
                if (config.ContainsKey(Cfg.ApiDomain))
                {
                    config.Remove(Cfg.ApiDomain);
                    changed = true;
                }

                if (changed)
                {
                    Save(serializer);
                }
            }
            catch (Exception e)
            {
                Debug.LogError($"Configuration :: Load : {e}");
                throw;
            }
        }

        /// <summary>
        /// Serializes the whole current dictionary and overwrites the file, creating its directory
        /// first if it does not exist.
        /// </summary>
        public static void Save(IJsonSerializer serializer)
        {
            var json = serializer.Serialize(config);

            if (!Directory.Exists(Path.GetDirectoryName(AppPath.ConfigPath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(AppPath.ConfigPath));
            }

            File.WriteAllText(AppPath.ConfigPath, json);

        }


        /// <summary>
        /// Changes the in-memory value only; Save must be called to persist it.
        /// </summary>
        public static void Set(this Cfg cfg, object value)
        {
            config[cfg] = value;
        }

        /// <summary>
        /// AppDomain and ApiDomain come from JurisdictionTable for the current Jurisdiction and can
        /// only be cast to string. Any other key throws KeyNotFoundException when it is absent.
        /// </summary>
        public static T Value<T>(this Cfg cfg)
        {
            if (cfg == Cfg.AppDomain)
            {
                var jurisdiction = Cfg.Jurisdiction.Value<JurisdictionId>();
                return (T) (object) JurisdictionTable[jurisdiction].AppDomain;

            }
            if (cfg == Cfg.ApiDomain)
            {
                var jurisdiction = Cfg.Jurisdiction.Value<JurisdictionId>();
                return (T) (object) JurisdictionTable[jurisdiction].ApiDomain;
            }
            // Convert lets a stored number of another type be returned as the requested type; e.g.
            // a long 120 stored for Fps comes back as int 120 from the int branch.
            if (typeof(T) == typeof(long))
            {
                return (T) (object) Convert.ToInt64(config[cfg]);
            }

            // Parses the value's text, so both a stored member name such as "OncePerLaunch" and a
            // numeric string give the enum member.
            if (typeof(T).IsEnum)
            {
                return (T) Enum.Parse(typeof(T), config[cfg].ToString());
            }

            if (typeof(T) == typeof(float))
            {
                return (T) (object) Convert.ToSingle(config[cfg]);
            }

            if (typeof(T) == typeof(int))
            {
                return (T) (object) Convert.ToInt32(config[cfg]);
            }

            if (typeof(T) == typeof(bool))
            {
                return (T) (object) Convert.ToBoolean(config[cfg]);
            }

            // Any other type is a plain cast, which throws InvalidCastException if the stored
            // object is not a T.
            return (T) config[cfg];
        }
    }
}
