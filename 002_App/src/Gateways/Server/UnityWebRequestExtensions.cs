using Domain.Entities;
using UnityEngine.Networking;

namespace App.Gateways.Server
{
    public static class UnityWebRequestExtensions
    {
        /// <summary>
        /// HttpException for an error status (400 and up), NetworkException when no answer came.
        /// </summary>
        public static void ThrowIfError(this UnityWebRequest uwr)
        {
            if (uwr.responseCode >= 400) throw new HttpException(uwr);
            if (uwr.responseCode <= 0 || !string.IsNullOrEmpty(uwr.error)) throw new NetworkException(uwr);
        }
    }
}
