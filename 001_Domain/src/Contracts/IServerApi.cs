using System;
using Cysharp.Threading.Tasks;
using Domain.Entities;

namespace Domain.Contracts
{
    /// <summary>
    /// The tours server. Calls answering an Either give failures as Left: NetworkException (no
    /// connection), HttpException (an error status), MessageException (the server's own message).
    /// Calls without an Either throw those exceptions.
    /// </summary>
    public interface IServerApi
    {
        /// <summary>
        /// Every sign-in's result: the credentials, or Left (a refusal is a MessageException).
        /// </summary>
        IObservable<Either<Exception, Credentials>> ObserveLogin { get; }

        /// <summary>
        /// Sends the sign-in; the answer comes on ObserveLogin. remember gives Credentials.Persistent.
        /// </summary>
        void Login(string login, string password, bool remember);

        UniTask<Either<Exception, Estate[]>> GetUserEstates(Credentials credentials);

        UniTask<Either<Exception, Estate[]>> GetPortfolioEstates();

        /// <summary>
        /// The tours of an estate; a portfolio estate needs no credentials.
        /// </summary>
        UniTask<Either<Exception, TourBadge[]>> GetToursOfEstate(int estateId, Credentials? credentials);

        /// <summary>
        /// The tour's files for a texture resolution; their Url is absolute (GetFile takes it).
        /// </summary>
        UniTask<Either<Exception, TourFiles>> GetFilesOfTour(int tourId, int resolution, Credentials? credentials);

        UniTask<Either<Exception, TourMeta>> GetMetaOfTour(int tourId, Credentials? credentials);

        /// <summary>
        /// The bytes at an absolute address of the server (a TourFile.Url, a tour's asset); throws.
        /// </summary>
        UniTask<byte[]> GetFile(string url, Credentials? credentials);

        /// <summary>
        /// The server's update; Right null when there is none.
        /// </summary>
        UniTask<Either<Exception, UpdateInfo?>> GetUpdateInfo();

        /// <summary>
        /// Records a shadow (finish options) invoice for a tour; throws.
        /// </summary>
        UniTask SendInvoice(int tourId, ShadowInvoice invoice, Credentials? credentials);
    }
}
