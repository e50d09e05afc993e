/*
 * Immutable pair built by the presenter: the current region, and whether a switch of region is
 * still running.
 */
using UiKit.Base;
using static Domain.Entities.Configuration;

namespace UiKit.Jurisdiction
{
    public class JurisdictionState : IState
    {
        public readonly JurisdictionId JurisdictionId;
        public readonly bool InProgress;

        public JurisdictionState(JurisdictionId jurisdictionId, bool inProgress)
        {
            JurisdictionId = jurisdictionId;
            InProgress = inProgress;
        }
    }
}
