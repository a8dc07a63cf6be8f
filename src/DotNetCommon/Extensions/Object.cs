/*
 * Adds a null check to any object as an extension method.
 */
using System.Runtime.CompilerServices;

using Common.Annotations;

namespace Common.Extensions {
    public static class ObjectExtensions {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNotNull([CanBeNull] this object obj) {
            return obj != null;
        }
    }
}
