using UiKit.Base;

namespace UiKit.Settings
{
    public abstract class SettingsIntent : IIntent
    {
        /// <summary>
        /// The next language of the language table.
        /// </summary>
        public class NextLanguage : SettingsIntent
        {
        }
    }
}
