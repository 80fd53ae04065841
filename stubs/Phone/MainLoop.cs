// Stand-in for a phone's main thread: one loop on which posted work, timers and the
// continuations of async code run in order.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Phone
{
    public class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        Thread _thread;

        /// <summary>Runs after each piece of work, on the loop.</summary>
        public event Action AfterEach;

        public bool IsLoopThread => Thread.CurrentThread == _thread;

        public void Start()
        {
            var started = new ManualResetEventSlim();
            _thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                started.Set();
                foreach (var (callback, state) in _queue.GetConsumingEnumerable())
                {
                    try
                    {
                        callback(state);
                    }
                    catch (Exception e)
                    {
                        // Here a failing piece of work is logged and the loop goes on, whereas on
                        // a phone's main thread an unhandled exception ends the app.
                        Console.Error.WriteLine(e);
                    }
                    AfterEach?.Invoke();
                }
            }) { IsBackground = true, Name = "main" };
            _thread.Start();
            started.Wait();
        }

        public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return true; });

        /// <summary>Runs work on the loop and waits for its result.</summary>
        public T Invoke<T>(Func<T> work)
        {
            if (IsLoopThread)
                return work();
            var result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try { result = work(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                }, null);
                done.Wait();
            }
            if (error != null)
                throw new InvalidOperationException(error.Message, error);
            return result;
        }
    }
}
