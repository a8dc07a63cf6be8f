/*
 * A Try<TValue> success result that sets IsSuccess and keeps the supplied value as Value.
 */
using System.Runtime.CompilerServices;
using Common.Util;

namespace Common.Types {
    public sealed class Success<TValue> : Try<TValue> {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Success(TValue result) {

            IsSuccess = true;
            Value = result;
        }
    }
}
