/*
 * Guard helpers that throw ArgumentException, with or without a message, when a condition is
 * false. The bool overloads take a condition the caller has already evaluated. The Func<bool>
 * overloads invoke the delegate once, inside That.
 */
using System;
using System.Runtime.CompilerServices;
using Common.Annotations;

namespace Common.Util
{
    public static class Require
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void That(bool predicate)
        {
            if (!predicate)
            {
                throw new ArgumentException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void That(bool predicate, [NotNull] string errorMessage)
        {
            if (!predicate)
            {
                throw new ArgumentException(errorMessage);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void That([NotNull] Func<bool> predicate)
        {
            // A null delegate fails here with NullReferenceException rather than
            // ArgumentException.
            if (!predicate())
            {
                throw new ArgumentException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void That([NotNull] Func<bool> predicate, [NotNull] string errorMessage)
        {
            if (!predicate())
            {
                throw new ArgumentException(errorMessage);
            }
        }
    }
}
