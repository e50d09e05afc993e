using UiKit.Base;

namespace UiKit.Auth
{
    /// <summary>
    /// Immutable; Error is the refusal's text, SignedIn closes the window.
    /// </summary>
    public class AuthState : IState
    {
        public readonly bool InProgress;
        public readonly string Error;
        public readonly bool SignedIn;

        public AuthState(bool inProgress, string error, bool signedIn)
        {
            InProgress = inProgress;
            Error = error;
            SignedIn = signedIn;
        }
    }
}
