/*
 * Wraps a value in an IOption: a null reference gives None, and anything else gives Some.
 */
using System.Runtime.CompilerServices;
using Common.Annotations;

namespace Common.Util
{
    public static class Option
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static Contracts.IOption<TValue> Create<TValue>([CanBeNull] TValue value)
        {
            // Value types skip the null check and always become Some, so 0 gives Some(0).
            if (typeof (TValue).IsValueType)
            {
                return new Types.Some<TValue>(value);
            }

            return value == null ? new Types.None<TValue>() : new Types.Some<TValue>(value);
        }
    }
}
