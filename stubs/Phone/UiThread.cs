// Stands in for the phone: its main (UI) thread. One thread runs a queue of work, as a phone's
// main looper does; async code on it comes back to it through a SynchronizationContext. The host
// asks it whether the app has settled: nothing queued, no async void handler (command, event,
// OnAppearing) still running and no HTTP request in flight, for a short quiet time.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Phone
{
    public sealed class UiThread : SynchronizationContext, IDisposable
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        int running, operations;
        long lastActivity = Stopwatch.GetTimestamp();
        volatile bool stopped;

        /// <summary>Called on the UI thread after each piece of work, when the queue is empty.</summary>
        public Action Idle;
        /// <summary>Called with an exception that a piece of work let through (a phone would crash).</summary>
        public Action<Exception> Crash;

        public UiThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "phone-ui" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        /// <summary>Work queued and not yet started.</summary>
        public int Pending => queue.Count;

        /// <summary>Async void methods that have started and not finished.</summary>
        public int Operations => Volatile.Read(ref operations);

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() { Interlocked.Increment(ref operations); Touch(); }

        public override void OperationCompleted() { Interlocked.Decrement(ref operations); Touch(); }

        public void Enqueue(Action action)
        {
            if (stopped) return;
            Touch();
            try { queue.Add(action); } catch (InvalidOperationException) { }
        }

        /// <summary>Runs the action on the UI thread and waits for it; its exception is rethrown.</summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrent) return func();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Enqueue(() =>
                {
                    try { result = func(); } catch (Exception e) { error = e; } finally { done.Set(); }
                });
                if (!done.Wait(TimeSpan.FromSeconds(60))) throw new TimeoutException("the UI thread did not answer");
            }
            if (error != null) throw new AggregateException(error).Flatten().InnerException ?? error;
            return result;
        }

        public void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

        /// <summary>Waits until nothing has happened for <paramref name="quiet"/> with nothing pending
        /// (a pending handler counts as done while <paramref name="waitingForUser"/> says the app waits
        /// on the user). False when the timeout passed first.</summary>
        public bool WaitSettled(TimeSpan quiet, TimeSpan timeout, Func<bool> waitingForUser)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < timeout)
            {
                bool busy = queue.Count > 0 || Volatile.Read(ref running) > 0 || Http.InFlight > 0
                    || (Operations > 0 && !waitingForUser());
                if (busy) Touch();
                else if (Stopwatch.GetElapsedTime(Volatile.Read(ref lastActivity)) >= quiet) return true;
                Thread.Sleep(5);
            }
            return false;
        }

        /// <summary>Starts counting HTTP requests (call before the app sends any).</summary>
        public static void WatchHttp() => Http.Init();

        void Touch() => Volatile.Write(ref lastActivity, Stopwatch.GetTimestamp());

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                Interlocked.Increment(ref running);
                try
                {
                    action();
                    if (queue.Count == 0) Idle?.Invoke();
                }
                catch (Exception e) { Crash?.Invoke(e); }
                finally { Interlocked.Decrement(ref running); Touch(); }
                if (stopped) break;
            }
        }

        public void Dispose()
        {
            stopped = true;
            queue.CompleteAdding();
        }

        /// <summary>Counts HTTP requests in flight, as told by the runtime's HttpClient diagnostics.</summary>
        static class Http
        {
            static int inFlight;
            public static int InFlight => Volatile.Read(ref inFlight);
            static int inited;

            public static void Init()
            {
                if (Interlocked.Exchange(ref inited, 1) == 1) return;
                DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(l =>
                {
                    if (l.Name != "HttpHandlerDiagnosticListener") return;
                    l.Subscribe(new Observer<KeyValuePair<string, object>>(kv =>
                    {
                        if (kv.Key.EndsWith("HttpRequestOut.Start")) Interlocked.Increment(ref inFlight);
                        else if (kv.Key.EndsWith("HttpRequestOut.Stop")) Interlocked.Decrement(ref inFlight);
                    }), (name, a, b) => name.StartsWith("System.Net.Http.HttpRequestOut"));
                }));
            }
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> next;
            public Observer(Action<T> next) { this.next = next; }
            public void OnCompleted() { }
            public void OnError(Exception error) { }
            public void OnNext(T value) => next(value);
        }
    }
}
