using System;
using Domain.Entities;
using UiKit.Base;

namespace App.Ui.Update
{
    /// <summary>
    /// The update check (no update is a null right) and opening the update's link.
    /// </summary>
    public interface IUpdateInteractor : IInteractor
    {
        IObservable<Either<CheckUpdateProblem, UpdateInfo?>> CheckForUpdate();

        void OpenLink(string url);
    }
}
