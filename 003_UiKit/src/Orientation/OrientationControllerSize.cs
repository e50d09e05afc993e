/*
 * Applies Inspector-configured sizes and anchored positions to RectTransforms, choosing the
 * portrait or landscape pair for each entry on every orientation change.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UiKit.Orientation
{
    public class OrientationControllerSize : OrientationControllerBase
    {
        [SerializeField] private List<ChangeSize> changeSize;
        [SerializeField] private List<ChangeAnchoredPosition> changeAnchoredPosition;

        /// <summary>
        /// All size entries are applied before all position entries. An empty list is skipped,
        /// while a null element throws.
        /// </summary>
        protected override void ChangeOrientation(ScreenOrientation screenOrientation)
        {
            foreach(var change in changeSize)
            {
                change.Change(screenOrientation);
            }
            
            foreach(var change in changeAnchoredPosition)
            {
                change.Change(screenOrientation);
            }
        }
    }

    [System.Serializable]
    public class ChangeSize
    {
        [SerializeField] private RectTransform obj;
        [SerializeField] private Vector2 landscape;
        [SerializeField] private Vector2 portrait;

        public void Change(ScreenOrientation screenOrientation)
        {
            if(screenOrientation is ScreenOrientation.Portrait or ScreenOrientation.PortraitUpsideDown)
            {
                obj.sizeDelta = portrait;
            }
            else
            {
                obj.sizeDelta = landscape;
            }
        }
    }
    
    [System.Serializable]
    public class ChangeAnchoredPosition
    {
        [SerializeField] private RectTransform obj;
        [SerializeField] private Vector2 landscape;
        [SerializeField] private Vector2 portrait;

        public void Change(ScreenOrientation screenOrientation)
        {
            if(screenOrientation is ScreenOrientation.Portrait or ScreenOrientation.PortraitUpsideDown)
            {
                obj.anchoredPosition = portrait;
            }
            else
            {
                obj.anchoredPosition = landscape;
            }
        }
    }
}
