/*
 * Keeps the buttons bar state as a sequence of immutable snapshots. Each intent or sign-in change
 * builds a new ButtonsBarState from the current one, and the toggles call the interactor before
 * flipping their flag.
 */
using UiKit.Base;
using UniRx;

namespace App.Ui.ButtonsBar
{
    public class ButtonsBarPresenter : Presenter<ButtonsBarState, ButtonsBarIntent, IButtonsBarInteractor>
    {
        /// <summary>
        /// Cached so that switching screens keeps the latest sign-in status, which is not stored
        /// apart from state.
        /// </summary>
        private bool signedIn;

        public ButtonsBarPresenter(IButtonsBarInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            // Starts in the lobby, shown as signed out until the sign-in stream first emits.
            SetState(new ButtonsBarState(true, false));
            interactor.ObserveSignedIn().Subscribe(ChangeSignedIn);
            intents.Where(intent => intent is ButtonsBarIntent.ToLobby)
                .Subscribe(intent => SetState(new ButtonsBarState(true, signedIn)));
            // Entering the player resets AudioOn to true and InDollhouse to false through the
            // constructor defaults.
            intents.Where(intent => intent is ButtonsBarIntent.ToToursPlayer)
                .Select(intent => (ButtonsBarIntent.ToToursPlayer)intent)
                .Subscribe(tour => SetState(new ButtonsBarState(false, signedIn, tour.TourObject, tour.Title, tour.HasAudio, tour.HasDollhouse)));
            intents.Where(intent => intent is ButtonsBarIntent.SwitchAudio)
                .Subscribe(intent => SwitchAudio());
            intents.Where(intent => intent is ButtonsBarIntent.SwitchDollhouse)
                .Subscribe(intent => SwitchDollhouse());
        }

        private void ChangeSignedIn(bool value)
        {
            signedIn = value;
            var s = State.Value;
            // Copies every other field, so a sign-in change while in the player keeps the tour and
            // its toggles.
            SetState(new ButtonsBarState(s.InLobby, value, s.TourObject, s.Title, s.HasAudio, s.HasDollhouse, s.AudioOn, s.InDollhouse));
        }

        private void SwitchAudio()
        {
            var s = State.Value;
            // Ignored in the lobby or when the tour has no audio, so no null tour reaches the
            // interactor.
            if (s.InLobby || !s.HasAudio)
            {
                return;
            }
            // For example, with AudioOn true the module gets SetPlaying(false) and the new state
            // has AudioOn false.
            interactor.SetAudio(s.TourObject, !s.AudioOn);
            SetState(new ButtonsBarState(false, s.SignedIn, s.TourObject, s.Title, s.HasAudio, s.HasDollhouse, !s.AudioOn, s.InDollhouse));
        }

        private void SwitchDollhouse()
        {
            var s = State.Value;
            // Same guard as audio, for the dollhouse.
            if (s.InLobby || !s.HasDollhouse)
            {
                return;
            }
            interactor.SetDollhouse(s.TourObject, !s.InDollhouse);
            SetState(new ButtonsBarState(false, s.SignedIn, s.TourObject, s.Title, s.HasAudio, s.HasDollhouse, s.AudioOn, !s.InDollhouse));
        }
    }
}
