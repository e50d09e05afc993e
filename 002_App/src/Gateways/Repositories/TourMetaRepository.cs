/*
 * Stores each offline tour's meta text as a separate file named by the tour id.
 */
using System.IO;
using Domain.Contracts;
using Domain.Entities;

namespace App.Gateways.Repositories
{
    /// <summary>
    /// The meta text of each offline tour in meta/&lt;id&gt;.json under AppPath.Local.
    /// </summary>
    public class TourMetaRepository : ITourMetaRepository
    {
        private static string PathOf(int tourId) => Path.Combine(AppPath.Local, "meta", tourId + ".json");

        /// <summary>
        /// Creates the meta folder if needed and overwrites any earlier text for the tour.
        /// </summary>
        public void SetMetaForTour(int tourId, TourMeta meta)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(tourId)));
            File.WriteAllText(PathOf(tourId), meta.Value);
        }

        /// <summary>
        /// Returns null when the tour has no file.
        /// </summary>
        public TourMeta GetMetaForTour(int tourId)
            => File.Exists(PathOf(tourId)) ? new TourMeta(File.ReadAllText(PathOf(tourId))) : null;

        /// <summary>
        /// Removing a tour that has no file does nothing.
        /// </summary>
        public void RemoveMetaForTour(int tourId) { if (File.Exists(PathOf(tourId))) File.Delete(PathOf(tourId)); }
    }
}
