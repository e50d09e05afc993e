using System.Collections.Generic;
using UnityEngine;

namespace UiKit.Toast
{
    /// <summary>
    /// Stacks the toasts downwards, the newest on top; the others slide to their new places.
    /// </summary>
    public class VerticalSorter : MonoBehaviour
    {
        [SerializeField] private float spacing = 100f;

        private readonly List<SortableComponent> elements = new List<SortableComponent>();

        public void Add(ToastViewElement element)
        {
            var sortable = element.GetComponent<SortableComponent>();
            elements.Insert(0, sortable);
            sortable.SetAnchoredPosition(Vector2.zero);
            Sort();
        }

        public void Remove(ToastViewElement element)
        {
            elements.Remove(element.GetComponent<SortableComponent>());
            Sort();
        }

        private void Sort()
        {
            for (var i = 0; i < elements.Count; i++)
            {
                elements[i].SetTargetAnchoredPosition(new Vector2(0, -i * spacing));
            }
        }
    }
}
