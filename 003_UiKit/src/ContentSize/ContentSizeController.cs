/*
 * Keeps a group of layouts and rects at one shared width that starts at minWidth and only grows to
 * the widest registered element, capped at maxWidth.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace UiKit.ContentSize
{
    public class ContentSizeController : MonoBehaviour
    {
        [SerializeField]
        private LayoutElement[] layoutGroup;
        [SerializeField]
        private RectTransform[] rectGroup;
        [SerializeField]
        private int minWidth;
        [SerializeField]
        private int maxWidth;

        private readonly CompositeDisposable disposable = new CompositeDisposable();
        private float currentWidth;

        private void Awake()
        {
            Set(minWidth);
        }

        public void Add(IContentSizeElement element)
        {
            element.ChangeWidthAsObservable().Subscribe(ChangeElementWidth).AddTo(disposable);
        }

        private void ChangeElementWidth(float value)
        {
            // Example with min 100 and max 300: 250 sets 250, then 200 is ignored and 400 is
            // capped to 300; widths below minWidth never apply.
            if (value > maxWidth)
            {
                value = maxWidth;
            }
            
            if (value > currentWidth)
            {
                Set(value);
            }
        }
        
        private void Set(float value)
        {
            currentWidth = value;
            
            foreach (var layout in layoutGroup)
            {
                layout.minWidth = value;
            }

            foreach (var rect in rectGroup)
            {
                // Only the x of sizeDelta changes; the height is kept.
                rect.sizeDelta = new Vector2(value, rect.sizeDelta.y);
            }
        }
    }
}
