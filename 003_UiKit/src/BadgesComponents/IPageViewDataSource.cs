using UnityEngine;

namespace UiKit.BadgesComponents
{
    /// <summary>
    /// Supplies the pages of a PageViewExtended.
    /// </summary>
    public interface IPageViewDataSource
    {
        int PagesCount { get; }
        RectTransform MakePage(int index);
        void Free(RectTransform page);
    }
}
