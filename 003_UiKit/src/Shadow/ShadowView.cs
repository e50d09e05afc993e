/*
 * Renders the shadow state as a panel of option buttons, a line of choices and an email field.
 * Clicking an option dispatches Choose with its id, and SendInvoice dispatches the field's text.
 * The panel is hidden when there are no options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UiKit.Base;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.Shadow
{
    /// <summary>
    /// The finish options as buttons, the choices made and an email field to send them as an
    /// invoice; hidden when the tour has no options.
    /// </summary>
    public class ShadowView : BaseView
    {
        [SerializeField] private GameObject panel;
        [SerializeField] private Transform optionsParent;
        [SerializeField] private ShadowOption optionPrefab;
        [SerializeField] private TextMeshProUGUI choices;
        [SerializeField] private TMP_InputField email;

        [Inject] private ShadowPresenter shadowPresenter;

        private readonly CompositeDisposable disposable = new CompositeDisposable();
        private readonly List<ShadowOption> options = new List<ShadowOption>();

        public override void Show()
        {
            Subscribe(shadowPresenter.State);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
        }

        public void SendInvoice()
        {
            shadowPresenter.Dispatch(new ShadowIntent.SendInvoice(email.text));
        }

        protected void Subscribe(IObservable<ShadowState> obs)
        {
            obs.Subscribe(Render).AddTo(disposable);
        }

        private void Render(ShadowState state)
        {
            var shadows = state?.Shadows ?? new List<Core.Utils.TourMetaDataDeserializing.JsonTourMetaData.Shadow>();
            panel.SetActive(shadows.Count > 0);
            // After this call, options must hold at least shadows.Count entries, since the loop
            // indexes it directly.
            CreatePrefabs(options, optionPrefab, optionsParent, shadows.Count);
            for (var i = 0; i < shadows.Count; i++)
            {
                // Copied into a loop-local variable so each button's callback keeps its own id.
                var id = shadows[i].id;
                options[i].gameObject.SetActive(true);
                // The state is non-null here, since a null state gives no options and skips the
                // loop.
                options[i].Set(shadows[i].title, id == state.Current, () => shadowPresenter.Dispatch(new ShadowIntent.Choose(id)));
            }
            // Joins the choices as key: value pairs, for example "color: blue, size: large"; a
            // null state gives no text.
            choices.text = state == null ? null : string.Join(", ", state.Choices.Select(choice => choice.Key + ": " + choice.Value));
        }
    }
}
