/*
 * Shows notice text in front of the viewer for five seconds. Show attaches the text object to the
 * camera's central eye and renders presenter states: a non-empty text shows it and restarts the
 * countdown, and an empty one hides it. When the countdown runs out, Update dispatches a null
 * text, which comes back through the presenter as an empty state and hides the object.
 */
using Domain.UseCases.ActionCases;
using System;
using TMPro;
using UiKit.Base;
using UiKit.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace App.Ui.Notice
{
    public class NoticeView: BaseView
    {
        private readonly UniRx.CompositeDisposable disposable = new UniRx.CompositeDisposable();
        [SerializeField] private Transform attachToCamera;
        [SerializeField] private TextMeshProUGUI text;
        [Inject] private NoticePresenter noticePresenter;
        [Inject] private CameraMarker cameraMarker;

        public override void ClickClose()
        {
        }

        public override void Hide()
        {
            // The text is reset before the subscription is cleared, so the presenter is not left
            // holding a notice for the next Show.
            noticePresenter.Dispatch(new NoticeIntent.NoticeText((string)null));
            attachToCamera.SetParent(transform);
            disposable.Clear();
        }

        public override void Show()
        {
            attachToCamera.SetParent(cameraMarker.CentralEyePosition);
            attachToCamera.localPosition = Vector3.zero;
            attachToCamera.localRotation = Quaternion.identity;

            noticePresenter.State
                .Subscribe(Render)
                .AddTo(disposable);
        }
        
        private void Render (NoticeState state)
        {
            if ((state == null) || string.IsNullOrEmpty (state.Text))
            {
                timer = -1;
                attachToCamera.gameObject.SetActive (false);
                return;
            }
            timer = maxTime;
            attachToCamera.gameObject.SetActive (true);
            text.text = state.Text;
        }
        /// <summary>
        /// -1 marks that no countdown is running; Update only counts down while the value is
        /// positive.
        /// </summary>
        private float timer = -1;
        private const float maxTime = 5;

        private void Update()
        {
            if (timer > 0)
            {
                timer = timer - Time.deltaTime;
                if (timer < 0)
                {
                    timer = -1;
                    noticePresenter.Dispatch(new NoticeIntent.NoticeText((string)null));
                }
            }
        }
    }
}
