using System;
using UiKit.Action.Video;
using UiKit.Base;
using UniRx;
using UnityEngine;
using UnityEngine.Video;
using Zenject;

namespace UiKit.ActionVideoConnected
{
    /// <summary>
    /// The video popup of a video action: plays the state's video on the views that can play in
    /// the current display mode, and closes with its close button or when another action runs.
    /// </summary>
    public class ActionVideoConnectedView : BaseView
    {
        [SerializeField] private GameObject popup;
        [SerializeField] private VideoPlayer videoPlayer;
        [SerializeField] private ActionVideoBase[] videoViews;

        [Inject] private ActionVideoPresenter actionVideoPresenter;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            Subscribe(actionVideoPresenter.State);
        }

        public override void Hide()
        {
            disposable.Clear();
            Render(null);
        }

        public override void ClickClose()
        {
            actionVideoPresenter.Dispatch(new ActionVideoIntent.Close());
        }

        protected void Subscribe(IObservable<ActionVideoState> obs)
        {
            obs.Subscribe(Render).AddTo(disposable);
        }

        private void Render(ActionVideoState state)
        {
            var url = state?.Url;
            if (string.IsNullOrEmpty(url))
            {
                if (popup.activeSelf)
                {
                    videoPlayer.Stop();
                    foreach (var view in videoViews)
                    {
                        view.Stop();
                    }
                    popup.SetActive(false);
                }
                return;
            }

            // A new address restarts playback; a mode change alone replays on the fitting views.
            popup.SetActive(true);
            if (videoPlayer.url != url || !videoPlayer.isPlaying)
            {
                videoPlayer.url = url;
                videoPlayer.Play();
            }
            foreach (var view in videoViews)
            {
                if (view.CanPlay(state.DisplayMode))
                {
                    view.Play();
                    view.ToWindowScreen();
                }
                else
                {
                    view.Stop();
                }
            }
        }
    }
}
