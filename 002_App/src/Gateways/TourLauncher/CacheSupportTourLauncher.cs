/*
 * Builds and tears down a tour scene from its metadata, with assets served through a cache-aware
 * accessor. Launch first disposes any previous tour, resets the start rotation in VR, and then
 * passes the providers and a new environment to TourBuilder.Build. Build's composition callback
 * adds the optional modules chosen by the metadata, the headset state and the configuration.
 * Launch, BuildExtraModules and Dispose share the environment and tourObject fields. The built
 * tour's Processing stream is forwarded as the interruption observable.
 */
using System;
using System.Threading;
using Core;
using Core.DefaultBehaviours;
using Core.TourModules.ActionModule;
using Core.TourModules.AudioModule;
using Core.TourModules.BinocularModule;
using Core.TourModules.DollhouseModule;
using Core.TourModules.OverlayModule;
using Core.TourModules.RegularModule;
using Core.TourModules.ShadowModule;
using Core.Utils.TourMetaDataDeserializing;
using Cysharp.Threading.Tasks;
using Domain.Contracts;
using Domain.Contracts.Legacy;
using Domain.Entities;
using SharedGateways.Core;
using SharedGateways.TourLaunch;
using UiKit.VR;
using UniRx;
using UnityEngine;
using Configuration = Domain.Entities.Configuration;

namespace App.Gateways.TourLauncher
{
    public class CacheSupportTourLauncher : ITourLauncher, IInterruptionNotificator
    {
        #region TourObject

        /// <summary>
        /// A new environment is created on each Launch, and Dispose asks it to destroy the objects
        /// it created.
        /// </summary>
        private ITourEnvironment environment;

        private ITourObject tourObject;

        #endregion
        
        #region Constructor parameters
        
        /// <summary>
        /// Passed as both accessor arguments to the provider constructors below.
        /// </summary>
        private readonly CacheSupportAssetAccessor assetAccessor;

        private readonly Transform rootTransform;
        private readonly Transform leftEyeTransform;
        private readonly Transform rightEyeTransform;
        
        private readonly IDisplayModeRepository displayModeRepository;
        private readonly IHasHeadset hasHeadset;

        private readonly IOverlayController overlayController;
        private readonly IActionController actionController;
        private readonly IShadowController shadowController;

        private readonly float cameraFieldOfView;
        
        public CacheSupportTourLauncher(
            CacheSupportAssetAccessor assetAccessor, 
            Transform rootTransform, 

            Transform leftEyeTransform,
            Transform rightEyeTransform,

            float cameraFieldOfView,
            
            IDisplayModeRepository displayModeRepository, 
            IHasHeadset hasHeadset,
            
            IOverlayController overlayController,
            IActionController actionController,
            IShadowController shadowController
            )
        {
            this.assetAccessor = assetAccessor;
            this.rootTransform = rootTransform;
            
            this.leftEyeTransform = leftEyeTransform;
            this.rightEyeTransform = rightEyeTransform;
            
            this.cameraFieldOfView = cameraFieldOfView;
            
            this.displayModeRepository = displayModeRepository;
            this.hasHeadset = hasHeadset;
            
            this.overlayController = overlayController;
            this.actionController = actionController;
            this.shadowController = shadowController;
        }
        #endregion

        #region IInterruptionNotificator

        /// <summary>
        /// Lives as long as the launcher rather than one tour, so subscribers keep receiving values
        /// across relaunches.
        /// </summary>
        private readonly ReactiveCommand<bool> interruptCommand = new ReactiveCommand<bool>();

        public IObservable<bool> InterruptionObservable => interruptCommand;
        #endregion
        
        /// <summary>
        /// Requires both stereo data in the tour and a detected headset; for example, HasBinocular
        /// true with no headset gives false.
        /// </summary>
        private bool HasBinocular(TourMetaData meta) => meta.HasBinocular && hasHeadset.HasHeadset();

        #region ITourLauncher impl

        public async UniTask<ITourObject> Launch(TourMetaData meta, int resolution, CancellationToken token, Core.TourBuilder.IStartPoint startPoint = null)
        {
            // Clears the previous tour before anything new is built, so only one tour at a time
            // lives under rootTransform.
            Dispose();
            
            // In VR mode the start orientation is reset: through the start point when one is
            // given, otherwise by rewriting meta.StartTourPointRotation in place with
            // RegularModule.ResetRightAxis.
            if (displayModeRepository.Get() == DisplayMode.VrMode)
            {
                if (startPoint != null)
                    startPoint.ResetRotation();
                else
                    meta.StartTourPointRotation = RegularModule.ResetRightAxis(meta.StartTourPointRotation);
            }
            
            var tourDetailsProvider = new DefaultTourDetailsProvider(meta);

            environment = new DefaultTourEnviroment(rootTransform);

            var tourAssetsProvider = new DefaultTourAssetsProvider(meta, assetAccessor, assetAccessor,resolution, shadowController);

            // Checked after the providers exist but before the build, so a cancelled token throws
            // OperationCanceledException and no build starts.
            token.ThrowIfCancellationRequested();
            try
            {
                tourObject = await Core.TourBuilder.TourBuilder.Build(tourDetailsProvider, tourAssetsProvider, environment,
                    composition =>
                    {
                        // Logs and rethrows, so a failure while adding modules also reaches the
                        // outer catch and its cleanup.
                        try
                        {
                            BuildExtraModules(composition, meta, resolution, tourAssetsProvider);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("Что-то пошло не так в BuildExtraModules");
                            throw e;
                        }
                    }, token, startPoint);
            }
            catch (Exception e)
            {
                // Any build failure, including cancellation, disposes the partial tour and
                // environment before the exception goes back to the caller.
                Debug.Log("Что-то пошло не так в TourBuilder .Build");
                await Stop();
                throw e;
            }
            
            // Every Processing value is passed on unchanged as an interruption notification.
            tourObject.Processing.Subscribe(data =>
            {
                interruptCommand.Execute(data);
            });
            
            Debug.Log($"TourLauncher :: InterruptionObservable {Time.realtimeSinceStartup}");

            return tourObject;
        }

