/*
 * Shows one tour badge and turns its button clicks into BadgeViewTypeClick messages on the
 * inherited subject. BindTourStatusBadge sets the status text and which buttons are visible from
 * the tour's persistence status. The click methods read that visibility back through Allowed, so
 * the status decides both what is shown and what a click may send. Unbind forgets the tour, which
 * blocks every click until the next bind.
 */
using Domain.Entities;
using TMPro;
using UnityEngine;

namespace UiKit.BadgesComponents
{
    /// <summary>
    /// Tour badge: title, persistence status with progress, and the menu of the clicks that the
    /// status allows (each button is shown only when allowed, and its click method checks that).
    /// </summary>
    public class TourBadgeView : BadgeView
    {
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private TextMeshProUGUI status;
        [SerializeField] private GameObject launchButton;
        [SerializeField] private GameObject downloadButton;
        [SerializeField] private GameObject deleteButton;
        [SerializeField] private GameObject cancelButton;
        [SerializeField] private GameObject pauseButton;
        [SerializeField] private GameObject resumeButton;
        [SerializeField] private GameObject updateButton;

        /// <summary>
        /// Null until bound and again after Unbind; launch sends the whole badge from here.
        /// </summary>
        private TourBadge? tour;

        public override void Bind(IBindPayload data)
        {
            // Other payload types are ignored, and the badge stays as it was.
            if (data is TourBadgeBindPayload payload)
            {
                Id = payload.Model.Id;
                title.text = payload.Model.Title;
                BindTourStatusBadge(payload.Model);
            }
        }

        public override void Unbind()
        {
            tour = null;
            title.text = string.Empty;
            status.text = string.Empty;
        }

        public void BindTourStatusBadge(TourBadge badge)
        {
            tour = badge;
            var persistenceStatus = badge.PersistenceStatus;
            // Paused means Online with bytes already downloaded, for example 300 of 1000.
            var paused = persistenceStatus is TourPersistenceStatus.Online online && online.DownloadedBytes > 0;
            // The first arm catches a paused Online tour; an Online tour with nothing downloaded
            // falls to the default Online text.
            status.text = persistenceStatus switch
            {
                TourPersistenceStatus.Online o when paused => R.StatusPaused.Localized(Percent(o.DownloadedBytes, o.TourSizeInBytes)),
                TourPersistenceStatus.Order => R.StatusQueued.Localized(),
                TourPersistenceStatus.Downloading d => R.StatusDownloading.Localized(Percent(d.DownloadedBytes, d.TourSizeInBytes)),
                TourPersistenceStatus.Offline => R.StatusOffline.Localized(),
                TourPersistenceStatus.Deprecated => R.StatusDeprecated.Localized(),
                TourPersistenceStatus.Crash => R.StatusCrash.Localized(),
                _ => R.StatusOnline.Localized()
            };
            // Stored means Offline or Deprecated; both can be launched and deleted, and only a
            // Deprecated tour can be updated.
            var stored = persistenceStatus is TourPersistenceStatus.Offline or TourPersistenceStatus.Deprecated;
            // Example: Online with 0 bytes shows launch and download; Online with 300 bytes shows
            // launch, delete and resume; Downloading shows cancel and pause.
            launchButton.SetActive(persistenceStatus is TourPersistenceStatus.Online || stored);
            downloadButton.SetActive(persistenceStatus is TourPersistenceStatus.Online && !paused);
            deleteButton.SetActive(stored || paused || persistenceStatus is TourPersistenceStatus.Crash);
            cancelButton.SetActive(persistenceStatus is TourPersistenceStatus.Order or TourPersistenceStatus.Downloading);
            pauseButton.SetActive(persistenceStatus is TourPersistenceStatus.Downloading);
            resumeButton.SetActive(paused);
            updateButton.SetActive(persistenceStatus is TourPersistenceStatus.Deprecated);
        }

        public void ClickLaunch()
        {
            // Launch needs the whole badge, so it reads tour.Value, which Allowed has just
            // checked; the other clicks send only Id.
            if (Allowed(launchButton)) subject.OnNext(new BadgeViewTypeClick.LaunchTour(tour.Value));
        }

        public void ClickDownload()
        {
            if (Allowed(downloadButton)) subject.OnNext(new BadgeViewTypeClick.DownloadTour(Id));
        }

        public void ClickDelete()
        {
            if (Allowed(deleteButton)) subject.OnNext(new BadgeViewTypeClick.DeleteTour(Id));
        }

        public void ClickCancel()
        {
            if (Allowed(cancelButton)) subject.OnNext(new BadgeViewTypeClick.CancelAndDeleteTour(Id));
        }

        public void ClickPause()
        {
            if (Allowed(pauseButton)) subject.OnNext(new BadgeViewTypeClick.PauseTour(Id));
        }

        public void ClickResume()
        {
            if (Allowed(resumeButton)) subject.OnNext(new BadgeViewTypeClick.ResumeTour(Id));
        }

        public void ClickUpdate()
        {
            if (Allowed(updateButton)) subject.OnNext(new BadgeViewTypeClick.UpdateTour(Id));
        }

        /// <summary>
        /// Unbind leaves the buttons as they were, so the tour check is what blocks clicks on an
        /// unbound badge.
        /// </summary>
        private bool Allowed(GameObject button) => tour.HasValue && button.activeSelf;

        /// <summary>
        /// Whole percent, rounded down: 250 of 1000 gives 25, and a zero or negative size gives 0
        /// instead of dividing by zero.
        /// </summary>
        private static long Percent(long downloaded, long size) => size > 0 ? downloaded * 100 / size : 0;
    }
}
