/*
 * Closes the attached view whenever a tour point is emitted while this component is enabled; the
 * subscription is cleared on disable, so re-enabling does not stack handlers.
 */
using Core.TourBuilder;
using UiKit.Zenject;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.Action {
    public class CloseAction : MonoBehaviour, INeedInjectBeforeUse {
        private readonly CompositeDisposable disposable = new CompositeDisposable();
        
        [Inject] private TourPointUseCase tourPointUseCase;
        [SerializeField] private Base.BaseView view;
        
        private void OnEnable() {
            tourPointUseCase.TourPointAsObservable().Subscribe(point => {
                view.ClickClose();
            } ).AddTo(disposable);
        }

        private void OnDisable() {
            disposable.Clear();
        }
    }
}
