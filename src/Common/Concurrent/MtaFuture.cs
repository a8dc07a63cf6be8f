/*
 * Wraps an action in Try.To and hands it to the inherited RunOnNewThread helper with the MTA
 * apartment state; the outcome is then raised through Done.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Common.Contracts;
using Common.Util;

namespace Common.Concurrent
{
	internal sealed class MtaFuture : LimitedParallelRunner, IFuture
	{
		private readonly Action _work;

		internal MtaFuture(Action work)
		{
			_work = work;
		}

		public event Action<Try> Done;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Start()
		{
			RunOnNewThread(ApartmentState.MTA, () => Try.To(_work), result => Done(result));
		}
	}
}
