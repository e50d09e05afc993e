/*
 * Runs one fade of a set of views toward shown (1) or hidden (0) over maxTime seconds, or at once
 * when immediately is set. Views already at the target are finished and skipped. The rest are
 * started, interpolated each frame, and finished at the exact target at the end. FinishSame lets a
 * caller take a view out of a fade that is still running, and finished marks when the fade is
 * over.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace UiKit.AnimationView {
    public class AnimationViews : IAnimationView {
        private readonly IEnumerable<IHasAnimation> views;
        private readonly bool immediately;
        private readonly bool active;
        private readonly float maxTime;

        /// <summary>
        /// Views this fade must no longer touch: those already at the target and those taken over
        /// through FinishSame.
        /// </summary>
        private readonly List<IHasAnimation> ignoreView = new List<IHasAnimation>();
        public bool finished;

        public AnimationViews(IEnumerable<IHasAnimation> views, bool immediately, bool active, float maxTime) {
            this.views = views;
            this.immediately = immediately;
            this.active = active;
            this.maxTime = maxTime;
        }


        public async UniTask Execute() {
            if (views == null) {
                finished = true;
                return;
            }
            var startAlpha = active ? 0 : 1;
            var finishAlpha = active ? 1 : 0;
            if (immediately) {
                foreach (var view in views) {
                    view?.FinishAnimation(finishAlpha);
                }
                finished = true;
                return;
            }
            
            var count = 0;
            foreach (var view in views) {
                if (view == null) {
                    continue;
                }
                // A view already at the target is snapped there and left out of the frame loop.
                if (Mathf.Abs(finishAlpha - view.Value) < float.Epsilon) {
                    view.FinishAnimation(finishAlpha);
                    ignoreView.Add(view);
                } else { 
                    count++;
                }
                
            }

            if (count == 0) {
                finished = true;
                return;
            }

            var currentTime = 0f;

            // Views are enabled before interpolation so hidden objects become visible while fading
            // in; the settled ones stay as they are.
            foreach (var view in views) {
                if (!ignoreView.Contains(view)) view?.StartAnimation();
            }

            while (currentTime < maxTime) {
                foreach (var view in views) {
                    if(view == null || ignoreView.Contains(view)) continue;
                   
                    // Progress is elapsed time over maxTime: with maxTime 0.5 and 0.25 s elapsed,
                    // a fade-in sets 0.5. The loop ends before reaching 1, so the final pass sets
                    // the exact value.
                    view.Value = Mathf.Lerp(startAlpha, finishAlpha, currentTime / maxTime);
                }

                currentTime += Time.deltaTime;

                await UniTask.Yield(PlayerLoopTiming.Update);
            }

            foreach (var view in views) {
                if (view == null || ignoreView.Contains(view)) continue;
                view.FinishAnimation(finishAlpha);
            }
            finished = true;
        }


        public void FinishSame(IHasAnimation hasAnimation) {
            if(finished) return;
            // Does nothing once the fade has finished or for views not in it; a view is cancelled
            // only the first time.
            if (views.Contains(hasAnimation) && !ignoreView.Contains(hasAnimation)) {
                ignoreView.Add(hasAnimation);
                hasAnimation.CancelAnimation();
            }
        }

    }
}
