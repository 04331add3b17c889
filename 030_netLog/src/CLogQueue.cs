/*
 * Thread-safe queue shared by CLog writers and CDBHelper.Save. Enqueue, Dequeue and DequeueAll
 * take one lock, which is static and so shared by every instance. DequeueAll empties the queue in
 * a single locked step into a list, oldest item first.
 */
using System.Collections;
using System.Collections.Generic;

namespace netLog
{
    /// <summary>
    /// 日志队列，采用互斥锁确保线程安全
    /// </summary>
    class CLogQueue : Queue
    {
        static object locker = new object();        
        public override void Enqueue(object obj)
        {
            lock (locker)
            {               
                base.Enqueue(obj);
            }
        }

        public List<object> DequeueAll()
        {
            lock (locker)
            {
                int count = base.Count;
                List<object> l = new List<object>();
                for (int i = 0; i < count; i++)
                    l.Add(base.Dequeue());
                return l;
            }
        }

        public override object Dequeue()
        {
            lock (locker)
            {
                return base.Dequeue();
            }
        }
    }
}
