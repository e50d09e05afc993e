using UiKit.LaunchById;

namespace App.Ui.LaunchById
{
    /// <summary>
    /// The desktop launch-by-id window that the lobby shows for LaunchByIdView.
    /// </summary>
    public class LaunchByIdDesktopView : LaunchByIdView
    {
    }
}
