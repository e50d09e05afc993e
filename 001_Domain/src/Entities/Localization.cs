/*
 * Loads key:value text tables from Unity Resources and serves localized strings. Localization.Init
 * reads the language table first. Load then checks a code against that table and reads the
 * language's file into map, which Get queries by the name of an R value. Configuration's default
 * language also looks codes up in LangTable, so Init has to run before Configuration is first
 * used. PairReader parses both tables and also has a web-request path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Gateways.Server;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

namespace Domain.Entities
{
    internal static class PairReader
    {
        /// <summary>
        /// Split is called with a count of 2, so only the first colon separates key from value:
        /// "A:b:c" gives key "A" and value "b:c".
        /// </summary>
        private static readonly char[] LanguageFileSplitSymbols = {':'};
        /// <summary>
        /// Lines split only on '\n', so with CRLF text each value keeps a trailing '\r'.
        /// </summary>
        private static readonly char[] NewLineSymbols = {'\n'};

        /// <summary>
        /// A duplicate key makes ToDictionary throw; an empty download gives an empty dictionary.
        /// </summary>
        public static async System.Threading.Tasks.Task<IDictionary<string, string>> Read(string filePath)
        {
            var loadedLines = await LoadRaw(filePath);
            // Empty lines and lines without a colon are skipped.
            var filtered = loadedLines.Where(line => !string.IsNullOrEmpty(line))
                .Select(line => line.Split(LanguageFileSplitSymbols, 2))
                .Where(array => array.Length == 2);
            return filtered.ToDictionary(array => array[0], array => array[1]);
        }
        
        public static IDictionary<string, string> ReadFromResources(string filePath)
        {
            var loadedLines = LoadRawFromResources(filePath);

            var filtered = loadedLines.Where(line => !string.IsNullOrEmpty(line))
                .Select(line => line.Split(LanguageFileSplitSymbols, 2))
                .Where(array => array.Length == 2);
            return filtered.ToDictionary(array => array[0], array => array[1]);
        }

        private static async System.Threading.Tasks.Task<IEnumerable<string>> LoadRaw(string langFile)
        {
            // The request is disposed when the method returns.
            using var uwr = UnityWebRequest.Get(langFile);
            await uwr.SendWebRequest();
            uwr.ThrowIfError();
            var raw = uwr.downloadHandler.text;
            // An empty file gives no lines.
            if (string.IsNullOrEmpty(raw)) return Array.Empty<string>();
            return raw.Split(NewLineSymbols);
        }

        /// <summary>
        /// filePath is a Resources path without extension. Returns null when the asset is missing
        /// or its text is empty.
        /// </summary>
        private static IEnumerable<string> LoadRawFromResources(string filePath)
        {
            var loadedLanguageFile = UnityEngine.Resources.Load<TextAsset>(filePath);
            var raw = loadedLanguageFile != null ? loadedLanguageFile.text : null;
            if (string.IsNullOrEmpty(raw)) return null;
            return raw.Split(NewLineSymbols);
        }
        
    }

    public static class Localization
    {
        private const string LanguageFileExtension = "lang";
        private const string DefaultLanguageCode = "en";
        private static readonly string LanguagesDirectoryResources = "lang";
        private static readonly string LanguageTableFilePathResources = $@"{LanguagesDirectoryResources}/langtable";

        /// <summary>
        /// Table keyed by language code, filled by Init. It is null until then, and Load called in
        /// that state throws.
        /// </summary>
        public static IDictionary<string, string> LangTable;

        /// <summary>
        /// Strings of the current language. While this is null, because no Load has succeeded, Get
        /// returns placeholders.
        /// </summary>
        private static IDictionary<string, string> map;
        /// <summary>
        /// Set only after the file has been read, so a failed Load keeps the previous code.
        /// </summary>
        public static string LangCode { get; private set; }


        public static void Init()
        {
            LangTable = PairReader.ReadFromResources(LanguageTableFilePathResources);
        }

        /// <summary>
        /// An unlisted code, or a call before Init, throws. The error is logged and rethrown, and
        /// map stays as it was.
        /// </summary>
        public static void Load(string langCode)
        {
            try
            {
                if (!LangTable.ContainsKey(langCode))
                {
                    throw new Exception("Language not found");
                }
                
                map = PairReader.ReadFromResources(LanguagesDirectoryResources + "/" +  langCode);
                LangCode = langCode;
                Debug.Log("Localization :: Загружен язык " + langCode);
            }
            catch (Exception e)
            {
                Debug.LogError($"{nameof(Localization)} :: Exception while loading language {langCode} :\n{e}");
                throw;
            }
        }

        /// <summary>
        /// Failure is logged but swallowed, leaving map as it was; if nothing was ever loaded, Get
        /// returns placeholders.
        /// </summary>
        public static void LoadDefault()
        {
            try
            {
                Load(DefaultLanguageCode);
            }
            catch (Exception)
            {
                Debug.LogError("Localization :: Не удалось установить default language. Работают заглушки.");
            }
        }


        /// <summary>
        /// Looks up the enum member's name. A missing key, or no loaded language, gives the name
        /// wrapped in percent signs, e.g. "%X%" for a member named X.
        /// </summary>
        public static string Get(R value)
        {
            var s = value.ToString();
            return map == null || !map.ContainsKey(s) ? $"%{s}%" : map[s];
        }

        /// <summary>
        /// Formats the looked-up text with args. A placeholder with no {0} simply ignores them,
        /// while a translation whose indexes exceed args throws FormatException.
        /// </summary>
        public static string Get(R value, params object[] args)
        {
            return String.Format(Get(value), args);
        }


        /// <summary>
        /// Extension shorthand for Get, so callers can write value.Localized().
        /// </summary>
        public static string Localized(this R value)
        {
            return Get(value);
        }

        public static string Localized(this R value, params object[] args)
        {
            return Get(value, args);
        }
    }
}
