/*
 * Extends the size and position switching with per-orientation page layouts. Each page comes from
 * the badges controller and gets a size and a grid column or row count. Layouts are reapplied when
 * the orientation changes, and again whenever the controller publishes a new page list. After each
 * pass the page view jumps back to its current page.
 */
using System.Collections.Generic;
using UiKit.BadgesComponents;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace UiKit.Orientation
{
    public class OrientationControllerFolder : OrientationControllerSize
    {
        [SerializeField] private GeneralBadgesController generalBadgesController;
        [SerializeField] private PageView pageView;
        [SerializeField] private Page landscape;
        [SerializeField] private Page portrait;
        
        protected override void Start()
        {
            // The base Start already calls ChangeOrientation, which reads GetPages, so the badges
            // controller must be ready before this component starts.
            base.Start();
            
            generalBadgesController.PagesAsObservable()
                                   .Subscribe(ChangePages)
                                   .AddTo(disposable);
        }

        protected override void ChangeOrientation(ScreenOrientation screenOrientation)
        {
            base.ChangeOrientation(screenOrientation);
            // Sizes and anchors are applied first, then the pages for the same orientation.
            Change(generalBadgesController.GetPages(), screenOrientation);
        }

        private void ChangePages(List<RectTransform> pages)
        {
            // Uses the live orientation from the base class, not the last one applied, so an
            // editor test layout is replaced when pages change.
            Change(pages, screenOrientation);
        }
        
        private void Change(List<RectTransform> pages, ScreenOrientation screenOrientation)
        {
            if(screenOrientation is ScreenOrientation.Portrait or ScreenOrientation.PortraitUpsideDown)
            {
                foreach(var page in pages)
                {
                    portrait.Set(page);
                }
            }
            else
            {
                foreach(var page in pages)
                {
                    landscape.Set(page);
                }
            }

            // Resizing pages shifts the scroll content, so the view is snapped back to the same
            // index without animation.
            pageView.ScrollToPageImmediately(pageView.CurrentPageIndex);
        }
        

        /// <summary>
        /// Holds one orientation's page layout. Set always assigns the size, and sets the count
        /// only when the page has a GridLayoutGroup.
        /// </summary>
        [System.Serializable]
        public class Page
        {
            [SerializeField] private Vector2 size;
            [SerializeField] private int constraintCount;
            
            public void Set(RectTransform page)
            {
                page.sizeDelta = size;
                var grid = page.GetComponent<GridLayoutGroup>();
                if(grid != null)
                {
                    grid.constraintCount = constraintCount;
                }
            }
        }
    }
}
