/*
 * Settings contract that sets a typed value under a Cfg key, updates the settings, and observes
 * change signals as Unit.
 */
using System;
using Domain.Entities;
using UiKit.Base;
using UniRx;

namespace UiKit.Settings
{
    public interface ISettingsInteractor : IInteractor
    {
        void SetSettings<T>(Cfg cfg, T value);
        void UpdateSettings();

        IObservable<Unit> ChangedSettingsAsObservable();
    }
}
