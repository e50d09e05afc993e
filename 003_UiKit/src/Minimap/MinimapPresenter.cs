/*
 * Builds the minimap's state from two interactors. Every value from the floor interactor or the
 * marker interactor makes a new MinimapState that copies the other five fields from the current
 * state. Bind begins with an empty state (no floors, floor 0, small plan, marker at the origin)
 * that these merges then build on. Intents run the other way: floor and size choices go to the
 * floor interactor, and plan clicks go to the marker interactor together with the floor shown at
 * that moment.
 */
using System.Collections.Generic;
using UiKit.Base;
using UiKit.MinimapMarker;
using UniRx;
using UnityEngine;

namespace UiKit.Minimap
{
    /// <summary>
    /// Folds the floors and the spectator's marker into one state; a click on the plan moves on
    /// the floor shown.
    /// </summary>
    public class MinimapPresenter : Presenter<MinimapState, MinimapIntent, IMinimapInteractor>
    {
        public MinimapPresenter(IMinimapInteractor interactor, IMinimapMarkerInteractor markerInteractor) : base(interactor)
        {
            // Marker position and heading arrive on separate streams, so each one replaces only
            // its own field.
            markerInteractor.PositionAsObservable().Subscribe(position =>
                SetState(new MinimapState(State.Value.Floors, State.Value.Floor, State.Value.Image, State.Value.ImageType, position, State.Value.MarkerRotation)));
            markerInteractor.RotationAsObservable().Subscribe(rotation =>
                SetState(new MinimapState(State.Value.Floors, State.Value.Floor, State.Value.Image, State.Value.ImageType, State.Value.MarkerPosition, rotation)));

            // A click carries only a plan position; the floor shown is added here so the marker
            // interactor can pick a point on that floor.
            intents.Where(intent => intent is MinimapIntent.Click)
                .Select(intent => (MinimapIntent.Click)intent)
                .Subscribe(intent => markerInteractor.Click(intent.Position, State.Value.Floor));
        }

        protected override void Bind()
        {
            SetState(new MinimapState(new Dictionary<int, string>(), 0, null, MinimapImageType.Small, Vector2.zero, 0f));

            interactor.FloorsAsObservable().Subscribe(floors =>
                SetState(new MinimapState(floors, State.Value.Floor, State.Value.Image, State.Value.ImageType, State.Value.MarkerPosition, State.Value.MarkerRotation)));
            interactor.FloorAsObservable().Subscribe(floor =>
                SetState(new MinimapState(State.Value.Floors, floor, State.Value.Image, State.Value.ImageType, State.Value.MarkerPosition, State.Value.MarkerRotation)));
            interactor.CurrentFloorTextureAsObservable().Subscribe(image =>
                SetState(new MinimapState(State.Value.Floors, State.Value.Floor, image, State.Value.ImageType, State.Value.MarkerPosition, State.Value.MarkerRotation)));
            interactor.ImageTypeAsObservable().Subscribe(type =>
                SetState(new MinimapState(State.Value.Floors, State.Value.Floor, State.Value.Image, type, State.Value.MarkerPosition, State.Value.MarkerRotation)));

            // These intents do not change the state directly; the state changes only when the
            // interactor's subjects emit back.
            intents.Where(intent => intent is MinimapIntent.SetFloor)
                .Select(intent => (MinimapIntent.SetFloor)intent)
                .Subscribe(intent => interactor.SetFloor(intent.Floor));
            intents.Where(intent => intent is MinimapIntent.SetType)
                .Select(intent => (MinimapIntent.SetType)intent)
                .Subscribe(intent => interactor.SetType(intent.Type));
        }
    }
}
