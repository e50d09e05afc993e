using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace UiKit.BadgesComponents
{
    /// <summary>
    /// Shows one page of its pages at a time, with the "current/count" label; NextPage and
    /// PreviousPage are the paging buttons.
    /// </summary>
    public class PageView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI pageNumber;

        protected readonly List<RectTransform> pages = new List<RectTransform>();

        public int CurrentPageIndex { get; private set; }

        public void ScrollToPageImmediately(int index)
        {
            CurrentPageIndex = Math.Max(0, Math.Min(index, pages.Count - 1));
            for (var i = 0; i < pages.Count; i++)
            {
                pages[i].gameObject.SetActive(i == CurrentPageIndex);
            }
            if (pageNumber != null)
            {
                pageNumber.text = pages.Count > 1 ? $"{CurrentPageIndex + 1}/{pages.Count}" : string.Empty;
            }
        }

        public void NextPage() => ScrollToPageImmediately(CurrentPageIndex + 1);

        public void PreviousPage() => ScrollToPageImmediately(CurrentPageIndex - 1);
    }
}
