/*
 * Keeps the user's estates in the hierarchy repository in step with the credentials: every
 * credentials value starts a Refresh, whose estates or failure are stored there. Observe maps the
 * stored problem onto GetUserEstatesProblem.
 */
using System;
using Cysharp.Threading.Tasks;
using Domain.Contracts;
using Domain.Entities;
using UniRx;

namespace Domain.UseCases.EstateCases
{
  /// <summary>
  /// The signed-in user's estates; got again from the server whenever the credentials change.
  /// </summary>
  public class GetUserEstates
  {
    private readonly IServerApi server;
    private readonly IHierarchyRepository hierarchy;
    private readonly ICredentialsRepository credentialsRepository;

    public GetUserEstates(IServerApi server, IHierarchyRepository hierarchy, ICredentialsRepository credentialsRepository)
    {
      this.server = server;
      this.hierarchy = hierarchy;
      this.credentialsRepository = credentialsRepository;
      // The repository replays its current value, so this subscription runs one Refresh at once;
      // refreshes are not awaited.
      credentialsRepository.Observe().Subscribe(_ => Refresh());
    }

    public IObservable<Either<GetUserEstatesProblem, Estate[]>> Observe()
    {
      return hierarchy.ObserveEstatesForUser().Select(either =>
      {
        if (either.TryGetRight(out var estates))
          return Either<GetUserEstatesProblem, Estate[]>.From(estates);
        either.TryGetLeft(out var problem);
        // Any problem other than Network, that is NoAuthData, becomes NoCredentials.
        return problem is ObserveUserEstatesProblem.Network network
          ? Either<GetUserEstatesProblem, Estate[]>.From(new GetUserEstatesProblem.Network(network.Cause))
          : Either<GetUserEstatesProblem, Estate[]>.From(new GetUserEstatesProblem.NoCredentials());
      });
    }

    public async UniTask Refresh()
    {
      if (!credentialsRepository.Get().TryGetRight(out var credentials))
      {
        // Signed out: NoAuthData is stored without any request.
        hierarchy.SetEstatesForUserUnsync(new ObserveUserEstatesProblem.NoAuthData());
        return;
      }

      var either = await server.GetUserEstates(credentials);
      // The user may have signed out or changed while the request ran.
      if (!credentialsRepository.Get().TryGetRight(out var now) || now.Token != credentials.Token) return;
      // Results of stale requests were dropped above, so only the current user's estates are
      // stored.
      if (either.TryGetRight(out var estates))
        hierarchy.SetEstatesForUserUnsync(estates);
      else if (either.TryGetLeft(out var e))
        hierarchy.SetEstatesForUserUnsync(new ObserveUserEstatesProblem.Network(e));
    }
  }
}
