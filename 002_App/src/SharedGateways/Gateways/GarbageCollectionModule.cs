using System;
using Core;
using Core.TourBuilder;
using UnityEngine;

namespace Gateways
{
    /// <summary>
    /// Frees what the previous point left unused each time the tour reaches a point.
    /// </summary>
    public class GarbageCollectionModule : TourModule
    {
        public override void OnPoint(TourPoint point)
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
}
