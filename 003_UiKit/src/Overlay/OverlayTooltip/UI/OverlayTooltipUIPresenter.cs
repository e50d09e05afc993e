using UiKit.Base;
using UniRx;

namespace UiKit.Overlay.OverlayTooltip.UI
{
    /// <summary>
    /// Keeps one pointer tooltip state; intents go through the interactor so tour-driven hides
    /// share the stream.
    /// </summary>
    public class OverlayTooltipUIPresenter : Presenter<OverlayTooltipUIState, OverlayTooltipUIIntent, IOverlayTooltipUIInteractor>
    {
        public OverlayTooltipUIPresenter(IOverlayTooltipUIInteractor interactor) : base(interactor)
        {
        }
        
        protected override void Bind()
        {
            SetState(OverlayTooltipUIState.CreateEmptyState());
            
            interactor.TooltipUIAsObservable()
                .Subscribe(ChangeUITooltip);

            intents.Where(intent => intent is OverlayTooltipUIIntent.ShowUITooltip)
                .Select(intent => (OverlayTooltipUIIntent.ShowUITooltip)intent)
                .Subscribe(ShowUITooltip);
            
            intents.Where(intent => intent is OverlayTooltipUIIntent.HideUITooltip)
                .Select(intent => (OverlayTooltipUIIntent.HideUITooltip)intent)
                .Subscribe(HideUITooltip);
        }
        
        private void HideUITooltip(OverlayTooltipUIIntent.HideUITooltip obj)
        {
            interactor.HideUITooltip(obj.Text);
        }

        private void ShowUITooltip(OverlayTooltipUIIntent.ShowUITooltip obj)
        {
            interactor.ShowUITooltip(obj.Text);
        }

        private void ChangeUITooltip(UIStatus obj)
        {
            // A hide whose text differs from the shown one is ignored, so leaving an old element
            // does not remove a newer tooltip.
            if (!obj.IsShow)
            {
                if (string.IsNullOrEmpty(obj.Text) || State.Value.TextUI == obj.Text)
                {
                    SetState(OverlayTooltipUIState.CreateEmptyState());
                    return;
                }
            }
            // Identical shows are skipped to avoid needless renders.
            if (obj.IsShow && State.Value.TextUI != obj.Text)
            {
                SetState(OverlayTooltipUIState.ChangeUIState(obj.Text));
            }
        }
    }
}
