/*
 * Mutable value holding one estate's id, title, tour count, preview and creation text, with
 * field-by-field equality.
 */
namespace Domain.Entities
{
    /// <summary>
    /// Недвижимость пользователя, детализирует In.Estate, хранит инвентарный id дома.
    /// </summary>
    public struct Estate
    {
        public Estate(int id, string title, int tourCount, string preview, string created)
        {
            Id = id;
            Title = title;
            TourCount = tourCount;
            Preview = preview;
            Created = created;
        }

        public int Id { get; set; }

        public string Title { get; set; }

        public int TourCount { get; set; }

        public string Preview { get; set; }
        
        /// <summary>
        /// Kept as the raw string and never parsed into a date.
        /// </summary>
        public string Created { get; set; }

        public override string ToString()
        {
            return string.Format("Estate : {0} | {1} | {2} | {3} | {4}", Id, Title, TourCount, Preview, Created);
        }

        /// <summary>
        /// Equal only to another boxed Estate whose five properties all match. Strings compare by
        /// value, so two separately built estates with identical data are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (obj.GetType() != typeof(Estate)) return false;
            var otherEstate = (Estate) obj;
            
            if (otherEstate.Id != Id) return false;
            if (otherEstate.Title != Title) return false;
            if (otherEstate.TourCount != TourCount) return false;
            if (otherEstate.Preview != Preview) return false;
            if (otherEstate.Created != Created) return false;
            return true;
        }
    }
}
