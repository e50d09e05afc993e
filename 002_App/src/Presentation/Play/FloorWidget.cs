/*
 * Declares a component with no fields or behavior of its own.
 */
using UnityEngine;

namespace App.Presentation.Play
{
    public class FloorWidget : MonoBehaviour
    {
        
    }
}
