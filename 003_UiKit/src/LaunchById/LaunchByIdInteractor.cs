/*
 * Delegates to the tour id extractor use case, which gives either the id found in the text or the
 * extractor's problem.
 */
using Domain.Entities;
using Domain.UseCases.TourCases;

namespace UiKit.LaunchById
{
    public class LaunchByIdInteractor : ILaunchByIdInteractor
    {
        private readonly TourIdRegexExtractor extractor;

        public LaunchByIdInteractor(TourIdRegexExtractor extractor)
        {
            this.extractor = extractor;
        }

        public Either<TourIdRegexExtractorProblem, int> GetTourId(string inputText) => extractor.Execute(inputText);
    }
}
