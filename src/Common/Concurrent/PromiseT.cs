/*
 * Generic counterpart of the action promise that carries a TResult: a constructor-built STA or MTA
 * future computes the value once Resolve starts it, and CheckResult records the Try and notifies
 * listeners. Fail and Succeed settle the promise by hand, and Succeed passes the supplied value to
 * success callbacks. All three callback lists and the stored result are guarded by _sync, so each
 * registration is handled either before or after settlement, never lost in between.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Common.Annotations;
using Common.Contracts;
using Common.Types;
using Common.Util;

namespace Common.Concurrent
{
	internal sealed class Promise<TResult> : IPromise<TResult>
	{
        private readonly List<Action<Try<TResult>>> _onCompleteCallbacks;
        private readonly List<Action<Exception>> _onFailureCallbacks;
        private readonly List<Action<TResult>> _onSuccessCallbacks;
        private readonly IFuture<TResult> _worker;
        private bool _isResolved;
        /// <summary>
        /// Null until settled; success callbacks read Value from it and failure callbacks read
        /// Error.
        /// </summary>
        private Try<TResult> _result;
        private readonly object _sync = new object();

        internal Promise(Func<TResult> work, System.Threading.ApartmentState apartmentState = System.Threading.ApartmentState.MTA)
		{
            _onCompleteCallbacks = new List<Action<Try<TResult>>>();
            _onFailureCallbacks = new List<Action<Exception>>();
            _onSuccessCallbacks = new List<Action<TResult>>();

			_worker = apartmentState == System.Threading.ApartmentState.STA ? Futures.RunInSta(work) : Futures.RunInMta(work);
			_worker.Done += CheckResult;
		}

	    public void OnComplete(Action<Try<TResult>> callback)
		{
            lock (_sync)
            {
                // Being resolved is not enough: after Resolve the work may still be running,
                // leaving _result null, in which case the callback waits in the list.
                if (_isResolved && _result != null)
                {
                    callback(_result);
                    return;
                }

                _onCompleteCallbacks.Add(callback);
            }
		}

        public void OnFailure(Action<Exception> callback)
		{
            lock (_sync)
            {
		        if (_isResolved && _result != null && _result.IsFailure)
		        {
                    callback(_result.Error);
                    return;
		        }

                _onFailureCallbacks.Add(callback);
            }
		}

		public void OnSuccess(Action<TResult> callback) 
		{
            lock (_sync)
            {
		        if (_isResolved && _result != null && _result.IsSuccess)
		        {
                    // Late success listeners get the stored value immediately, e.g. a promise that
                    // computed 42 calls callback(42) here.
                    callback(_result.Value);
                    return;
		        }

                _onSuccessCallbacks.Add(callback);
            }
		}

		public void Fail(Exception error) 
		{
            lock (_sync)
            {
		        if (_isResolved)
		        {
                    throw new InvalidAsynchronousStateException("Promise is already resolved");
		        }

		        _isResolved = true;
		        _result = new Failure<TResult>(error);
                _onCompleteCallbacks.ForEach(c => c(_result));
                _onFailureCallbacks.ForEach(c => c(error));
            }
		}

		public void Resolve()
		{
            // A second call, or a call after Fail or Succeed, throws instead of starting the
            // worker again.
            if (_isResolved)
            {
                throw new InvalidAsynchronousStateException("Promise is already resolved");
            }

		    _isResolved = true;
			_worker.Start();
		}

        public void Succeed(TResult value)
        {
            lock (_sync)
            {
                if (_isResolved)
                {
                    throw new InvalidAsynchronousStateException("Promise is already resolved");
                }

                _isResolved = true;
                _result = new Success<TResult>(value);
                // Complete listeners are notified before success listeners, the same order
                // CheckResult uses.
                _onCompleteCallbacks.ForEach(c => c(_result));
                _onSuccessCallbacks.ForEach(c => c(value));
            }
        }

        private void CheckResult(Try<TResult> result)
        {
            lock (_sync)
            {
		        _result = result;
                _onCompleteCallbacks.ForEach(c => c(_result));

		        if (result.IsSuccess)
                {
                    _onSuccessCallbacks.ForEach(c => c(_result.Value));
                }
                else
                {
                    // Any result that is not a success goes to failure listeners with its Error.
                    _onFailureCallbacks.ForEach(c => c(_result.Error));
                }
            }
        }
    }
}
