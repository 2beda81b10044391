/*
 * Reads the DescriptionAttribute text of an enum member by reflection and falls back to the member
 * name when there is none. Also tests flag inclusion by converting both values to 16-bit unsigned
 * integers.
 */
using System;
using System.ComponentModel;

namespace ExtLib.Enum
{
    public static class EnumExtension
    {
        public static string GetEnumDescription(this System.Enum value)
        {
            if (value == null)
                return "";

            var attrs = value.GetType().GetField(value.ToString())
                              .GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

            if (attrs == null || attrs.Length == 0)
                return value.ToString();
            else
                return attrs[0].Description;
        }

        public static bool IsContain<Enum>(this Enum tEnum, Enum targetEnum)
        {
            try
            {
                ushort tInt = Convert.ToUInt16(tEnum);
                int targetInt = Convert.ToUInt16(targetEnum);
                // True when every bit of targetEnum is set in tEnum, for example 5 & 4 == 4. A
                // conversion failure, such as a negative value or one above 65535, is caught and
                // returns false.
                return (tInt & targetInt) == targetInt;
            }
            catch
            {
                return false;
            }
        }
    }
}
