/*
 * Loading screen shown while a tour is launching. Show fades the canvas group in with sound, and
 * ClickClose fades it out without sound and cancels the launch through CancelLaunchTour.
 */
using Core.TourBuilder;
using Domain.UseCases.CoreCases;
using UiKit.AnimationView;
using UiKit.Base;
using UiKit.Fade;
using UiKit.Loading;
using UiKit.Navigator;
using UiKit.SettingsConnected;
using UiKit.VR;
using UnityEngine;
using Zenject;
using UiKit.ViewController;

namespace App.Ui.Navigator
{
    public class LoadingLaunchNavigator : BaseView, ILoadingNavigator
    {
        /// <summary>
        /// One controller, created with 0.3f, runs both the show and the close animation of obj.
        /// </summary>
        private readonly AnimationViewController animationViewController = new AnimationViewController(0.3f);

        [Inject] private CancelLaunchTour cancelLaunchTour;
        [SerializeField] private HasCanvasGroup obj;

        public override void Show()
        {
            animationViewController.CreateAnimationView(obj, show: true, withSound: true);
        }

        public override void Hide()
        {

        }
        public override void ClickClose()
        {
            animationViewController.CreateAnimationView(obj, show: false, withSound: false);
            cancelLaunchTour.Cancel();
        }
    }
}
