/*
 * Serves a tour asset's bytes by URI: from the cache when the cache has that URI, else by
 * downloading it through the server API. Has only reports on the cache, so it can be true while
 * Get would still reach the network.
 */
using System;
using Core.DefaultBehaviours;
using Cysharp.Threading.Tasks;
using Domain.Contracts;
using Domain.Contracts.Cache;
using Domain.Entities;
using Domain.UseCases.AuthCases;

namespace SharedGateways.Core
{
    /// <summary>
    /// A tour's asset from the cache when a download put it there, else from the server.
    /// </summary>
    public class CacheSupportAssetAccessor : IAssetAccessor, IAssetCache
    {
        private readonly ICache<Uri, byte[]> cache;
        private readonly IServerApi server;
        private readonly GetCredentials getCredentials;

        public CacheSupportAssetAccessor(ICache<Uri, byte[]> cache, IServerApi server, GetCredentials getCredentials)
        {
            this.cache = cache;
            this.server = server;
            this.getCredentials = getCredentials;
        }

        public bool Has(Uri uri) => cache.Has(uri);

        public async UniTask<byte[]> Get(Uri uri)
        {
            if (cache.Has(uri))
                return await cache.Get(uri);
            // A download is sent with the current credentials when GetCredentials holds a right,
            // else anonymously. The downloaded bytes are not stored in the cache here.
            return await server.GetFile(uri.AbsoluteUri, getCredentials.Get().TryGetRight(out var credentials) ? credentials : (Credentials?)null);
        }
    }
}