        /// <summary>
        /// Runs inside TourBuilder.Build through the composition callback. It uses GetModule
        /// results for ModelModule and RegularModule without null checks, so both must already be
        /// in the composition. Being virtual, it lets a subclass change the module set.
        /// </summary>
        protected virtual void BuildExtraModules(ITourComposition composition, TourMetaData meta, int resolution, ITourAssetsProvider tourAssetsProvider)
        {
            // The dollhouse needs the model's mesh boundaries and the camera field of view, so
            // ModelModule has to be added first.
            if (meta.HasDollhouse)
            {
                var dollhouseModuleAssetsProvider = new DefaultDollhouseModuleAssetsProvider(assetAccessor, assetAccessor, meta);

                var dollhouseModule = new DollhouseModule(cameraFieldOfView,
                    composition.GetModule<Core.TourModules.ModelModule.ModelModule>().MeshBoundaries,
                    dollhouseModuleAssetsProvider,
                    environment);

                composition.AddModule(dollhouseModule);
            }

            Debug.Log($"Истинная бинокулярность {meta.HasBinocular}, vr устройство {hasHeadset.HasHeadset()}");

            if ( HasBinocular(meta) )
            {
                var binocularModuleAssetsProvider =
                    new DefaultBinocularTourAssetsProvider(meta, assetAccessor, resolution, shadowController);

                var binocularModule = new TrueBinocularModule(leftEyeTransform, rightEyeTransform, environment,
                    "binocularLeft", "binocularRight",
                    binocularModuleAssetsProvider, tourAssetsProvider);

                composition.AddModule(binocularModule);
            }
            
            // Added for every tour, whatever the metadata holds.
            composition.AddModule(new PointHandlerModule());

            if (meta.Audio != null)
            {
                var audioModule = new AudioModule(meta.Audio,
                    new DefaultAudioModuleAssetsProvider(assetAccessor));
                
                composition.AddModule(audioModule);
            }
            
            if (meta.Overlays != null)
            {
                var overlayModule = new OverlayModule(meta.Overlays, overlayController);
                
                composition.AddModule(overlayModule);
            }
            else
            {
                // Without overlays the controller is cleared with null, so an overlay from the
                // previous tour does not remain; actions and shadows below follow the same
                // pattern.
                overlayController.ChangeOverlay(null);
            }
            
            if (meta.Actions != null)
            {
                var actionModule = new ActionModule(meta.Actions, actionController);
                
                composition.AddModule(actionModule);
            }
            else
            {
                actionController.ChangeAction(null);
            }
            
            // Needs a non-empty shadows list. Inserting at index 0 puts the shadow module ahead of
            // every module already in the composition.
            if (meta.Shadow != null && meta.Shadow.shadows != null && meta.Shadow.shadows.Count > 0)
            {
                var shadowModule = new ShadowModule(meta.Shadow, shadowController);
                
                composition.InsertModule(shadowModule, 0);
            }
            else
            {
                shadowController.ChangeShadow(null);
            }

            var regularModule = composition.GetModule<RegularModule>();

            var mat = composition.GetModule<Core.TourModules.ModelModule.ModelModule>().MaterialController;
            
            var gcmodule = new global::Gateways.GarbageCollectionModule();
            composition.AddModule(gcmodule);

            // With teleport off the distance is float.MaxValue, so every target is within range;
            // with it on, the configured TeleportDistance applies.
            regularModule.TeleportationDistance = Configuration.Value<bool>(Cfg.Teleport) ? Configuration.Value<float>(Cfg.TeleportDistance) : float.MaxValue;

            // Every move lasts 1.5 seconds whatever the distance.
            regularModule.MoveDurationFromDistanceInSec = d => 1.5f;

            // Teleport is on and the distance is zero or less. With binocular output the geometry
            // renderers stay off for the whole tour; otherwise they are shown only while
            // MovementStatusObservable reports true.
            if ( Configuration.Value<bool>(Cfg.Teleport) && regularModule.TeleportationDistance <= 0 )
            {
                if (HasBinocular(meta))
                {
                    Debug.Log("В туре есть бинокулярность, перемещение задано только телепортами. Рендереры геометрии отключены.");
                    mat.DisableRenderers();
                } else
                {
                    regularModule.MovementStatusObservable.Subscribe(b =>
                    {
                        if (b)
                            mat.EnableRenderers();
                        else
                            mat.DisableRenderers();
                    });
                }
            }
        }

        /// <summary>
        /// Disposes synchronously and returns a completed task, so an override can do asynchronous
        /// work.
        /// </summary>
        public virtual UniTask Stop()
        {
            Dispose();
            return UniTask.CompletedTask;
        }

        /// <summary>
        /// Disposes the tour object before the environment's created objects. tourObject is nulled,
        /// so a second call skips it, but environment is kept and asked to destroy its objects
        /// again.
        /// </summary>
        protected virtual void Dispose()
        {
            tourObject?.Dispose();
            environment?.DestroyEverythingCreated();
            tourObject = null;
        }
        #endregion

        /// <summary>
        /// True only for a defined layer name, because NameToLayer returns -1 for an unknown name.
        /// </summary>
        internal static bool LayerExists(string name) => LayerMask.NameToLayer(name) > -1;
    }
}
