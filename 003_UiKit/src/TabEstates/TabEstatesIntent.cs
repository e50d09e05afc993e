using UiKit.Base;

namespace UiKit.TabEstates
{
    public abstract class TabEstatesIntent : IIntent
    {
        /// <summary>
        /// True for the portfolio's estates, false for the user's.
        /// </summary>
        public class ChangeTab : TabEstatesIntent
        {
            public readonly bool ShowPortfolio;

            public ChangeTab(bool showPortfolio)
            {
                ShowPortfolio = showPortfolio;
            }
        }
    }
}
