using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;

namespace ExtLib.PropertyChanged
{
    /// <summary>
    /// 宣告屬性 <c>PropertyName</c>  相依的屬性名稱
    /// <para>
    /// <c>PropertyName</c>  的值更變直接連動通知當前屬性已變更
    /// </para>
    /// <para>
    /// 利用 PropertyChangedEventArgs 來呼叫 PropertyChangedEventHandlerExtension 的 InvokeExt，
    /// 而不是 PropertyChangedEventHandler 的 Invoke方法，
    /// 以便於 當 args 為 Null或 Name 為Empty 時增加連動處理，
    /// 而該部分則由PropertyChangedEventHandlerExtension 自行之定義方式實作
    /// </para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class ChangeDependOnAttribute : Attribute
    {

        /// <summary>
        /// 新增<c>  相依的屬性名稱</c>
        /// </summary>
        /// <param name="propertyName">相依的屬性名稱</param>
        public ChangeDependOnAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public readonly string PropertyName;
    }


    /// <summary>
    /// Raises a property's notice together with every property that declares [ChangeDependOn] on
    /// it, directly or through a chain. Dependency maps are built once per type by reflection and
    /// cached for the life of the process.
    /// </summary>
    public static class PropertyChangedEventHandlerExtension
    {
        ///<summary>
        ///利用 PropertyChangedEventArgs 來呼叫 PropertyChangedEventHandlerExtension 的 InvokeExt， 而不是 PropertyChangedEventHandler 的 Invoke方法，
        ///以便於 當 args 為 Null 或 Name 為Empty 時增加連動處理，而該部分則由PropertyChangedEventHandlerExtension 自行之定義方式實作
        ///實作方式是以宣告的方式進行，偶爾一定要實作某幾個屬性變更是會一起更動的狀況下，
        ///直接在該屬性上面宣告
        /// <example>
        ///    <code>
        ///        [ChangeDependOnAttribute(""Total"")]
        ///        public Decimal? Value1
        ///        {
        ///            get { return _value1; }
        ///            set { 
        ///                    Set(ref _value1, value);
        ///                }
        ///        }
        ///    </code>
        /// </example>
        ///</summary>
        /// <remarks>
        ///使用該方式時，勿呼叫原PropertyChangedEventHandler 的 Invoke方法,
        ///因為該方式是屬於連動者出現在呼叫端的宣告，進而造成Invoke's Reentrant問題
        ///  <code>
        ///    class A {
        ///        public double? Width {get; set;}
        ///        
        ///        double? height;
        ///        public double? Height
        ///        {
        ///            get { return height; }
        ///            set { 
        ///                    Set(ref height, value);
        ///                    // PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Height"));  // mark
        ///                    //正確呼叫: PropertyChanged.InvokeExt(this, new PropertyChangedEventArgs("Height"));
        ///                }
        ///        }
        ///    }
        ///    
        ///    class Caller {
        ///        public void HeightChanged(object o, PropertyChangedEventArgs e)
        ///        {
        ///            if (e.PropertyName == "Height" ) 
        ///                {
        ///                //    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Width")); 
        ///                     //偶爾一定要實作Height 改變會連動通知 Width屬性已變更啦
        ///                     
        ///                     PropertyChanged.InvokeExt(this, new PropertyChangedEventArgs("Width"));
        ///                }
        ///        }
        ///    }
        /// </code>
        /// </remarks>
        public static void InvokeExt(this PropertyChangedEventHandler handler, object sender, PropertyChangedEventArgs args)
        {
            //此方法用來取代原本繼承 PropertyChangedEventHandler 的呼叫方法
            //以便於原本 架構如下
            //this.PropertyChanged(this, new PropertyChangedEventArgs("Height"));
            //改寫成
            //this.PropertyChanged.InvokeExt(this, new PropertyChangedEventArgs("Height"));

            if (sender == null)
                return;

            // Reached only with a non-null sender. Null args or an empty name is passed to the
            // handler unchanged with no cascade, since it names no single property.
            if (args == null || string.IsNullOrEmpty(args.PropertyName))
            {
                //★★★★★★★★★★★
                //  當args 無引數時 就 當著PropertyChangedEventArgs沒有argument 來呼叫handler
                if (handler != null)
                    handler(sender, args);
                return;
            }

            string changeName = args.PropertyName;

            //★★★★★★★★★★★
            //以下是實作當args給定引數時就呼叫 PropertyChange來連動通知其他屬性一併通知變更
            var effectProperties = FindDependProperties(sender, changeName);
            // The set always contains changeName itself, so the original notice is raised too,
            // once, alongside each dependent. HashSet gives no guaranteed order.
            foreach (var name in effectProperties)
            {
                // The map lookup above runs even when handler is null, so the type's map is still
                // built and cached.
                if (handler != null) handler(sender, new PropertyChangedEventArgs(name));
            }
        }


