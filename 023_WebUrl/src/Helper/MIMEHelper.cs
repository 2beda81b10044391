/*
 * Looks up MIME content types and default file extensions in the Windows registry under
 * HKEY_CLASSES_ROOT. Both lookups open keys read-only and return an empty string instead of null
 * when the key or its value is missing.
 */
using System;

using Microsoft.Win32;

namespace WebUrl.Helper
{
    static class MIMEHelper
    {
        /// <summary>
        /// 取得影像格式
        /// </summary>
        /// <param name="extension">附檔名</param>
        /// <returns>影像格式</returns>
        public static string GetMimeType(string extension)
        {
            // A bare extension gets a leading dot so it matches the registry key name, e.g. "png"
            // becomes ".png"; a null extension throws here.
            if (!extension.StartsWith("."))
            {
                extension = string.Format(".{0}", extension);
            }

            var key = Registry.ClassesRoot.OpenSubKey(extension, false);
            var value = key?.GetValue("Content Type", null);
            if (value == null)
            {
                return string.Empty;
            }
            return value.ToString();
        }

        /// <summary>
        /// 取得預設附檔名
        /// </summary>
        /// <param name="mimeType">影像格式</param>
        /// <returns>附檔名</returns>
        public static string GetDefaultExtension(string mimeType)
        {
            // Reverse lookup: the content type names a subkey of the MIME database, whose
            // Extension value is returned.
            var key = Registry.ClassesRoot.OpenSubKey(string.Format(@"MIME\Database\Content Type\{0}", mimeType), false);
            var value = key?.GetValue("Extension", null);
            if (value == null)
            {
                return string.Empty;
            }
            return value.ToString();
        }
    }
}
