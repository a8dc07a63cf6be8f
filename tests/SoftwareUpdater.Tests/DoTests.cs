/*
 * Checks that Do.Serial and Do.Parallel, over lists and dictionaries of actions and functions,
 * return one Try per item and keep a throwing item as a failure without losing the rest. Items
 * that wait on _gate cannot finish until Result has registered its callback and opened the gate,
 * so each callback is attached while its promise is still pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common.Contracts;
using Common.Util;
using Xunit;

namespace SoftwareUpdater.Tests
{
    // Do.Parallel holds a slot of the runner while it waits for its items, so these run one at a time.
    public class DoTests
    {
        /// <summary>
        /// Shared by every gated item in a test; Result opens it and then closes it again, so the
        /// next Do call in the same test starts behind a closed gate.
        /// </summary>
        private readonly ManualResetEventSlim _gate = new ManualResetEventSlim();

        [Fact]
        public void SerialKeepsAFailingItemInItsPlace()
        {
            IEnumerable<Try> actions = Result(Do.Serial(new List<Action> { () => _gate.Wait(), Throw, () => { } }));
            IEnumerable<Try<int>> functions = Result(Do.Serial(new List<Func<int>> { Gated(1), () => Throw<int>(), () => 3 }));
            Dictionary<string, Try> actionsById = Result(Do.Serial(new Dictionary<string, Action> { { "a", () => _gate.Wait() }, { "b", Throw } }));
            Dictionary<string, Try<int>> functionsById = Result(Do.Serial(new Dictionary<string, Func<int>> { { "a", Gated(1) }, { "b", () => Throw<int>() } }));

            // Serial results keep input order, so the failing second item sits at position 1, and
            // its Value reads as 0 next to the 1 and 3 of the successes.
            Assert.Equal(new[] { false, true, false }, actions.Select(r => r.IsFailure));
            Assert.Equal(new[] { false, true, false }, functions.Select(r => r.IsFailure));
            Assert.Equal(new[] { 1, 0, 3 }, functions.Select(r => r.Value));
            Assert.True(actionsById["a"].IsSuccess && actionsById["b"].IsFailure);
            Assert.Equal(1, functionsById["a"].Value);
            Assert.Equal("item failed", functionsById["b"].Error.Message);
        }

        [Fact]
        public void ParallelRunsEveryItemAndKeepsTheFailingOne()
        {
            IEnumerable<Try> actions = Result(Do.Parallel(new List<Action> { () => _gate.Wait(), Throw, () => { } }));
            IEnumerable<Try<int>> functions = Result(Do.Parallel(new List<Func<int>> { Gated(1), () => Throw<int>(), () => 3 }));
            Dictionary<string, Try> actionsById = Result(Do.Parallel(new Dictionary<string, Action> { { "a", () => _gate.Wait() }, { "b", Throw } }));
            Dictionary<string, Try<int>> functionsById = Result(Do.Parallel(new Dictionary<string, Func<int>> { { "a", Gated(1) }, { "b", () => Throw<int>() } }));

            // Parallel gives no order, so these checks count failures and sort the successful
            // values instead of comparing positions.
            Assert.Equal(1, actions.Count(r => r.IsFailure));
            Assert.Equal(3, actions.Count());
            Assert.Equal(new[] { 1, 3 }, functions.Where(r => r.IsSuccess).Select(r => r.Value).OrderBy(v => v));
            Assert.Equal("item failed", functions.Single(r => r.IsFailure).Error.Message);
            Assert.True(actionsById["a"].IsSuccess && actionsById["b"].IsFailure);
            Assert.Equal(1, functionsById["a"].Value);
            Assert.True(functionsById["b"].IsFailure);
        }

        private Func<int> Gated(int value)
        {
            // Blocks until Result opens the gate, which keeps the promise pending while its
            // callback is registered.
            return () => { _gate.Wait(); return value; };
        }

        /// <summary>
        /// Void form of Throw&lt;TResult&gt;, usable as an Action; the int type argument does not
        /// matter because the call never returns.
        /// </summary>
        private static void Throw()
        {
            Throw<int>();
        }

        private static TResult Throw<TResult>()
        {
            throw new InvalidOperationException("item failed");
        }

        // Registers before the gated work may finish, then lets it finish.
        private TResult Result<TResult>(IPromise<TResult> promise)
        {
            ManualResetEventSlim done = new ManualResetEventSlim();
            Try<TResult> result = null;
            promise.OnComplete(r => { result = r; done.Set(); });
            _gate.Set();
            // Waits at most ten seconds so a lost completion fails the test instead of hanging;
            // result.Value unwraps the Try to the collection of per-item Trys.
            Assert.True(done.Wait(10000));
            _gate.Reset();
            return result.Value;
        }
    }
}
