// Stand-in for the phone UI runtime (System.Windows.Threading.Dispatcher): runs queued actions in order on a thread of its own.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public Dispatcher()
        {
            new Thread(Loop) { IsBackground = true, Name = "UI dispatcher" }.Start();
        }

        void Loop()
        {
            foreach (var action in queue.GetConsumingEnumerable())
            {
                // An action that throws is reported and the loop goes on with the next one.
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Unhandled exception on the UI thread: " + e);
                }
            }
        }

        public void BeginInvoke(Action action)
        {
            queue.Add(action);
        }
    }
}
