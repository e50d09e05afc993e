using System.Collections.Generic;
using System.Linq;
using Domain.Entities;
using UiKit.Base;
using UiKit.Folder;
using UniRx;

namespace UiKit.DownloadManager
{
    /// <summary>
    /// Follows every tour's badge and keeps those that are queued, downloading, paused, stored or
    /// crashed; the badge clicks go to the folder interactor's download use cases.
    /// </summary>
    public class DownloadManagerPresenter : Presenter<DownloadManagerState, DownloadManagerIntent, IFolderInteractor>
    {
        private readonly Dictionary<int, TourBadge> tours = new Dictionary<int, TourBadge>();

        public DownloadManagerPresenter(IFolderInteractor interactor) : base(interactor)
        {
        }

        /// <summary>
        /// A tour with anything on disk or on the way: every status but Online with nothing
        /// downloaded.
        /// </summary>
        public static bool IsStored(TourBadge tour) =>
            !(tour.PersistenceStatus is TourPersistenceStatus.Online online && online.DownloadedBytes == 0);

        protected override void Bind()
        {
            SetState(new DownloadManagerState(new TourBadge[0]));
            interactor.ObserveAvailableToursChanges().Subscribe(change =>
            {
                change.Match(unavailable => tours.Remove(unavailable.TourId), tour => tours[tour.Id] = tour);
                SetState(new DownloadManagerState(tours.Values.Where(IsStored).OrderBy(tour => tour.Id).ToArray()));
            });
            intents.Where(intent => intent is DownloadManagerIntent.TourClick)
                .Select(intent => ((DownloadManagerIntent.TourClick)intent).Click)
                .Subscribe(click => FolderPresenter.ApplyTourClick(interactor, click));
        }
    }
}
