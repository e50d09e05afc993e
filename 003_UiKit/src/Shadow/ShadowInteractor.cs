/*
 * Tracks the playing tour's finish options, as published by ShadowController, and the option
 * chosen last. Each new set of options clears the current choice and republishes the ids that may
 * be chosen; a choice counts only if its id is among them. Invoices go to the server for the tour
 * playing at that moment, and a toast reports the outcome.
 */
using System;
using System.Linq;
using Core.Utils.TourMetaDataDeserializing;
using Domain.Contracts;
using Domain.Entities;
using Domain.UseCases.AuthCases;
using Domain.UseCases.CoreCases;
using UiKit.Toast;
using UniRx;
using UnityEngine;

namespace UiKit.Shadow
{
    /// <summary>
    /// The playing tour's finish options and the one chosen last; an invoice goes to the server
    /// for the playing tour, and a toast tells how it went.
    /// </summary>
    public class ShadowInteractor : IShadowInteractor
    {
        private readonly ShadowController shadowController;
        private readonly IServerApi serverApi;
        private readonly GetCredentials getCredentials;
        private readonly ToastUseCase toastUseCase;
        /// <summary>
        /// Starts empty, so choices made before any options arrive are ignored.
        /// </summary>
        private readonly BehaviorSubject<string[]> available = new BehaviorSubject<string[]>(new string[0]);
        private readonly BehaviorSubject<string> current = new BehaviorSubject<string>(null);
        private ShadowInfo shadows;
        /// <summary>
        /// Null whenever no tour is playing; updated on every launch status.
        /// </summary>
        private int? tourId;

        public ShadowInteractor(ShadowController shadowController, IServerApi serverApi, GetCredentials getCredentials, GetLaunchedTour getLaunchedTour, ToastUseCase toastUseCase)
        {
            this.shadowController = shadowController;
            this.serverApi = serverApi;
            this.getCredentials = getCredentials;
            this.toastUseCase = toastUseCase;
            getLaunchedTour.Observe().Subscribe(status => tourId = status is TourLaunchStatus.Playing playing ? playing.Meta.Id : (int?)null);
            shadowController.ShadowsAsObservable().Subscribe(ChangeShadows);
        }

        private void ChangeShadows(ShadowInfo value)
        {
            shadows = value;
            // Cleared before the new ids are published, so an old choice never sits beside the new
            // options.
            current.OnNext(null);
            // A null ShadowInfo, or one without options, gives an empty id list.
            available.OnNext(value?.shadows == null ? new string[0] : value.shadows.Select(shadow => shadow.id).ToArray());
        }

        public IObservable<ShadowInfo> ShadowsAsObservable() => shadowController.ShadowsAsObservable();

        public IObservable<string[]> AvailableShadowsAsObservable() => available;

        public IObservable<string> CurrentShadowAsObservable() => current;

        public void ClickShadow(string id, JsonTourMetaData.Shadow shadow)
        {
            // Choosing the same id again publishes it again.
            if (available.Value.Contains(id))
            {
                current.OnNext(id);
            }
        }

        /// <summary>
        /// Chooses the option with that key and value, if the tour has one.
        /// </summary>
        public void ClickShadow(string keyMultimenu, string valueMultimenu)
        {
            var shadow = shadows?.shadows?.FirstOrDefault(s => s.key == keyMultimenu && s.value == valueMultimenu);
            if (shadow != null)
            {
                ClickShadow(shadow.id, shadow);
            }
        }

        public async void Invoice(ShadowInvoice invoice)
        {
            if (tourId == null)
            {
                // Without a playing tour, the invoice is dropped and no toast is shown.
                return;
            }
            try
            {
                // When no credentials are available, the invoice is sent with null credentials.
                var credentials = getCredentials.Get().TryGetRight(out var value) ? value : (Credentials?)null;
                await serverApi.SendInvoice(tourId.Value, invoice, credentials);
                toastUseCase.InfoToast(Localization.Localized(R.ShadowInvoiceSent));
            }
            catch (Exception e)
            {
                // The method is async void, so callers get no task; failures end here as a log
                // line and an error toast.
                Debug.Log("Shadow invoice: " + e.Message);
                toastUseCase.ErrorToast(Localization.Localized(R.ShadowInvoiceFailed));
            }
        }
    }
}
