/*
 * Extension methods that branch on a Try or Try<T> result by its IsFailure flag. Failure callbacks
 * receive the Error exception, and generic success callbacks receive Value. Match picks one of two
 * callbacks, OnSuccess and OnFailure run one callback or nothing, and OnComplete hands the whole
 * result on whatever the outcome. None of them return anything, so each call ends a chain.
 */
using System;
using System.Runtime.CompilerServices;

using Common.Annotations;
using Common.Util;

namespace Common.Extensions {
    public static class TryExtensions {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Match([NotNull] this Try result, [NotNull] Action<Exception> runWhenError, [NotNull] Action runWhenNoError) {
            // Only IsFailure is checked, so any result where it is false takes the success branch,
            // whatever IsSuccess holds.
            if (result.IsFailure) {
                runWhenError(result.Error);
            }
            else {
                runWhenNoError();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Match<TResult>([NotNull] this Try<TResult> result, [NotNull] Action<Exception> runWhenError, [NotNull] Action<TResult> runWhenNoError) {
            if (result.IsFailure) {
                runWhenError(result.Error);
            }
            else {
                runWhenNoError(result.Value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnComplete([NotNull] this Try result, [NotNull] Action<Try> nextWork) {
            // Runs unconditionally, so nextWork must inspect IsFailure itself.
            nextWork(result);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnComplete<TResult>([NotNull] this Try<TResult> result, [NotNull] Action<Try<TResult>> nextWork) {
            nextWork(result);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnSuccess([NotNull] this Try result, [NotNull] Action nextWork) {
            // A failed result skips nextWork silently, and nothing tells the caller it was
            // skipped.
            if (result.IsFailure) {
                return;
            }

            nextWork();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnSuccess<TResult>([NotNull] this Try<TResult> result, [NotNull] Action<TResult> nextWork) {
            if (result.IsFailure) {
                return;
            }

            nextWork(result.Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnFailure([NotNull] this Try result, [NotNull] Action<Exception> nextWork) {
            // Results that are not failures are ignored here.
            if (result.IsFailure) {
                nextWork(result.Error);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnFailure<TResult>([NotNull] this Try<TResult> result, [NotNull] Action<Exception> nextWork) {
            if (result.IsFailure) {
                nextWork(result.Error);
            }
        }
    }
}
