using System;
using System.Collections.Generic;
using UiKit.Base;
using UnityEngine;

namespace UiKit.Minimap
{
    /// <summary>
    /// Immutable: the floors by number, the one shown with its plan image, the plan's size, and
    /// the spectator's marker (plan position from 0 to 1, heading in degrees).
    /// </summary>
    public class MinimapState : IState
    {
        public readonly Dictionary<int, string> Floors;
        public readonly int Floor;
        public readonly Uri Image;
        public readonly MinimapImageType ImageType;
        public readonly Vector2 MarkerPosition;
        public readonly float MarkerRotation;

        public MinimapState(Dictionary<int, string> floors, int floor, Uri image, MinimapImageType imageType, Vector2 markerPosition, float markerRotation)
        {
            Floors = floors;
            Floor = floor;
            Image = image;
            ImageType = imageType;
            MarkerPosition = markerPosition;
            MarkerRotation = markerRotation;
        }
    }
}
