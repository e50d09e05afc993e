/*
 * Immutable set of files for one tour at one resolution. The total size is a long, while each
 * TourFile.Size is an int.
 */
namespace Domain.Entities
{
    /// <summary>
    /// Список файлов для тура
    /// </summary>
    public class TourFiles
    {
        public readonly int Id;
        public readonly int Resolution;
        public readonly TourFile[] Files;
        public readonly long TotalSize;

        public TourFiles(int id, int resolution, TourFile[] files, long totalSize)
        {
            Id = id;
            Resolution = resolution;
            Files = files;
            TotalSize = totalSize;
        }
    }
}
