/*
 * Wraps the tours server's HTTP API: each call builds a UnityWebRequest against a path resolved
 * under Cfg.ApiDomain, sends it through Send, and turns the reply into domain entities. Most
 * queries return an Either, where Try puts any network, HTTP or JSON failure on the left. GetFile
 * and SendInvoice throw instead. Login is fire-and-forget, and its outcome, success or failure, is
 * pushed onto the ObserveLogin stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Domain.Contracts;
using Domain.Entities;
using Newtonsoft.Json;
using UniRx;
using UnityEngine.Networking;

namespace App.Gateways.Server
{
    /// <summary>
    /// The tours server's API under Cfg.ApiDomain, over UnityWebRequest; the credentials' token goes
    /// in the Authorization header.
    /// </summary>
    public class ServerApi : IServerApi
    {
        /// <summary>
        /// A plain Subject has no replay, so a login result reaches only subscribers that were
        /// already listening when it was pushed.
        /// </summary>
        private readonly Subject<Either<Exception, Credentials>> login = new Subject<Either<Exception, Credentials>>();

        public IObservable<Either<Exception, Credentials>> ObserveLogin => login;

        public void Login(string login, string password, bool remember)
        {
            // Not awaited: the caller gets nothing back here and must watch ObserveLogin for the
            // outcome.
            LoginAsync(login, password, remember);
        }

        private async UniTask LoginAsync(string name, string password, bool remember)
        {
            Either<Exception, Credentials> result;
            try
            {
                var body = JsonConvert.SerializeObject(new { login = name, password });
                // Send swallows the send exception, so a request object always comes back and the
                // checks below decide what failed.
                var uwr = await Send(UnityWebRequest.Post(Url("login"), body, "application/json"), null);
                // A refusal whose body carries a non-empty message becomes a MessageException with
                // that text. Any other status of 400 or more falls through to the HttpException
                // from ThrowIfError.
                if (uwr.responseCode >= 400 && TryReadError(uwr.downloadHandler.text, out var error))
                    throw new MessageException(error);
                uwr.ThrowIfError();
                var answer = JsonConvert.DeserializeObject<LoginAnswer>(uwr.downloadHandler.text);
                // Remember is not sent to the server; it only rides along in the Credentials.
                result = Either<Exception, Credentials>.From(
                    new Credentials(answer.Id, answer.Email, answer.Name, answer.Token, answer.Expires, remember));
            }
            catch (Exception e)
            {
                result = Either<Exception, Credentials>.From(e);
            }

            // The single push of the outcome, reached on both the success and the failure path.
            login.OnNext(result);
        }

        public UniTask<Either<Exception, Estate[]>> GetUserEstates(Credentials credentials)
            => Try(() => GetJson<Estate[]>("estates", credentials));

        public UniTask<Either<Exception, Estate[]>> GetPortfolioEstates()
            => Try(() => GetJson<Estate[]>("portfolio", null));

        /// <summary>
        /// Each server tour becomes a badge with null in its fourth slot, and its other values are
        /// copied as they are.
        /// </summary>
        public UniTask<Either<Exception, TourBadge[]>> GetToursOfEstate(int estateId, Credentials? credentials)
            => Try(async () => (await GetJson<TourAnswer[]>($"estates/{estateId}/tours", credentials))
                .Select(t => new TourBadge(t.Id, t.Title, t.Preview, null, t.Updated)).ToArray());

        public UniTask<Either<Exception, TourFiles>> GetFilesOfTour(int tourId, int resolution, Credentials? credentials)
            => Try(async () =>
            {
                var answer = await GetJson<FilesAnswer>($"tours/{tourId}/files?resolution={resolution}", credentials);
                // Each file URL from the server goes through Url, so a relative path is resolved
                // against the API domain, while an absolute URL is kept as given.
                var files = answer.Files.Select(f => new TourFile(f.Id, Url(f.Url), f.Size, 0)).ToArray();
                // The sizes are summed as long, so several int-sized files can total more than
                // int.MaxValue without overflowing.
                return new TourFiles(tourId, resolution, files, files.Sum(f => (long) f.Size));
            });

        /// <summary>
        /// The meta is kept as raw response text; it is not parsed here.
        /// </summary>
        public UniTask<Either<Exception, TourMeta>> GetMetaOfTour(int tourId, Credentials? credentials)
            => Try(async () => new TourMeta((await Get($"tours/{tourId}/meta", credentials)).downloadHandler.text));

        /// <summary>
        /// Takes a full URL, not an API path, and throws on failure instead of returning an Either.
        /// </summary>
        public async UniTask<byte[]> GetFile(string url, Credentials? credentials)
        {
            var uwr = await Send(UnityWebRequest.Get(url), credentials);
            uwr.ThrowIfError();
            return uwr.downloadHandler.data;
        }

        public UniTask<Either<Exception, UpdateInfo?>> GetUpdateInfo()
            => Try(async () =>
            {
                var answer = await GetJson<UpdateAnswer>("update", null);
                // An empty body, or a reply without a link, means no update. That is a right
                // holding null, not an error.
                if (answer == null || string.IsNullOrEmpty(answer.Link)) return (UpdateInfo?) null;
                UpdateInfo.LocalizedText? message = answer.Message == null ? null : new UpdateInfo.LocalizedText(answer.Message);
                return new UpdateInfo(answer.Critical, message, answer.Link);
            });

        public async UniTask SendInvoice(int tourId, ShadowInvoice invoice, Credentials? credentials)
        {
            var body = JsonConvert.SerializeObject(invoice);
            var uwr = await Send(UnityWebRequest.Post(Url($"tours/{tourId}/invoices"), body, "application/json"), credentials);
            uwr.ThrowIfError();
        }

        /// <summary>
        /// Resolves the path with Uri's relative rules against the configured domain, which is read
        /// on every call.
        /// </summary>
        private static string Url(string path) => new Uri(new Uri(Cfg.ApiDomain.Value<string>()), path).ToString();

        private static async UniTask<T> GetJson<T>(string path, Credentials? credentials)
            => JsonConvert.DeserializeObject<T>((await Get(path, credentials)).downloadHandler.text);

        private static async UniTask<UnityWebRequest> Get(string path, Credentials? credentials)
        {
            var uwr = await Send(UnityWebRequest.Get(Url(path)), credentials);
            uwr.ThrowIfError();
            return uwr;
        }

        /// <summary>
        /// Sends and returns the request; failures are left for ThrowIfError to tell apart.
        /// </summary>
        private static async UniTask<UnityWebRequest> Send(UnityWebRequest uwr, Credentials? credentials)
        {
            // With no credentials the request goes out anonymously, with no Authorization header.
            if (credentials.HasValue) uwr.SetRequestHeader("Authorization", "Bearer " + credentials.Value.Token);
            try
            {
                await uwr.SendWebRequest();
            }
            catch (Exception)
            {
                // Told apart from the request itself by ThrowIfError.
            }

            return uwr;
        }

        /// <summary>
        /// Catches everything the request throws, whether from the network, an error status or
        /// deserialization, and returns it as a left.
        /// </summary>
        private static async UniTask<Either<Exception, T>> Try<T>(Func<UniTask<T>> request)
        {
            try
            {
                return Either<Exception, T>.From(await request());
            }
            catch (Exception e)
            {
                return Either<Exception, T>.From(e);
            }
        }

        /// <summary>
        /// Only a JsonException is treated as "no readable error". It returns true only when a
        /// non-empty message was parsed.
        /// </summary>
        private static bool TryReadError(string text, out VelvovexError error)
        {
            try
            {
                error = JsonConvert.DeserializeObject<VelvovexError>(text);
            }
            catch (JsonException)
            {
                error = null;
            }

            return !string.IsNullOrEmpty(error?.Message);
        }

        /// <summary>
        /// Response shapes for Json.NET, filled by field name. Json.NET matches those names
        /// case-insensitively, so lower-case JSON keys still fill them.
        /// </summary>
        private class LoginAnswer
        {
            public int Id;
            public string Email;
            public string Name;
            public string Token;
            public string Expires;
        }

        private class TourAnswer
        {
            public int Id;
            public string Title;
            public string Preview;
            public DateTime Updated;
        }

        private class FilesAnswer
        {
            public FileAnswer[] Files;
        }

        private class FileAnswer
        {
            public int Id;
            public string Url;
            public int Size;
        }

        private class UpdateAnswer
        {
            public bool Critical;
            public Dictionary<string, string> Message;
            public string Link;
        }
    }
}
