using System;

namespace EltaTo.CollectionExtensions
{
    /// <summary>
    /// A value that may be missing. Some(null) is the missing value too; a repository that has
    /// nothing to say may hand back null in its place.
    /// </summary>
    public class Maybe<T>
    {
        private readonly T _value;

        private Maybe(T value)
        {
            _value = value;
            HasValue = value != null;
        }

        public static Maybe<T> Some(T value)
        {
            return new Maybe<T>(value);
        }

        public bool HasValue { get; }

        /// <summary>
        /// The value, or the type's default when there is none: callers test it against null.
        /// </summary>
        public T Value => _value;

        /// <summary>
        /// Runs the action on the value, only when there is one.
        /// </summary>
        public void Do(Action<T> action)
        {
            if (HasValue)
                action(_value);
        }
    }
}
