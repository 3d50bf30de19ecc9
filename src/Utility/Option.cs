using System;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// A value that may be absent. An option that holds null still has a value.
    /// </summary>
    public class Option<T>
    {
        private readonly T value;

        public Option()
        {
        }

        public Option(T value)
        {
            this.value = value;
            HasValue = true;
        }

        public static Option<T> None
        {
            get { return new Option<T>(); }
        }

        public bool HasValue { get; private set; }

        public T Value
        {
            get
            {
                if (!HasValue)
                    throw new InvalidOperationException("The option has no value.");
                return value;
            }
        }

        /// <summary>
        /// The value, or the default of T when there is none.
        /// </summary>
        public T ValueOrDefault
        {
            get { return HasValue ? value : default(T); }
        }

        /// <summary>
        /// The function applied to the value; no value when there is none.
        /// </summary>
        public Option<TResult> Select<TResult>(Func<T, TResult> func)
        {
            return HasValue ? new Option<TResult>(func(value)) : new Option<TResult>();
        }

        public override string ToString()
        {
            return HasValue ? "Some(" + value + ")" : "None";
        }
    }

    public static class Option
    {
        public static Option<T> New<T>(T value)
        {
            return new Option<T>(value);
        }

        public static Option<T> Empty<T>()
        {
            return new Option<T>();
        }

        /// <summary>
        /// The value when the condition holds, otherwise no value.
        /// </summary>
        public static Option<T> Conditionally<T>(bool condition, T value)
        {
            return condition ? new Option<T>(value) : new Option<T>();
        }
    }
}
