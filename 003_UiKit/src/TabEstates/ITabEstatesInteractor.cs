/*
 * Estate tab contract that switches between the user and portfolio tabs, observes which one is
 * shown, refreshes either list, and controls and observes tab visibility.
 */
using System;
using UiKit.Base;

namespace UiKit.TabEstates
{
    public interface ITabEstatesInteractor : IInteractor
    {
        IObservable<bool> ObserveShowPortfolioEstates();
        void RefreshUserEstates();
        void RefreshPortfolioEstates();
        void ChangeTab(bool showPortfolioEstates);
        void ToPortfolioIfNotPortfolio();
        IObservable<bool> VisibilityAsObservable();
        void ChangeVisibility(bool show);
    }
}
