/*
 * Gives the presenter the sign-out use case and the credentials stream; each read of
 * ObserveCredentials calls Observe again, and the presenter reads it once, in Bind.
 */
using System;
using Domain.Entities;
using Domain.UseCases.AuthCases;

namespace UiKit.Logout
{
    public class LogoutInteractor : ILogoutInteractor
    {
        private readonly Domain.UseCases.AuthCases.Logout logout;
        private readonly GetCredentials getCredentials;

        public LogoutInteractor(Domain.UseCases.AuthCases.Logout logout, GetCredentials getCredentials)
        {
            this.logout = logout;
            this.getCredentials = getCredentials;
        }

        public void Logout() => logout.Execute();

        public IObservable<Either<Exception, Credentials>> ObserveCredentials => getCredentials.Observe();
    }
}
