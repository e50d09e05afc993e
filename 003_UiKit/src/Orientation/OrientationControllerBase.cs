/*
 * Keeps a UI layout in step with the screen orientation supplied by the injected IOrientation. In
 * Start it subscribes to orientation changes and then applies the current orientation once, so
 * subclasses only implement ChangeOrientation. Subscriptions share one CompositeDisposable that
 * subclasses may add to, and it is cleared on destroy. The two context-menu actions force a layout
 * in the editor without changing the real orientation.
 */
using UiKit.Zenject;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.Orientation
{
    public abstract class OrientationControllerBase : MonoBehaviour, INeedInjectBeforeUse
    {
        [Inject] private IOrientation orientation;

        protected readonly CompositeDisposable disposable = new CompositeDisposable();
        protected ScreenOrientation screenOrientation => orientation.Get();
        
        protected virtual void Start()
        {
            orientation.OrientationAsObservable()
                       .Subscribe(ChangeOrientation)
                       .AddTo(disposable);
            
            // Applied directly so the layout matches from the first frame, without waiting for a
            // change to be emitted.
            ChangeOrientation(orientation.Get());
        }

        private void OnDestroy()
        {
            disposable.Clear();
        }

        protected abstract void ChangeOrientation(ScreenOrientation screenOrientation);

        [ContextMenu("landscape")]
        public void LandscapeTest()
        {
            ChangeOrientation(ScreenOrientation.LandscapeLeft);
        }
        
        [ContextMenu("portrait")]
        public void PortraitTest()
        {
            ChangeOrientation(ScreenOrientation.Portrait);
        }
    }
}
