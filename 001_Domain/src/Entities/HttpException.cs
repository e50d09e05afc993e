/*
 * Wraps a failed UnityWebRequest, using its error text as the message and keeping its status code
 * and request address.
 */
using System;
using UnityEngine.Networking;


namespace Domain.Entities
{
    /// <summary>
    ///     Исключение работы HTTP
    /// </summary>
    public class HttpException : Exception
    {
        public long responseCode;
        public Uri uri;

        public HttpException(UnityWebRequest uwr) : base(uwr.error)
        {
            responseCode = uwr.responseCode;
            uri = uwr.uri;
        }
    }
}
