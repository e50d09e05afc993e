/*
 * Loading navigator with no behaviour: Show, Hide and ClickClose are all empty, so it fills the
 * ILoadingNavigator role without showing or cancelling anything.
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
    public class LoadingNavigator : BaseView, ILoadingNavigator
    {
        public override void Show()
        {
        }

        public override void Hide()
        {

        }
        public override void ClickClose()
        {
        }
    }
}
