using UiKit.Base;
using UniRx;

namespace UiKit.Overlay.OverlayTooltip.World
{
    /// <summary>
    /// Keeps one world tooltip state; intents go through the interactor so tour-driven hides and
    /// view requests share one stream.
    /// </summary>
    public class OverlayTooltipWorldPresenter : Presenter<OverlayTooltipWorldState, OverlayTooltipWorldIntent, IOverlayTooltipWorldInteractor>
    {
        public OverlayTooltipWorldPresenter(IOverlayTooltipWorldInteractor interactor) : base(interactor)
        {
        }
        
        protected override void Bind()
        {
            // Starts empty so the view's first render hides the tooltip.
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
        
        private void ChangeWorldTooltip(WorldStatus obj)
        {
            // A hide only clears when its text is null or empty or matches the shown text, so a
            // late hide from an element the pointer left earlier cannot remove a newer tooltip.
            if (!obj.IsShow)
            {
                if (string.IsNullOrEmpty(obj.Text) || State.Value.TextWorld == obj.Text)
                {
                    SetState(OverlayTooltipWorldState.CreateEmptyState());
                    return;
                }
            }
            if (obj.IsShow)
            {
                // Skips identical updates so the view does not re-render or re-align for repeated
                // show calls.
                if (State.Value.TextWorld != obj.Text || State.Value.PositionWorld != obj.Position || State.Value.Normal != obj.Normal)
                {
                    SetState(OverlayTooltipWorldState.ChangeStateWorld(obj.Text, obj.Position, obj.Normal));
                }
            }
        }
        
        private void HideWorldTooltip(OverlayTooltipWorldIntent.HideWorldTooltip obj)
        {
            interactor.HideWorldTooltip(obj.Text);
        }
        
        private void ShowWorldTooltip(OverlayTooltipWorldIntent.ShowWorldTooltip obj)
        {
            interactor.ShowWorldTooltip(obj.Text, obj.Position, obj.Normal);
        }
    }
}
