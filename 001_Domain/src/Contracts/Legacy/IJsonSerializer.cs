/*
 * Turns any object into its JSON text as a string.
 */
namespace Domain.Contracts.Legacy
{
    public interface IJsonSerializer
    {
        string Serialize(object value);
    }
}
