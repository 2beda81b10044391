/*
 * Adds an extension that returns an enum value's DescriptionAttribute text, or its name when the
 * matching field carries no such attribute.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Logger.Extensions
{
    static class EnumExtension
    {
        public static string GetEnumDescription(this Enum value)
        {
            if (value == null)
                return "";

            // Reflects on the public field named by ToString() and uses only the first Description
            // found.
            DescriptionAttribute[] attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
            if (attributes == null || attributes.Length == 0)
                return value.ToString();
            else
                return attributes[0].Description;
        }
    }
}
