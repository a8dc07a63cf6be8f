/*
 * Runs each call's work on a new thread, with a process-wide semaphore sized to the processor
 * count capping how many work calls run at once.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Common.Concurrent
{
	internal class LimitedParallelRunner
	{
		private static readonly int MaxInstances;
		protected static readonly Semaphore Signal;

		static LimitedParallelRunner()
		{
			MaxInstances = System.Environment.ProcessorCount;
			Signal = new Semaphore(MaxInstances, MaxInstances);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected static void RunOnNewThread<TResult>(ApartmentState apartmentState, Func<TResult> work, Action<TResult> done)
		{
			Thread thread = new Thread(() =>
			{
				Signal.WaitOne();
				TResult result = work();
				// Released before done, so a slow callback does not keep a slot.
				Signal.Release();
				done(result);
			});
			thread.TrySetApartmentState(apartmentState);
			thread.Start();
		}
	}
}
