/*
 * Holds the current region and a busy flag in two BehaviorSubjects, so a new subscriber gets both
 * values at once. Execute is the only writer to them. It ignores requests while a switch runs or
 * for the region already set. Otherwise it saves, publishes, signs out and awaits the portfolio
 * reload, and clears the flag in finally even if a step throws.
 */
using System;
using Domain.Contracts.Legacy;
using Domain.Entities;
using Domain.UseCases.EstateCases;
using UniRx;
using static Domain.Entities.Configuration;

namespace UiKit.Jurisdiction
{
    /// <summary>
    /// Switches the region: saves Cfg.Jurisdiction (the app and API domains follow it), signs out
    /// of the other region's account and loads the new region's portfolio; in progress meanwhile.
    /// </summary>
    public class JurisdictionInteractor : IJurisdictionInteractor
    {
        private readonly IJsonSerializer serializer;
        private readonly Domain.UseCases.AuthCases.Logout logout;
        private readonly GetPortfolioEstates getPortfolioEstates;
        private readonly BehaviorSubject<JurisdictionId> jurisdiction;
        private readonly BehaviorSubject<bool> inProgress = new BehaviorSubject<bool>(false);

        public JurisdictionInteractor(IJsonSerializer serializer, Domain.UseCases.AuthCases.Logout logout, GetPortfolioEstates getPortfolioEstates)
        {
            this.serializer = serializer;
            this.logout = logout;
            this.getPortfolioEstates = getPortfolioEstates;
            // The starting region is the one in the saved configuration.
            jurisdiction = new BehaviorSubject<JurisdictionId>(Cfg.Jurisdiction.Value<JurisdictionId>());
        }

        /// <summary>
        /// Every value of the enum, in declaration order, as a new array on each read.
        /// </summary>
        public JurisdictionId[] JurisdictionArray => (JurisdictionId[])Enum.GetValues(typeof(JurisdictionId));

        public async void Execute(JurisdictionId jurisdictionId)
        {
            // Example: with COM current, Execute(COM) returns at once; a second tap during a
            // switch is dropped, not queued.
            if (inProgress.Value || jurisdiction.Value == jurisdictionId)
            {
                return;
            }
            inProgress.OnNext(true);
            try
            {
                // The configuration is set and saved before observers hear of the new region.
                Cfg.Jurisdiction.Set(jurisdictionId);
                Configuration.Save(serializer);
                jurisdiction.OnNext(jurisdictionId);
                logout.Execute();
                // The busy flag stays true until the new region's portfolio has finished loading.
                await getPortfolioEstates.Refresh();
            }
            finally
            {
                inProgress.OnNext(false);
            }
        }

        public IObservable<JurisdictionId> JurisdictionIdAsObservable() => jurisdiction;

        public IObservable<bool> ChangeJurisdictionInProgress() => inProgress;
    }
}
