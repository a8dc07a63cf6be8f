/*
 * Adds IsFalse to bool as a readable negation; for example, true.IsFalse() returns false.
 */
using System.Runtime.CompilerServices;

namespace Common.Extensions {
    public static class BoolExtensions {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFalse(this bool value) {
            return !value;
        }
    }
}
