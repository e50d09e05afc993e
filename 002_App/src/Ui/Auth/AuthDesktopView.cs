using UiKit.Auth;

namespace App.Ui.Auth
{
    /// <summary>
    /// The desktop sign-in window that the lobby shows for AuthView.
    /// </summary>
    public class AuthDesktopView : AuthView
    {
    }
}
