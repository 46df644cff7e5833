/*
 * Builds display text for an analysis log item by filling its code's message template with the
 * item's arguments, each converted by X9View.FormatForDisplay with the item's IsCanadian flag;
 * without arguments the message is returned unchanged.
 */
using System;
using System.Xml.Serialization;

namespace x9View
{
    /// <summary>
    /// Extension methods for AnalyzeLogItem...
    /// </summary>
    static internal class AnalyzeLogItemExtensions
    {
        /// <summary>
        /// Gets a string suitable for displaying the item data...
        /// </summary>
        public static string FormatForDisplay( this AnalyzeLogItem item )
        {
            if (item.Arguments != null)
            {
                string[] array;

                // Two or more arguments whose first is a string holding {0} form a nested
                // template: ["row {0}", 7] first yields "row " plus the display form of 7, which
                // then fills the message as its only argument.
                if (item.Arguments.Length > 1 && item.Arguments[ 0 ] is string str && str.Contains( "{0}" ))
                {
                    object[] moreArgs = new string[ item.Arguments.Length - 1 ];
                    for (int i = 0; i < item.Arguments.Length - 1; i++)
                        moreArgs[ i ] = X9View.FormatForDisplay( item.Arguments[ i + 1 ], item.IsCanadian );

                    array = new string[] { string.Format( str, moreArgs ) };
                }
                else
                {
                    array = new string[ item.Arguments.Length ];
                    for (int i = 0; i < item.Arguments.Length; i++)
                        array[ i ] = X9View.FormatForDisplay( item.Arguments[ i ], item.IsCanadian );
                }

                return string.Format( item.Code.Message, array );
            }

            return item.Code.Message;
        }
    }
}
