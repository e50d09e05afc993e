/*
 * Extracts a tour id from input text, or returns a TourIdRegexExtractorProblem.
 */
using Domain.Entities;
using UiKit.Base;

namespace UiKit.LaunchById
{
    public interface ILaunchByIdInteractor : IInteractor
    {
        Either<TourIdRegexExtractorProblem, int> GetTourId(string inputText);
    }
}
