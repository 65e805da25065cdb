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

        public override void Post(SendOrPostCallback work, object state) => queue.Enqueue((work, state));

        /// <summary>Runs what is queued, and what that queues, on the calling thread.</summary>
        public void Run()
        {
            while (queue.TryDequeue(out var posted))
                posted.work(posted.state);
        }
    }
}
