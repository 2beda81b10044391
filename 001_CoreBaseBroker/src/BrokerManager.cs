/*
 * Keeps one shared registry of concrete BaseBroker subclasses, grouped into futures and stock maps
 * keyed by display name, plus a combined map keyed by each type's simple Name. Callers register
 * types first. The Register methods reject empty names, types not derived from BaseBroker, and
 * abstract types. After registration, CreateBrokerInstance can build a broker from its type name.
 * FutureTypeInfos and StockTypeInfos wrap each registered pair in a BrokerTypeInfo, which reads
 * the type's default connection parameters from its attributes. All state lives in the single
 * instance exposed through Manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExtLib.TypeExt;
using Core.BaseBroker.Attributes;
using System.ComponentModel;

namespace Core.BaseBroker
{
	/// <summary>
	/// 代表 Broker 類別的相關資訊
	/// </summary>
	public struct BrokerTypeInfo
	{
		/// <summary>
		/// 代表BrokerTypeInfo 名稱
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// 取得 Broker Type
		/// </summary>
		public Type Type { get; }

		/// <summary>
		/// 取得該 Broker 預設連線參數
		/// </summary>
		public BrokerParam[] Params => _params.ToArray();

		internal BrokerTypeInfo(string name, Type type)
		{
			// A struct constructor must assign every field before it may call an instance method,
			// so the list, Name and Type are set before ReadParams runs.
			_params = new List<BrokerParam>();
			this.Name = name;
			this.Type = type;
			ReadParams();
		}

		/// <summary>
		/// Collects parameters in a fixed order: those carried by the DefaultBrokerConnectFile
		/// attribute come first, then one parameter per DefaultBrokerConnect attribute on the type.
		/// </summary>
		private void ReadParams()
		{
			//取得通用連線參數
			DefaultBrokerConnectFileAttribute archiveAttr = Type.GetAttribute<DefaultBrokerConnectFileAttribute>(false);
			// A type without the file attribute simply contributes no shared parameters and goes
			// on to the individual ones.
			if (archiveAttr != null)
			{
				foreach (BrokerParam param in archiveAttr.Params)
				{
					_params.Add(param);
				}
			}

			//取得個別連線參數
			DefaultBrokerConnectAttribute[] pAttrs = Type.GetAttributes<DefaultBrokerConnectAttribute>(false).ToArray();
			foreach (DefaultBrokerConnectAttribute pAttr in pAttrs)
			{
				_params.Add(pAttr.Param);
			}
		}

		// 存取某 Broker類別所有必要之連線參數
		private List<BrokerParam> _params;
	}

	public class BrokerManager
	{
		/// <summary>
		/// Created once when the class is initialized; with the constructor private, this is the
		/// only instance and Manager returns it.
		/// </summary>
		static BrokerManager _BROKER_MANAGER = new BrokerManager();
		/// <summary>
		/// The base class that every registered type must derive from.
		/// </summary>
		static Type _BASE_TYPE = typeof(BaseBroker);

		// 暫存每一個期貨子系統類別 <名稱, 類別>
		private Dictionary<string, Type> _futrueBrokerTypes = new Dictionary<string, Type>();
		// 暫存每一個股票子系統類別 <名稱, 類別>
		private Dictionary<string, Type> _stockBrokerTypes = new Dictionary<string, Type>();
		// 暫存每一個子系統類別 <類別名稱, 類別>
		private Dictionary<string, Type> _brokerTypes = new Dictionary<string, Type>();
		// 建構式
		private BrokerManager()
		{
		}

		/// <summary>
		/// BrokerManager
		/// </summary>
		public static BrokerManager Manager { get { return _BROKER_MANAGER; } }

		/// <summary>
		/// 期貨 Broker 類別資訊
		/// </summary>
		public BrokerTypeInfo[] FutureTypeInfos
		{
			get
			{
				// Builds a fresh BrokerTypeInfo per entry on every read, so the attribute
				// parameters are read again by reflection each time; the order follows dictionary
				// enumeration.
				return _futrueBrokerTypes.Select((o) =>
				{
					return new BrokerTypeInfo(o.Key, o.Value);
				}).ToArray();
			}
		}

		/// <summary>
		/// 股票 Broker 類別資訊
		/// </summary>
		public BrokerTypeInfo[] StockTypeInfos
		{
			get
			{
				// Same per-read construction as FutureTypeInfos, over the stock map.
				return _stockBrokerTypes.Select((o) =>
				{
					return new BrokerTypeInfo(o.Key, o.Value);
				}).ToArray();
			}
		}

		/// <summary>
		/// 註冊期貨 Broker
		/// </summary>
		/// <param name="brokerType"></param>
		public void RegisterFutureBroker(Type brokerType)
		{
			// The display name comes from a DescriptionAttribute when one is present, otherwise
			// from the class's simple Name. For example, a class XBroker with no description
			// registers as "XBroker".
			DescriptionAttribute attribute = brokerType.GetAttribute<DescriptionAttribute>(false);
			string name = attribute == null ? brokerType.Name : attribute.Description;
			RegisterFutureBroker(name, brokerType);
		}

		/// <summary>
		/// 註冊一期貨類別
		/// </summary>
		/// <param name="name"></param>
		/// <param name="brokerType"></param>
		public void RegisterFutureBroker(string name, Type brokerType)
		{
			// An empty or null name is rejected before the type is examined.
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("name 不可為空值");
			}

			if (!brokerType.IsSubclassOf(_BASE_TYPE))
			{
				throw new ArgumentException(string.Format("{0} 必須繼承自: {1}", brokerType, _BASE_TYPE.FullName));
			}

			if (brokerType.IsAbstract)
			{
				throw new ArgumentException(string.Format("{0} 不可為抽象類別", brokerType));
			}

			// The indexer overwrites, so a second type under an existing display name replaces the
			// first. The combined map keeps the first type seen for a simple Name, so two classes
			// with the same Name in different namespaces share one creation entry.
			_futrueBrokerTypes[name] = brokerType;
			if (!_brokerTypes.ContainsKey(brokerType.Name))
			{
				_brokerTypes.Add(brokerType.Name, brokerType);
			}
		}

		/// <summary>
		/// 註冊股票 Broker
		/// </summary>
		/// <param name="brokerType"></param>
		public void RegisterStockBroker(Type brokerType)
		{
			// Uses the same naming rule as the futures overload: Description if present, otherwise
			// the simple type Name.
			DescriptionAttribute attribute = brokerType.GetAttribute<DescriptionAttribute>(false);
			string name = attribute == null ? brokerType.Name : attribute.Description;
			RegisterStockBroker(name, brokerType);
		}

		/// <summary>
		/// 註冊一股票類別
		/// </summary>
		/// <param name="name"></param>
		/// <param name="brokerType"></param>
		public void RegisterStockBroker(string name, Type brokerType)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("name 不可為空值");
			}

			if (brokerType == null)
			{
				throw new ArgumentException("brokerType 不可為空值");
			}

			if (!brokerType.IsSubclassOf(_BASE_TYPE))
			{
				throw new ArgumentException(string.Format("{0} 必須繼承自: {1}", brokerType, _BASE_TYPE.FullName));
			}

			if (brokerType.IsAbstract)
			{
				throw new ArgumentException(string.Format("{0} 不可為抽象類別", brokerType));
			}

			// Duplicate display names replace the earlier entry. A type registered as both future
			// and stock is stored only once in the combined map, because of the ContainsKey check.
			_stockBrokerTypes[name] = brokerType;
			if (!_brokerTypes.ContainsKey(brokerType.Name))
			{
				_brokerTypes.Add(brokerType.Name, brokerType);
			}
		}

		/// <summary>
		/// 建構出一個 Broker 類別
		/// </summary>
		/// <param name="brokerType"></param>
		/// <returns></returns>
		public BaseBroker CreateBrokerInstance(Type brokerType)
		{
			// Resolves by simple Name only, so any type whose Name matches a registered one is
			// accepted. A null type becomes a null name, which the dictionary lookup rejects with
			// ArgumentNullException.
			return CreateBrokerInstance(brokerType?.Name);
		}

		/// <summary>
		/// 建構出一個 Broker 類別
		/// </summary>
		public BaseBroker CreateBrokerInstance(string brokerType)
		{
			// Unregistered names raise ArgumentException. Activator.CreateInstance with only a
			// Type needs the registered class to have a public parameterless constructor.
			if (!_brokerTypes.TryGetValue(brokerType,out Type type))
				throw new ArgumentException(string.Format("{0} 不存在或未註冊", brokerType));

			return (BaseBroker)Activator.CreateInstance(type);
		}

		/// <summary>
		/// 輸入Broker類別名稱，取得Broker名稱
		/// </summary>
		/// <param name="brokerType"></param>
		/// <returns></returns>
		public string GetBrokerNameByTypeName(string brokerType)
		{
			// Looks up the combined map by simple Name and throws ArgumentException when the name
			// is absent. The result is the registered type's Name, not the display name used in
			// the futures or stock maps.
			if (!_brokerTypes.TryGetValue(brokerType, out Type type))
				throw new ArgumentException(string.Format("{0} 不存在或未註冊", brokerType));

			return type.Name;
		}

        /// <summary>
        /// Loads the assembly at path and walks its types in order. Each concrete BaseBroker
        /// subclass is constructed with args until one instance is assignable to T, and that
        /// instance is returned. Earlier non-matching instances are discarded, and default(T) comes
        /// back if nothing matches.
        /// </summary>
        private static T CreateInstance<T>(string path, params object[] args)
        {
            Assembly asm = Assembly.LoadFrom(path);
            if (null != asm)
            {
                Type baseType = typeof(BaseBroker);
                foreach (Type type in asm.GetTypes())
                {
                    if (type.IsSubclassOf(baseType) && !type.IsAbstract)
                    {
                        object result = Activator.CreateInstance(type, args);
                        if (result is T)
                        {
                            return (T)result;
                        }
                    }
                }
            }
            return default(T);
        }
    }
}
