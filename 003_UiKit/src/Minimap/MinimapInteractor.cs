/*
 * Keeps the minimap's floor list, the floor shown, that floor's plan image and the chosen plan
 * size in BehaviorSubjects, so a new subscriber gets the current value at once. The launched-tour
 * stream fills or clears the floors, and the tour-point stream moves the shown floor to each point
 * reached. SetFloor always sets the floor and its image together, looking the image up in
 * metaFloors, which a Playing status must have filled first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Utils.TourMetaDataDeserializing;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UiKit.Action;
using UniRx;

namespace UiKit.Minimap
{
    /// <summary>
    /// The playing tour's floors and the one shown; reaching a point shows its floor. A tour
    /// without floors in its meta gets one per floor of its points.
    /// </summary>
    public class MinimapInteractor : IMinimapInteractor
    {
        private readonly BehaviorSubject<Dictionary<int, string>> floors = new BehaviorSubject<Dictionary<int, string>>(new Dictionary<int, string>());
        private readonly BehaviorSubject<int> floor = new BehaviorSubject<int>(0);
        private readonly BehaviorSubject<Uri> texture = new BehaviorSubject<Uri>(null);
        private readonly BehaviorSubject<MinimapImageType> imageType = new BehaviorSubject<MinimapImageType>(MinimapImageType.Small);
        private Dictionary<int, Floor> metaFloors = new Dictionary<int, Floor>();

        public MinimapInteractor(GetLaunchedTour getLaunchedTour, TourPointUseCase tourPointUseCase)
        {
            getLaunchedTour.Observe().Subscribe(HandleTourStatus);
            tourPointUseCase.TourPointAsObservable().Subscribe(point => SetFloor(point.Floor));
        }

        private void HandleTourStatus(TourLaunchStatus status)
        {
            if (status is TourLaunchStatus.Playing playing)
            {
                var meta = playing.Meta;
                // Without floors in the meta, each distinct point floor gets an empty Floor; for
                // example, points on floors 0, 0 and 2 give keys 0 and 2, with no title and no
                // image.
                metaFloors = meta.Floors != null && meta.Floors.Count > 0
                    ? meta.Floors
                    : meta.Points.Values.Select(point => point.Floor).Distinct().ToDictionary(key => key, key => new Floor());
                // Floors are sorted by number and given titles; a missing or empty title becomes
                // "Floor " plus the number, so an untitled key 2 shows "Floor 2".
                floors.OnNext(metaFloors.OrderBy(pair => pair.Key)
                    .ToDictionary(pair => pair.Key, pair => string.IsNullOrEmpty(pair.Value.Title) ? "Floor " + pair.Key : pair.Value.Title));
                SetFloor(playing.TourObject.CurrentTourPoint.Floor);
            }
            else if (status is TourLaunchStatus.NothingIsHappening)
            {
                metaFloors = new Dictionary<int, Floor>();
                floors.OnNext(new Dictionary<int, string>());
                texture.OnNext(null);
            }
        }

        public IObservable<Uri> CurrentFloorTextureAsObservable() => texture;

        public IObservable<Dictionary<int, string>> FloorsAsObservable() => floors;

        public IObservable<int> FloorAsObservable() => floor;

        public IObservable<MinimapImageType> ImageTypeAsObservable() => imageType;

        public void SetFloor(int floor)
        {
            this.floor.OnNext(floor);
            // A floor not in metaFloors, such as any floor before a tour plays, shows no image.
            texture.OnNext(metaFloors.TryGetValue(floor, out var value) ? value.Image : null);
        }

        public void SetType(MinimapImageType type)
        {
            imageType.OnNext(type);
        }
    }
}
