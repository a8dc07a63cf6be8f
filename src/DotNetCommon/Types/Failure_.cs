using System;
using System.Runtime.CompilerServices;
using Common.Util;

namespace Common.Types {
    public sealed class Failure<T> : Try<T> {
        /// <summary>
        /// Creates a result failure.
        /// </summary>
        /// <param name="error">
        /// The failure error.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Failure(Exception error) {

            Error = error;
            IsFailure = true;
        }
    }
}
