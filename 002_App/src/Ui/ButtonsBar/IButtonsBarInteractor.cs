using System;
using Core;
using UiKit.Base;

namespace App.Ui.ButtonsBar
{
    /// <summary>
    /// Whether someone is signed in, and the playing tour's audio and dollhouse.
    /// </summary>
    public interface IButtonsBarInteractor : IInteractor
    {
        IObservable<bool> ObserveSignedIn();

        void SetAudio(ITourObject tourObject, bool on);

        void SetDollhouse(ITourObject tourObject, bool on);
    }
}
