/*
 * Keeps the camera rig attached to the spectator of the playing tour. On Playing the rig is handed
 * to the tour's RealSpectator; on Stopping it is detached and reset to the world origin with no
 * rotation. The subscription ends when this component is destroyed.
 */
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UiKit.Base;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.TourInput
{
    public class RigAttacher : MonoBehaviour
    {
        [SerializeField]
        private Transform rig;
        [Inject]
        private readonly GetLaunchedTour getLaunchedTour;

        void Start()
        {
            getLaunchedTour
                .Observe()
                .Subscribe(status =>
                {
                     if (status is TourLaunchStatus.Playing playing)
                    {
                        playing.TourObject.RealSpectator.AttachToMe(rig);
                    }

                     if (status is TourLaunchStatus.Stopping)
                    {
                        rig.transform.parent = null;
                        rig.transform.position = Vector3.zero;
                        rig.transform.rotation = Quaternion.identity;
                    }
                }).AddTo(this);
        }
    }
}
