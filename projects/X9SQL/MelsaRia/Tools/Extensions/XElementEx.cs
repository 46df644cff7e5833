/*
 * Extension methods that read a typed value from an XElement attribute, or from the element's own
 * text, and fall back to null or a caller-supplied default when the attribute is absent or its
 * text will not convert. Parsing goes through Convert, so the current-culture format rules of
 * Convert.ToInt32, ToDecimal and the rest apply. The overloads that take a descendants name search
 * descendant elements of that name in document order, read the attribute from the first one only,
 * and delegate to the single-element versions.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace MelsaRia.Tools.Extensions
{
    public static class XElementEx
    {
        /// <summary>
        /// An absent attribute gives defaultValue, which is null unless supplied. This reader has
        /// no try block, so a null element throws instead of falling back.
        /// </summary>
        public static string AttributeAsString(this XElement e, string attrib, string defaultValue = null)
        {
            string rv = defaultValue;
            XAttribute xa = e.Attribute(attrib);
            if (xa != null)
            {
                rv = xa.Value;
            }

            return rv;
        }

        public static int? AttributeAsInt(this XElement e, string attrib)
        {
            int? rv = null;

            // The catch covers both a null element and text that Convert cannot parse. For
            // example, 12.5 or abc throw FormatException and 99999999999 throws OverflowException;
            // all of these yield null, which looks the same as a missing attribute.
            try
            {
                XAttribute xa = e.Attribute(attrib);
                if (xa != null)
                {
                    rv = Convert.ToInt32(xa.Value);
                }
            }
            catch
            {
                rv = null;
            }

            return rv;
        }

        public static int AttributeAsInt(this XElement e, string attrib, int defaultValue)
        {
            int rv = defaultValue;

            try
            {
                XAttribute xa = e.Attribute(attrib);
                if (xa != null)
                {
                    rv = Convert.ToInt32(xa.Value);
                }
            }
            catch
            {
                rv = defaultValue;
            }

            return rv;
        }

        public static int ElementAsInt(this XElement e, int defaultValue)
        {
            int rv = defaultValue;

            try
            {
                // e is the element itself, so a missing child passed in as null gives
                // defaultValue. Value is the concatenated text of all its descendant text nodes.
                if(e != null)
                {
                    rv = Convert.ToInt32(e.Value);
                }
            }
            catch
            {
                rv = defaultValue;
            }

            return rv;
        }

        public static long? AttributeAsLong(this XElement e, string attrib)
        {
            long? rv = null;

            try
            {
                XAttribute xa = e.Attribute(attrib);
                if (xa != null)
                {
                    rv = Convert.ToInt64(xa.Value);
                }
            }
            catch
            {
                rv = null;
            }

            return rv;
        }

        public static long AttributeAsLong(this XElement e, string attrib, long defaultValue)
        {
            long rv = defaultValue;

            try
            {
                XAttribute xa = e.Attribute(attrib);
                if (xa != null)
                {
                    rv = Convert.ToInt64(xa.Value);
                }
            }
            catch
            {
                rv = defaultValue;
            }

            return rv;
        }

        public static bool AttributeAsBool(this XElement e, string attrib, bool defaultValue)
        {
            bool rv = defaultValue;

            try
            {
                XAttribute xa = e.Attribute(attrib);
                if (xa != null)
                {
                    // Convert.ToBoolean accepts true and false in any letter case, with
                    // surrounding whitespace. Text such as 1 or yes throws, and defaultValue is
                    // returned.
                    rv = Convert.ToBoolean(xa.Value);
                }
            }
            catch
            {
                rv = defaultValue;
            }

            return rv;
        }

        public static decimal? AttributeAsDecimal(this XElement e, string attrib)
        {
            decimal? rv = null;

            try
            {
                XAttribute xa = e.Attribute(attrib);
                if (xa != null)
                {
                    // Convert.ToDecimal uses the current culture, so text like 1.5 can read
                    // differently or fail under a culture whose decimal separator is a comma.
                    rv = Convert.ToDecimal(xa.Value);
                }
            }
            catch
            {
                rv = null;
            }

            return rv;
        }

        public static decimal AttributeAsDecimal(this XElement e, string attrib, decimal defaultValue)
        {
            decimal rv = defaultValue;

            try
            {
                XAttribute xa = e.Attribute(attrib);
                if (xa != null)
                {
                    rv = Convert.ToDecimal(xa.Value);
                }
            }
            catch
            {
                rv = defaultValue;
            }

            return rv;
        }

        public static DateTime? AttributeAsDateTime(this XElement e, string attrib)
        {
            DateTime? rv = null;

            try
            {
                XAttribute xa = e.Attribute(attrib);
                if (xa != null)
                {
                    // Convert.ToDateTime also parses with the current culture, so the same text
                    // can yield different dates on differently configured machines.
                    rv = Convert.ToDateTime(xa.Value);
                }
            }
            catch
            {
                rv = null;
            }

            return rv;
        }

        /// <summary>
        /// Descendant based attribute as int.
        /// </summary>
        public static int AttributeAsInt(this XElement eMain, string descendants, string attrib, int defaultValue)
        {
            int rv = defaultValue;

            // Descendants searches every depth, not only direct children, and the loop stops after
            // the first match. With no match, or a match lacking the attribute, the result is
            // defaultValue either way.
            foreach (XElement e in (from code in eMain.Descendants(descendants) select code))
            {
                rv = e.AttributeAsInt(attrib, defaultValue);
                break;
            }

            return rv;
        }

        public static decimal? AttributeAsDecimal(this XElement eMain, string descendants, string attrib)
        {
            decimal? rv = null;

            // Same first-match rule: if no descendant has that name, the result stays null.
            foreach (XElement e in (from code in eMain.Descendants(descendants) select code))
            {
                rv = e.AttributeAsDecimal(attrib);
                break;
            }

            return rv;
        }

        public static decimal AttributeAsDecimal(this XElement eMain, string descendants, string attrib, decimal defaultValue)
        {
            decimal rv = defaultValue;

            foreach (XElement e in (from code in eMain.Descendants(descendants) select code))
            {
                rv = e.AttributeAsDecimal(attrib, defaultValue);
                break;
            }

            return rv;
        }

        public static DateTime? AttributeAsDateTime(this XElement eMain, string descendants, string attrib)
        {
            DateTime? rv = null;

            foreach (XElement e in (from code in eMain.Descendants(descendants) select code))
            {
                rv = e.AttributeAsDateTime(attrib);
                break;
            }

            return rv;
        }
    }
}
