using System.Threading;

namespace Domain.UseCases.CoreCases
{
  /// <summary>
  /// Token is given to each launch; Cancel cancels the launches that hold it and makes a fresh one
  /// for the next.
  /// </summary>
  public class CancelLaunchTour
  {
    private CancellationTokenSource source = new CancellationTokenSource();

    public CancellationToken Token => source.Token;

    public void Cancel()
    {
      source.Cancel();
      source = new CancellationTokenSource();
    }
  }
}
