using UnityEngine;

namespace App.Presentation
{
    /// <summary>
    /// Switches the app window between fullscreen and windowed, keeping its size.
    /// </summary>
    public static class ScreenSizeControl
    {
        public static void ToFullscreen()
        {
            Screen.SetResolution(Screen.width, Screen.height, FullScreenMode.FullScreenWindow);
        }

        public static void ToWindowed()
        {
            Screen.SetResolution(Screen.width, Screen.height, FullScreenMode.Windowed);
        }
    }
}
