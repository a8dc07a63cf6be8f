/*
 * Contract for a completable promise: callbacks register for completion, failure or success, and
 * Fail, Resolve and Succeed complete it.
 */
using System;
using Common.Util;

namespace Common.Contracts
{
    public interface IPromise
    {
        void OnComplete(Action<Try> callback);

        void OnFailure(Action<Exception> callback);

        void OnSuccess(Action callback);

        void Fail(Exception error);

        void Resolve();

        void Succeed();
    }
}
