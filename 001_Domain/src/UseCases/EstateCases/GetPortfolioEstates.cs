/*
 * Fetches the portfolio estates into the hierarchy repository, which Observe reads. Refresh is
 * started from the constructor without being awaited, so the first value arrives only after that
 * request ends.
 */
using System;
using Cysharp.Threading.Tasks;
using Domain.Contracts;
using Domain.Entities;

namespace Domain.UseCases.EstateCases
{
  /// <summary>
  /// The public portfolio's estates; got from the server when this is created and on Refresh.
  /// </summary>
  public class GetPortfolioEstates
  {
    private readonly IServerApi server;
    private readonly IHierarchyRepository hierarchy;

    public GetPortfolioEstates(IServerApi server, IHierarchyRepository hierarchy)
    {
      this.server = server;
      this.hierarchy = hierarchy;
      Refresh();
    }

    public IObservable<Either<GetPortfolioEstatesProblem, Estate[]>> Observe() => hierarchy.ObservePortfolioEstates();

    public async UniTask Refresh()
    {
      var either = await server.GetPortfolioEstates();
      // A failed request is stored as Left Network wrapping the exception, so observers see the
      // failure rather than nothing.
      if (either.TryGetRight(out var estates))
        hierarchy.SetPortfolioEstatesUnsync(Either<GetPortfolioEstatesProblem, Estate[]>.From(estates));
      else if (either.TryGetLeft(out var e))
        hierarchy.SetPortfolioEstatesUnsync(
          Either<GetPortfolioEstatesProblem, Estate[]>.From(new GetPortfolioEstatesProblem.Network(e)));
    }
  }
}
