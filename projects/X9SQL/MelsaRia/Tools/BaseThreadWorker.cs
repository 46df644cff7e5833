using System;
using System.Collections.Generic;

using System.Threading;
using MelsaRia.Tools.Sql;

namespace MelsaRia.Tools
{
    /// <summary>
    /// Base class used to provide a template to use when creating multithreading workers
    /// to do long tasks and leave nicely.
    /// </summary>
    public abstract class BaseThreadWorker : IDisposable
    {
        #region MAIN ENTRY POINTS
        /// <summary>
        /// Calling this starts up the requested number of threads to do work.
        /// </summary>
        public void Start(int nThreads)
        {
            // Get ready
            m_Log.DBConnection = DBConnection;

            // Start work threads
            m_Threads = new List<Thread>();
            m_bStop = false;
            for (int i = 0; i < nThreads; i++)
            {
                var thread = new Thread(new ThreadStart(MainLoop));
                thread.Name = string.Format("AmpThread{0}", i + 1);
                thread.Start();
                m_Threads.Add(thread);
            }
        }

        /// <summary>
        /// Calling this joins the threads up and stops this worker.  Joined threads will return control flow.
        /// </summary>
        public void Stop()
        {
            m_bStop = true;
            if (m_Threads == null) return;
            for (int i = 0; i < m_Threads.Count; i++)
            {
                if (m_Threads[i].IsAlive)
                {
                    m_Threads[i].Join();
                }
            }
        }
        #endregion


        // NOTE: Inheriting classes need to override this.      
        protected abstract bool DoWork();

        /// <summary>
        /// Connection to db - make sure to set it before starting this worker up
        /// </summary>
        public string DBConnection { get; set; }
        public int IdleWaitMs { get; set; }
        
        protected DBLogger m_Log = new DBLogger();

        List<Thread> m_Threads;
        bool m_bStop;


        /// <summary>
        /// Initialize worker objects
        /// </summary>
        public BaseThreadWorker()
        {
            this.IdleWaitMs = 2000;
        }




        /// <summary>
        /// Continously loops until shutdown or exception occurs
        /// </summary>
        private void MainLoop()
        {
            while (true)
            {
                try
                {
                    if (m_bStop) break;

                    if (!this.DoWork())
                    {
                        // Nothing to do - sleep a bit. 2 seconds default
                        Thread.Sleep(this.IdleWaitMs);
                    }
                    else
                    {
                        // Did something - housekeep and loop back - a little break so other threads can take over
                        GC.Collect();

                        Thread.Sleep(100);
                    }
                }
                catch (Exception ex)
                {
                    m_Log.LogErrorMessage(ex);

                    // If we got an exception like deadlock, then wait a bit and try again
                    Thread.Sleep(this.IdleWaitMs);
                }
            }
        } // end MainLoop()





        // Implements IDisposable
        public void Dispose()
        {
            this.Stop();
        }
    } // end class BaseThreadWorker
}
