/*
 * Intents the buttons bar presenter handles: moving to the lobby or the tour player, and toggling
 * the playing tour's audio or dollhouse.
 */
using Core;
using UiKit.Base;

namespace App.Ui.ButtonsBar
{
    public abstract class ButtonsBarIntent : IIntent
    {
        public class ToLobby : ButtonsBarIntent
        {
        }

        /// <summary>
        /// The playing tour, whether it has audio and a dollhouse, and its title.
        /// </summary>
        public class ToToursPlayer : ButtonsBarIntent
        {
            /// <summary>
            /// The presenter copies these into state; HasAudio and HasDollhouse decide whether the
            /// matching toggles do anything.
            /// </summary>
            public readonly ITourObject TourObject;
            public readonly bool HasAudio;
            public readonly bool HasDollhouse;
            public readonly string Title;

            public ToToursPlayer(ITourObject tourObject, bool hasAudio, bool hasDollhouse, string title)
            {
                TourObject = tourObject;
                HasAudio = hasAudio;
                HasDollhouse = hasDollhouse;
                Title = title;
            }
        }

        public class SwitchAudio : ButtonsBarIntent
        {
        }

        public class SwitchDollhouse : ButtonsBarIntent
        {
        }
    }
}
