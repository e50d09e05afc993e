/*
 * Tests offline tour storage by driving the folder interactor on a test host and reading each
 * tour's persistence status back from the tours repository. Each test signs in, lists an estate so
 * its tours are in the repository, and then downloads, pauses, cancels, updates or deletes. It
 * waits with host.Until for the status to change. A tour's files are found from its cache linker
 * records joined to the cache root, so checks that files exist or are gone depend on those
 * records. Tests that stop the server, swap its data folder or publish a new version put it back
 * in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Domain.Contracts;
using Domain.Contracts.Cache;
using Domain.Entities;
using Domain.UseCases.AuthCases;
using Domain.UseCases.CoreCases;
using UiKit.Block;
using UiKit.CamBox;
using UiKit.Folder;
using UniRx;
using UnityEngine;
using Xunit;
using Status = Domain.Entities.TourPersistenceStatus;

namespace Tests
{
    /// <summary>
    /// Offline tours through the folder's calls: download, pause and resume, cancel, update,
    /// delete, and downloads going on after a restart. Anna's estates: 11 (tours 101, 102, which
    /// share files/shared/logo.png) and 12 (tour 103, with a newer version to publish).
    /// </summary>
    public class OfflineTests
    {
        [Fact]
        public void Download_ShowsProgress_StaysOfflineAfterRestart_AndLaunchesWithoutServer()
        {
            // SignedIn lists estate 11 before it returns, so tour 101's badge is already in the
            // repository when its status is read.
            using var host = SignedIn(11);
            // Progress subscribes before the download starts, so every Downloading status is
            // collected, the early ones included.
            var progress = Progress(host, 101);
            host.Resolve<IFolderInteractor>().DownloadTour(101);
            Assert.True(host.Until(() => StatusOf(host, 101) is Status.Offline));
            // At least one Downloading value must lie strictly between zero and the tour size, so
            // progress was reported partway through and not only at the end.
            Assert.Contains(progress, d => d.DownloadedBytes > 0 && d.DownloadedBytes < d.TourSizeInBytes);
            Assert.All(FilesOf(host, 101), path => Assert.True(File.Exists(path)));

            // Reading Offline after the restart shows that the status comes back from stored state
            // and was not only held in memory.
            host.Restart();
            var offline = Assert.IsType<Status.Offline>(StatusOf(host, 101));
            // With the server down, the launch can only succeed from the cache; the finally block
            // starts the server again for later tests.
            TestHost.StopServer();
            try
            {
                var launched = host.Resolve<GetLaunchedTour>();
                TourLaunchStatus last = null;
                launched.Observe().Subscribe(s => last = s);
                CamBoxState.TransactionState camBox = null;
                // The field keeps only transaction states; any other kind of cam box state sets it
                // to null through the as cast.
                host.Resolve<CamBoxInteractor>().ObserveState.Subscribe(s => camBox = s as CamBoxState.TransactionState);
                host.Find<App.Ui.Navigator.LobbyNavigator>().LaunchTour(Badge(host, 101));
                // The wait also ends on NothingIsHappening, so a launch that fails stops at the
                // IsType check below instead of waiting out the timeout.
                Assert.True(host.Until(() => last is TourLaunchStatus.Playing || last is TourLaunchStatus.NothingIsHappening));
                // The resolution being played must equal the one stored in the Offline status,
                // which shows the cached textures were used.
                Assert.Equal(offline.TexturesResolution, Assert.IsType<TourLaunchStatus.Playing>(last).Resolution);
                // Played from the cache, the camera box clears without a move.
                Assert.True(host.Until(() => camBox.From == CamBoxState.CamBoxEnum.Black && camBox.To == CamBoxState.CamBoxEnum.Clear));
            }
            finally
            {
                TestHost.StartServer();
            }
        }

        [Fact]
        public void Pause_StopsAndKeepsProgress_ResumeGoesOn_CancelRemovesTheFiles()
        {
            using var host = SignedIn(11);
            var logs = new List<string>();
            // Collects the text of every Unity log message, so the test can check what was logged
            // around the cancel.
            Application.LogCallback log = (text, _, _) => logs.Add(text);
            Application.logMessageReceived += log;
            var folder = host.Resolve<IFolderInteractor>();
            var progress = Progress(host, 101);
            folder.DownloadTour(101);
            // Waits until some bytes have arrived, so the pause interrupts a transfer that is
            // actually running.
            Assert.True(host.Until(() => progress.Any(d => d.DownloadedBytes > 0)));
            folder.PauseTour(101);
            // After a pause the status returns to Online and keeps the byte count it had reached.
            var paused = Assert.IsType<Status.Online>(StatusOf(host, 101));
            Assert.True(paused.DownloadedBytes > 0);
            // The byte count stays the same over 30 frames, which shows the pause really stopped
            // the transfer.
            host.Frames(30);
            Assert.Equal(paused.DownloadedBytes, StatusOf(host, 101).DownloadedBytes);

            // Cancelled before any tour's meta was kept.
            var cancelled = Progress(host, 102);
            folder.DownloadTour(102);
            Assert.True(host.Until(() => cancelled.Any(d => d.DownloadedBytes > 0)));
            folder.CancelAndDeleteTour(102);
            host.Frames(30);
            // The handler is removed before the check, so only messages logged up to this point
            // count.
            Application.logMessageReceived -= log;
            Assert.DoesNotContain(logs, l => l.Contains("удаления"));
            // The cancel sets the counted bytes back to zero and removes the tour's linked
            // records, so FilesOf returns an empty list.
            Assert.Equal(0, Assert.IsType<Status.Online>(StatusOf(host, 102)).DownloadedBytes);
            Assert.Empty(FilesOf(host, 102));

            // Clearing the list keeps only the resumed download's reports. One of them must equal
            // the paused count, which shows the download went on from there and did not start
            // again at zero.
            progress.Clear();
            folder.DownloadTour(101);
            Assert.True(host.Until(() => StatusOf(host, 101) is Status.Offline));
            Assert.Contains(progress, d => d.DownloadedBytes == paused.DownloadedBytes);
        }

        [Fact]
        public void AMetaTheServerFailsToGive_IsAskedAgain_AMetaThatCantBeKept_EndsInCrash()
        {
            using var host = SignedIn(11);
            var folder = host.Resolve<IFolderInteractor>();
            var logs = new List<string>();
            Application.LogCallback log = (text, _, _) => logs.Add(text);
            Application.logMessageReceived += log;
            // The in-process test server; its data folder is swapped here and put back in the
            // finally block.
            var server = ToursServer.Server.Current;
            var data = server.DataFolder;
            // A folder without the metas: the files are served, the meta is not found.
            server.DataFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tour-tests", "no-meta")).FullName;
            try
            {
                folder.DownloadTour(101);
                // The id is matched with a space on each side, so a log line about some other tour
                // whose id contains 101 does not count.
                Assert.True(host.Until(() => logs.Any(l => l.StartsWith("Downloading") && l.Contains(" 101 "))));
            }
            finally
            {
                // Once the real data folder is back, the next request for the meta succeeds and
                // the download can finish as Offline.
                server.DataFolder = data;
                Application.logMessageReceived -= log;
            }
            Assert.True(host.Until(() => StatusOf(host, 101) is Status.Offline));

            // A folder in the place of the meta's file: the download ends in Crash, its files removed.
            Directory.CreateDirectory(Path.Combine(AppPath.Local, "meta", "102.json"));
            folder.DownloadTour(102);
            // The wait accepts either Crash or Online. The ten frames after it let any passing
            // status settle, so the final status must be Crash.
            Assert.True(host.Until(() => StatusOf(host, 102) is Status.Crash or Status.Online));
            host.Frames(10);
            Assert.IsType<Status.Crash>(StatusOf(host, 102));
            Assert.Empty(FilesOf(host, 102));
            // Tour 101's files stay in place even though they include the logo it shares with 102.
            Assert.All(FilesOf(host, 101), path => Assert.True(File.Exists(path)));
        }

        [Fact]
        public void DeprecatedTour_Updates_ToTheServersNewFiles()
        {
            using var host = SignedIn(12);
            var folder = host.Resolve<IFolderInteractor>();
            folder.DownloadTour(103);
            Assert.True(host.Until(() => StatusOf(host, 103) is Status.Offline));
            // Records pano_2's recorded size and path before the update, for comparison
            // afterwards.
            var before = Pano2(host);
            try
            {
                // The new version changes pano_2 (its size) and keeps the other files.
                ToursServer.Server.Current.PublishNewVersion(103);
                // Listing the estate again lets the repository see the newer version and mark the
                // tour Deprecated.
                ListTours(host, 12);
                Assert.IsType<Status.Deprecated>(StatusOf(host, 103));

                folder.UpdateTour(103);
                Assert.True(host.Until(() => StatusOf(host, 103) is Status.Offline));
                // The badge's update date must now come from the new version.
                Assert.Equal(2026, Badge(host, 103).Updated.Year);
                var after = Pano2(host);
                Assert.NotEqual(before.size, after.size);
                // The file on disk must have the newly recorded size, so the old file was really
                // replaced.
                Assert.Equal(after.size, new FileInfo(after.path).Length);
                Assert.All(FilesOf(host, 103), path => Assert.True(File.Exists(path)));
            }
            finally
            {
                // Reload puts the server's published data back, so other tests see the original
                // version.
                ToursServer.Server.Current.Reload();
            }
        }

        [Fact]
        public void Delete_RemovesTheFiles_KeepsOneSharedWithAnotherOfflineTour_UnderTheBlock()
        {
            using var host = SignedIn(11);
            var folder = host.Resolve<IFolderInteractor>();
            folder.DownloadTour(101);
            folder.DownloadTour(102);
            Assert.True(host.Until(() => StatusOf(host, 101) is Status.Offline && StatusOf(host, 102) is Status.Offline));
            var own = FilesOf(host, 101);
            // Assert.Single requires exactly one file shared between the two tours' file lists.
            var shared = own.Intersect(FilesOf(host, 102)).ToArray();
            Assert.Single(shared);
            var blocks = new List<bool>();
            // Records the Show flag of every non-null block state. The wait below needs a true
            // followed by a final false, so the block was shown during the delete and hidden
            // afterwards.
            host.Resolve<BlockPresenter>().State.Where(s => s != null).Subscribe(s => blocks.Add(s.Show));

            folder.DeleteTour(101);
            Assert.True(host.Until(() => blocks.LastOrDefault() == false && blocks.Contains(true)));
            Assert.Equal(0, Assert.IsType<Status.Online>(StatusOf(host, 101)).DownloadedBytes);
            // Every file of the tour except the shared one must be gone; the shared file stays
            // because tour 102 still links it.
            Assert.All(own.Except(shared), path => Assert.False(File.Exists(path)));
            Assert.True(File.Exists(shared[0]));
            Assert.IsType<Status.Offline>(StatusOf(host, 102));
            // Its kept meta goes too, so a launch takes the server's.
            Assert.Null(host.Resolve<ITourMetaRepository>().GetMetaForTour(101));
        }

        [Fact]
        public void DownloadCutOffByQuit_GoesOnAtTheNextStart()
        {
            // remember: true keeps the credentials across the restart, so the next start can
            // resume the download without signing in again.
            using var host = SignedIn(11, remember: true);
            var progress = Progress(host, 101);
            host.Resolve<IFolderInteractor>().DownloadTour(101);
            Assert.True(host.Until(() => progress.Any(d => d.DownloadedBytes > 0)));

            host.Restart();
            // Straight after the restart the status is not Online, so the interrupted download was
            // taken up again and not dropped.
            Assert.IsNotType<Status.Online>(StatusOf(host, 101));
            Assert.True(host.Until(() => StatusOf(host, 101) is Status.Offline));
            Assert.All(FilesOf(host, 101), path => Assert.True(File.Exists(path)));
        }

        /// <summary>
        /// Starts a host and signs in with the test account. It then waits until the credentials
        /// repository holds a Right value and lists the estate. The caller owns the returned host
        /// and disposes of it.
        /// </summary>
        private static TestHost SignedIn(int estateId, bool remember = false)
        {
            var host = TestHost.Start();
            host.Resolve<Login>().Execute("anna@example.com", "anna-pass", remember);
            Assert.True(host.Until(() => host.Resolve<ICredentialsRepository>().Get() is RightEither<Exception, Credentials>));
            ListTours(host, estateId);
            return host;
        }

        private static void ListTours(TestHost host, int estateId)
        {
            var listed = false;
            // Any value the observable emits marks the estate as listed.
            host.Resolve<IFolderInteractor>().GetToursOfEstateAsObservable(estateId).Subscribe(_ => listed = true);
            Assert.True(host.Until(() => listed));
        }

        private static TourBadge Badge(TestHost host, int tourId)
        {
            // The badge is set only if a Right value arrives while Subscribe runs; otherwise
            // default is returned.
            var badge = default(TourBadge);
            host.Resolve<IToursRepository>().GetTour(tourId).Take(1).WhereRight().Subscribe(b => badge = b);
            return badge;
        }

        private static Status StatusOf(TestHost host, int tourId) => Badge(host, tourId).PersistenceStatus;

        /// <summary>
        /// The subscription stays open for the rest of the test, so the list keeps growing as
        /// Downloading statuses arrive and the caller reads it while waiting.
        /// </summary>
        private static List<Status.Downloading> Progress(TestHost host, int tourId)
        {
            var list = new List<Status.Downloading>();
            host.Resolve<IToursRepository>().GetTour(tourId).WhereRight()
                .Subscribe(b => { if (b.PersistenceStatus is Status.Downloading d) list.Add(d); });
            return list;
        }

        private static (int size, string path) Pano2(TestHost host)
        {
            // Takes the on-disk path from tour 103's linked record and the size from its tour
            // cache record. Single throws unless exactly one pano_2.jpg entry exists in each.
            var record = host.Resolve<ICacheLinker>().GetLinkedRecords(103).Single(r => r.Id.EndsWith("pano_2.jpg"));
            return (host.Resolve<ITourCacheRecord>().Get(103).Single(f => f.Url.EndsWith("pano_2.jpg")).Size,
                Path.Combine(AppPath.Cache, record.Destination));
        }

        /// <summary>
        /// Turns each linked record's destination into an absolute path under the cache root; a
        /// tour with no records gives an empty array.
        /// </summary>
        private static string[] FilesOf(TestHost host, int tourId) =>
            host.Resolve<ICacheLinker>().GetLinkedRecords(tourId).Select(r => Path.Combine(AppPath.Cache, r.Destination)).ToArray();
    }
}
