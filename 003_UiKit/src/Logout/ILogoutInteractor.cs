/*
 * Contract that logs out and observes credentials as an Exception or Credentials.
 */
using System;
using Domain.Entities;
using UiKit.Base;

namespace UiKit.Logout
{
    public interface ILogoutInteractor : IInteractor
    {
        void Logout();

        IObservable<Either<Exception, Credentials>> ObserveCredentials { get; }
    }
}
