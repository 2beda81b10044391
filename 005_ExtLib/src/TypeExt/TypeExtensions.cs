/*
 * Reads the custom attributes of one attribute type from a Type. A null type yields an empty
 * sequence or null, and GetAttribute takes the first result of GetAttributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExtLib.TypeExt
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Runs lazily, so reflection happens only when the result is enumerated. With inherit
        /// true, base classes are searched too.
        /// </summary>
        public static IEnumerable<TAttribute> GetAttributes<TAttribute>(this Type type, bool inherit = false)
            where TAttribute : Attribute
        {
            if (type == null)
                yield break;

            var objs = type.GetCustomAttributes(typeof(TAttribute), inherit);
            foreach (TAttribute att in objs)
                yield return att;
        }


        public static TAttribute GetAttribute<TAttribute>(this Type type, bool inherit = false)
            where TAttribute : Attribute
        {
            if (type == null)
                return null;

            return type.GetAttributes<TAttribute>(inherit).FirstOrDefault();
        }
    }
}
