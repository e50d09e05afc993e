using System;
using Domain.Entities;
using SharedGateways.TourLaunch;
using UnityEngine;

namespace Domain.UseCases.CoreCases
{
  /// <summary>
  /// Stops the playing tour: Stopping, the launcher's Stop, then NothingIsHappening. Does nothing
  /// when no tour is playing.
  /// </summary>
  public class StopLaunchedTour
  {
    private readonly GetLaunchedTour launchedTour;
    private readonly ITourLauncher launcher;

    public StopLaunchedTour(GetLaunchedTour launchedTour, ITourLauncher launcher)
    {
      this.launchedTour = launchedTour;
      this.launcher = launcher;
    }

    public async void Execute()
    {
      if (!(launchedTour.Current is TourLaunchStatus.Playing playing))
        return;
      launchedTour.Set(new TourLaunchStatus.Stopping(playing.Meta, playing.Resolution, playing.TourObject));
      try
      {
        await launcher.Stop();
      }
      catch (Exception e)
      {
        Debug.LogError(e);
      }
      launchedTour.Set(new TourLaunchStatus.NothingIsHappening());
    }
  }
}
