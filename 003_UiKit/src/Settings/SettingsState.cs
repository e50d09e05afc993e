/*
 * Holds the language name the settings show, or its code.
 */
using UiKit.Base;

namespace UiKit.Settings
{
    public class SettingsState : IState
    {
        public readonly string Language;

        public SettingsState(string language)
        {
            Language = language;
        }
    }
}
