using UnityEngine;

namespace UiKit.Rounded
{
    /// <summary>
    /// The rounded-corner material, set once at start by the scene installer.
    /// </summary>
    public static class StaticRoundedMaterialsHolder
    {
        public static Material indMat;
    }
}
