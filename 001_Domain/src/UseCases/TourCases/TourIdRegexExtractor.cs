using System.Text.RegularExpressions;
using Domain.Entities;

namespace Domain.UseCases.TourCases
{
  /// <summary>
  /// Finds a tour id in a typed text or link: the number after "tour/", "tour=", "id=" and the
  /// like, else a number standing alone.
  /// </summary>
  public class TourIdRegexExtractor
  {
    private static readonly Regex LinkId = new Regex(@"(?:tours?|id)\s*[/=:#]\s*(\d+)", RegexOptions.IgnoreCase);
    private static readonly Regex LoneNumber = new Regex(@"(?<![\w.])(\d+)(?![\w.])");

    public Either<TourIdRegexExtractorProblem, int> Execute(string text)
    {
      if (!string.IsNullOrWhiteSpace(text))
      {
        var match = LinkId.Match(text);
        if (!match.Success) match = LoneNumber.Match(text);
        if (match.Success && int.TryParse(match.Groups[1].Value, out var id))
          return Either<TourIdRegexExtractorProblem, int>.From(id);
      }

      return Either<TourIdRegexExtractorProblem, int>.From(new TourIdRegexExtractorProblem(text));
    }
  }
}
