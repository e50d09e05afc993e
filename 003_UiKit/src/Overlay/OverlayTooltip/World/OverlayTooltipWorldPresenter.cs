/*
 * Connects the world-anchored tooltip's intents to its interactor and turns the statuses coming
 * back into state. Show and hide intents are forwarded with their text, position and normal. State
 * changes only from the interactor's stream, which also carries tour-driven hides.
 */
using UiKit.Base;
using UniRx;

namespace UiKit.Overlay.OverlayTooltip.World
{
    public class OverlayTooltipWorldPresenter : Presenter<OverlayTooltipWorldState, OverlayTooltipWorldIntent, IOverlayTooltipWorldInteractor>
    {
        public OverlayTooltipWorldPresenter(IOverlayTooltipWorldInteractor interactor) : base(interactor)
        {
        }
        
        protected override void Bind()
        {
            // Set first so State.Value is never null when statuses arrive.
            SetState(OverlayTooltipWorldState.CreateEmptyState());

            interactor.TooltipWorldAsObservable()
                .Subscribe(ChangeWorldTooltip);

            intents.Where(intent => intent is OverlayTooltipWorldIntent.ShowWorldTooltip)
                .Select(intent => (OverlayTooltipWorldIntent.ShowWorldTooltip)intent)
                .Subscribe(ShowWorldTooltip);
            
            intents.Where(intent => intent is OverlayTooltipWorldIntent.HideWorldTooltip)
                .Select(intent => (OverlayTooltipWorldIntent.HideWorldTooltip)intent)
                .Subscribe(HideWorldTooltip);
        }
        
        private void ChangeWorldTooltip(WorldStatus status)
        {
            if (!status.IsShow)
            {
                // Clears only for a null or empty text, or one equal to the shown text. A hide for
                // another tooltip is ignored.
                if (string.IsNullOrEmpty(status.Text) || State.Value.TextWorld == status.Text)
                {
                    SetState(OverlayTooltipWorldState.CreateEmptyState());
                    return;
                }
            }
            if (status.IsShow)
            {
                // A change of text, position or normal produces a new state, so the same tooltip
                // moved to a new point re-renders. The vectors are compared with Unity's
                // approximate Vector3 equality.
                if (State.Value.TextWorld != status.Text || State.Value.PositionWorld != status.Position || State.Value.Normal != status.Normal)
                {
                    SetState(OverlayTooltipWorldState.ChangeStateWorld(status.Text, status.Position, status.Normal));
                }
            }
        }
        
        private void HideWorldTooltip(OverlayTooltipWorldIntent.HideWorldTooltip intent)
        {
            interactor.HideWorldTooltip(intent.Text);
        }
        
        private void ShowWorldTooltip(OverlayTooltipWorldIntent.ShowWorldTooltip intent)
        {
            interactor.ShowWorldTooltip(intent.Text, intent.Position, intent.Normal);
        }
    }
}
