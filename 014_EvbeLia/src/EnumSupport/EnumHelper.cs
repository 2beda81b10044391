using System;

namespace EvbeLia.EnumSupport
{
    /// <summary>
    /// 枚举辅助类。
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// 字符串转枚举类型。
        /// </summary>
        /// <typeparam name="TEnum">枚举类型。</typeparam>
        /// <param name="value">字符串的枚举值名称。</param>
        /// <param name="ignoreCase">是否忽略大小写。</param>
        public static TEnum Parse<TEnum>(string value, bool ignoreCase)
        {
            // Throws for unknown names, null or a non-enum TEnum; numeric strings parse even if
            // they name no defined member.
            var obj = Enum.Parse(typeof(TEnum), value, ignoreCase);
            // Enum.Parse returns a boxed value whenever it does not throw, so the default branch
            // is not reached.
            if (obj != null)
                return (TEnum)obj;
            return default(TEnum);
        }
    }
}
