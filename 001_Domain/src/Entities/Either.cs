/*
 * Two-case result type: a value is either a LeftEither holding T or a RightEither holding TR,
 * created through From and read with Match or the TryGet methods.
 */
using System;

namespace Domain.Entities
{
    public abstract class Either<T, TR>
    {
        /// <summary>
        /// Calls only the handler for the case this instance is; the other handler is never
        /// invoked.
        /// </summary>
        public void Match(Action<T> leftMatch, Action<TR> rightMatch)
        {
            if (this is LeftEither<T, TR> leftEither)
                leftMatch(leftEither.Value);
            if (this is RightEither<T, TR> rightEither)
                rightMatch(rightEither.Value);
        }

        /// <summary>
        /// The argument's type picks the case. If T and TR are the same type, the two overloads are
        /// ambiguous at compile time.
        /// </summary>
        public static Either<T, TR> From(T value) => new LeftEither<T, TR>(value);
        public static Either<T, TR> From(TR value) => new RightEither<T, TR>(value);

        /// <summary>
        /// On a LeftEither this returns false and sets value to default(TR).
        /// </summary>
        public bool TryGetRight(out TR value)
        {
            if (this is RightEither<T, TR> rightEither)
            {
                value = rightEither.Value;
                return true;
            }
            value = default;
            return false;
        }

        public bool TryGetLeft(out T value)

        {
            if (this is LeftEither<T, TR> leftEither)
            {
                value = leftEither.Value;
                return true;
            }
            value = default;
            return false;
        }  
        
        
    }
}
