// Stand-in for WindowsBase's System.Windows.Threading.Dispatcher, whose Invoke and BeginInvoke
// Mono does not implement. Calls are marshalled onto the thread that created the dispatcher:
// through that thread's SynchronizationContext (the WinForms UI thread), or through a queue
// while that thread runs Run(); a thread that runs neither has its calls run by the caller.
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        [ThreadStatic]
        private static Dispatcher _current;

        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly object _inlineLock = new object();
        private SynchronizationContext _context;
        private bool _running;

        private Dispatcher()
        {
            Thread = Thread.CurrentThread;
            _context = SynchronizationContext.Current;
        }

        public static Dispatcher CurrentDispatcher
        {
            get { return _current ?? (_current = new Dispatcher()); }
        }

        public Thread Thread { get; private set; }

        public bool CheckAccess()
        {
            if (Thread != Thread.CurrentThread)
            {
                return false;
            }
            if (_context == null)
            {
                _context = SynchronizationContext.Current;
            }
            return true;
        }

        public object Invoke(Delegate method, params object[] args)
        {
            if (CheckAccess())
            {
                return Call(method, args);
            }
            object result = null;
            Exception error = null;
            SendOrPostCallback call = state =>
            {
                try { result = Call(method, args); }
                catch (Exception ex) { error = ex; }
            };
            if (_running)
            {
                using (ManualResetEventSlim done = new ManualResetEventSlim())
                {
                    if (!TryQueue(() => { call(null); done.Set(); }))
                    {
                        return null;
                    }
                    done.Wait();
                }
            }
            else if (_context != null)
            {
                _context.Send(call, null);
            }
            else
            {
                lock (_inlineLock)
                {
                    call(null);
                }
            }
            if (error != null)
            {
                throw error;
            }
            return result;
        }

        public void Invoke(Action method)
        {
            Invoke((Delegate)method);
        }

        /// <summary>
        /// Returns nothing, unlike WPF's BeginInvoke, which returns a DispatcherOperation for the
        /// queued call.
        /// </summary>
        public void BeginInvoke(Delegate method, params object[] args)
        {
            if (_running)
            {
                TryQueue(() => Call(method, args));
            }
            else if (_context != null)
            {
                _context.Post(state => Call(method, args), null);
            }
            else
            {
                // Runs at once on a pool thread, one call at a time with the inline Invokes
                // through the lock; WPF would hold the call until the dispatcher's thread
                // processes its queue.
                ThreadPool.QueueUserWorkItem(state => { lock (_inlineLock) { Call(method, args); } });
            }
        }

        public static void Run()
        {
            Dispatcher dispatcher = CurrentDispatcher;
            dispatcher._running = true;
            // Only queued calls run here; WPF's Run also pumps the thread's window messages, which
            // this loop does not.
            foreach (Action action in dispatcher._queue.GetConsumingEnumerable())
            {
                action();
            }
            dispatcher._running = false;
        }

        public void InvokeShutdown()
        {
            _queue.CompleteAdding();
        }

        private bool TryQueue(Action action)
        {
            try
            {
                _queue.Add(action);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        private static object Call(Delegate method, object[] args)
        {
            try
            {
                return method.DynamicInvoke(args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }
}
