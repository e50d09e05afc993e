/*
 * Intents of the sign-in window: Open resets its state, and Login carries the fields the user
 * typed.
 */
using UiKit.Base;

namespace UiKit.Auth
{
    public abstract class AuthIntent : IIntent
    {
        /// <summary>
        /// The window opens: the previous attempt is forgotten.
        /// </summary>
        public class Open : AuthIntent
        {
        }

        /// <summary>
        /// Remember holds the window's remember-me toggle; the presenter passes all three values on
        /// to the interactor unchanged.
        /// </summary>
        public class Login : AuthIntent
        {
            public readonly string UserLogin;
            public readonly string Password;
            public readonly bool Remember;

            public Login(string userLogin, string password, bool remember)
            {
                UserLogin = userLogin;
                Password = password;
                Remember = remember;
            }
        }
    }
}
