/*
 * Queues messages from a sender to receivers it holds only through weak references, so a receiver
 * nothing else references can be collected without unregistering. Send appends to the queue of
 * each live receiver, which drains it later through Dispatch. A sender built with history replays
 * every earlier message into a newly registered receiver, and that receiver's JustInited flag
 * marks its first dispatch.
 */
using System;
using System.Collections.Generic;

namespace Utils
{
    public class WeakReceiver<T>
    {
        internal bool JustInited;
        public bool Registered { get; internal set; }

        public readonly Queue<T> Queue = new Queue<T>();

        internal WeakSender<T> Sender;

        internal void Add(T message)
        {
            Queue.Enqueue(message);
        }


        /// returns true, if some messages were handled
        public bool Dispatch(Func<T, bool, bool> action)
        {
            bool result = false;
            // Every queued message reaches the action, whether or not earlier ones returned true.
            foreach (var t in Queue)
            {
                if (action(t, JustInited))
                    result = true;
            }
            Queue.Clear();
            JustInited = false;

            return result;
        }

        public void Unregister()
        {
            if (Registered)
            {
                Sender.Unregister(this);
                Registered = false;
                JustInited = false;
                Sender = null;
            }
        }
    }

    public class WeakSender<T>
    {
        private readonly bool KeepHistory;

        public WeakSender(bool keepHistory)
        {
            KeepHistory = keepHistory;
        }

        private readonly List<WeakReference> ReceiverList = new List<WeakReference>();
        private readonly List<T> History = new List<T>();

        public void Register(WeakReceiver<T> receiver)
        {
            // Registering the same receiver twice adds two entries, so each later message is
            // queued into it twice.
            ReceiverList.Add(new WeakReference(receiver, true));
            receiver.Registered = true;
            receiver.JustInited = true;
            receiver.Sender = this;
            if (KeepHistory)
            {
                foreach (var t in History)
                    receiver.Add(t);
            }
        }

        public void Send(T message)
        {
            if (KeepHistory)
                History.Add(message);

            // Dead references are pruned first; a receiver collected after that is skipped.
            ReceiverList.RemoveAll(reference => !reference.IsAlive);
            foreach (var t in ReceiverList)
            {
                var r = t.Target as WeakReceiver<T>;
                r?.Add(message);
            }
        }

        public void Unregister(WeakReceiver<T> receiver)
        {
            // Removes every entry that points at this receiver, including duplicates left by
            // repeated Register calls.
            ReceiverList.RemoveAll(reference => reference.Target == receiver);
        }
    }
}
