using System;
using Domain.Contracts.Legacy;
using Domain.Entities;
using UniRx;

namespace UiKit.Settings
{
    /// <summary>
    /// Sets a setting and saves the configuration; UpdateSettings applies them (the language)
    /// and tells the listeners.
    /// </summary>
    public class SettingsInteractor : ISettingsInteractor
    {
        private readonly IJsonSerializer serializer;
        private readonly Subject<Unit> changed = new Subject<Unit>();

        public SettingsInteractor(IJsonSerializer serializer)
        {
            this.serializer = serializer;
        }

        public void SetSettings<T>(Cfg cfg, T value)
        {
            cfg.Set(value);
            Configuration.Save(serializer);
        }

        public void UpdateSettings()
        {
            Localization.Load(Cfg.Lang.Value<string>());
            changed.OnNext(default(Unit));
        }

        public IObservable<Unit> ChangedSettingsAsObservable() => changed;
    }
}
