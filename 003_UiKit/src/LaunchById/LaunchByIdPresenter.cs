/*
 * Starts with an empty state, and each Open intent resets it to empty. Each Launch runs the text
 * through the interactor. The resulting state holds the found id or a localized problem made from
 * the problem's Text, never both.
 */
using Domain.Entities;
using UiKit.Base;
using UniRx;

namespace UiKit.LaunchById
{
    public class LaunchByIdPresenter : Presenter<LaunchByIdState, LaunchByIdIntent, ILaunchByIdInteractor>
    {
        public LaunchByIdPresenter(ILaunchByIdInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            SetState(new LaunchByIdState(null, null));
            intents.Where(intent => intent is LaunchByIdIntent.Open)
                .Subscribe(intent => SetState(new LaunchByIdState(null, null)));
            intents.Where(intent => intent is LaunchByIdIntent.Launch)
                .Select(intent => ((LaunchByIdIntent.Launch)intent).Text)
                .Subscribe(text => interactor.GetTourId(text).Match(
                    problem => SetState(new LaunchByIdState(null, R.TourIdNotFound.Localized(problem.Text))),
                    id => SetState(new LaunchByIdState(id, null))));
        }
    }
}
