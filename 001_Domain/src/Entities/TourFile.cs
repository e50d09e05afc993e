/*
 * Mutable description of one tour file: id, remote and local address, size and state.
 */
namespace Domain.Entities
{
    /// <summary>
    /// Список файлов для тура
    /// </summary>
    public struct TourFile
    {
        public TourFile(int id, string url, int size, int state)
        {
            Id = id;
            Url = url;
            Size = size;
            State = state;
            LocalUrl = string.Empty;
        }

        public TourFile(int id, string url, string localUrl, int size, int state)
        {
            Id = id;
            Url = url;
            LocalUrl = localUrl;
            Size = size;
            State = state;
        }

        public int Id { get; set; }

        public TourFile(int id, string url)
        {
            Id = id;
            Url = url;
            Size = 0;
            State = 0;
            LocalUrl = string.Empty;
        }

        public string Url { get; set; }
        public string LocalUrl { get; set; }

        public int Size { get; set; }

        public int State { get; set; }

        /// <summary>
        /// A struct constructor must assign every field, so this = default first zeroes them all.
        /// Here Id stays 0 and LocalUrl stays null, unlike the constructors without localUrl, which
        /// set LocalUrl to an empty string.
        /// </summary>
        public TourFile(string url)
        {
            this = default;
            Url = url;
            Size = 0;
            State = 0;
        }
    }
}
