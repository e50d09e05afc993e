using System;
using UniRx;

namespace Domain.Entities
{
    public static class EitherObservableExtensions
    {
        /// <summary>
        /// The right values only; lefts are dropped.
        /// </summary>
        public static IObservable<TR> WhereRight<TL, TR>(this IObservable<Either<TL, TR>> source)
        {
            return source.Where(either => either is RightEither<TL, TR>)
                .Select(either => ((RightEither<TL, TR>) either).Value);
        }
    }
}
