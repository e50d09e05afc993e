/*
 * Lobby panel offering an app update. Show asks the presenter to check for updates and renders its
 * states. The panel appears only when an update is available, with the skip button hidden for
 * critical updates. Update sends the state's download link, and Skip tells the presenter and then
 * closes this panel through the lobby navigator.
 */
using System;
using TMPro;
using UiKit.AnimationView;
using UiKit.Base;
using UiKit.Navigator;
using UniRx;
using UnityEngine;
using Zenject;

namespace App.Ui.Update
{
    public class UpdateView : BaseView
    {
        private CompositeDisposable disposable = new CompositeDisposable();

        [SerializeField] private TextMeshProUGUI message;
        [SerializeField] private GameObject updateObj;
        [SerializeField] private GameObject skipButton;

        [Inject] private UpdatePresenter updatePresenter;
        [Inject] private ILobbyNavigator lobbyNavigator;

        public override void Show ()
        {
            updatePresenter.Dispatch (new UpdateIntent.CheckForUpdate ());
            Subscribe (updatePresenter.State);
        }
        public override void Hide ()
        {
            Unsubscribe();
        }

        public override void ClickClose()
        {
            
        }

        protected void Subscribe (IObservable<UpdateState> obs)
        {
            obs.Subscribe (Render)
               .AddTo (disposable);
        }

        protected void Unsubscribe()
        {
            // Clear disposes the subscriptions but keeps the CompositeDisposable usable, so a
            // later Show can subscribe again.
            disposable.Clear();
        }

        protected void Render (UpdateState state)
        {
            if ((state == null) || !state.UpdateAvailable)
            {
                updateObj.SetActive (false);
                return;
            }

            updateObj.SetActive (true);
            message.text = state.Message;
            skipButton.SetActive (!state.IsCritical);
        }

        /// <summary>
        /// Reads the link from the presenter's current state, which holds a link only after an
        /// UpdateInfo state.
        /// </summary>
        public void ClickUpdate() => 
            updatePresenter.Dispatch (new UpdateIntent.Update (updatePresenter.State.Value.UpdUrl));

        public void ClickSkip()
        {
            updatePresenter.Dispatch (new UpdateIntent.Skip ());
            lobbyNavigator.HideWindowOrPanel<UpdateView>();
        }
    }
}
