/*
 * Function-returning variant of MtaFuture; because _work is a Func<TResult>, Try.To binds to its
 * generic overload, so Done receives a Try<TResult> carrying the value or the exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Common.Contracts;
using Common.Util;

namespace Common.Concurrent
{
	internal sealed class MtaFuture<TResult> : LimitedParallelRunner, IFuture<TResult>
	{
		private readonly Func<TResult> _work;

		internal MtaFuture(Func<TResult> work)
		{
			_work = work;
		}

		public event Action<Try<TResult>> Done;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Start()
		{
			RunOnNewThread(ApartmentState.MTA, () => Try.To(_work), result => Done(result));
		}
	}
}
