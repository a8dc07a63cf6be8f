/*
 * Generic form of IPromise: Succeed takes the result value, OnSuccess receives it directly and
 * OnComplete receives it wrapped in a Try<TResult>.
 */
using System;
using Common.Util;

namespace Common.Contracts
{
    public interface IPromise<TResult>
    {
        void OnComplete(Action<Try<TResult>> callback);

        void OnFailure(Action<Exception> callback);

        void OnSuccess(Action<TResult> callback);

        void Fail(Exception error);

        void Resolve();

        void Succeed(TResult value);
    }
}
