/*
 * Shows and hides a set of child views together, injecting each child from the container before
 * showing it so its injected fields are filled when Show runs.
 */
using UiKit.Base;
using UnityEngine;
using Zenject;

namespace UiKit.Connected
{
    public abstract class ConnectedView : BaseView
    {
        [SerializeField]
        private BaseView[] views;

        [Inject]
        protected DiContainer container;

        public override void Hide()
        {
            for (int i = 0; i < views.Length; i++)
            {
                views[i].Hide();
            }
        }

        public override void Show()
        {
            for (int i = 0; i < views.Length; i++)
            {
                container.Inject(views[i]);
                views[i].Show();
            }
        }
    }
}
