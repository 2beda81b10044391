/*
 * Abstract class-level attribute: subclasses list the log files to upload through LogFiles, and
 * can filter candidate paths with FindLastDaysFiles, which lazily keeps files last written within
 * the given number of days.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Core.BaseBroker.Attributes
{
    /// <summary>
    /// 記錄要上傳Log檔案的屬性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false,Inherited=false)]
    public abstract class LogUploadAttribute : Attribute
    {
        protected LogUploadAttribute()
        {}

        /// <summary>
        /// 取得要上傳Log的檔名清單
        /// </summary>
        public abstract IEnumerable<string> LogFiles { get;}

        protected IEnumerable<string> FindLastDaysFiles(IEnumerable<string> files,int days)
        {
            DateTime nowDate= System.DateTime.Today;
            foreach(string file in files)
            {
                DateTime date = File.GetLastWriteTime(file).Date;
                int distance = (nowDate-date).Days;
                // With days=2, a file last written three days ago gives 3 and is skipped, and
                // future-dated files give negatives and are skipped.
                if( distance < 0 || distance > days )continue;
                yield return file;
            }
        }
    }
}