        //----------------execute--------------
        //----------------------------------
        private static Dictionary<Type, IDictionary<string, IEnumerable<string>>> _dependDic =
                    new Dictionary<Type, IDictionary<string, IEnumerable<string>>>();
        private static object _lock = new object();

        /// <summary>
        /// obj must be non-null. The map is keyed by its runtime type, so each subclass gets its
        /// own map.
        /// </summary>
        internal static IEnumerable<string> FindDependProperties(object obj, string propertyName)
        {
            //cache 處理
            //    1. 取得結構圖
            var map = GetDependMap(obj.GetType());
            //    2. 進行推導
            HashSet<string> noticeSet = new HashSet<string>();
            FindAllNoticeProperties(ref noticeSet, propertyName, map);
            return noticeSet;
        }

        private static void FindAllNoticeProperties(ref HashSet<string> set, string propertyName, IDictionary<string, IEnumerable<string>> map)
        {
            // Add returns false for a name already visited. This stops the recursion on cycles (A
            // on B, B on A) and on dependents shared by several paths.
            if (!set.Add(propertyName))
                return;

            if (map.ContainsKey(propertyName))
            {
                foreach (var key in map[propertyName])
                {
                    FindAllNoticeProperties(ref set, key, map);
                }
            }
        }

        //回傳型別定義
        //【回傳】key 是類別屬性 ; Value: 是連動relativeProperties的Collection
        private static IDictionary<string, IEnumerable<string>> GetDependMap(Type type)
        {
            //if dont exist then pick info ; otherwise return items
            if (!_dependDic.ContainsKey(type))
            {
                // The second check inside the lock keeps two threads from both building the map
                // and making Add throw on a duplicate key.
                lock (_lock)
                {
                    if (!_dependDic.ContainsKey(type))
                    {
                        var info = BuildMap(type);
                        _dependDic.Add(type, info);
                    }
                }
            }

            return _dependDic[type];
        }

        //建構使用
        //取得結構
        //typeof
        //【回傳】key 是類別屬性 ; Value: 是連動relativeProperties的Collection
        private static IDictionary<string, IEnumerable<string>> BuildMap(Type type)
        {
            // Includes non-public instance properties. ToDictionary below needs unique property
            // names and throws ArgumentException otherwise, for example with overloaded indexers.
            var infos = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Distinct names used as attribute targets. These need not match a real property, and
            // such a name still becomes a key.
            var result = infos.SelectMany(p => GetChangeDependOnAttribute(p))
                .Select(a => a.PropertyName).Distinct().ToArray();

            var dic = infos.ToDictionary(
                   k => k.Name,
                   v => GetChangeDependOnAttribute(v).Select(a => a.PropertyName));

            // Inverts the declarations so the key is the followed name and the value is the
            // properties that follow it. If Value1 and Value2 both carry
            // [ChangeDependOn("Total")], then map["Total"] = {Value1, Value2}. Values are deferred
            // queries over dic and are evaluated again on each lookup.
            return result.ToDictionary(k => k,
                               v =>
                               dic.Where(pair => pair.Value.Contains(v)).Select(pair => pair.Key));
        }

        //---------------util------------------
        //----------------------------------
        //    取得property的前置宣告的attribute
        private static ChangeDependOnAttribute[] GetChangeDependOnAttribute(PropertyInfo info)
        {
            // Only attributes declared on this PropertyInfo are read (inherit false). A property
            // with none gets an empty array.
            return info.GetCustomAttributes(typeof(ChangeDependOnAttribute), false) as ChangeDependOnAttribute[]
                   ?? new ChangeDependOnAttribute[] { };
        }
    }
}
