/*
 * Why the user's estates could not be given: nobody is signed in, or a request failed, with its
 * exception as Cause.
 */
using System;

namespace Domain.Entities
{
    public abstract class GetUserEstatesProblem
    {
        public class NoCredentials : GetUserEstatesProblem
        {
        }

        public class Network : GetUserEstatesProblem
        {
            public readonly Exception Cause;

            public Network(Exception cause)
            {
                Cause = cause;
            }
        }
    }
}
