/*
 * Caches the latest overlays and show flag from the interactor. It rebuilds the whole
 * OverlayState, with the current language code, whenever either one changes or the settings
 * change. Clicks and built elements come in as intents and go back to the interactor.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.Entities;
using UiKit.Base;
using UniRx;

namespace UiKit.Overlay
{
    /// <summary>
    /// The overlays of the point reached (the overlay module gives them point by point); new
    /// overlays, showing or hiding, or changed settings make a new state.
    /// </summary>
    public class OverlayPresenter : Presenter<OverlayState, OverlayIntent, IOverlayInteractor>
    {
        /// <summary>
        /// Null until the controller sends overlays, and null again when a tour has none; Change
        /// treats null as an empty list.
        /// </summary>
        private Dictionary<string, Core.TourModules.OverlayModule.Overlay> overlays;
        private bool show;

        public OverlayPresenter(IOverlayInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            SetState(new OverlayState(new List<Core.TourModules.OverlayModule.Overlay>(), false, Localization.LangCode));

            interactor.OverlaysAsObservable().Subscribe(value =>
            {
                overlays = value;
                Change();
            });
            interactor.ShowAsObservable().Subscribe(value =>
            {
                show = value;
                Change();
            });
            // A settings change rebuilds the state with the same overlays, so it picks up a new
            // Localization.LangCode.
            interactor.ChangedSettingsAsObservable().Subscribe(_ => Change());

            intents.Where(intent => intent is OverlayIntent.Click)
                .Select(intent => (OverlayIntent.Click)intent)
                .Subscribe(Click);
            intents.Where(intent => intent is OverlayIntent.ElementsCreated)
                .Select(intent => (OverlayIntent.ElementsCreated)intent)
                .Subscribe(intent => interactor.ChangeOverlayElements(intent.Elements));
        }

        private void Change()
        {
            var atPoint = overlays == null ? new List<Core.TourModules.OverlayModule.Overlay>() : overlays.Values.ToList();
            SetState(new OverlayState(atPoint, show, Localization.LangCode));
        }

        private void Click(OverlayIntent.Click click)
        {
            // A null and an empty action list both count as no action; for example, an overlay
            // whose Actions is empty walks the tour to its centre instead.
            if (click.Actions != null && click.Actions.Length > 0)
            {
                interactor.ExecuteAction(click.Actions, click.Position);
            }
            else
            {
                interactor.ClickNoAction(click.Position);
            }
        }
    }
}
