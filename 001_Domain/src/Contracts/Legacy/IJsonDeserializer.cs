/*
 * Turns a JSON text into a value of type T.
 */
namespace Domain.Contracts.Legacy
{
    public interface IJsonDeserializer<T>
    {
        T Deserialize(string json);
    }
}
