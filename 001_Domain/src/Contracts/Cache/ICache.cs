using Cysharp.Threading.Tasks;

namespace Domain.Contracts.Cache
{
    /// <summary>
    /// Values kept on disk under a key, e.g. the bytes of a downloaded file under its address.
    /// </summary>
    public interface ICache<TKey, TValue>
    {
        bool Has(TKey key);

        UniTask<TValue> Get(TKey key);
    }
}
