/*
 * Shows an error toast when a playing tour's binocular module reports missing textures. Each
 * Playing status with that module subscribes for one report, and a Stopping status drops any
 * pending subscription.
 */
using System;
using Core.TourModules.BinocularModule;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UiKit.Toast;
using UniRx;

namespace UiKit.BinocularToast
{
    public class BinocularToastInteractor : IBinocularToastInteractor
    {
        private readonly ToastUseCase toastUseCase;

        #region Subscription

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        #endregion

        
        public BinocularToastInteractor(GetLaunchedTour getLaunchedTour, ToastUseCase toastUseCase)
        {
            this.toastUseCase = toastUseCase;
            getLaunchedTour.Observe().Subscribe(status =>
            {
                if (status is TourLaunchStatus.Playing launched)
                {
                    if (launched.TourObject.TryGetModule(out TrueBinocularModule module))
                    {
                        // Take(1) limits the toast to one per subscription, which lives in
                        // disposable until Stopping clears it.
                        module.NoBinocularTexturesAsObservable().Take(1).Subscribe(NoBinocularTextures).AddTo(disposable);
                    }
                }

                if (status is TourLaunchStatus.Stopping)
                {
                    disposable.Clear();
                }
            });
        }

        private void NoBinocularTextures(int tourId)
        {
            toastUseCase.ErrorToast(Localization.Localized(R.binocular_no_textures));
        }
    }
}
