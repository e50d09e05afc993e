/*
 * Immutable user identity and session token, with an expiry that is either given directly or
 * parsed from text.
 */
using System;

namespace Domain.Entities
{
    /// <summary>
    /// Учетные данные пользователя, используемые для идентификации.
    /// </summary>
    public struct Credentials 
    {
        public readonly string Token;
        public readonly string Name;
        public readonly int Id;
        public readonly bool Persistent;
        public readonly string Email;
        public readonly DateTime Expires;


        public Credentials(int id, string email, string name, string token, DateTime expires, bool persistent)
        {
            Id = id;
            Email = email;
            Name = name;
            Token = token;
            Persistent = persistent;
            Expires = expires;
        }

        /// <summary>
        /// A null or empty expires string gives a fixed far-future expiry. Any other text goes
        /// through DateTime.Parse with the current culture and throws FormatException if it cannot
        /// be read.
        /// </summary>
        public Credentials(int id, string email, string name, string token, string expires, bool persistent)
        {
            Id = id;
            Email = email;
            Name = name;
            Token = token;
            Persistent = persistent;

            if (String.IsNullOrEmpty(expires)) Expires = new DateTime(3000, 1, 1);
            else
                Expires = DateTime.Parse(expires);
        }

        /// <summary>
        /// Joins name and token with a separator; e.g. Name "N" and Token "t" give "N | t".
        /// </summary>
        public override string ToString()
        {
            return Name + " | " + Token;
        }
    }
}
