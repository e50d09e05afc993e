using UiKit.Base;

namespace UiKit.Fade
{
    /// <summary>
    /// The lobby's fade layer; it holds only its CanvasGroup, which animations fade.
    /// </summary>
    public class FadeView : BaseView
    {
        public override void Show()
        {
        }

        public override void Hide()
        {
        }

        public override void ClickClose()
        {
        }
    }
}
