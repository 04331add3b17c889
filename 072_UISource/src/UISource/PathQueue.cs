/*
 * Provides a string queue that raises CollectionChanged with Reset only when RaiseQueue is called,
 * because Enqueue and Dequeue raise nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace UISource
{
    [Serializable]
    public class PathQueue : Queue<string>, INotifyCollectionChanged
    {
        public PathQueue() : base() { }
        public PathQueue(int capacity) : base(capacity) { }

        /// <summary>
        /// Non-serialized, so subscribed handlers are not written out when the queue is serialized.
        /// </summary>
        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public void RaiseQueue()
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }


    }
    
}
