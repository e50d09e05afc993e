using System.Collections.Generic;
using System.Linq;

namespace Domain.Entities
{
    /// <summary>
    /// A newer version of the app: whether it must be installed, the message and where to get it.
    /// </summary>
    public struct UpdateInfo
    {
        public readonly bool IsCritical;
        public readonly LocalizedText? Message;
        public readonly string DownloadLink;

        public UpdateInfo(bool isCritical, LocalizedText? message, string downloadLink)
        {
            IsCritical = isCritical;
            Message = message;
            DownloadLink = downloadLink;
        }

        /// <summary>
        /// A text per language code.
        /// </summary>
        public struct LocalizedText
        {
            private readonly IDictionary<string, string> texts;

            public LocalizedText(IDictionary<string, string> texts)
            {
                this.texts = texts;
            }

            /// <summary>
            /// The text in lang, else in English, else any; empty when there is none.
            /// </summary>
            public string GetForLocaleOrDefault(string lang)
            {
                if (texts == null || texts.Count == 0) return string.Empty;
                if (lang != null && texts.TryGetValue(lang, out var text)) return text;
                return texts.TryGetValue("en", out var en) ? en : texts.Values.First();
            }
        }
    }
}
