/*
 * Base for tour input components: it watches the launched tour status and, while a tour plays,
 * caches the tour object with its regular module and, if present, its dollhouse module. Subclasses
 * override the Playing and Stopping hooks to hook up their own input handling.
 */
using Core;
using Core.TourModules.DollhouseModule;
using Core.TourModules.RegularModule;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UiKit.Base;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.TourInput
{
    public abstract class TourInputBase : MonoBehaviour
    {
        [Inject]
        private readonly GetLaunchedTour getLaunchedTour;

        /// <summary>
        /// Compared by subclasses with squared screen distances, so 100 means a 10-pixel movement.
        /// </summary>
        public const float DragThreshold = 100f;
        protected const float TouchpadClickThreshold = 0.6f;

        protected ITourObject tourObject;
        protected RegularModule regularModule;
        protected DollhouseModule dollModule;

        void Start()
        {
            Subscribe();
        }

        protected virtual void Subscribe()
        {
            getLaunchedTour
                .Observe()
                .Subscribe(status =>
                {
                    if (status is TourLaunchStatus.Playing playing)
                    {
                        TourLaunchStatusPlaying(playing);
                    }

                    if (status is TourLaunchStatus.Stopping)
                    {
                        TourLaunchStatusStopping();
                    }
                }).AddTo(this);
        }

        void OnDestroy()
        {
            // Runs the Stopping hook on destroy too, so subclasses unhook their input actions even
            // if no Stopping status arrives.
            TourLaunchStatusStopping();
        }

        protected virtual void TourLaunchStatusPlaying(TourLaunchStatus.Playing playing)
        {
            tourObject = playing.TourObject;
            regularModule = tourObject.GetModule<RegularModule>();
            // The dollhouse module is optional; dollModule stays null when the tour has none.
            tourObject.TryGetModule(out dollModule);
        }

        protected virtual void TourLaunchStatusStopping()
        {
            tourObject = null;
            regularModule = null;
            dollModule = null;
        }
    }
}
