using System.Collections.Generic;
using UnityEngine;

namespace UiKit.BadgesComponents
{
    /// <summary>
    /// Reuses instances of one prefab: pushed items are deactivated, popped ones reactivated or
    /// newly instantiated without a parent.
    /// </summary>
    public class SimplePool<T> where T : Component
    {
        private readonly T prefab;
        private readonly Stack<T> items = new Stack<T>();

        public SimplePool(T prefab)
        {
            this.prefab = prefab;
        }

        public T Pop()
        {
            if (items.Count == 0)
            {
                return Object.Instantiate(prefab, (Transform)null);
            }
            var item = items.Pop();
            item.gameObject.SetActive(true);
            return item;
        }

        public void Push(T item)
        {
            item.gameObject.SetActive(false);
            items.Push(item);
        }
    }
}
