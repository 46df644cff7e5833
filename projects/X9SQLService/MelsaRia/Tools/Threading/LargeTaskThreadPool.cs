using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Type = System.Type;

namespace MelsaRia.Tools.Threading
{
    public delegate void ThreadPoolDelegate(object o);

    /// <summary>
    /// Runs queued delegates on a fixed set of threads; Start must be called before Stop, Wait or
    /// Dispose, since those walk the thread list it creates.
    /// </summary>
    public class LargeTaskThreadPool : IDisposable
    {
        List<Thread> m_Threads;

        Queue m_Q = new Queue();

        volatile bool m_bStop;
        volatile bool m_bWait;
        /// <summary>
        /// Holds the job being run so Enqueue can skip a duplicate; it is a single field shared by
        /// all workers, so it reflects whichever thread set it last.
        /// </summary>
        volatile ObjectInQueue m_ObjectProcessing;

        public LargeTaskThreadPool()
        {

        }

        public void Start(int nThreads, string sThreadName)
        {
            // Clearing drops any jobs left from an earlier run.
            m_Q.Clear();
            m_Threads = new List<Thread>();
            m_bStop = false;
            m_bWait = false;

            for (int i = 0; i < nThreads; ++i)
            {
                Thread thread = new Thread(new ThreadStart(MainLoop));
                thread.Name = string.Format("{0}{1}", sThreadName, i + 1);

                thread.Start();
                m_Threads.Add(thread);
            }
        }

        public void Start(int nThreads)
        {
            Start(nThreads, "Thread");
        }

        public void Enqueue(ThreadPoolDelegate del, object o)
        {
            Enqueue(del, o, false);
        }

        public void Enqueue(ThreadPoolDelegate del, object o, bool mustBeUnique)
        {
            lock (m_Q)
            {
                var objInQ = new ObjectInQueue(del, o);

                bool doPush = true;

                // Uniqueness is checked against the running job first, then against the queue,
                // both while holding the queue lock.
                if (m_ObjectProcessing != null && mustBeUnique)
                    doPush = !m_ObjectProcessing.Equals(objInQ);

                if (doPush && mustBeUnique)
                    doPush = !(m_Q.Contains(objInQ));

                if (doPush)
                {
                    m_Q.Enqueue(objInQ);
                    // Pulse wakes one waiting worker; the caller must hold the lock on m_Q, which
                    // it does here.
                    Monitor.Pulse(m_Q); // signal Thread
                }
            }
        }

        public string[] GetObjectsInQueue()
        {
            // Reads the queue without taking its lock.
            object[] arr = m_Q.ToArray();
            string[] arParams = new string[arr.Length];

            for (int i = 0; i < arr.Length; i++)
            {
                // Entries are identified by the text of their parameter, so a null parameter
                // throws here.
                arParams[i] = ((ObjectInQueue)arr[i]).m_Param.ToString();
            }

            return arParams;
        }

        class ObjectInQueue
        {
            public Delegate m_Delegate;
            public object m_Param;

            public ObjectInQueue(ThreadPoolDelegate del, object param)
            {
                m_Delegate = del;
                m_Param = param;
            }

            /// <summary>
            /// Hashing is by reference while Equals compares parameter text, so this type only
            /// works with linear searches such as Queue.Contains.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Two entries match when their parameters give the same ToString text, whatever
            /// delegate they carry; a null parameter on either side throws.
            /// </summary>
            public override bool Equals(object o)
            {
                if (o is ObjectInQueue)
                {
                    String s1 = (o as ObjectInQueue).m_Param.ToString();
                    String s2 = m_Param.ToString();

                    return s1 == s2;
                }

                return false;
            }
        }

        /// <summary>
        /// Each pulse wakes only one worker, so a fresh pulse is sent before joining every live
        /// thread so that no worker stays blocked in Monitor.Wait.
        /// </summary>
        void Join()
        {
            lock (m_Q)
                Monitor.Pulse(m_Q); // signal Thread

            for (int i = 0; i < m_Threads.Count; ++i)
            {
                if (m_Threads[i].IsAlive)
                {
                    lock (m_Q)
                        Monitor.Pulse(m_Q); // signal Thread

                    m_Threads[i].Join();
                }
            }
        }

        public void Stop()
        {
            // Workers check this flag between jobs, so a job already running finishes before its
            // thread exits.
            m_bStop = true;

            Join();
        }

        public bool IsStopped()
        {
            return m_bStop;
        }

        public void Wait()
        {
            // Workers exit only once they find the queue empty, so all queued work runs before
            // Join returns.
            m_bWait = true;
            Join();
        }
        
        void MainLoop()
        {
            while (true)
            {
                try
                {
                    // when the thread pool is being stopped, break.
                    if (m_bStop)
                        break;

                    // outside of lock, reset processing variable..
                    m_ObjectProcessing = null;

                    ObjectInQueue t = null;

                    // lock Queue while looking into it..
                    lock (m_Q)
                    {
                        if (m_Q.Count == 0)
                        {
                            // when thread pool is being waited on or stopped and Q is empty,
                            // break the while( true )..
                            if (m_bWait || m_bStop)
                                break;

                            // look, no work to do, unlock Q and wait for work to be enqueued..
                            Monitor.Wait(m_Q);
                        }

                        // check Q, maybe Wait woke up by Join (in that case, Q.Count could be 0)..
                        if (m_Q.Count > 0)
                        {
                            // save work to variable, we do the actual work outside of lock..
                            t = (ObjectInQueue)m_Q.Dequeue();
                        }

                        // save variable so it can be checked in "Enqueue" to know if the same task currently being processed..
                        m_ObjectProcessing = t;
                    }

                    // t is null when no work to do..
                    if (t != null)
                    {
                        // call delegate here..
                        t.m_Delegate.DynamicInvoke(t.m_Param);

                        // reset..
                        m_ObjectProcessing = null;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop carries on, so one failing job never stops
                    // its worker.
                    axLogging.LogErrorMessage(ex.Message);
                }
            }
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
