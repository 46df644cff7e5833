/*
 * Measures elapsed wall-clock time from construction or the last Start until the first Stop, and
 * formats it for display. Reading either duration property stops the timer implicitly, so repeated
 * reads return the same value.
 */
using System;
using System.Data.SqlClient;
using System.Xml.Linq;
using System.Windows.Forms;

namespace MelsaRia.Tools
{
    /// <summary>
    /// Used to measure length of time an operation takes
    /// </summary>
    public class Benchmark
    {
        private DateTime StartTime { get; set; }
        private DateTime StopTime { get; set; }
        /// <summary>
        /// Only the first Stop after Start records StopTime; later calls keep that first reading
        /// until Start is called again.
        /// </summary>
        private Boolean bStopped;

        public bool ShowUnits { get; set; }

        public Benchmark()
        {
            Start();
        }

        public void Start()
        {
            StartTime = DateTime.Now;
            // Start resets ShowUnits to true, so set ShowUnits after calling Start.
            ShowUnits = true;
            bStopped = false;
        }

        public void Stop()
        {
            if (!bStopped)
            {
                StopTime = DateTime.Now;
                bStopped = true;
            }
        }

        /// <summary>
        /// Duration of benchmark measured in milliseconds
        /// </summary>
        public double DurationMilliseconds
        {
            get
            {
                Stop();
                // Fractional milliseconds are kept here, unlike the rounded Duration text.
                return (StopTime - StartTime).TotalMilliseconds;
            }
        }


        public string Duration
        {
            get
            {
                string strDuration;
                try
                {
                    Stop();
                    TimeSpan ts = StopTime - StartTime;
                    // Up to and including 2000 ms the text is whole milliseconds, e.g. 1234.6 ms
                    // gives "1235 ms"; above that TimeSpanEx.DDHHMMSS formats it, with " mm:ss"
                    // appended when ShowUnits is true.
                    if (ts.TotalMilliseconds > 2000)
                    {
                        if (this.ShowUnits)
                        {
                            strDuration = string.Format("{0} mm:ss", Extensions.TimeSpanEx.DDHHMMSS(ts));
                        }
                        else
                        {
                            strDuration = string.Format("{0}", Extensions.TimeSpanEx.DDHHMMSS( ts));
                        }
                    }
                    else
                    {
                        strDuration = string.Format("{0:0} ms", ts.TotalMilliseconds);
                    }
                }
                catch (Exception)
                {                    
                    throw;
                }
                return strDuration;
            }
        }
    }
}
