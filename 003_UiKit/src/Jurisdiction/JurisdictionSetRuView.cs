/*
 * Show subscribes Render to the presenter's state until Hide clears it. Each button dispatches a
 * Change for its own region, and the interactor drops a request for the current region or one that
 * arrives during a switch.
 */
using Domain.Entities;
using TMPro;
using UiKit.Base;
using UniRx;
using UnityEngine;
using Zenject;
using static Domain.Entities.Configuration;

namespace UiKit.Jurisdiction
{
    /// <summary>
    /// The region, its two buttons, and the progress shown while a switch runs.
    /// </summary>
    public class JurisdictionSetRuView : BaseView
    {
        [SerializeField] private TextMeshProUGUI region;
        [SerializeField] private GameObject progress;

        [Inject] private JurisdictionPresenter jurisdictionPresenter;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            jurisdictionPresenter.State.Subscribe(Render).AddTo(disposable);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
        }

        public void ClickRu() => jurisdictionPresenter.Dispatch(new JurisdictionIntent.Change(JurisdictionId.JurisdictionRu));

        public void ClickCom() => jurisdictionPresenter.Dispatch(new JurisdictionIntent.Change(JurisdictionId.JurisdictionCom));

        private void Render(JurisdictionState state)
        {
            if (state == null)
            {
                return;
            }
            // Any region other than JurisdictionRu is labelled COM.
            region.text = R.Region.Localized(state.JurisdictionId == JurisdictionId.JurisdictionRu ? "RU" : "COM");
            // The progress object follows the busy flag, so it stays on until the portfolio reload
            // ends.
            progress.SetActive(state.InProgress);
        }
    }
}
