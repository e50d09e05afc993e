/*
 * Draws MinimapState. While there are floors, it shows the map, sets the floor title, gives the
 * plan its small or large size, and places and turns the marker inside the plan's rect. Show
 * subscribes to the presenter's state and to the click area, and Hide drops both subscriptions.
 * The floor and size buttons read the current state and only dispatch intents.
 */
using System;
using System.Linq;
using TMPro;
using UiKit.Base;
using UiKit.MinimapMarker.Input;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace UiKit.Minimap
{
    /// <summary>
    /// The floor plan with the spectator's marker, the floor's name, a button to the next floor
    /// and one to switch the plan's size; a click on the plan moves there. Nothing decodes the
    /// plan's image here, so the plan stays blank.
    /// </summary>
    public class MinimapView : BaseView
    {
        [SerializeField] private GameObject map;
        [SerializeField] private TextMeshProUGUI floorTitle;
        [SerializeField] private RawImage plan;
        [SerializeField] private RectTransform marker;
        [SerializeField] private MinimapInput input;
        [SerializeField] private Vector2 smallSize = new Vector2(200, 200);
        [SerializeField] private Vector2 largeSize = new Vector2(600, 600);

        [Inject] private MinimapPresenter minimapPresenter;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        public override void Show()
        {
            Subscribe(minimapPresenter.State);
            input.Click.Subscribe(position => minimapPresenter.Dispatch(new MinimapIntent.Click(position))).AddTo(disposable);
        }

        public override void Hide()
        {
            disposable.Clear();
        }

        public override void ClickClose()
        {
        }

        /// <summary>
        /// Shows the floor after the shown one, the first after the last.
        /// </summary>
        public void NextFloor()
        {
            var state = minimapPresenter.State.Value;
            var floors = state.Floors.Keys.OrderBy(key => key).ToList();
            if (floors.Count == 0)
            {
                return;
            }
            // Takes the lowest floor above the shown one, or wraps to the lowest; with floors 0, 1
            // and 3 and floor 3 shown, no floor is higher, so floor 0 comes next.
            var next = floors.Where(key => key > state.Floor).DefaultIfEmpty(floors[0]).First();
            minimapPresenter.Dispatch(new MinimapIntent.SetFloor(next));
        }

        public void ToggleSize()
        {
            var large = minimapPresenter.State.Value.ImageType == MinimapImageType.Large;
            minimapPresenter.Dispatch(new MinimapIntent.SetType(large ? MinimapImageType.Small : MinimapImageType.Large));
        }

        protected void Subscribe(IObservable<MinimapState> obs)
        {
            obs.Subscribe(Render).AddTo(disposable);
        }

        private void Render(MinimapState state)
        {
            // A null state or an empty floor list hides the whole map, as before any tour plays.
            var shown = state != null && state.Floors.Count > 0;
            map.SetActive(shown);
            if (!shown)
            {
                return;
            }
            floorTitle.text = state.Floors.TryGetValue(state.Floor, out var title) ? title : null;
            var rectTransform = (RectTransform)plan.transform;
            rectTransform.sizeDelta = state.ImageType == MinimapImageType.Large ? largeSize : smallSize;
            var rect = rectTransform.rect;
            // rect.x and rect.y are the rect's lower-left corner relative to its pivot; with a
            // centred pivot on a 200 by 200 plan, a marker at (0.5, 0.5) lands at -100 + 0.5 * 200
            // = 0 on each axis.
            marker.localPosition = new Vector3(rect.x + state.MarkerPosition.x * rect.width, rect.y + state.MarkerPosition.y * rect.height, 0);
            // The heading is negated because a positive UI z-rotation turns counter-clockwise,
            // while a positive yaw turns clockwise when seen from above.
            marker.localRotation = Quaternion.Euler(0, 0, -state.MarkerRotation);
        }
    }
}
