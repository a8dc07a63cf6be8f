/*
 * Runs delegates either directly through Try.To or through promises from Concurrent.Promises,
 * created in a chosen apartment state. The Serial overloads run every delegate one after another
 * inside a single promise body, so their results keep the input order. The Parallel overloads
 * build one inner promise per delegate inside an outer promise and resolve each one. They then
 * count completions with an interlocked counter and spin until that count reaches zero before
 * returning what was gathered. Each Serial and Parallel overload snapshots its input with ToList
 * before any promise is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Common.Annotations;
using Common.Contracts;
using Common.Extensions;

namespace Common.Util {
    public static class Do {
        /// <summary>
        /// NoInlining appears on every member and keeps each method as its own stack frame rather
        /// than letting the JIT fold it into callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static Try Sync([NotNull] Action work) {
            // The outcome of the action comes back as the Try that Try.To produces, with no
            // promise involved.
            return Try.To(work);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static Try<TResult> Sync<TResult>([NotNull] Func<TResult> work) {
            return Try.To(work);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static IPromise Async([NotNull] Action work, ApartmentState state = ApartmentState.MTA) {
            // The apartment state is passed through unchanged, and MTA applies when the caller
            // omits it.
            return Concurrent.Promises.Do(work, state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static IPromise<TResult> Async<TResult>([NotNull] Func<TResult> work,
                                                       ApartmentState state = ApartmentState.MTA) {
            return Concurrent.Promises.Do(work, state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static IPromise<Dictionary<TIdentifier, Try>> Serial<TIdentifier>([NotNull] IDictionary<TIdentifier, Action> actions,
                                                                                 ApartmentState state = ApartmentState.MTA) {
            // The pairs are snapshotted at call time, so edits to the caller's dictionary after
            // this returns do not change which actions the promise runs.
            var actionsCopy = actions.ToList();
            // Inside one promise body the actions run in enumeration order, each through Try.To.
            // The keys come from the source dictionary, so ToDictionary meets no duplicate.
            return Concurrent.Promises.Do(
                Lambda.Create(() => actionsCopy.Select(kvp => new KeyValuePair<TIdentifier, Try>(kvp.Key, Try.To(kvp.Value)))
                    .ToDictionary(kvp => kvp.Key,
                        kvp => kvp.Value)),
                state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static IPromise<IEnumerable<Try>> Serial([NotNull] IEnumerable<Action> actions,
                                                        ApartmentState state = ApartmentState.MTA) {
            var actionsCopy = actions.ToList();
            // ToList forces every Try.To call to happen inside the promise body. Without it Select
            // would stay lazy, and the actions would run only when, and each time, the caller
            // enumerates the result.
            return Concurrent.Promises.Do(Lambda.Create(() => actionsCopy.Select(action => Try.To(action))
                .ToList()
                .AsEnumerable()),
                state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static IPromise<Dictionary<TIdentifier, Try<TResult>>> Serial<TIdentifier, TResult>([NotNull] IDictionary<TIdentifier, Func<TResult>> functions,
                                                                                                   ApartmentState state = ApartmentState.MTA) {
            var functionsCopy = functions.ToList();
            // Same ordered, keyed run as the action overload above, but each Try<TResult> also
            // carries the function's return value.
            return Concurrent.Promises.Do(
                Lambda.Create(() => functionsCopy.Select(kvp => new KeyValuePair<TIdentifier, Try<TResult>>(kvp.Key, Try.To(kvp.Value)))
                    .ToDictionary(kvp => kvp.Key,
                        kvp => kvp.Value)),
                state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static IPromise<IEnumerable<Try<TResult>>> Serial<TResult>([NotNull] IEnumerable<Func<TResult>> functions,
                                                                          ApartmentState state = ApartmentState.MTA) {
            var functionsCopy = functions.ToList();
            // ToList again makes the functions run once, in order, within the promise rather than
            // on later enumeration.
            return Concurrent.Promises.Do(Lambda.Create(() => functionsCopy.Select(func => Try.To(func))
                .ToList()
                .AsEnumerable()),
                state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static IPromise<IEnumerable<Try>> Parallel([NotNull] IEnumerable<Action> actions,
                                                          ApartmentState state = ApartmentState.MTA) {
            var actionsCopy = actions.ToList();
            // This Select is lazy, so CreateFor is called for each action only when the foreach
            // inside the promise body enumerates it, which happens once.
            var promises = actionsCopy.Select(action => Concurrent.Promises.CreateFor(action, state));
            return Concurrent.Promises.Do(Lambda.Create(() => {
                var results = new List<Try>();
                // The counter tracks unfinished inner promises. With three actions it starts at 3,
                // each completion callback lowers it by one, and the wait below ends at 0. With no
                // actions it starts at 0, the loop is skipped, and an empty sequence is returned.
                var numActions = actionsCopy.Count;
                foreach (var promise in promises) {
                    // The completion handler is attached before Resolve is called on the same
                    // promise. The lock serialises Add because completions may arrive from other
                    // threads, so results end up in completion order rather than input order.
                    promise.OnComplete(r => {
                        lock (results) {
                            results.Add(r);
                        }

                        Interlocked.Decrement(ref numActions);
                    });
                    promise.Resolve();
                }

                // The loop spins on a volatile read until every callback has decremented the
                // counter, so the list is fully populated before it is returned.
                while (Volatile.Read(ref numActions) > 0) {
                }

                return results.AsEnumerable();
            }),
                state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static IPromise<IEnumerable<Try<TResult>>> Parallel<TResult>([NotNull] IEnumerable<Func<TResult>> functions,
                                                                            ApartmentState state = ApartmentState.MTA) {
            var functionsCopy = functions.ToList();
            // CreateFor runs lazily per function, exactly as in the action overload above.
            var promises = functionsCopy.Select(function => Concurrent.Promises.CreateFor(function, state));
            return Concurrent.Promises.Do(Lambda.Create(() => {
                var results = new List<Try<TResult>>();
                // The count starts at the number of functions, and zero inputs return an empty
                // sequence at once.
                var numActions = functionsCopy.Count;
                foreach (var promise in promises) {
                    promise.OnComplete(r => {
                        lock (results) {
                            results.Add(r);
                        }

                        Interlocked.Decrement(ref numActions);
                    });
                    promise.Resolve();
                }

                while (Volatile.Read(ref numActions) > 0) {
                }

                return results.AsEnumerable();
            }),
                state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static IPromise<Dictionary<TIdentifier, Try>> Parallel<TIdentifier>([NotNull] Dictionary<TIdentifier, Action> actions,
                                                                                   ApartmentState state = ApartmentState.MTA) {
            var actionsCopy = actions.ToList();
            // Each inner promise yields its key paired with the Try.To outcome, so a result can be
            // matched back to its key whatever order the promises finish in.
            var promises = actionsCopy.Select(kvp => Concurrent.Promises.CreateFor(() => new KeyValuePair<TIdentifier, Try>(kvp.Key,
                Try.To(kvp.Value)),
                state));
            return Concurrent.Promises.Do(Lambda.Create(() => {
                var results = new Dictionary<TIdentifier, Try>();
                var numActions = actionsCopy.Count;
                foreach (var promise in promises) {
                    // The success handler records the pair and then counts down. Keys are unique
                    // in the source dictionary, so Add meets no duplicate.
                    promise.OnSuccess(r => {
                        lock (results) {
                            results.Add(r.Key, r.Value);
                        }

                        Interlocked.Decrement(ref numActions);
                    });
                    promise.Resolve();
                }

                while (Volatile.Read(ref numActions) > 0) {
                }

                // A new dictionary is built from the collected pairs, and that copy is what the
                // outer promise returns.
                return results.Select(r => new KeyValuePair<TIdentifier, Try>(r.Key, r.Value))
                    .ToDictionary(kvp => kvp.Key,
                        kvp => kvp.Value);
            }),
                state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static IPromise<Dictionary<TIdentifier, Try<TResult>>> Parallel<TIdentifier, TResult>([NotNull] Dictionary<TIdentifier, Func<TResult>> functions,
                                                                                                     ApartmentState state = ApartmentState.MTA) {
            var functionsCopy = functions.ToList();
            // The keyed function variant pairs each key with its Try<TResult> inside the inner
            // promise.
            var promises = functionsCopy.Select(kvp => Concurrent.Promises.CreateFor(() => new KeyValuePair<TIdentifier, Try<TResult>>(kvp.Key,
                Try.To(kvp.Value)),
                state));
            return Concurrent.Promises.Do(Lambda.Create(() => {
                var results = new Dictionary<TIdentifier, Try<TResult>>();
                var numActions = functionsCopy.Count;
                foreach (var promise in promises) {
                    // Additions to the shared dictionary are made under its lock, and the shared
                    // countdown is lowered with Interlocked.
                    promise.OnSuccess(r => {
                        lock (results) {
                            results.Add(r.Key, r.Value);
                        }

                        Interlocked.Decrement(ref numActions);
                    });
                    promise.Resolve();
                }

                // The loop waits until every key's success handler has run before copying the
                // dictionary.
                while (Volatile.Read(ref numActions) > 0) {
                }

                return results.Select(r => new KeyValuePair<TIdentifier, Try<TResult>>(r.Key, r.Value))
                    .ToDictionary(kvp => kvp.Key,
                        kvp => kvp.Value);
            }),
                state);
        }
    }
}
