using UnityEngine;

namespace UiKit.BadgesComponents
{
    /// <summary>
    /// PageView whose pages come from a data source; a refresh starts again at the first page.
    /// </summary>
    public class PageViewExtended : PageView
    {
        public IPageViewDataSource dataSource;

        public void Refresh()
        {
            Clear();
            for (var i = 0; i < dataSource.PagesCount; i++)
            {
                var page = dataSource.MakePage(i);
                page.SetParent(transform, false);
                pages.Add(page);
            }
            ScrollToPageImmediately(0);
        }

        public void Clear()
        {
            foreach (var page in pages)
            {
                dataSource.Free(page);
            }
            pages.Clear();
            ScrollToPageImmediately(0);
        }
    }
}
