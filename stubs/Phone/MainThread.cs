// Device stand-in: the phone's main (UI) thread. One thread runs a queue of work, the timers
// (Device.StartTimer, the animation ticker) and the SynchronizationContext that brings awaited
// continuations back to it, as the phone's UI looper does.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Phone
{
    public static class MainThread
    {
        sealed class Timer { public DateTime Due; public TimeSpan Interval; public Func<bool> Callback; }

        static readonly object Gate = new object();
        static readonly Queue<Action> Queue = new Queue<Action>();
        static readonly List<Timer> Timers = new List<Timer>();
        static Thread thread;
        static bool busy;
        static DateTime lastWork = DateTime.UtcNow;
        static int httpInFlight;

        /// <summary>Exceptions that escaped the app's code on the main thread (a real phone would crash).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Runs after every work item (the platform reacting to what the app changed).</summary>
        internal static event Action AfterWork;

        public static bool IsMainThread => Thread.CurrentThread == thread;

        internal static void Start()
        {
            if (thread != null) return;
            DiagnosticListener.AllListeners.Subscribe(new HttpWatch());
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static void Post(Action action)
        {
            lock (Gate) { Queue.Enqueue(action); Monitor.PulseAll(Gate); }
        }

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (Gate) { Timers.Add(new Timer { Due = DateTime.UtcNow + interval, Interval = interval, Callback = callback }); Monitor.PulseAll(Gate); }
        }

        /// <summary>Runs the action on the main thread and waits for it; its exception comes back to the caller.</summary>
        public static void Run(Action action) => Run<object>(() => { action(); return null; });

        public static T Run<T>(Func<T> func)
        {
            if (IsMainThread) return func();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { result = func(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        /// <summary>Lets pending work settle: returns once the queue has been empty, with no HTTP request
        /// in flight and no work waiting for the thread pool (the app's Task.Run), for <paramref name="quietMs"/>, or false when <paramref name="maxMs"/> ran out.</summary>
        public static bool RunUntilIdle(int quietMs = 300, int maxMs = 15000)
        {
            if (IsMainThread) throw new InvalidOperationException("RunUntilIdle waits for the main thread; call it from another thread.");
            var end = DateTime.UtcNow.AddMilliseconds(maxMs);
            lock (Gate)
                while (true)
                {
                    var now = DateTime.UtcNow;
                    if (Queue.Count == 0 && !busy && Volatile.Read(ref httpInFlight) <= 0 && ThreadPool.PendingWorkItemCount == 0 && (now - lastWork).TotalMilliseconds >= quietMs) return true;
                    if (now >= end) return false;
                    Monitor.Wait(Gate, 20);
                }
        }

        /// <summary>Keeps the phone running (timers, replies) for a while, then lets it settle.</summary>
        public static void Wait(double seconds)
        {
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
            RunUntilIdle();
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new Context());
            while (true)
            {
                Action next = null;
                lock (Gate)
                {
                    while (next == null)
                    {
                        if (Queue.Count > 0) { next = Queue.Dequeue(); break; }
                        Timer first = null;
                        foreach (var t in Timers) if (first == null || t.Due < first.Due) first = t;
                        var now = DateTime.UtcNow;
                        if (first != null && first.Due <= now)
                        {
                            Timers.Remove(first);
                            next = () => { if (first.Callback()) { first.Due = DateTime.UtcNow + first.Interval; lock (Gate) Timers.Add(first); } };
                        }
                        else Monitor.Wait(Gate, first == null ? Timeout.Infinite : (int)Math.Ceiling((first.Due - now).TotalMilliseconds));
                    }
                    busy = true;
                }
                try { next(); AfterWork?.Invoke(); }
                catch (Exception e) { lock (Errors) Errors.Add(e); Console.WriteLine("[crash] " + e); }
                lock (Gate) { busy = false; lastWork = DateTime.UtcNow; Monitor.PulseAll(Gate); }
            }
        }

        sealed class Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainThread.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }

        // Counts the HttpClient requests in flight, so that settling waits for the server's replies.
        sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this, (name, a, b) => true);
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref httpInFlight);
                else if (e.Key == "System.Net.Http.Response")
                {
                    Interlocked.Decrement(ref httpInFlight);
                    lock (Gate) { lastWork = DateTime.UtcNow; Monitor.PulseAll(Gate); }
                }
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }
    }
}
