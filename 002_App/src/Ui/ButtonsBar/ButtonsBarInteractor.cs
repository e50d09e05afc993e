/*
 * Links the buttons bar to the domain: sign-in status comes from the credentials stream, and the
 * toggles go to the tour's audio and dollhouse modules.
 */
using System;
using Core;
using Core.TourModules.AudioModule;
using Core.TourModules.DollhouseModule;
using Domain.UseCases.AuthCases;
using UniRx;

namespace App.Ui.ButtonsBar
{
    public class ButtonsBarInteractor : IButtonsBarInteractor
    {
        private readonly GetCredentials getCredentials;

        public ButtonsBarInteractor(GetCredentials getCredentials)
        {
            this.getCredentials = getCredentials;
        }

        /// <summary>
        /// Signed in means the credentials Either currently holds a right.
        /// </summary>
        public IObservable<bool> ObserveSignedIn() => getCredentials.Observe().Select(credentials => credentials.TryGetRight(out _));

        /// <summary>
        /// A tour without an audio module makes this a no-op through the null-conditional call.
        /// </summary>
        public void SetAudio(ITourObject tourObject, bool on) => tourObject.GetModule<AudioModule>()?.SetPlaying(on);

        public void SetDollhouse(ITourObject tourObject, bool on) => tourObject.GetModule<DollhouseModule>()?.SetDollhouse(on);
    }
}
