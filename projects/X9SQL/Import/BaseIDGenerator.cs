/*
 * Turns a caller-supplied numeric ID into padded identifiers for bundles, bundle sequences and
 * cash letters. Each subclass picks its counter type in its constructor. GenerateID calls
 * GetCounter, which runs Init and, for daily-reset counters, subtracts the previous day's last ID
 * so numbering restarts each day. That previous ID is fetched from the database once and then
 * cached. Callers must set ID before GenerateID, and daily-reset generators also need
 * DBConnection.
 */
using MelsaRia.X9SQL.Database;
using System;
using System.Linq;


namespace MelsaRia.X9SQL.Import
{
    internal abstract class BaseIDGenerator
    {
        public long ID { get; set; }
        public string DBConnection { get; set; }
        public ECounterType CounterType { get; set; }
        public int MaxFormatLength { get; set; }
        public string Format { get; set; }        
        /// <summary>
        /// Previous day's last ID. Init loads it at most once per instance, and only for
        /// daily-reset counters; null means it has not been loaded yet.
        /// </summary>
        private int? m_nLastID;
        protected BaseIDGenerator() 
		{	
			MaxFormatLength = 15;
			CounterType = ECounterType.Continuous; 
			// -1 is the value GetCounter treats as not set, so GenerateID throws until a caller
			// assigns ID.
			ID = -1; 
		}

        /// <summary>
        /// Continuous counters return ID unchanged. Daily-reset counters return ID minus
        /// yesterday's last ID, e.g. ID 1250 with a last ID of 1200 gives 50. A result below 1
        /// throws.
        /// </summary>
        protected long GetCounter()
        {
            long l = ID;
            // Init runs before the ID check, so an empty connection string is reported ahead of an
            // unset ID.
            Init();
            if (ID == -1)
            {
                throw new Exception("ID is not set.");
            }
            if (CounterType == ECounterType.ResetDaily)
            {
                l = ID - System.Convert.ToInt64(m_nLastID);

                if(l < 1)
                {
                    throw new Exception("Counter is invalid. The current ID is less than the last one from yesterday.");
                }
                

            }
           
            return l;
        }

       
        // validate format and throw exception if itis not valid.
        public abstract void ValidateFormat(string Format);

        

        public bool IsValidFormat()
        {
            bool bIsValid = true;
            try
            {
                this.ValidateFormat(Format);
            }
            catch (Exception) 
            {
                bIsValid = false;
            }
            return bIsValid;
		}
        public abstract int LastIdFromYesterday();
        
        
        /// <summary>
        /// Only daily-reset counters touch the database. They require a non-empty connection
        /// string, and the lookup is skipped once m_nLastID holds a value.
        /// </summary>
        public void Init()
        {
            X9SQLDataContext dc = null;
            try
            {
                if (CounterType == ECounterType.ResetDaily)
                {
                    if (String.IsNullOrEmpty(this.DBConnection))
                    {
                        throw new Exception("Connection string is empty.");
                    }
                    
                    if (!m_nLastID.HasValue)
                    {
                        dc = new X9SQLDataContext(this.DBConnection);
                      
                        m_nLastID = LastIdFromYesterday();
                    }
                }
            }
            finally
            {
                if (dc != null)
                {
                    dc.Dispose();
                }
           
            }

        }
        
        public abstract string GenerateID();
    }



   

    internal class BundleIDGenerator : BaseIDGenerator
    {
        public BundleIDGenerator()
        {
            CounterType = ECounterType.ResetDaily ;

		}
        public override void ValidateFormat(string Format)
        {
        }

        public override int LastIdFromYesterday()
        {
            X9SQLDataContext dc = new X9SQLDataContext(this.DBConnection);

            // A null result counts as 0, so the day's counter then equals ID itself.
            return dc._fnLastBundleIDFromYesterday() ?? 0;
        }
       

        public override string GenerateID()
        {
            // Seven-digit padding after the prefix: a counter of 42 gives RET0000042.
            return String.Format("RET{0:0000000}", GetCounter());
            
        }


    }


    internal class BundleSeqGenerator : BaseIDGenerator
    {
        public BundleSeqGenerator()
        {
            CounterType = ECounterType.Continuous;

		}
        public override void ValidateFormat(string Format)
        {
        }

        public override int LastIdFromYesterday()
        {
            // Not reached through GetCounter, because Init asks for yesterday's ID only when the
            // counter type is ResetDaily.
            throw new Exception("LastIdFromYesterday() should not be called for BundleGenerator");
        }
       

        public override string GenerateID()
        {
            // Four-digit padding: 7 gives 0007, and values of 10000 or more print in full.
            return String.Format("{0:0000}", GetCounter());
            
        }


    }

    internal class CashLetterGenerator : BaseIDGenerator
    {
        public CashLetterGenerator()
        {
            CounterType = ECounterType.ResetDaily;

		}
        public override void ValidateFormat(string Format)
        {
        }

        public override int LastIdFromYesterday()
        {
            X9SQLDataContext dc = new X9SQLDataContext(this.DBConnection);

            return dc._fnLastCLIDFromYesterday() ?? 0;
        }
        public override string GenerateID()
        {
            // Five-digit padding after the prefix: 42 gives RET00042.
            return String.Format("RET{0:00000}", GetCounter());
        }


    }
}
