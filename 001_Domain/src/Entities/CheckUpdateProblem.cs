using System;

namespace Domain.Entities
{
    /// <summary>
    /// The update check failed.
    /// </summary>
    public class CheckUpdateProblem
    {
        public readonly Exception Cause;

        public CheckUpdateProblem(Exception cause)
        {
            Cause = cause;
        }
    }
}
