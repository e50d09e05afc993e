using UiKit.Base;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.TabEstates
{
    /// <summary>
    /// The two tabs, the user's estates and the portfolio's; the selected one is marked.
    /// </summary>
    public class TabEstatesView : BaseView
    {
        [SerializeField] private GameObject tabs;
        [SerializeField] private GameObject myEstatesSelected;
        [SerializeField] private GameObject portfolioSelected;

        [Inject] private TabEstatesPresenter tabEstatesPresenter;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            tabEstatesPresenter.State.Subscribe(Render).AddTo(disposable);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
        }

        public void ClickMyEstates() => tabEstatesPresenter.Dispatch(new TabEstatesIntent.ChangeTab(false));

        public void ClickPortfolio() => tabEstatesPresenter.Dispatch(new TabEstatesIntent.ChangeTab(true));

        private void Render(TabEstatesState state)
        {
            tabs.SetActive(state != null && state.Visible);
            if (state == null)
            {
                return;
            }
            myEstatesSelected.SetActive(!state.ShowPortfolio);
            portfolioSelected.SetActive(state.ShowPortfolio);
        }
    }
}
