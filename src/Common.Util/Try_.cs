/*
 * Generic counterpart of Try that also exposes Value; the setters are protected, so only derived
 * types fill these properties in.
 */
using System;

namespace Common.Util
{
    public abstract class Try<TResult>
    {
        public bool IsSuccess { get; protected set; }

        public bool IsFailure { get; protected set; }

        public Exception Error { get; protected set; }

        public TResult Value { get; protected set; }
    }
}
