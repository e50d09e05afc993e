namespace Domain.Entities
{
    /// <summary>
    /// No tour id was found in the text.
    /// </summary>
    public class TourIdRegexExtractorProblem
    {
        public readonly string Text;

        public TourIdRegexExtractorProblem(string text)
        {
            Text = text;
        }
    }
}
