/*
 * Keeps the options, the last chosen id and the chosen value per key. New options reset the choice
 * and the values, and each chosen id that comes back from the interactor is folded into the values
 * by its key.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Utils.TourMetaDataDeserializing;
using Domain.Entities;
using UiKit.Base;
using UniRx;

namespace UiKit.Shadow
{
    /// <summary>
    /// New options clear the choices; each option chosen sets the value of its key.
    /// </summary>
    public class ShadowPresenter : Presenter<ShadowState, ShadowIntent, IShadowInteractor>
    {
        public ShadowPresenter(IShadowInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            // An empty state is set first so the handlers below always find State.Value.
            SetState(new ShadowState(new List<JsonTourMetaData.Shadow>(), null, new Dictionary<string, string>()));

            interactor.ShadowsAsObservable().Subscribe(info =>
                SetState(new ShadowState(info?.shadows ?? new List<JsonTourMetaData.Shadow>(), null, new Dictionary<string, string>())));
            interactor.CurrentShadowAsObservable().Subscribe(ChangeCurrent);

            intents.Where(intent => intent is ShadowIntent.Choose)
                .Select(intent => (ShadowIntent.Choose)intent)
                .Subscribe(intent => interactor.ClickShadow(intent.Id, State.Value.Shadows.FirstOrDefault(shadow => shadow.id == intent.Id)));
            intents.Where(intent => intent is ShadowIntent.SendInvoice)
                .Select(intent => (ShadowIntent.SendInvoice)intent)
                .Subscribe(intent => interactor.Invoice(new ShadowInvoice
                {
                    email = intent.Email,
                    choices = new Dictionary<string, string>(State.Value.Choices)
                }));
        }

        private void ChangeCurrent(string id)
        {
            var choices = new Dictionary<string, string>(State.Value.Choices);
            var shadow = State.Value.Shadows.FirstOrDefault(s => s.id == id);
            if (shadow != null)
            {
                // A later option with the same key replaces the value: choosing color red, then
                // color blue, leaves color: blue.
                choices[shadow.key] = shadow.value;
            }
            // An id with no matching option, such as the null sent when options change, keeps the
            // values and only sets Current.
            SetState(new ShadowState(State.Value.Shadows, id, choices));
        }
    }
}
