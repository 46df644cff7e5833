/*
 * Formatter job that differs from x9IRD only by setting IsRNL after the base constructor has
 * cleared that flag.
 */
#region using directives

using System;

#endregion using directives
namespace MelsaRia.IRDPrint.Formatters
{
    public class x9RNL : x9IRD
    {
        #region Instance Constructors
        //***************************************************************************
        public x9RNL(String file)
            : base(file)
        {
            this.IsRNL = true;
        }

        #endregion
    }
}
