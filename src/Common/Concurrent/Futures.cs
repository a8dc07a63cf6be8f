/*
 * Static factories that wrap an action or function, typed or untyped, in an StaFuture or
 * MtaFuture; Promise picks one by apartment state and starts it later through Start.
 */
using System;
using Common.Annotations;
using Common.Concurrent;
using Common.Contracts;

namespace Common.Concurrent
{
	static class Futures
	{
		#region Sta
        public static IFuture RunInSta([NotNull] Action work)
		{
            return new StaFuture(work);
		}

        public static IFuture<TResult> RunInSta<TResult>([NotNull] Func<TResult> work)
		{
            return new StaFuture<TResult>(work);
		}
		#endregion 

		#region Mta
        public static IFuture RunInMta([NotNull] Action work)
		{
            return new MtaFuture(work);
		}

        public static IFuture<TResult> RunInMta<TResult>([NotNull] Func<TResult> work)
		{
            return new MtaFuture<TResult>(work);
		}
		#endregion
	}

}
