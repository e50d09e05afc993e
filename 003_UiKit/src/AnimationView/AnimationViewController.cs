using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace UiKit.AnimationView {
    public interface IHasAnimation {
        float Value { get; set; }
        void StartAnimation();
        void FinishAnimation(float value);
        void CancelAnimation();
    }

    public interface IAnimationView {
        UniTask Execute();
        void FinishSame(IHasAnimation hasAnimation);
    }

    /// <summary>
    /// Starts show and hide passes of a given length; a new pass takes its view over from the
    /// passes still running.
    /// </summary>
    public class AnimationViewController {
        private readonly float durationSeconds;
        private readonly List<IAnimationView> running = new List<IAnimationView>();

        public AnimationViewController(float durationSeconds) {
            this.durationSeconds = durationSeconds;
        }

        /// <summary>
        /// withSound has nothing to play here: the views carry no sound.
        /// </summary>
        public void CreateAnimationView(IHasAnimation view, bool withSound, bool show) {
            foreach (var animation in running) {
                animation.FinishSame(view);
            }
            var pass = new AnimationViews(new[] {view}, false, show, durationSeconds);
            running.Add(pass);
            Run(pass).Forget();
        }

        private async UniTask Run(IAnimationView pass) {
            await pass.Execute();
            running.Remove(pass);
        }
    }
}
