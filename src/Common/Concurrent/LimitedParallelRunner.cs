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
	}
}
