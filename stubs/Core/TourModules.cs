// Stand-in for the tour engine's modules (Core.TourModules.*): movement, model, dollhouse, stereo, audio, overlays, actions and shadows, kept as state. Audio plays nothing, there being no device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using Core.DefaultBehaviours;
using Core.TourBuilder;
using Core.Utils.TourMetaDataDeserializing;
using UnityEngine;

namespace Core.TourModules.RegularModule
{
    public class RegularModule : TourModule
    {
        public class FadeRequest
        {
            public bool IsFadeIn;
            public float Duration;
        }

        private readonly BehaviorSubject<bool> movement = new BehaviorSubject<bool>(false);
        private readonly BehaviorSubject<bool> smooth = new BehaviorSubject<bool>(false);
        private readonly Subject<Vector2> rotate = new Subject<Vector2>();
        private float yaw;
        private float pitch;

        public RegularModule(Spectator spectator)
        {
            Spectator = spectator;
            rotate.Subscribe(delta => Turn(yaw + delta.x, pitch - delta.y));
        }

        public Spectator Spectator { get; }
        public float TeleportationDistance { get; set; } = float.MaxValue;
        public Func<float, float> MoveDurationFromDistanceInSec { get; set; } = distance => distance / 2f;
        public IObservable<bool> MovementStatusObservable => movement;
        public IObservable<bool> MoveSmoothlyAsObservable() => smooth;
        public event Action<FadeRequest> FadeRequestEvent;
        public IObserver<Vector2> RotateSpectator => rotate;

        public static Quaternion? ResetRightAxis(Quaternion? rotation) =>
            rotation.HasValue ? Quaternion.Euler(0, Yaw(rotation.Value), 0) : (Quaternion?)null;

        private static float Yaw(Quaternion rotation)
        {
            var forward = rotation * Vector3.forward;
            return MathF.Atan2(forward.x, forward.z) * 180f / MathF.PI;
        }

        internal void Look(Quaternion rotation)
        {
            var forward = rotation * Vector3.forward;
            Turn(Yaw(rotation), -MathF.Asin(Math.Clamp(forward.y, -1f, 1f)) * 180f / MathF.PI);
        }

        private void Turn(float yaw, float pitch)
        {
            this.yaw = yaw;
            this.pitch = Math.Clamp(pitch, -89f, 89f);
            Spectator.transform.rotation = Quaternion.Euler(this.pitch, this.yaw, 0);
        }

        internal void SetMoving(bool value) => movement.OnNext(value);

        internal void SetSmooth(bool value) => smooth.OnNext(value);

        internal void RequestFade(bool fadeIn, float duration) => FadeRequestEvent?.Invoke(new FadeRequest { IsFadeIn = fadeIn, Duration = duration });
    }
}

namespace Core.TourModules.ModelModule
{
    public class ModelModule : TourModule
    {
        private const float Margin = 3f;

        public ModelModule(TourMetaData meta, ITourEnvironment environment)
        {
            foreach (var floor in meta.Points.Values.GroupBy(p => p.Floor))
            {
                var min = new Vector3(floor.Min(p => p.Position.x) - Margin, floor.Min(p => p.Position.y), floor.Min(p => p.Position.z) - Margin);
                var max = new Vector3(floor.Max(p => p.Position.x) + Margin, min.y, floor.Max(p => p.Position.z) + Margin);
                var mesh = new Mesh
                {
                    vertices = new[] { min, new Vector3(min.x, min.y, max.z), max, new Vector3(max.x, min.y, min.z) },
                    triangles = new[] { 0, 1, 2, 0, 2, 3, 0, 2, 1, 0, 3, 2 },
                };
                environment.Create($"Floor {floor.Key}").AddComponent<MeshCollider>().sharedMesh = mesh;
            }
        }

        public MeshBoundaries MeshBoundaries { get; } = new MeshBoundaries();
        public MaterialController MaterialController { get; } = new MaterialController();
    }

    public class MeshBoundaries;

    public class MaterialController
    {
        public bool RenderersEnabled { get; private set; } = true;

        public void DisableRenderers() => RenderersEnabled = false;

        public void EnableRenderers() => RenderersEnabled = true;
    }
}

namespace Core.TourModules.DollhouseModule
{
    public class DollhouseModule : TourModule
    {
        private readonly DefaultDollhouseModuleAssetsProvider provider;
        private readonly Subject<Vector2> rotate = new Subject<Vector2>();
        private readonly Subject<Vector2> pan = new Subject<Vector2>();
        private ITourObject tour;

