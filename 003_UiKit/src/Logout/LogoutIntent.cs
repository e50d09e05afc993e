/*
 * One intent without payload: the user asked to sign out.
 */
using UiKit.Base;

namespace UiKit.Logout
{
    public abstract class LogoutIntent : IIntent
    {
        public class Logout : LogoutIntent
        {
        }
    }
}
