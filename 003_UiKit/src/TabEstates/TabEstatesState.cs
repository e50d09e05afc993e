using UiKit.Base;

namespace UiKit.TabEstates
{
    public class TabEstatesState : IState
    {
        public readonly bool Visible;
        public readonly bool ShowPortfolio;

        public TabEstatesState(bool visible, bool showPortfolio)
        {
            Visible = visible;
            ShowPortfolio = showPortfolio;
        }
    }
}
