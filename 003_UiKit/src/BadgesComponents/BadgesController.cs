/*
 * Lays out badge views six to a page inside a paged view and binds them to a typed data array.
 * Refresh either rebinds the existing views or, when the creator or the item count changes,
 * returns the old views to their creator, rebuilds the pages, pops new views and binds them. Pages
 * come from a lazily built pool and are recorded through MakePage, the data-source callback the
 * page view is given in Awake, and each badge is parented to its page by index. Clicks on any
 * badge are republished on badgeClick as that badge's data item.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UiKit.BadgesComponents
{
    public class BadgesController :  UIBehaviour, IPageViewDataSource
    {
        private const int COUNT_BADGES_PER_PAGE = 6;

        [SerializeField]
        [Tooltip("Ссылка на управляемый PageView")]
        private PageViewExtended pageView;
        [SerializeField]
        private Transform poolStash;

        [SerializeField]
        private RectTransform pagePrefab;

        protected CompositeDisposable badgesSubs = new CompositeDisposable();

        /// <summary>
        /// Executes with the data item bound to the clicked badge, not with the click event.
        /// </summary>
        public ReactiveCommand<object> badgeClick = new ReactiveCommand<object>();

        /// <summary>
        /// Kept from the call that built the current badges, so the next rebuild unbinds them the
        /// same way.
        /// </summary>
        private Action<BadgeView> unbindFunc;

        private BadgesCreator badgesCreator;

        private readonly List<BadgeView> badges = new List<BadgeView>();

        public List<RectTransform> pages;

        public void Refresh<T>(BadgesCreator creator, T[] data, Action<T, BadgeView> bind, Action<BadgeView> unbind)
        {
            // Reuse needs both the same creator reference and the same count; the unbind passed on
            // this path is not stored.
            if (badgesCreator == creator && data.Length == badges.Count)
            {
                BindBadges(data, bind);
            }
            else
            {
                // Runs before the creator and unbind are replaced, so the old views go back to the
                // pool that made them.
                UnbindBadges();
                badgesCreator = creator;
                unbindFunc = unbind;
                // Pages come first because CreateBadges looks up each badge's parent in pages.
                RefreshPages(data.Length);
                CreateBadges(badgesCreator, data.Length);
                BindBadges(data, bind);
            }
        }

        #region PageViewDataSource

        public int PagesCount { get; private set; }

        public RectTransform MakePage(int index)
        {
            var page = Pool.Pop();
            page.name = $"Page {index}";
            pages.Add(page);
            return page;
        }

        public void Free(RectTransform page)
        {
            Pool.Push(page);
        }

        #endregion
        
        
        private SimplePool<RectTransform> pool;
        private SimplePool<RectTransform> Pool
        {
            get
            {
                if (pool == null)
                {
                    pool = new SimplePool<RectTransform>(pagePrefab);
                }
                return pool;
            }
        }
        
        private void Awake()
        {
            pageView.dataSource = this;
        }
        
        private Transform GetParentForItem(int index)
        {
            // 6 matches COUNT_BADGES_PER_PAGE; item 7 goes to page 1.
            return pages[index / COUNT_BADGES_PER_PAGE].transform;
        }

        private void CreateBadges(BadgesCreator badgesCreator, int length)
        {
            for (var i = 0; i < length; i++)
            {
                var badge = badgesCreator.Pop();
                badges.Add(badge);
                badge.transform.SetParent(GetParentForItem(i), false);
                badge.transform.localScale = Vector3.one;
            }
        }

        private void BindBadges<T>(T[] data, Action<T, BadgeView> bind)
        {
            // Cleared first so reused views stop forwarding for their previous data; with a count
            // mismatch nothing is rebound.
            badgesSubs.Clear();

            if (badges.Count != data.Length)
            {
                return;
            }

            for (var i = 0; i < data.Length; i++)
            {
                var badge = badges[i];
                SubscribeBadgesIntents(badge, data[i]);
                bind.Invoke(data[i], badge);
            }
        }

        private void UnbindBadges()
        {
            if (unbindFunc == null || badgesCreator == null)
            {
                return;
            }

            for (var i = badges.Count - 1; i >= 0; i--)
            {
                unbindFunc.Invoke(badges[i]);
                badgesCreator.Push(badges[i]);
            }

            badges.Clear();
        }

        private void RefreshPages(int length)
        {
            pages.Clear();
            pageView.Clear();
            
            // 13 items give ceil(2.17) = 3 pages; 0 items give 0 pages and the page view is left
            // cleared.
            PagesCount = Mathf.CeilToInt(length / (float)COUNT_BADGES_PER_PAGE);
            if (PagesCount < 1)
            {
                return;
            }

            pages.Capacity = PagesCount;

            pageView.Refresh();
        }

        protected virtual void SubscribeBadgesIntents<T>(BadgeView view, T data)
        {
            view.ClickAsObservable().Subscribe(key =>
            {
                badgeClick.Execute(data);
            }).AddTo(badgesSubs);
        }
    }
}
