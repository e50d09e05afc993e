/*
 * An immutable snapshot of the buttons bar, created anew for each change by the presenter.
 */
using Core;
using UiKit.Base;

namespace App.Ui.ButtonsBar
{
    /// <summary>
    /// Immutable; in the lobby only SignedIn is read, in the player the tour's fields.
    /// </summary>
    public class ButtonsBarState : IState
    {
        /// <summary>
        /// True selects the lobby buttons; false selects the player buttons and the tour fields.
        /// </summary>
        public readonly bool InLobby;
        public readonly bool SignedIn;
        public readonly ITourObject TourObject;
        public readonly string Title;
        public readonly bool HasAudio;
        public readonly bool HasDollhouse;
        public readonly bool AudioOn;
        public readonly bool InDollhouse;

        /// <summary>
        /// The defaults describe a fresh player: audio on, dollhouse off, and no audio or dollhouse
        /// buttons unless the tour has them.
        /// </summary>
        public ButtonsBarState(bool inLobby, bool signedIn, ITourObject tourObject = null, string title = null,
            bool hasAudio = false, bool hasDollhouse = false, bool audioOn = true, bool inDollhouse = false)
        {
            InLobby = inLobby;
            SignedIn = signedIn;
            TourObject = tourObject;
            Title = title;
            HasAudio = hasAudio;
            HasDollhouse = hasDollhouse;
            AudioOn = audioOn;
            InDollhouse = inDollhouse;
        }
    }
}
