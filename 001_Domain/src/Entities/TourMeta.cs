/*
 * Immutable wrapper around a single string value set in the constructor.
 */
namespace Domain.Entities
{
    public class TourMeta
    {
        public readonly string Value;

        public TourMeta(string value)
        {
            Value = value;
        }
    }
}
