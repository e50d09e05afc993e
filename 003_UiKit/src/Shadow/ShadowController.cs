using System;
using Core.TourModules.ShadowModule;
using Core.Utils.TourMetaDataDeserializing;
using UniRx;

namespace UiKit.Shadow
{
    /// <summary>
    /// Receives the playing tour's finish options from the shadow module; null when it has none.
    /// </summary>
    public class ShadowController : IShadowController
    {
        private readonly BehaviorSubject<ShadowInfo> shadows = new BehaviorSubject<ShadowInfo>(null);

        public void ChangeShadow(ShadowInfo shadow)
        {
            shadows.OnNext(shadow);
        }

        public IObservable<ShadowInfo> ShadowsAsObservable() => shadows;
    }
}
