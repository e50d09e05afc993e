/*
 * Show dispatches Open before subscribing, so the reset is requested before Render first runs and
 * an earlier visit's id does not launch again. Hide clears the subscription. Render is the only
 * place that launches a tour, and any state it gets with a TourId does so.
 */
using TMPro;
using UiKit.Base;
using UiKit.Navigator;
using UniRx;
using UnityEngine;
using Zenject;

namespace UiKit.LaunchById
{
    /// <summary>
    /// A typed tour id or link: a found id closes the window and launches that tour, a text
    /// without one shows the problem.
    /// </summary>
    public class LaunchByIdView : BaseView
    {
        [SerializeField] private TMP_InputField input;
        [SerializeField] private TextMeshProUGUI problem;

        [Inject] private LaunchByIdPresenter launchByIdPresenter;
        [Inject] private ILobbyNavigator lobbyNavigator;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            launchByIdPresenter.Dispatch(new LaunchByIdIntent.Open());
            launchByIdPresenter.State.Subscribe(Render).AddTo(disposable);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
            lobbyNavigator.HideWindowOrPanel<LaunchByIdView>();
        }

        public void ClickLaunch()
        {
            launchByIdPresenter.Dispatch(new LaunchByIdIntent.Launch(input.text));
        }

        private void Render(LaunchByIdState state)
        {
            // With no problem, any earlier problem text is cleared.
            problem.text = state.Problem ?? string.Empty;
            if (state.TourId.HasValue)
            {
                var tourId = state.TourId.Value;
                // Hides the window, then launches; the typed text is left in the field.
                lobbyNavigator.HideWindowOrPanel<LaunchByIdView>();
                lobbyNavigator.LaunchTour(tourId);
            }
        }
    }
}
