/*
 * Adapts two sign-in use cases: Login forwards its three arguments to the Login use case, and
 * ObserveCredentials calls GetCredentials.Observe anew on each read.
 */
using System;
using Domain.Entities;
using Domain.UseCases.AuthCases;

namespace UiKit.Auth
{
    public class AuthInteractor : IAuthInteractor
    {
        private readonly Login login;
        private readonly GetCredentials getCredentials;

        public AuthInteractor(Login login, GetCredentials getCredentials)
        {
            this.login = login;
            this.getCredentials = getCredentials;
        }

        public void Login(string userLogin, string password, bool remember) => login.Execute(userLogin, password, remember);

        public IObservable<Either<Exception, Credentials>> ObserveCredentials => getCredentials.Observe();
    }
}
