using System;

namespace Domain.Entities
{
    /// <summary>
    /// Nobody is signed in.
    /// </summary>
    public class NoCredentials : Exception
    {
        public NoCredentials() : base("No credentials")
        {
        }
    }
}
