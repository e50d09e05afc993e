/*
 * Hands out and takes back badge views from a pool of one prefab; the pool is built on first use
 * from the serialized prefab.
 */
using UnityEngine;

namespace UiKit.BadgesComponents
{
    public class BadgesCreator : MonoBehaviour
    {
        [SerializeField]
        private BadgeView prefab;

        private SimplePool<BadgeView> pool;

        private SimplePool<BadgeView> Pool
        {
            get
            {
                if (pool == null)
                {
                    pool = new SimplePool<BadgeView>(prefab);
                }
                return pool;
            }
        }

        public BadgeView Pop()
        {
            return Pool.Pop();
        }

        public void Push(BadgeView badge)
        {
            Pool.Push(badge);
        }
    }
}
