/*
 * Left case of Either. Equality and hash code use only the held value through the default
 * comparer, so a RightEither holding the same value is never equal.
 */
using System.Collections.Generic;

namespace Domain.Entities
{
    public class LeftEither<T, TR> : Either<T, TR>
    {
        public readonly T Value;

        public LeftEither(T value)
        {
            Value = value;
        }

        public override bool Equals(object obj)
        {
            return obj is LeftEither<T, TR> either && Equals(either);
        }

        protected bool Equals(LeftEither<T, TR> other)
        {
            return EqualityComparer<T>.Default.Equals(Value, other.Value);
        }

        public override int GetHashCode() => EqualityComparer<T>.Default.GetHashCode(Value);
    }
}
