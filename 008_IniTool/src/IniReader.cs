/*
 * Parses INI text into named sections of key/value items and answers lookups against them. Every
 * Load overload funnels into ReadINI, which walks the text line by line, remembers the most recent
 * section header as it goes and hands each item to Set. Sections are stored in _content under
 * their names. A repeated header, or a later Load call on the same reader, therefore appends to
 * the existing section instead of replacing it. Items that appear before any header go into a
 * section whose name is the empty string, and the FindValue and GetValue overloads without a
 * section argument search that section.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IniTool
{
    public class IniReader
    {
        //資料範例
        //;---------------------
        //   ; 一個可爬取吧的爬蟲
        //
        //[spider]
        //   coding=crawler-java
        //;   key=value           ; 第2個key-value
        //   miner              ; 因為有2個空格,而且沒有=,所以會當做是key值
        //[thread]
        //   pool.size=10                   ; thread pool size
        //;---------------------
        private string _sectionPattern = @"^\[.*\]$"; //括號開頭跟結尾

        /// <summary>
        /// Maps each section name to its section, using the default ordinal, case-sensitive string
        /// comparison.
        /// </summary>
        private Dictionary<string, IniSection> _content = new Dictionary<string, IniSection>();

        public IniReader()
        {
        }

        public IniReader(string filePath)
        {
            Load(filePath);
        }

        /// <summary>
        /// 讀取 INI 格式檔案
        /// </summary>
        /// <param name="filePath">檔案路徑</param>
        public void Load(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("檔案路徑不存在");
            }

            // The file is opened read-only while other readers may share it, and it is disposed as
            // soon as parsing returns.
            using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Load(stream);
            }
        }

        /// <summary>
        /// 自 Stream 讀取 INI 格式
        /// </summary>
        /// <param name="stream"></param>
        public void Load(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("Stream不存在");
            // Text is decoded with Encoding.Default. The StreamReader is not disposed here, so the
            // caller's stream stays open afterwards.
            Load(new StreamReader(stream, Encoding.Default));
            // After parsing, a seekable stream is rewound to its start so the caller can read it
            // again. A non-seekable stream is left wherever reading stopped.
            if (stream.CanSeek)
            {
                stream.Seek(0, SeekOrigin.Begin);
            }
        }


        /// <summary>
        /// 讀取 Ini
        /// </summary>
        /// <param name="reader"></param>
        public void Load(TextReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("Reader 不存在");

            ReadINI(reader);
        }

        /// <summary>
        /// 取得整份 INI 設定的 section 集合
        /// </summary>
        public ReadOnlyCollection<IniSection> Content
        {
            get { return new ReadOnlyCollection<IniSection>(_content.Values.ToArray()); }
        }


        /// <summary>
        /// 讀取ini檔
        /// </summary>
        /// <param name="reader">文字來源</param>
        private void ReadINI(TextReader reader)
        {
            Regex regSection = new Regex(_sectionPattern);

            string line;
            string section = "";
            IniSection currentSection = null;

            // Example: the line "   pool.size=10   ; thread pool size" is trimmed, cut at the ';'
            // to "pool.size=10", and then split into key "pool.size" and value "10" in the current
            // section.
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim(' ', '\t');
                if (string.IsNullOrEmpty(line))//去除左右兩邊空白後是空字串
                    continue;

                // Any ';' starts a comment, even one inside quotes, so a stored key or value never
                // contains a semicolon.
                int remarkIndex = line.IndexOf(";");

                //看該行是否有註解字元，有註解的話先把註解後面的字串砍掉，只比較註解前面的是否規則吻合
                if (remarkIndex != -1)
                {
                    line = line.Substring(0, remarkIndex).Trim(' ', '\t');
                }

                if (string.IsNullOrEmpty(line))//有可能註解是在最一開始
                    continue;

                // After trimming, a line that starts with '[' and ends with ']' is a header. "[]"
                // yields the empty-named section, which is the same one that holds header-less
                // items.
                if (regSection.IsMatch(line))
                {
                    //Section,直接讀取字串並拿掉[ ]
                    section = line.Substring(1, line.Length - 2);
                    currentSection = FindOrCreateSection(section);
                    continue;
                }

                //說明這行是 key=value 格式為 item
                //找到=號位置
                int equalsignIndex = line.IndexOf('=');
                // Index 0 means the line starts with '=', which would give an empty key. Such a
                // line falls to the else branch and is stored whole, so "=5" becomes key "=5" with
                // value "".
                if (equalsignIndex >= 1)//注意非得是>=1...0是不行的
                {
                    //取左邊
                    string key = line.Substring(0, equalsignIndex);
                    //取右邊
                    string v = line.Substring(equalsignIndex + 1);

                    //去掉頭尾空格及引號
                    key = key.Trim('"', '\'', ' ');
                    // Only quotes and spaces are stripped here, not tabs, so a tab next to '='
                    // stays in the key or value.
                    v = v.Trim('"', '\'', ' ');

                    // currentSection is still null until the first header is read, and Set
                    // redirects those items to the empty-named section.
                    Set(currentSection, key, v);
                }
                else //只有key而沒有=說明該值為空字串
                {
                    Set(currentSection, line, "");
                }

            }
        }

        /// <summary>
        /// 設定 key - value
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void Set(IniSection section, string key, string value)
        {
            if (section == null)//沒有屬於的section,用空字串當section
                section = FindOrCreateSection("");

            // Add always appends, so every occurrence of a repeated key is kept and lookups return
            // the first one.
            section.Add(key, value);
        }

        private IniSection FindOrCreateSection(string section)
        {
            IniSection value;
            if (!_content.TryGetValue(section, out value))
            {
                value = new IniSection();
                value.Name = section;
                _content.Add(section, value);
            }

            return value;
        }

        /// <summary>
        /// 根據key 取得對應的value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool FindValue(string key, out string value)
        {
            // Looks in the empty-named section, meaning items that came before any header or under
            // "[]".
            return FindValue("", key, out value);
        }

        /// <summary>
        /// 根據section,key取得對應的 value
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool FindValue(string section, string key, out string value)
        {
            // The out parameter must be assigned on every return path, so the false returns leave
            // value as "".
            value = "";

            IniSection iniSection;
            if (!_content.TryGetValue(section, out iniSection))
                return false;
            var node = iniSection._Items.First;
            IniItem item = null;
            // A linear scan from the head stops at the first match, so the earliest of duplicate
            // keys wins. The comparison is ordinal and case-sensitive.
            for (; node != null; node = node.Next)
            {
                if (node.Value.Key == key)
                {
                    item = node.Value;
                    break;
                }
            }

            if (item == null)
                return false;
            value = item.Value;
            return true;
        }

        /// <summary>
        /// 根據 key 取得對應的 value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            return GetValue("", key);
        }

        /// <summary>
        /// 根據 section,key 取得對應的 value
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string section, string key)
        {
            string value;
            if (FindValue(section, key, out value))
            {
                return value;
            }
            else
            {
                // Returning null lets callers tell a missing key apart from a key written without
                // '=', whose value is "".
                return null;
            }
        }
    }
}
