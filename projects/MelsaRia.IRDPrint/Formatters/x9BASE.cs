/*
 * Holds the output settings shared by every formatter job: paper trays and their descriptions,
 * per-side offsets and scaling, printer type and density, file destination and working directory.
 * The static constructor hooks assembly resolution for the whole application domain before any
 * formatter is built. Setting WorkDirectory also repoints the shared x9Folder work and log
 * directories, so the last formatter to set it decides where other code using x9Folder reads and
 * writes.
 */
#region using directives

using System;
using System.Drawing;
using System.IO;
using System.Reflection;

using MelsaRia.IRDPrint.x9Out;

#endregion using directives
namespace MelsaRia.IRDPrint.Formatters
{
    public abstract class x9BASE
    {
        #region Class Constructors
        //***************************************************************************
        static x9BASE()
        {
            // Runs once, before the first x9BASE-derived object is created, and the handler then
            // stays registered for the rest of the AppDomain's life.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Answers every failed assembly lookup with the executing assembly, whatever name was
            // requested.
            return Assembly.GetExecutingAssembly();
        }

        #endregion Class Constructors

        #region Instance Constructors
        //***************************************************************************
        protected x9BASE()
        {
            this.MainTray = x9Tray.Default;
            this.SeparatorTray = x9Tray.Default;
            this.m_outputToFileDestination = "";

            // Zero offsets and unit scaling leave both sides positioned and sized as drawn until a
            // caller changes them.
            this.BackSideOffsets = new PointF(0, 0);
            this.BackSideScaling = new PointF(1, 1);
            this.FrontSideOffsets = new PointF(0, 0);
            this.FrontSideScaling = new PointF(1, 1);
            this.PrinterType = PrinterType.Generic;
            this.PrintDensity = 0;
            this.IsRNL = false;
        }

        #endregion Instance Constructors


        #region Instance Properties

        public PointF BackSideOffsets { get; set; }
        internal PointF BackSideScaling { get; set; }
        public PointF FrontSideOffsets { get; set; }
        internal PointF FrontSideScaling { get; set; }
        internal PrinterType PrinterType { get; set; }
        internal int PrintDensity { get; set; }
        public bool AutoCleanUp { get; set; }
        private string _WorkDirectory;

        public string WorkDirectory
        {
            get { return _WorkDirectory; }
            set
            {
                // The shared x9Folder is written first and then read back, so this instance and
                // its log directory store whatever x9Folder.WorkDirectory returns rather than the
                // raw value.
                x9Folder.WorkDirectory = value;
                x9Folder.LogDirectory = x9Folder.WorkDirectory;
                _WorkDirectory = x9Folder.WorkDirectory;
                LogDirectory = x9Folder.WorkDirectory;
            }
        }

        public bool IsRNL { get; set; }
        internal String LogDirectory { get; set; }
        public x9Tray MainTray { get; set; }
        public x9Tray SeparatorTray { get; set; }
        public string MainTrayDescription { get; set; }
        public string SeparatorTrayDescription { get; set; }

        internal string m_outputToFileDestination;

        public string OutputToFileDestination
        {
            get { return this.m_outputToFileDestination; }
            set
            {
                // Empty or whitespace-only input stores null, so after such an assignment the
                // getter returns null rather than the empty string the constructor sets; other
                // input is resolved against the current directory, e.g. "out" becomes a full path
                // under it. Trim is called on value directly, so a null value throws.
                if (!string.IsNullOrEmpty(value.Trim()))
                {
                    this.m_outputToFileDestination = Path.GetFullPath(value);
                }
                else
                {
                    this.m_outputToFileDestination = null;
                }
            }
        }



        #endregion Instance Properties

    } // End class x9BASE
}
