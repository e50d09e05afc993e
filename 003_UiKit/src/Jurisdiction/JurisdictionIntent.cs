/*
 * The single intent of the region screen: it carries the picked region, which the presenter passes
 * to the interactor's Execute.
 */
using UiKit.Base;
using static Domain.Entities.Configuration;

namespace UiKit.Jurisdiction
{
    public abstract class JurisdictionIntent : IIntent
    {
        public class Change : JurisdictionIntent
        {
            public readonly JurisdictionId JurisdictionId;

            public Change(JurisdictionId jurisdictionId)
            {
                JurisdictionId = jurisdictionId;
            }
        }
    }
}