        public DollhouseModule(float cameraFieldOfView, ModelModule.MeshBoundaries boundaries, DefaultDollhouseModuleAssetsProvider provider, ITourEnvironment environment)
        {
            this.provider = provider;
            rotate.Subscribe(delta => Rotation += delta);
            pan.Subscribe(delta => PanOffset += delta);
        }

        public bool IsInDollhouse { get; private set; }
        public Vector2 Rotation { get; private set; }
        public Vector2 PanOffset { get; private set; }
        public IObserver<float> Zoom { get; } = new Subject<float>();
        public IObserver<Vector2> RotateSpectator => rotate;
        public IObserver<Vector2> Pan => pan;

        public override void OnStart(ITourObject tour) => this.tour = tour;

        public async void SetDollhouse(bool value)
        {
            var tourObject = tour as TourObject;
            try
            {
                if (value && !provider.IsReady)
                {
                    tourObject?.SetProcessing(true);
                    await provider.LoadModel();
                }
                IsInDollhouse = value;
            }
            catch (Exception e)
            {
                tourObject?.Report(e);
            }
            finally
            {
                tourObject?.SetProcessing(false);
            }
        }
    }
}

namespace Core.TourModules.BinocularModule
{
    public class TrueBinocularModule : TourModule
    {
        private readonly DefaultBinocularTourAssetsProvider provider;
        private readonly ReplaySubject<int> noTextures = new ReplaySubject<int>(1);

        public TrueBinocularModule(Transform leftEye, Transform rightEye, ITourEnvironment environment, string leftLayer, string rightLayer,
            DefaultBinocularTourAssetsProvider provider, ITourAssetsProvider tourAssetsProvider)
        {
            this.provider = provider;
        }

        public IObservable<int> NoBinocularTexturesAsObservable() => noTextures;

        public override async void OnPoint(TourPoint point)
        {
            if (!await provider.HasStereo(point))
                noTextures.OnNext(provider.TourId);
        }
    }
}

namespace Core.TourModules.AudioModule
{
    public class AudioModule : TourModule
    {
        private readonly TourAudio audio;
        private readonly DefaultAudioModuleAssetsProvider provider;

        public AudioModule(TourAudio audio, DefaultAudioModuleAssetsProvider provider)
        {
            this.audio = audio;
            this.provider = provider;
        }

        public override async void OnStart(ITourObject tour)
        {
            try
            {
                await provider.Load(audio.Url);
            }
            catch (Exception e)
            {
                ((TourObject)tour).Report(e);
            }
        }

        public void SetPlaying(bool value)
        {
        }
    }
}

namespace Core.TourModules.OverlayModule
{
    public class Overlay
    {
        public string Id;
        public int Point;
        public string Type;
        public Vector3[] Coords;
        public Vector3 Position;
        public Vector2 Radius;
        public Color? Color;
        public Color? ActiveColor;
        public Dictionary<string, string> Tooltip;
        public string[] Actions;

        public string TooltipIn(string lang) => Tooltip.TryGetValue(lang, out var text) ? text : Tooltip.Values.FirstOrDefault();
    }

    public interface IOverlayController
    {
        void ChangeOverlay(Dictionary<string, Overlay> overlays);
    }

    public class OverlayModule : TourModule
    {
        private readonly Dictionary<string, Overlay> overlays;
        private readonly IOverlayController controller;

        public OverlayModule(Dictionary<string, Overlay> overlays, IOverlayController controller)
        {
            this.overlays = overlays;
            this.controller = controller;
        }

        public override void OnPoint(TourPoint point) =>
            controller.ChangeOverlay(overlays.Where(o => o.Value.Point == point.Id).ToDictionary(o => o.Key, o => o.Value));

        public override void Dispose() => controller.ChangeOverlay(null);
    }
}

namespace Core.TourModules.ShadowModule
{
    public interface IShadowController
    {
        void ChangeShadow(ShadowInfo shadow);
    }

    public class ShadowModule : TourModule
    {
        private readonly ShadowInfo shadow;
        private readonly IShadowController controller;

        public ShadowModule(ShadowInfo shadow, IShadowController controller)
        {
            this.shadow = shadow;
            this.controller = controller;
        }

        public override void OnStart(ITourObject tour) => controller.ChangeShadow(shadow);

        public override void Dispose() => controller.ChangeShadow(null);
    }
}
