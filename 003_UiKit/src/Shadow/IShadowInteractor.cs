/*
 * Shadow contract that observes shadow info, the available shadow strings and the current shadow
 * string. A shadow is clicked either by id together with its JSON metadata Shadow entry, or by a
 * multimenu key and value. Invoice submits a ShadowInvoice.
 */
using System;
using Domain.Entities;
using UiKit.Base;
using UnityEngine;

namespace UiKit.Shadow
{
    public interface IShadowInteractor : IInteractor
    {
        IObservable<Core.Utils.TourMetaDataDeserializing.ShadowInfo> ShadowsAsObservable();
        IObservable<string[]> AvailableShadowsAsObservable();
        IObservable<string> CurrentShadowAsObservable();

        void ClickShadow(string id, Core.Utils.TourMetaDataDeserializing.JsonTourMetaData.Shadow shadow);
        void ClickShadow(string keyMultimenu, string valueMultimenu);
        void Invoice(ShadowInvoice invoice);
    }
}
