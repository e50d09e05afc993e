/*
 * Publishes visibility and tab as one state, and turns each tab intent into a tab change plus a
 * refresh of that tab's estates.
 */
using UiKit.Base;
using UniRx;

namespace UiKit.TabEstates
{
    /// <summary>
    /// A tab change also refreshes that tab's estates.
    /// </summary>
    public class TabEstatesPresenter : Presenter<TabEstatesState, TabEstatesIntent, ITabEstatesInteractor>
    {
        public TabEstatesPresenter(ITabEstatesInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            // With TabEstatesInteractor's BehaviorSubjects, a state arrives at once, and a change
            // in either flag gives a new state.
            interactor.VisibilityAsObservable()
                .CombineLatest(interactor.ObserveShowPortfolioEstates(), (visible, portfolio) => new TabEstatesState(visible, portfolio))
                .Subscribe(SetState);

            intents.Where(intent => intent is TabEstatesIntent.ChangeTab)
                .Select(intent => ((TabEstatesIntent.ChangeTab)intent).ShowPortfolio)
                .Subscribe(ChangeTab);
        }

        private void ChangeTab(bool showPortfolio)
        {
            interactor.ChangeTab(showPortfolio);
            // The refresh runs even when the tab was already shown, because the interactor skips
            // only the emission.
            if (showPortfolio)
                interactor.RefreshPortfolioEstates();
            else
                interactor.RefreshUserEstates();
        }
    }
}
