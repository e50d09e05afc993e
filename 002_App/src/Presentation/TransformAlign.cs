/*
 * In each LateUpdate, places this object `forward` units along target's facing direction and
 * copies target's rotation, so it follows target after every Update has moved it.
 */
using UnityEngine;

namespace App.Presentation
{
    public class TransformAlign : MonoBehaviour
    {
        [SerializeField] private Transform target;
        public float forward;


        private Transform self;
        
        
        private void Awake()
        {
            self = transform;
        }

        private void LateUpdate()
        {
            self.position = target.position + target.forward * forward;
            self.rotation = target.rotation;
        }
    }
}
