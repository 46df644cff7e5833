/*
 * Holds the cash letter date of a queued ExtractImages task and converts it to and from the XML
 * Task element. IsThisTask recognises such elements by their TaskType.
 */
using MelsaRia.Tools.Sql;
using System;
using System.Xml.Linq;
using System.Xml.XPath;

namespace MelsaRia.X9SQL.Export
{
    public class ExportImagesTask
    {
        #region Attributes

        private const string TaskAttribute_CashLetterDate = @"CashLetterDate";

        public DateTime CashLetterDate { get; set; }
        #endregion

        internal const string TaskType_ExtractImages = "ExtractImages";
        #region Public

        #region Constructor
        public ExportImagesTask()                            // Initializes a new instance of the ExportImagesTask class.
        {
            // Defaults to the current local date and time, though only the date survives
            // serialization through Task.
            CashLetterDate = System.DateTime.Now;
        }

        /// <summary>
        /// The date is written with ToShortDateString and read with Convert.ToDateTime, both using
        /// the current culture. The time of day is therefore dropped and comes back as midnight,
        /// and the writer and reader need the same culture to agree.
        /// </summary>
        public XElement Task
        {
            set
            {
                XElement xTask = value;
                CashLetterDate = Convert.ToDateTime(xTask.Attribute(TaskAttribute_CashLetterDate).Value);
            }
            get
            {
                XElement xTask = new XElement("Task",
                               new XAttribute("TaskType", TaskType_ExtractImages),
                               new XAttribute(TaskAttribute_CashLetterDate, CashLetterDate.ToShortDateString()));
                return xTask;
            }
        }

        public static bool IsThisTask(XElement _xTask)
        {
            string strType;

            strType = TaskQueue.GetTaskType(_xTask);
            if (strType == TaskType_ExtractImages)
            {
                return true;
            }
            return false;
        }

        #endregion

        #endregion
    }
}
