/*
 * Contract that switches jurisdiction by id, observes the current id and whether a switch is in
 * progress, and lists the available ids.
 */
using System;
using static Domain.Entities.Configuration;
using UiKit.Base;

namespace UiKit.Jurisdiction
{
    public interface IJurisdictionInteractor : IInteractor
    {
        void Execute(JurisdictionId jurisdictionId);

        IObservable<JurisdictionId> JurisdictionIdAsObservable();
        IObservable<bool> ChangeJurisdictionInProgress();
        JurisdictionId[] JurisdictionArray { get; }
    }
}
