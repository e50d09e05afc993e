/*
 * Counts tours by keeping their ids in a set that is updated from each badge change; the count
 * becomes the state.
 */
using System.Collections.Generic;
using UiKit.Base;
using UiKit.DownloadManager;
using UniRx;

namespace UiKit.OpenDownloadManager
{
    public class OpenDownloadManagerPresenter : Presenter<OpenDownloadManagerState, OpenDownloadManagerIntent, IOpenDownloadManagerInteractor>
    {
        private readonly HashSet<int> stored = new HashSet<int>();

        public OpenDownloadManagerPresenter(IOpenDownloadManagerInteractor interactor) : base(interactor)
        {
        }

        protected override void Bind()
        {
            SetState(new OpenDownloadManagerState(0));
            interactor.ObserveAvailableToursChanges().Subscribe(change =>
            {
                // An unavailable tour leaves the set. A badge adds or removes its id according to
                // DownloadManagerPresenter.IsStored, and a repeated id counts only once.
                change.Match(unavailable => stored.Remove(unavailable.TourId), tour =>
                {
                    if (DownloadManagerPresenter.IsStored(tour)) stored.Add(tour.Id);
                    else stored.Remove(tour.Id);
                });
                // A new state is set only when the count actually changes.
                if (stored.Count != State.Value.Count)
                {
                    SetState(new OpenDownloadManagerState(stored.Count));
                }
            });
        }
    }
}
