/*
 * Base for views that subclasses show and hide, and that fade through a CanvasGroup's alpha as an
 * animation target. It also offers a helper that grows a list of prefab instances to a needed
 * count.
 */
using System.Collections.Generic;
using UiKit.AnimationView;
using UnityEngine;

namespace UiKit.Base
{
	public abstract class BaseView : MonoBehaviour, IView, IHasAnimation
	{
        [SerializeField]
        private CanvasGroup canvasGroup;
        
		public abstract void Show();

		public abstract void Hide();
		
        public abstract void ClickClose();

        /// <summary>
        /// Grows the list by instantiating under parent, or deactivates the surplus from the end;
        /// the list never shrinks and nothing here reactivates objects. Example: 3 items and
        /// needCount 5 add 2; 5 items and needCount 2 deactivate indices 4, 3 and 2.
        /// </summary>
        public static void CreatePrefabs<T>(List<T> list, T prefab, Transform parent, int needCount) where T : MonoBehaviour
        {
            var addCount = needCount - list.Count;
            // если нужно создать больше объектов
            if (addCount > 0)
            {
                for (var i = 0; i < addCount; i++)
                {
                    var obj = Instantiate(prefab, parent);
                    list.Add(obj);
                }
            }

            // если нужно деактивировать часть плашек
            if (addCount < 0)
            {
                for (var i = 0; i < -addCount; i++)
                {
                    var elementView = list[list.Count - 1 - i];
                    elementView.gameObject.SetActive(false);
                }
            }
        }

        #region IHasAnimation

        public float Value
        {
            get => canvasGroup != null ? canvasGroup.alpha : 0;
            set
            {
                if (canvasGroup != null)
                {
                    canvasGroup.alpha = value;
                }
            }
        }

        public void StartAnimation()
        {
            gameObject.SetActive(true);
        }

        public void FinishAnimation(float value)
        {
            Value = value;
            // Any value above float.Epsilon keeps the object active, and finishing at 0 hides it.
            gameObject.SetActive(value > float.Epsilon);
        }

        public void CancelAnimation()
        {
        }
        
        #endregion
    }
}
