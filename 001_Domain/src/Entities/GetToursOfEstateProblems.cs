using System;

namespace Domain.Entities
{
    /// <summary>
    /// NoCredentials when the server refuses the estate's tours to the user (or to nobody signed in).
    /// </summary>
    public abstract class GetToursOfEstateProblems
    {
        public class NoCredentials : GetToursOfEstateProblems
        {
        }

        public class Network : GetToursOfEstateProblems
        {
            public readonly Exception Cause;

            public Network(Exception cause)
            {
                Cause = cause;
            }
        }
    }
}
