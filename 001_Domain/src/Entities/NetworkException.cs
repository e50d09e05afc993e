/*
 * Exception for connection-level failures from either UnityWebRequest or HttpClient. Only the
 * UnityWebRequest constructor records uri; the other leaves it null.
 */
using System;
using System.Net.Http;
using UnityEngine.Networking;

namespace Domain.Entities
{
    /// <summary>
    /// Исключение проблем с сетью
    /// </summary>
    public class NetworkException : Exception
    {
        public Uri uri;

        public NetworkException(UnityWebRequest uwr) : base(uwr.error)
        {
            uri = uwr.uri;
        }
        
        public NetworkException(HttpRequestException ex) : base(ex.Message)
        {
        }
    }
}
