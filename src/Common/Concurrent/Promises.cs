/*
 * Public entry point for creating promises: CreateFor returns a promise whose work is not started
 * until the caller invokes Resolve, while Do starts it immediately. Callbacks attached after Do
 * returns still fire, since registration replays an already stored result. Only ApartmentState.STA
 * picks STA futures; any other value uses MTA.
 */
using System;
using Common.Annotations;
using Common.Concurrent;
using Common.Contracts;

namespace Common.Concurrent
{
    public class Promises
	{
        public static IPromise CreateFor([NotNull] Action work, System.Threading.ApartmentState apartmentState = System.Threading.ApartmentState.MTA)
		{
			return new Promise(work, apartmentState);
		}

        public static IPromise<TResult> CreateFor<TResult>([NotNull] Func<TResult> work, System.Threading.ApartmentState apartmentState = System.Threading.ApartmentState.MTA)
		{
			return new Promise<TResult>(work, apartmentState);
		}

        public static IPromise Do([NotNull] Action work, System.Threading.ApartmentState apartmentState = System.Threading.ApartmentState.MTA)
        {
             var promise = new Promise(work, apartmentState);
            promise.Resolve();
            return promise;
        }

        public static IPromise<TResult> Do<TResult>([NotNull] Func<TResult> work, System.Threading.ApartmentState apartmentState = System.Threading.ApartmentState.MTA)
        {
            var promise = new Promise<TResult>(work, apartmentState);
            promise.Resolve();
            return promise;
        }
    }
}
