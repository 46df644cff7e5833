/*
 * Holds row-limiting and timeout settings for queries. ProcTop and ProcStart turn the chosen
 * QueryRows mode into the row limit and first row passed on internally.
 */
namespace MelsaRia.X9SQL.Query
{
    public class QueryOptions
    {
        /// <summary>
        /// Used as the row limit when QueryRows is neither ByTop nor ByStartEnd, so no effective
        /// cap applies.
        /// </summary>
        private const int m_nMaxTop = 999999999;
        
        public EQueryRows QueryRows { get; set; }

        public int Top { get; set; }

        public int Start { get; set; }

        public int End { get; set; }

        public int CommandTimeout { get; set; }

        public int MaxTop { get { return m_nMaxTop; } }

        public QueryOptions()
        {
            this.QueryRows = EQueryRows.ByTop;
            this.Top = 100;
            this.Start = 1;
            this.End = 100;
            this.CommandTimeout = 120;
        }

        /// <summary>
        /// With ByStartEnd, Start 1 and End 100, this gives 100, paired with ProcStart 1. With
        /// ByTop, Top is used and ProcStart stays 1.
        /// </summary>
        internal int ProcTop
        {
            get
            {
                int nRet = m_nMaxTop;
                if (this.QueryRows == EQueryRows.ByTop) { nRet = Top; }
                if (this.QueryRows == EQueryRows.ByStartEnd) { nRet = End; }
                return nRet;
            }
        }

        internal int ProcStart
        {
            get
            {
                int nRet = 1;
                if (this.QueryRows == EQueryRows.ByStartEnd) { nRet = Start; }
                return nRet;
            }
        }
    }
}
