/*
 * Drives the mouse reticle and highlighting during a tour. Each frame that has a tour object,
 * HandleMouse raycasts the mouse position against screen-space UI, world-space UI and physics. It
 * picks one target and sends its reticle position and highlight to the two presenters. While a
 * tour plays, skip transactions set the reticle to its waiting type, and that subscription is
 * cleared when the tour stops.
 */
using System;
using Core.TourBuilder;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UniRx;
using UiKit.Highlighting;
using UiKit.Reticle;
using UiKit.TourInput;
using UiKit.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using Zenject;

namespace App.Ui.TourInput
{
    public class TourInputHighlighting : TourInputBase
    {
        private readonly UniRx.CompositeDisposable disposable = new UniRx.CompositeDisposable();

        [SerializeField] private InputActionReference mousePositionReference;

        [Inject] private CameraMarker cameraMarker;
        [Inject] private ReticleTVPresenter reticlePresenter;
        [Inject] private HighlightingPresenter highlightingPresenter;

        protected override void TourLaunchStatusPlaying(TourLaunchStatus.Playing playing)
        {
            base.TourLaunchStatusPlaying(playing);

            tourObject.SkipTransactionObservable
                .Subscribe(point => { reticlePresenter.Dispatch(new ReticleTVIntent.ChangeType(ReticleType.WaitingForContent)); })
                .AddTo(disposable);
        }

        protected override void TourLaunchStatusStopping()
        {
            base.TourLaunchStatusStopping();

            // Clearing on stop keeps a later Playing from adding a second skip-transaction
            // subscription.
            disposable.Clear();
        }


        private void Start()
        {
            // Subscribe is inherited; the reticle starts disabled until a raycast places it.
            Subscribe();
            reticlePresenter.Dispatch(new ReticleTVIntent.DisableReticle());
        }

        private void Update()
        {
            if (tourObject == null)
                return;

            
            HandleMouse();
        }
        private void HandleMouse()
        {
            Vector2 mousePosition = ReadInputAction.ReadVector2Value(mousePositionReference);
            RaycastResult? resultUIScreenspace = RaycastUtil.RaycastScreenspaceUI(mousePosition);
            RaycastResult? resultUI = RaycastUtil.RaycastUI(mousePosition);
            RaycastHit? resultPhysical = RaycastUtil.RaycastWorld(cameraMarker.Camera, mousePosition);
            // Screen-space UI takes priority over everything else and uses the raw mouse position
            // for the reticle.
            if (resultUIScreenspace.HasValue)
            {
                IReticleInfo reticle = resultUIScreenspace.Value.gameObject.GetComponent<IReticleInfo>();
                // Each hit kind has its own default reticle info for objects without an
                // IReticleInfo component.
                if (reticle == null)
                    reticle = ReticleInfoDefaultScreenspaceUI.ReticleDefault;
                reticlePresenter.Dispatch(new ReticleTVIntent.ChangePosition(mousePosition, reticle));
                highlightingPresenter.Dispatch(new HighlightingIntent.ChangeHighlighting(resultUIScreenspace.Value.gameObject));
            }
            else if (resultUI.HasValue && (!resultPhysical.HasValue || resultUI.Value.distance < resultPhysical.Value.distance))
            {
                // World-space UI wins only when there is no physical hit or the UI hit is nearer:
                // UI at 2.5 beats a collider at 4, but UI at 6 loses to it. The reticle point
                // comes from the element's position and rotation and the camera ray through the
                // mouse.
                var goUI = resultUI.Value.gameObject;
                IReticleInfo reticle = goUI.GetComponent<IReticleInfo>();
                if (reticle == null)
                    reticle = ReticleInfoDefaultUI.ReticleDefault;
                reticlePresenter.Dispatch(new ReticleTVIntent.ChangePosition(RaycastHitUI.HitPoint(goUI.transform.position, goUI.transform.rotation, cameraMarker.Camera.ScreenPointToRay(mousePosition)), goUI.transform.rotation, reticle));
                highlightingPresenter.Dispatch(new HighlightingIntent.ChangeHighlighting(resultUI.Value.gameObject));
            }
            else if (resultPhysical.HasValue)
            {
                IReticleInfo reticle = resultPhysical.Value.collider.gameObject.GetComponent<IReticleInfo>();
                if (reticle == null)
                    reticle = ReticleInfoDefault.ReticleDefault;
                // Physical hits orient the reticle by the surface normal at the hit point.
                reticlePresenter.Dispatch(new ReticleTVIntent.ChangePosition(resultPhysical.Value.point, resultPhysical.Value.normal, reticle));
                highlightingPresenter.Dispatch(new HighlightingIntent.ChangeHighlighting(resultPhysical.Value.collider.gameObject));
            }
            else
            {
                // Nothing was hit, so the reticle is disabled and highlighting cleared with a null
                // target.
                reticlePresenter.Dispatch(new ReticleTVIntent.DisableReticle());
                highlightingPresenter.Dispatch(new HighlightingIntent.ChangeHighlighting(null));
            }
        }
    }
}
