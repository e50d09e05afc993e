/*
 * Shrinks two cubemap transforms while a tour plays and hides them during smooth camera moves;
 * when the tour stops they grow back and the move subscription is dropped. All subscriptions end
 * with this GameObject.
 */
using System;
using Core.TourModules.RegularModule;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.CamBox
{
    public class CamBoxController : MonoBehaviour
    {
        /// <summary>
        /// Scale factors applied equally on all axes: 0.25 while playing, 5 after a stop.
        /// </summary>
        private const float SCALE_SMALL = 0.25f;
        private const float SCALE_BIG = 5f;

        [SerializeField]
        private Transform leftCubemap;
        [SerializeField]
        private Transform rightCubemap;
        private readonly CompositeDisposable disposable = new CompositeDisposable();
        
        [Inject]
        private GetLaunchedTour getLaunchedTour;
        
        private void Start()
        {
            getLaunchedTour.Observe().Subscribe(status =>
            {
                if (status is TourLaunchStatus.Playing launched)
                {
                    SetScale(SCALE_SMALL);
                    launched.TourObject.GetModule<RegularModule>().MoveSmoothlyAsObservable().Subscribe(MoveSmoothly).AddTo(disposable);
                }
                else if (status is TourLaunchStatus.Stopping)
                {
                    SetScale(SCALE_BIG);
                    // Clear rather than Dispose, so the composite can still hold the next tour's
                    // subscription.
                    disposable.Clear();    
                }
            }).AddTo(this);
            disposable.AddTo(this);
        }

        private void SetScale(float scale)
        {
            leftCubemap.localScale = scale * Vector3.one;
            rightCubemap.localScale = scale * Vector3.one;
        }
        
        private void MoveSmoothly(bool isMove)
        {
            // The cubemaps are visible only when no smooth move is in progress.
            leftCubemap.gameObject.SetActive(!isMove);
            rightCubemap.gameObject.SetActive(!isMove);
        }
    }
}
