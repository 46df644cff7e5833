/*
 * Measures elapsed wall-clock time between Start and Stop and formats it for logs. Reading any
 * duration property stops the timer first, so the value stays frozen from that read until Start is
 * called again.
 */
using System;

using MelsaRia.Tools.Extensions;

namespace MelsaRia.Tools
{
    class Benchmark
    {
        public DateTime StartTime { get; set; }
        private DateTime StopTime { get; set; }
        public bool ShowUnits { get; set; }
        private bool bStopped;

        public double DurationMilliseconds
        {
            get
            {
                // Stop records StopTime only on its first call after Start, so repeated reads
                // return the same duration.
                Stop();
                return (this.StopTime - this.StartTime).TotalMilliseconds;
            }
        }

        public string DurationNoSpace
        {
            get
            {
                // Removes the spaces from Duration; for example, "1235 ms" becomes "1235ms".
                return this.Duration.Replace(" ", "");
            }
        }

        public string Duration
        {
            get
            {
                string strRet;
                try
                {
                    Stop();

                    TimeSpan ts = this.StopTime - this.StartTime;
                    // Spans over 2000 ms are formatted by the DDHHMMSS extension with an " mm:ss"
                    // label. Shorter spans show whole milliseconds: 1234.6 ms gives "1235 ms", or
                    // "1235" with ShowUnits off.
                    if (ts.TotalMilliseconds > 2000)
                    {
                        if (ShowUnits)
                        {
                            strRet = string.Format("{0} mm:ss", ts.DDHHMMSS());
                        }
                        else
                        {
                            strRet = string.Format("{0}", ts.DDHHMMSS());
                        }
                    }
                    else
                    {
                        if (ShowUnits)
                        {
                            strRet = string.Format("{0:0} ms", ts.TotalMilliseconds);
                        }
                        else
                        {
                            strRet = string.Format("{0:0}", ts.TotalMilliseconds);
                        }
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                return strRet;
            }
        }

        public Benchmark()
        {
            this.Start();
        }

        /// <summary>
        /// With start false, the instance is marked stopped and StartTime stays unset until Start
        /// is called.
        /// </summary>
        public Benchmark(bool start)
        {
            ShowUnits = true;
            bStopped = true;
            if (start) Start();
        }

        public void Start()
        {
            this.StartTime = DateTime.Now;
            this.ShowUnits = true;
            // Start also turns ShowUnits back on. Clearing the stopped flag lets the next Stop
            // record a new StopTime.
            this.bStopped = false;
        }

        public void Stop()
        {
            if (!bStopped)
            {
                this.StopTime = DateTime.Now;
                bStopped = true;
            }
        }
    }
}
