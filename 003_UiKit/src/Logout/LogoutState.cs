using UiKit.Base;

namespace UiKit.Logout
{
    /// <summary>
    /// Who is signed in; a null Name means nobody.
    /// </summary>
    public class LogoutState : IState
    {
        public readonly string Name;

        public LogoutState(string name)
        {
            Name = name;
        }
    }
}
