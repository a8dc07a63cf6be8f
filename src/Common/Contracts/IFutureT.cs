/*
 * Like IFuture, but Done carries a Try<TResult> that holds the produced value.
 */
using System;
using Common.Util;

namespace Common.Contracts
{
    public interface IFuture<TResult>
    {
        event Action<Try<TResult>> Done;

        void Start();
    }
}
