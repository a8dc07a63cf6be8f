/*
 * Turns a delegate call into a result value: To runs the work once and returns a Success if it
 * returns normally, or a Failure holding whatever exception it threw.
 */
using System;
using System.Runtime.CompilerServices;
using Common.Annotations;
using Common.Types;

namespace Common.Util
{
    public abstract class Try
    {
        public bool IsSuccess { get; protected set; }

        public bool IsFailure { get; protected set; }

        public Exception Error { get; protected set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static Try To([NotNull] Action work)
        {
            try
            {
                // Every exception type is caught below, so nothing thrown by work reaches the
                // caller of To.
                work();
                return new Success();
            }
            catch (Exception error)
            {
                return new Failure(error);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static Try<TResult> To<TResult>([NotNull] Func<TResult> work)
        {
            try
            {
                // work() runs before Success is built, so if it throws, no Success is ever
                // created.
                return new Success<TResult>(work());
            }
            catch (Exception error)
            {
                return new Failure<TResult>(error);
            }
        }
    }
}
