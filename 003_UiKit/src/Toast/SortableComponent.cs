/*
 * Moves a UI element's anchored position toward a target by a fixed step per frame, so sorted
 * elements glide into place instead of jumping.
 */
using UnityEngine;

namespace UiKit.Toast
{
    public class SortableComponent : MonoBehaviour
    {
        /// <summary>
        /// Squared distance, so the element counts as arrived within 0.1 units of the target.
        /// </summary>
        private const float SqrMagnitudeTolerance = 0.01f;
        
        [SerializeField]
        private RectTransform self;
        [SerializeField]
        private int moveTowardsMaxDelta = 20;

        private Vector2 targetAnchoredPosition;
        private bool dirtyFlag;

        public void SetTargetAnchoredPosition(Vector2 target)
        {
            targetAnchoredPosition = target;
            dirtyFlag = true;
        }
        
        /// <summary>
        /// Jumps straight to the value and cancels any movement still pending.
        /// </summary>
        public void SetAnchoredPosition(Vector2 value)
        {
            self.anchoredPosition = value;
            dirtyFlag = false;
        }

        public void Update()
        {
            if(!dirtyFlag)
                return;
            
            self.anchoredPosition = Vector2.MoveTowards(
                self.anchoredPosition,
                targetAnchoredPosition,
                moveTowardsMaxDelta);

            if ((self.anchoredPosition - targetAnchoredPosition).sqrMagnitude < SqrMagnitudeTolerance)
            {
                dirtyFlag = false;
            }
        }
    }
}
