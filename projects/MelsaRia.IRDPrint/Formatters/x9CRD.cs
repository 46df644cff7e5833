/*
 * Formatter job that behaves as x9IRD in every respect; it only passes the file path through to
 * that constructor.
 */
#region using directives

using System;

#endregion using directives
namespace MelsaRia.IRDPrint.Formatters
{
    public class x9CRD : x9IRD
    {
        #region Instance Constructors
        //***************************************************************************
        public x9CRD(String file)
            : base(file)
        {
        }

        #endregion
    }
}
