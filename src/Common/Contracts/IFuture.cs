/*
 * Contract for deferred work: Start launches it and Done reports the outcome as a Try.
 */
using System;
using Common.Util;

namespace Common.Contracts
{
    public interface IFuture
    {
        event Action<Try> Done;

        void Start();
    }
}
