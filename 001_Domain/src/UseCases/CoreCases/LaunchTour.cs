/*
 * Drives one tour launch as a sequence of statuses pushed into GetLaunchedTour, which observers
 * see in order. Execute is async void, so callers get no task and every outcome is reported only
 * through those statuses. The cancellation token is checked after the meta request and handed on
 * to the launcher.
 */
using System;
using System.Threading;
using Core.TourBuilder;
using Core.Utils.TourMetaDataDeserializing;
using Domain.Contracts;
using Domain.Entities;
using Domain.UseCases.AuthCases;
using SharedGateways.TourLaunch;

namespace Domain.UseCases.CoreCases
{
  /// <summary>
  /// GettingMeta; the meta kept for an offline tour, else the server's; Launching; Playing once the
  /// launcher has built the tour. A cancel gives CancelLaunch; every failure and the cancel end in
  /// NothingIsHappening, so the lobby comes back.
  /// </summary>
  public class LaunchTour
  {
    private readonly GetLaunchedTour launchedTour;
    private readonly ITourLauncher launcher;
    private readonly ITourMetaRepository metaRepository;
    private readonly IServerApi server;
    private readonly GetCredentials getCredentials;

    public LaunchTour(GetLaunchedTour launchedTour, ITourLauncher launcher, ITourMetaRepository metaRepository, IServerApi server, GetCredentials getCredentials)
    {
      this.launchedTour = launchedTour;
      this.launcher = launcher;
      this.metaRepository = metaRepository;
      this.server = server;
      this.getCredentials = getCredentials;
    }

    /// <summary>
    /// async void: the caller can neither await nor catch, so every exception below is turned into
    /// a status.
    /// </summary>
    public async void Execute(int tourId, int resolution, CancellationToken token, IStartPoint startPoint)
    {
      launchedTour.Set(new TourLaunchStatus.GettingMeta());
      try
      {
        // The meta kept for an offline tour wins; only a missing one costs a server request.
        var text = metaRepository.GetMetaForTour(tourId);
        if (text == null)
        {
          // When nobody is signed in, null credentials are sent.
          var either = await server.GetMetaOfTour(tourId, getCredentials.Get().TryGetRight(out var credentials) ? credentials : (Credentials?)null);
          // A cancel while the request ran throws here and ends in CancelLaunch, never reaching
          // the launcher.
          token.ThrowIfCancellationRequested();
          if (either is LeftEither<Exception, TourMeta> left)
          {
            // No connection gives BadInternet; an HTTP error status or a server message gives
            // GetMetaError.
            launchedTour.Set(new TourLaunchStatus.MetaNotFound(tourId, left.Value is NetworkException
              ? TourLaunchStatus.MetaNotFound.ErrorMessage.BadInternet
              : TourLaunchStatus.MetaNotFound.ErrorMessage.GetMetaError));
            launchedTour.Set(new TourLaunchStatus.NothingIsHappening());
            return;
          }
          either.TryGetRight(out text);
        }

        TourMetaData meta;
        try
        {
          // A malformed meta gives UnableToReadMeta here rather than the generic
          // FailedToLaunchTour.
          meta = TourMetaDataDeserializer.Deserialize(text.Value);
        }
        catch (Exception e)
        {
          launchedTour.Set(new TourLaunchStatus.UnableToReadMeta(e));
          launchedTour.Set(new TourLaunchStatus.NothingIsHappening());
          return;
        }

        launchedTour.Set(new TourLaunchStatus.Launching(meta, resolution));
        // The token is passed on, so a cancel during building can also end in CancelLaunch.
        var tourObject = await launcher.Launch(meta, resolution, token, startPoint);
        launchedTour.Set(new TourLaunchStatus.Playing(meta, resolution, tourObject));
      }
      catch (OperationCanceledException e)
      {
        launchedTour.Set(new TourLaunchStatus.CancelLaunch(e));
        launchedTour.Set(new TourLaunchStatus.NothingIsHappening());
      }
      catch (Exception e)
      {
        launchedTour.Set(new TourLaunchStatus.FailedToLaunchTour(e));
        launchedTour.Set(new TourLaunchStatus.NothingIsHappening());
      }
    }
  }
}
