/*
 * Adapts the update check use case and the platform's URL opener to the update presenter.
 */
using System;
using Cysharp.Threading.Tasks;
using Domain.Entities;
using Domain.UseCases.UpdateCases;
using UnityEngine;

namespace App.Ui.Update
{
    public class UpdateInteractor : IUpdateInteractor
    {
        private readonly CheckUpdate checkUpdate;

        public UpdateInteractor(CheckUpdate checkUpdate)
        {
            this.checkUpdate = checkUpdate;
        }

        /// <summary>
        /// Turns the single awaited check into an observable that emits that one result.
        /// </summary>
        public IObservable<Either<CheckUpdateProblem, UpdateInfo?>> CheckForUpdate() => checkUpdate.Execute().ToObservable();

        public void OpenLink(string url) => Application.OpenURL(url);
    }
}
