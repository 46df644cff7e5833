/*
 * Holds the settings of a queued GenerateICLFile task and converts them to and from the XML Task
 * element used by the task queue. The getter writes a TaskType attribute plus one attribute per
 * property. The setter reads the four property attributes back, and IsThisTask tells from the
 * TaskType whether an element belongs to this class.
 */
using MelsaRia.Tools.Sql;
using System;
using System.Xml.Linq;

namespace MelsaRia.X9SQL.Export
{
    public class ExportICLTask
    {
   
        #region Attributes

        /// <summary>
        /// These names are shared by the getter and the setter of Task, so renaming one changes
        /// both the attribute written and the attribute expected.
        /// </summary>
        private const string TaskAttribute_FileID = @"FileID";
        private const string TaskAttribute_RemoveDuplicateItems = @"RemoveDuplicateItems";
        private const string TaskAttribute_RemoveReturnedItems = @"RemoveReturnedItems";
        private const string TaskAttribute_RemoveMarkedForReturnItems = @"RemoveMarkedForReturnItems";

       
        #endregion

        internal const string TaskType_GenerateICLFile = "GenerateICLFile";
        #region Public

        #region Public Properties


        public int FileID { get; set; }
        public bool RemoveDuplicateItems { get; set; }
        public bool RemoveReturnedItems { get; set; }
        public bool RemoveMarkedForReturnItems { get; set; }
        
        #endregion

        #region Constructor
        /// <summary>
        /// A fresh instance serializes with FileID -1 and all three removal flags set to False.
        /// </summary>
        public ExportICLTask()                            // Initializes a new instance of the ExportICLTask class.
        {
            FileID = -1;
            RemoveDuplicateItems = false;
            RemoveReturnedItems = false;
            RemoveMarkedForReturnItems = false;
        }


        /// <summary>
        /// The setter reads all four attributes. A missing one makes Attribute return null and the
        /// Value access throw, and a malformed number or boolean makes Convert throw. Booleans
        /// round-trip because bool.ToString writes True or False, which Convert.ToBoolean accepts.
        /// </summary>
        public XElement Task
        {
            set
            {
                XElement xTask = value;
                FileID = Convert.ToInt32(xTask.Attribute(TaskAttribute_FileID).Value);
                RemoveDuplicateItems = Convert.ToBoolean(xTask.Attribute(TaskAttribute_RemoveDuplicateItems).Value);
                RemoveReturnedItems = Convert.ToBoolean(xTask.Attribute(TaskAttribute_RemoveReturnedItems).Value);
                RemoveMarkedForReturnItems = Convert.ToBoolean(xTask.Attribute(TaskAttribute_RemoveMarkedForReturnItems).Value);
                
            }
            get
            {
                XElement xTask = new XElement("Task",
                               new XAttribute("TaskType", TaskType_GenerateICLFile),
                               new XAttribute(TaskAttribute_FileID, FileID.ToString()),
                               new XAttribute(TaskAttribute_RemoveDuplicateItems, RemoveDuplicateItems.ToString()),
                               new XAttribute(TaskAttribute_RemoveReturnedItems, RemoveReturnedItems.ToString()),
                               new XAttribute(TaskAttribute_RemoveMarkedForReturnItems, RemoveMarkedForReturnItems.ToString()));
                return xTask;
            }
        }

        /// <summary>
        /// The type string is compared exactly, so a difference in case means the element is not
        /// this task.
        /// </summary>
        public static bool IsThisTask(XElement _xTask)
        {
            string strType;

            strType = TaskQueue.GetTaskType(_xTask);
            if (strType == TaskType_GenerateICLFile)
            {
                return true;
            }
            return false;
        }

        #endregion

        #endregion
    }
}
