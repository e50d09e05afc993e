/*
 * Publishes the configured language's table name, or its code when the table lacks it. It also
 * steps to the next language, and every change the interactor reports triggers a fresh read.
 */
using System.Linq;
using Domain.Entities;
using UiKit.Base;
using UniRx;

namespace UiKit.Settings
{
    /// <summary>
    /// The settings read from the configuration, again after each change.
    /// </summary>
    public class SettingsPresenter : Presenter<SettingsState, SettingsIntent, ISettingsInteractor>
    {
        public SettingsPresenter(ISettingsInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            ReadSettings();
            interactor.ChangedSettingsAsObservable().Subscribe(changed => ReadSettings());
            intents.Where(intent => intent is SettingsIntent.NextLanguage)
                .Subscribe(intent => NextLanguage());
        }

        private void NextLanguage()
        {
            // Codes are sorted so the order is fixed: with de, en, fr and current fr, index 2
            // gives (2 + 1) % 3 = 0, so de comes next.
            var codes = Localization.LangTable.Keys.OrderBy(code => code).ToList();
            // A current code missing from the table gives IndexOf -1, so the first code is chosen.
            var next = codes[(codes.IndexOf(Cfg.Lang.Value<string>()) + 1) % codes.Count];
            interactor.SetSettings(Cfg.Lang, next);
            interactor.UpdateSettings();
        }

        private void ReadSettings()
        {
            var lang = Cfg.Lang.Value<string>();
            SetState(new SettingsState(Localization.LangTable != null && Localization.LangTable.TryGetValue(lang, out var name) ? name : lang));
        }
    }
}
