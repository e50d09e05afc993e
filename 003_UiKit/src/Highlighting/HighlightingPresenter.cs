/*
 * Passes each ChangeHighlighting intent to the interactor and mirrors the object the interactor
 * reports into the state. The state starts with a null object, so nothing is highlighted until the
 * first change.
 */
using UiKit.Base;
using UniRx;

namespace UiKit.Highlighting
{
    public class HighlightingPresenter : Presenter<HighlightingState, HighlightingIntent, IHighlightingInteractor>
    {
        public HighlightingPresenter(IHighlightingInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            SetState(new HighlightingState(null));

            intents.Where(intent => intent is HighlightingIntent.ChangeHighlighting)
                .Select(intent => (HighlightingIntent.ChangeHighlighting)intent)
                .Subscribe(intent => interactor.ChangeHighlighting(intent.Object));

            interactor.HighlightingAsObservable().Subscribe(obj => SetState(new HighlightingState(obj)));
        }
    }
}
