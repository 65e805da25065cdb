// Stand-in for the phone's main thread: what is posted to it, such as the rest of an awaited call
// or the failure of an async void handler, waits in order until the host runs it on its own thread.
using System.Collections.Concurrent;
using System.Threading;

namespace Phone
{
    class MainThread : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback work, object state)> queue =
            new ConcurrentQueue<(SendOrPostCallback, object)>();

        /// <summary>The app's async void handlers started on this thread and not yet finished.</summary>
        int handlers;

        public override void Post(SendOrPostCallback work, object state) => queue.Enqueue((work, state));

        public override void OperationStarted() => Interlocked.Increment(ref handlers);

        public override void OperationCompleted() => Interlocked.Decrement(ref handlers);

        /// <summary>
        /// Runs what is queued, and what that queues, on the calling thread, as long as a handler
        /// is still waiting to go on (at most ten seconds for each step).
        /// </summary>
        public void Run()
        {
            while (SpinWait.SpinUntil(() => !queue.IsEmpty || handlers == 0, 10000) && queue.TryDequeue(out var posted))
                posted.work(posted.state);
        }
    }
}
