/*
 * Holds the current credentials, or the failure in their place, in a BehaviorSubject seeded from
 * disk. Observers get the latest value on subscribe and then every Set. Set writes the file for
 * persistent credentials and deletes it for anything else, before the new value is published, so
 * the file and the subject agree once observers are told.
 */
using System;
using System.IO;
using Domain.Contracts;
using Domain.Entities;
using Newtonsoft.Json;
using UniRx;

namespace App.Gateways.Repositories
{
    /// <summary>
    /// The credentials in memory, and in credentials.json under AppPath.Local only when the user
    /// asked to be remembered (Credentials.Persistent); read back at start unless expired.
    /// </summary>
    public class CredentialsRepository : ICredentialsRepository
    {
        /// <summary>
        /// Computed on each access from AppPath.Local.
        /// </summary>
        private static string FilePath => Path.Combine(AppPath.Local, "credentials.json");

        private readonly BehaviorSubject<Either<Exception, Credentials>> credentials;

        public CredentialsRepository()
        {
            // Seeded at construction, so Get already returns a value before the first Set.
            credentials = new BehaviorSubject<Either<Exception, Credentials>>(Load());
        }

        public IObservable<Either<Exception, Credentials>> Observe() => credentials;

        public Either<Exception, Credentials> Get() => credentials.Value;

        public void Set(Either<Exception, Credentials> value)
        {
            if (value.TryGetRight(out var c) && c.Persistent)
            {
                Directory.CreateDirectory(AppPath.Local);
                // Only these five fields are stored; the Persistent flag is not written.
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(
                    new Stored { Id = c.Id, Email = c.Email, Name = c.Name, Token = c.Token, Expires = c.Expires }));
            }
            else if (File.Exists(FilePath))
            {
                // Logging out, a failure or non-persistent credentials all remove any remembered
                // file.
                File.Delete(FilePath);
            }

            credentials.OnNext(value);
        }

        private static Either<Exception, Credentials> Load()
        {
            try
            {
                if (File.Exists(FilePath))
                {
                    var s = JsonConvert.DeserializeObject<Stored>(File.ReadAllText(FilePath));
                    // Expired credentials are ignored, compared with local time. Credentials read
                    // back are marked persistent, because only persistent ones are ever written.
                    if (s != null && s.Expires > DateTime.Now)
                        return Either<Exception, Credentials>.From(new Credentials(s.Id, s.Email, s.Name, s.Token, s.Expires, true));
                }
            }
            catch (Exception e)
            {
                // An unreadable or malformed file is logged and then treated as if it did not
                // exist.
                UnityEngine.Debug.LogError($"CredentialsRepository :: Load : {e}");
            }

            // Returned when there is no file, the credentials have expired, or the read failed.
            return Either<Exception, Credentials>.From(new NoCredentials());
        }

        /// <summary>
        /// Holds the shape written to credentials.json.
        /// </summary>
        private class Stored
        {
            public int Id;
            public string Email;
            public string Name;
            public string Token;
            public DateTime Expires;
        }
    }
}
