/*
 * Holds two flags, whether the portfolio tab is shown and whether the tabs are visible, and
 * follows sign-in. Signing in shows the tabs on the user's estates, and signing out hides them on
 * the portfolio. Refreshing the estates is separate and left to callers.
 */
using System;
using Domain.UseCases.AuthCases;
using Domain.UseCases.EstateCases;
using UniRx;

namespace UiKit.TabEstates
{
    /// <summary>
    /// Holds the shown tab and the tabs' visibility: signing in shows the tabs and the user's
    /// estates, signing out hides them and shows the portfolio.
    /// </summary>
    public class TabEstatesInteractor : ITabEstatesInteractor
    {
        private readonly GetUserEstates getUserEstates;
        private readonly GetPortfolioEstates getPortfolioEstates;
        /// <summary>
        /// Starts on the portfolio with the tabs hidden, the signed-out layout.
        /// </summary>
        private readonly BehaviorSubject<bool> showPortfolio = new BehaviorSubject<bool>(true);
        private readonly BehaviorSubject<bool> visibility = new BehaviorSubject<bool>(false);

        public TabEstatesInteractor(GetUserEstates getUserEstates, GetPortfolioEstates getPortfolioEstates, GetCredentials getCredentials)
        {
            this.getUserEstates = getUserEstates;
            this.getPortfolioEstates = getPortfolioEstates;
            getCredentials.Observe().Subscribe(credentials =>
            {
                // Signed in means the credentials hold a right value.
                var signedIn = credentials.TryGetRight(out _);
                ChangeVisibility(signedIn);
                ChangeTab(!signedIn);
            });
        }

        public IObservable<bool> ObserveShowPortfolioEstates() => showPortfolio;

        public void RefreshUserEstates() => getUserEstates.Refresh();

        public void RefreshPortfolioEstates() => getPortfolioEstates.Refresh();

        public void ChangeTab(bool showPortfolioEstates)
        {
            // Emits only on a real change, so repeated requests for the same tab reach no
            // observer.
            if (showPortfolio.Value != showPortfolioEstates)
            {
                showPortfolio.OnNext(showPortfolioEstates);
            }
        }

        /// <summary>
        /// Has no effect when the portfolio is already shown.
        /// </summary>
        public void ToPortfolioIfNotPortfolio() => ChangeTab(true);

        public IObservable<bool> VisibilityAsObservable() => visibility;

        public void ChangeVisibility(bool show)
        {
            if (visibility.Value != show)
            {
                visibility.OnNext(show);
            }
        }
    }
}
