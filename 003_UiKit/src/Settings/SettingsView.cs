/*
 * Shows the language setting and switches it on click. The click only dispatches an intent, and
 * the label changes when the presenter publishes the re-read state.
 */
using Domain.Entities;
using TMPro;
using UiKit.Base;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.Settings
{
    /// <summary>
    /// The settings and their buttons: the language, switched to the next one on click.
    /// </summary>
    public class SettingsView : BaseView
    {
        [SerializeField] private TextMeshProUGUI language;

        [Inject] private SettingsPresenter settingsPresenter;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            settingsPresenter.State.Subscribe(Render).AddTo(disposable);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
        }

        public void ClickLanguage() => settingsPresenter.Dispatch(new SettingsIntent.NextLanguage());

        private void Render(SettingsState state)
        {
            // The label shows the state's language name passed through R.Language.Localized, not
            // the raw name.
            language.text = R.Language.Localized(state.Language);
        }
    }
}
