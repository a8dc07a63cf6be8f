/*
 * Returns the given delegate unchanged, which lets a lambda be written where a delegate type must
 * be inferred, such as var f = Lambda.Create(() => 5) giving a Func<int>.
 */
using System;
using System.Runtime.CompilerServices;
using Common.Annotations;

namespace Common.Util
{
    public static class Lambda
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static Action Create([NotNull] Action action)
        {
            return action;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static Func<TResult> Create<TResult>([NotNull] Func<TResult> function)
        {
            return function;
        }
    }
}
