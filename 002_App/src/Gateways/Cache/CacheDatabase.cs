/*
 * Keeps a dictionary from normalised address to CacheRecord, loaded once from cache_records.json
 * through CacheFiles. The whole dictionary is rewritten on each Add or Remove that changes it.
 * Callers turn an address into a key with RecordId, and into a file name inside AppPath.Cache with
 * DestinationFor. The Uri-based Has and Get look up by AbsoluteUri, which is the same key RecordId
 * produces for an absolute address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Cysharp.Threading.Tasks;
using Domain.Contracts.Cache;
using Domain.Entities;

namespace App.Gateways.Cache
{
    /// <summary>
    /// Records of the files in AppPath.Cache, keyed by the file's address; also reads a cached
    /// file's bytes by its address.
    /// </summary>
    public class CacheDatabase : ICacheDatabase, ICache<Uri, byte[]>
    {
        private const string FileName = "cache_records.json";

        private readonly Dictionary<string, CacheRecord> records;

        public CacheDatabase()
        {
            records = CacheFiles.Load<Dictionary<string, CacheRecord>>(FileName);
        }

        /// <summary>
        /// An absolute address is normalised to AbsoluteUri, so two spellings of the same address
        /// share one key. Any other string is used unchanged as the key.
        /// </summary>
        public static string RecordId(string url) =>
            Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.AbsoluteUri : url;

        /// <summary>
        /// A file name made from the address, with the address's extension.
        /// </summary>
        public static string DestinationFor(string recordId) =>
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(recordId)))
            + Path.GetExtension(Uri.TryCreate(recordId, UriKind.Absolute, out var uri) ? uri.AbsolutePath : recordId);

        public bool TryGet(string recordId, out CacheRecord record) => records.TryGetValue(recordId, out record);

        public void Add(CacheRecord record)
        {
            // Replaces any earlier record that has the same Id.
            records[record.Id] = record;
            CacheFiles.Save(FileName, records);
        }

        public void Remove(string recordId)
        {
            // Writes the file only when a record was actually removed.
            if (records.Remove(recordId)) CacheFiles.Save(FileName, records);
        }

        /// <summary>
        /// A record whose file has been deleted from disk counts as missing.
        /// </summary>
        public bool Has(Uri key) =>
            records.TryGetValue(key.AbsoluteUri, out var record) && File.Exists(Path.Combine(AppPath.Cache, record.Destination));

        /// <summary>
        /// There is no await inside, so the file is read synchronously. The result is null when Has
        /// fails.
        /// </summary>
        public async UniTask<byte[]> Get(Uri key) =>
            Has(key) ? File.ReadAllBytes(Path.Combine(AppPath.Cache, records[key.AbsoluteUri].Destination)) : null;
    }
}
