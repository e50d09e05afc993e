/*
 * Each frame casts a physics ray up to 1500 units long from cam through the current mouse
 * position.
 */
using UnityEngine;

namespace App.Gateways.TourLauncher
{
    public class MouseCaster : MonoBehaviour
    {
        public Camera cam;

        private void Update()
        {
            var ray = cam.ScreenPointToRay(Input.mousePosition);
            
            Physics.Raycast(ray, 1500);
        }
    }
}
