/*
 * Tests promises from Do.Async and Promises.CreateFor. Callbacks registered before and after
 * completion both see the outcome, none is lost when registered while the work finishes, and a
 * settled promise throws InvalidAsynchronousStateException when settled again.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Common.Concurrent;
using Common.Contracts;
using Common.Util;
using Xunit;

namespace SoftwareUpdater.Tests
{
    public class PromiseTests
    {
        [Fact]
        public void AsyncValueReachesCallbacksBeforeAndAfterCompletion()
        {
            ManualResetEventSlim gate = new ManualResetEventSlim();
            ManualResetEventSlim done = new ManualResetEventSlim();
            int before = 0;
            int after = 0;

            IPromise<int> promise = Do.Async(() => { gate.Wait(); return 7; }, ApartmentState.STA);
            // Registered while the gate still holds the work, so this covers a callback attached
            // before completion; the later OnSuccess covers one attached after.
            promise.OnSuccess(value => { before = value; done.Set(); });
            gate.Set();

            Assert.True(done.Wait(10000));
            promise.OnSuccess(value => after = value);
            Assert.Equal(7, before);
            Assert.Equal(7, after);
        }

        [Fact]
        public void FailingWorkReachesCallbacksBeforeAndAfterCompletion()
        {
            ManualResetEventSlim done = new ManualResetEventSlim();
            Exception before = null;
            Try after = null;

            IPromise promise = Promises.CreateFor(() => { throw new InvalidOperationException("boom"); });
            promise.OnFailure(error => { before = error; done.Set(); });
            // Resolve settles the promise with the thrown exception, and OnComplete later exposes
            // that same exception object as Error.
            promise.Resolve();

            Assert.True(done.Wait(10000));
            promise.OnComplete(result => after = result);
            Assert.Equal("boom", before.Message);
            Assert.Same(before, after.Error);
        }

        [Fact]
        public void CallbacksRegisteredWhileTheWorkCompletesAreAllCalled()
        {
            // The race between completion and registration depends on timing, so it is repeated
            // for 100 rounds; opening the gate at the 100th registration lets the work finish
            // while thousands of registrations are still being added.
            for (int round = 0; round < 100; round++)
            {
                ManualResetEventSlim gate = new ManualResetEventSlim();
                int calls = 0;
                IPromise<int> promise = Do.Async(() => { gate.Wait(); return 1; });
                for (int i = 0; i < 20000; i++)
                {
                    if (i == 100)
                    {
                        gate.Set();
                    }

                    promise.OnSuccess(value => Interlocked.Increment(ref calls));
                }

                // Callbacks may run on other threads, so this polls with Volatile.Read until all
                // 20000 increments are seen or the timeout fails the round.
                ServerFixture.WaitUntil(() => Volatile.Read(ref calls) == 20000, "round " + round + " lost a callback");
            }
        }

        [Fact]
        public void SettledPromiseRefusesToBeSettledAgain()
        {
            int value = 0;
            IPromise<int> succeeded = Promises.CreateFor(() => 1);
            succeeded.OnSuccess(result => value = result);
            // Succeed(3) settles with 3 instead of the function's 1, as the value check shows.
            succeeded.Succeed(3);

            Exception error = null;
            IPromise failed = Promises.CreateFor(() => { });
            failed.OnFailure(result => error = result);
            failed.Fail(new InvalidOperationException("failed"));

            Assert.Equal(3, value);
            Assert.Equal("failed", error.Message);
            // Once settled, whether by Succeed or Fail, the promise throws on any further Fail,
            // Resolve or Succeed.
            Assert.Throws<InvalidAsynchronousStateException>(() => succeeded.Fail(new Exception()));
            Assert.Throws<InvalidAsynchronousStateException>(() => succeeded.Resolve());
            Assert.Throws<InvalidAsynchronousStateException>(() => failed.Succeed());
        }
    }
}
