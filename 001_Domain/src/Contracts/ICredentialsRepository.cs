using System;
using Domain.Entities;

namespace Domain.Contracts
{
    /// <summary>
    /// The signed-in user's credentials, or Left (NoCredentials, or why the sign-in failed).
    /// Kept on disk only when Credentials.Persistent.
    /// </summary>
    public interface ICredentialsRepository
    {
        /// <summary>
        /// Replays the current value, then every change.
        /// </summary>
        IObservable<Either<Exception, Credentials>> Observe();

        Either<Exception, Credentials> Get();

        void Set(Either<Exception, Credentials> credentials);
    }
}
