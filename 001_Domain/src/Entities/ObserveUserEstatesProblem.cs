using System;

namespace Domain.Entities
{
    /// <summary>
    /// Why the user's estates are not kept: nobody is signed in, or the server could not give them.
    /// </summary>
    public abstract class ObserveUserEstatesProblem
    {
        public class NoAuthData : ObserveUserEstatesProblem
        {
        }

        public class Network : ObserveUserEstatesProblem
        {
            public readonly Exception Cause;

            public Network(Exception cause)
            {
                Cause = cause;
            }
        }
    }
}
