// Stand-in for the phone's dispatcher and clock: queued work runs on the host's thread, and the
// clock moves only while the host waits, so runs are quick and the same each time. Not the
// phone's code; a plain replacement so the app runs off the phone.
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace System.Windows
{
    public sealed class Deployment
    {
        static readonly Deployment current = new Deployment();

        Deployment()
        {
            Dispatcher = new Threading.Dispatcher();
        }

        public static Deployment Current
        {
            get { return current; }
        }

        public Threading.Dispatcher Dispatcher { get; private set; }
    }
}

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        Thread thread = Thread.CurrentThread;
        readonly Queue<Action> queue = new Queue<Action>();
        readonly List<Tuple<TimeSpan, object, Action>> timers = new List<Tuple<TimeSpan, object, Action>>();

        internal TimeSpan Now { get; private set; }

        public bool CheckAccess()
        {
            return Thread.CurrentThread == thread;
        }

        public void BeginInvoke(Delegate d, params object[] args)
        {
            lock (queue)
                queue.Enqueue(() => d.DynamicInvoke(args));
        }

        internal void At(TimeSpan due, object owner, Action action)
        {
            timers.Add(Tuple.Create(due, owner, action));
        }

        internal TimeSpan Due(object owner)
        {
            return timers.First(t => t.Item2 == owner).Item1;
        }

        internal void Cancel(object owner)
        {
            timers.RemoveAll(t => t.Item2 == owner);
        }

        /// <summary>Runs the queued work, then lets the clock run on by the given time.</summary>
        internal void Run(TimeSpan time)
        {
            // The thread that runs the dispatcher is the phone's UI thread.
            thread = Thread.CurrentThread;
            var end = Now + time;
            while (true)
            {
                while (true)
                {
                    Action work;
                    lock (queue)
                    {
                        if (queue.Count == 0)
                            break;
                        work = queue.Dequeue();
                    }
                    work();
                }
                // Timers fire in the order they fall due, those due at once in the order they were set.
                var next = timers.Where(t => t.Item1 <= end).OrderBy(t => t.Item1).FirstOrDefault();
                if (next == null)
                    break;
                timers.Remove(next);
                Now = next.Item1;
                next.Item3();
            }
            Now = end;
        }
    }
}
