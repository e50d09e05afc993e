/*
 * Hands objects assigned in the scene to the Zenject container so that other classes can receive
 * them by injection. Each of the four serialized components is bound as the single instance of its
 * own type, and NonLazy resolves it eagerly.
 */
using App.VR;
using UiKit.Rounded;
using UiKit.Utils;
using UiKit.Utils.DumbTransform;
using UnityEngine;
using Zenject;

namespace App.Di
{
    public class MarkerDependencyMonoInstaller : MonoInstaller
    {
        [SerializeField] private DumbTransformAlignMarkerPosition markerPosition;
        [SerializeField] private DumbTransformAlignMarkerRotation markerRotation;
        [SerializeField] private CameraMarker cameraMarker;
        [SerializeField] private TourInputVR tourInput;
        [SerializeField] private Material indMat;

        public override void InstallBindings()
        {
            Container.Bind<DumbTransformAlignMarkerPosition>().FromInstance(markerPosition).AsSingle().NonLazy();
            Container.Bind<DumbTransformAlignMarkerRotation>().FromInstance(markerRotation).AsSingle().NonLazy();
            Container.Bind<CameraMarker>().FromInstance(cameraMarker).AsSingle().NonLazy();
            Container.Bind<TourInputVR>().FromInstance(tourInput).AsSingle().NonLazy();
            
            // The material is not bound. It goes to a static field instead, which readers see only
            // after InstallBindings has run.
            StaticRoundedMaterialsHolder.indMat = indMat;
        }
    }
}
