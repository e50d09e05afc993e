/*
 * Looks up actions by key in the latest dictionary the action controller published. Each match is
 * broadcast with a position to subscribers of ExecuteAsObservable.
 */
using System;
using System.Collections.Generic;
using Core.TourModules.ActionModule;
using UnityEngine;
using UniRx;

namespace Domain.UseCases.ActionCases
{
  public class ExecuteActionUseCase
  {
    private Dictionary<string, Core.TourModules.ActionModule.Action> actions;

    public IObservable<(Core.TourModules.ActionModule.Action action, Vector3 position)> ExecuteAsObservable() => executeSubject;
    private readonly Subject<(Core.TourModules.ActionModule.Action action, Vector3 position)> executeSubject = new();

    public ExecuteActionUseCase(IActionController actionController)
    {
      actionController.ActionsAsObservable().Subscribe(actions =>
        this.actions = actions);
    }

    /// <summary>
    /// Does nothing until the controller has published a dictionary, or when index is null. Unknown
    /// keys are skipped, and a key repeated in index fires twice.
    /// </summary>
    public void Execute(string[] index, Vector3 position)
    {
      if (actions == null || index == null)
        return;

      foreach (var ind in index)
        if (actions.ContainsKey(ind))
          executeSubject.OnNext((actions[ind], position));
    }
  }
}
