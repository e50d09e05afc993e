/*
 * Connects the screen-space tooltip's intents to its interactor and turns the statuses coming back
 * into state. Show and hide intents go out to the interactor, and its stream, which also carries
 * tour-driven hides, is the only thing that changes state.
 */
using UiKit.Base;
using UniRx;

namespace UiKit.Overlay.OverlayTooltip.UI
{
    public class OverlayTooltipUIPresenter : Presenter<OverlayTooltipUIState, OverlayTooltipUIIntent, IOverlayTooltipUIInteractor>
    {
        public OverlayTooltipUIPresenter(IOverlayTooltipUIInteractor interactor) : base(interactor)
        {
        }
        
        protected override void Bind()
        {
            // Set before any subscription so State.Value is never null in ChangeUITooltip.
            SetState(OverlayTooltipUIState.CreateEmptyState());
            
            interactor.TooltipUIAsObservable()
                .Subscribe(ChangeUITooltip);

            // Intents are not applied to state here; they make the round trip through the
            // interactor.
            intents.Where(intent => intent is OverlayTooltipUIIntent.ShowUITooltip)
                .Select(intent => (OverlayTooltipUIIntent.ShowUITooltip)intent)
                .Subscribe(ShowUITooltip);
            
            intents.Where(intent => intent is OverlayTooltipUIIntent.HideUITooltip)
                .Select(intent => (OverlayTooltipUIIntent.HideUITooltip)intent)
                .Subscribe(HideUITooltip);
        }
        
        private void HideUITooltip(OverlayTooltipUIIntent.HideUITooltip intent)
        {
            interactor.HideUITooltip(intent.Text);
        }

        private void ShowUITooltip(OverlayTooltipUIIntent.ShowUITooltip intent)
        {
            interactor.ShowUITooltip(intent.Text);
        }

        private void ChangeUITooltip(UIStatus status)
        {
            if (!status.IsShow)
            {
                // A hide clears the tooltip only if its text is null or empty, or equals the shown
                // text. With "A" shown, hiding "B" changes nothing, while hiding null clears it.
                if (string.IsNullOrEmpty(status.Text) || State.Value.TextUI == status.Text)
                {
                    SetState(OverlayTooltipUIState.CreateEmptyState());
                    return;
                }
            }
            // A show with the text already displayed is dropped, so the view is not re-rendered.
            if (status.IsShow && State.Value.TextUI != status.Text)
            {
                SetState(OverlayTooltipUIState.ChangeUIState(status.Text));
            }
        }
    }
}
