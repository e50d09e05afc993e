using Cysharp.Threading.Tasks;
using Domain.Contracts;
using Domain.Entities;

namespace Domain.UseCases.UpdateCases
{
  /// <summary>
  /// Asks the server for a newer version of the app: Right null when there is none.
  /// </summary>
  public class CheckUpdate
  {
    private readonly IServerApi server;

    public CheckUpdate(IServerApi server)
    {
      this.server = server;
    }

    public async UniTask<Either<CheckUpdateProblem, UpdateInfo?>> Execute()
    {
      var either = await server.GetUpdateInfo();
      if (either.TryGetRight(out var info))
        return new RightEither<CheckUpdateProblem, UpdateInfo?>(info);
      either.TryGetLeft(out var e);
      return new LeftEither<CheckUpdateProblem, UpdateInfo?>(new CheckUpdateProblem(e));
    }
  }
}
