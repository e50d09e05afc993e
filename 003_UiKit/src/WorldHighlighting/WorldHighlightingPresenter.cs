using UiKit.Base;
using UniRx;

namespace UiKit.WorldHighlighting
{
    public class WorldHighlightingPresenter : Presenter<WorldHighlightingState, WorldHighlightingIntent, IWorldHighlightingInteractor>
    {
        public WorldHighlightingPresenter(IWorldHighlightingInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            interactor.HighlightingAsObservable().Subscribe(obj => SetState(new WorldHighlightingState(obj)));

            intents.Where(intent => intent is WorldHighlightingIntent.ChangeHighlighting)
                .Select(intent => (WorldHighlightingIntent.ChangeHighlighting)intent)
                .Subscribe(intent => interactor.ChangeHighlighting(intent.Object, intent.Position, intent.Normal));
        }
    }
}
