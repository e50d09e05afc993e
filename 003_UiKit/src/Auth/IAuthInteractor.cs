using System;
using Domain.Entities;
using UiKit.Base;

namespace UiKit.Auth
{
    /// <summary>
    /// Sign-in; its answer arrives on the credentials stream (a refusal as the left branch).
    /// </summary>
    public interface IAuthInteractor : IInteractor
    {
        void Login(string login, string password, bool remember);

        IObservable<Either<Exception, Credentials>> ObserveCredentials { get; }
    }
}
