/*
 * Right case of Either. Equality and hash code use only the held TR value through the default
 * comparer, so it never equals a LeftEither, even one holding an equal value.
 */
using System.Collections.Generic;

namespace Domain.Entities
{
    public class RightEither<T, TR> : Either<T, TR>
    {
        public readonly TR Value;

        public RightEither(TR value)
        {
            Value = value;
        }

        public override bool Equals(object obj)
        {
            return obj is RightEither<T, TR> either && Equals(either);
        }

        protected bool Equals(RightEither<T, TR> other)
        {
            return EqualityComparer<TR>.Default.Equals(Value, other.Value);
        }

        public override int GetHashCode() => EqualityComparer<TR>.Default.GetHashCode(Value);
    }
}
