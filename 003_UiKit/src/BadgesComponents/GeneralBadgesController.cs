/*
 * Pages badge views six to a page like the typed controller, but each payload names its own
 * creator, so one page set can mix badge kinds. Refresh rebinds in place when every payload's
 * creator matches the current one at the same index; otherwise it unbinds and returns the old
 * views to their creators, rebuilds pages, pops views and binds them. Pages are published to
 * subscribers as they are made, and each badge click is forwarded unchanged on ClickAsObservable.
 */
using System;
using System.Collections.Generic;
using Domain.Entities;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UiKit.BadgesComponents
{
    public class GeneralBadgesController :  UIBehaviour, IPageViewDataSource
    {
        private const int COUNT_BADGES_PER_PAGE = 6;

        [SerializeField]
        private PageViewExtended pageView;

        [SerializeField]
        private RectTransform pagePrefab;

        protected CompositeDisposable badgesSubs = new CompositeDisposable();

        private Subject<BadgeViewTypeClick> badgeClick = new Subject<BadgeViewTypeClick>();

        private readonly List<BadgeView> badges = new List<BadgeView>();

        /// <summary>
        /// Payloads of the current badges; UnbindBadges needs them to push each view back to the
        /// creator that made it.
        /// </summary>
        private IBindPayload[] data;

        public IObservable<List<RectTransform>> PagesAsObservable()
        {
            return subjectPages;
        }

        public List<RectTransform> GetPages()
        {
            return subjectPages.Value;
        }

        public IObservable<BadgeViewTypeClick> ClickAsObservable()
        {
            return badgeClick;
        }

        public void Refresh(IBindPayload[] data)
        {
            if (this.data != null && data != null && this.data.Length == data.Length)
            {
                var same = true;
                // Creators are compared by reference, position by position, and one difference
                // forces a full rebuild.
                for (var i = 0; i < this.data.Length; i++)
                {
                    if (this.data[i].Creator != data[i].Creator)
                    {
                        same = false;
                        break;
                    }
                }

                if (same)
                {
                    BindBadges(data);
                    return;
                }
            }
            
            // Must run while this.data still holds the old payloads, since BindBadges overwrites
            // it.
            UnbindBadges();
            RefreshPages(data.Length);
            CreateBadges(data);
            BindBadges(data);
        }

        /// <summary>
        /// Updates tour status on TourBadgeView entries only, skipping null slots and other view
        /// types; does nothing unless the array length matches both the stored payloads and the
        /// badges.
        /// </summary>
        public void RefreshOnlyTourStatus(TourBadge?[] data)
        {
            if (this.data != null && data != null && this.data.Length == data.Length && badges != null && badges.Count == data.Length)
            {
                for (var i = 0; i < this.data.Length; i++)
                {
                    if (data[i] != null)
                    {
                        if (badges[i] is TourBadgeView tourBadgeView)
                        {
                            tourBadgeView.BindTourStatusBadge(data[i].Value);
                        }
                    }
                }
            }
        }

        #region PageViewDataSource

        public int PagesCount { get; private set; }

        public RectTransform MakePage(int index)
        {
            var page = Pool.Pop();
            page.name = $"Page {index}";
            // The same list instance is mutated and re-emitted, so subscribers see each page as it
            // is added.
            subjectPages.Value.Add(page);
            subjectPages.OnNext(subjectPages.Value);
            return page;
        }

        public void Free(RectTransform page)
        {
            Pool.Push(page);
        }

        #endregion

        /// <summary>
        /// Starts with an empty list, so GetPages and new subscribers get a list even before any
        /// page exists.
        /// </summary>
        private readonly BehaviorSubject<List<RectTransform>> subjectPages =
            new BehaviorSubject<List<RectTransform>>(new List<RectTransform>());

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
            // 6 matches COUNT_BADGES_PER_PAGE; pages must already exist for the index.
            return subjectPages.Value[index / COUNT_BADGES_PER_PAGE].transform;
        }

        private void CreateBadges(IBindPayload[] data)
        {
            for (var i = 0; i < data.Length; i++)
            {
                var badge = data[i].Creator.Pop();
                badges.Add(badge);
                badge.transform.SetParent(GetParentForItem(i), false);
                badge.transform.localScale = Vector3.one;
            }
        }

        private void BindBadges(IBindPayload[] data)
        {
            // Dropping old subscriptions before resubscribing keeps reused views from forwarding a
            // click twice.
            badgesSubs.Clear();
            this.data = data;
            for (var i = 0; i < data.Length; i++)
            {
                var badge = badges[i];
                var payload = data[i];
                badge.Bind(payload);
                SubscribeBadgesIntents(badge, payload);
            }
        }

        private void UnbindBadges()
        {
            // Nothing to return when no badges were made yet, as on the first Refresh.
            if (data == null || data.Length == 0 || badges == null || badges.Count == 0)
            {
                return;
            }

            for (var i = badges.Count - 1; i >= 0; i--)
            {
                badges[i].Unbind();
                data[i].Creator.Push(badges[i]);
            }

            badges.Clear();
        }

        private void RefreshPages(int length)
        {
            subjectPages.Value.Clear();
            pageView.Clear();
            
            // Example: 7 payloads give ceil(1.17) = 2 pages, and items 6 and up are parented to
            // page 1.
            PagesCount = Mathf.CeilToInt(length / (float)COUNT_BADGES_PER_PAGE);
            if (PagesCount < 1)
            {
                return;
            }

            subjectPages.Value.Capacity = PagesCount;

            pageView.Refresh();
        }

        private void SubscribeBadgesIntents(BadgeView view, IBindPayload payload)
        {
            view.ClickAsObservable().Subscribe(typeClick =>
            {
                badgeClick.OnNext(typeClick);
            }).AddTo(badgesSubs);
        }
    }
}
