/*
 * Tracks alarm counters per order group and per account, decides on each order check whether to
 * alert or reject, and saves the records as one text string. CheckOrder finds or creates the
 * records, counts the order and compares each record with its limits. SendAlarmMsg then composes
 * the text, plays a sound and raises OnAlarmMsg. The AlarmSetting taken from the owning
 * BaseSetting holds the global alarm count and the fuse that turns repeated alarms into
 * rejections.
 */
using Core.Setting.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Setting.Alarm
{
	public class AlarmManager : ISettingItemSerializable
	{
		#region Field
		private BaseSetting _setting;
		/// <summary>
		/// Captured at construction, so a later replacement of BaseSetting.AlarmSetting is not seen
		/// here.
		/// </summary>
		private AlarmSetting _alarmSetting;
		/// <summary>
		/// Every add path first looks the name up with TryGetOrderAlarmInfo, so each group name has
		/// at most one record.
		/// </summary>
		private List<OrderAlarmInfo> _orderAlarms = new List<OrderAlarmInfo>();
		private List<AccountAlarmInfo> _acctAlarms = new List<AccountAlarmInfo>();
		private BackgroundPlayer _soundPlayer = new BackgroundPlayer();
		#endregion
		#region Property
		public System.Collections.ObjectModel.ReadOnlyCollection<OrderAlarmInfo> OrderAlarms
		{
			get { return new System.Collections.ObjectModel.ReadOnlyCollection<OrderAlarmInfo>(_orderAlarms); }
		}
		public System.Collections.ObjectModel.ReadOnlyCollection<AccountAlarmInfo> AccountAlarms
		{
			get { return new System.Collections.ObjectModel.ReadOnlyCollection<AccountAlarmInfo>(_acctAlarms); }
		}
		#endregion
		#region Event
		public delegate void AlarmMsg(int tradeId, string[] orderAccts, BaseSetting setting, OrderAlarmInfo orderAlarm, AccountAlarmInfo[] accountAlarms, string alarmMessage);
		public event AlarmMsg OnAlarmMsg;
		#endregion
		public AlarmManager(BaseSetting setting)
		{
			_setting = setting;
			_alarmSetting = _setting.AlarmSetting;
		}
		#region Function
		/// <summary>
		/// Returns false when the order must be rejected. Example: with FuseValue 3 and AlarmCount
		/// 2, an account over its limit raises the count to 3, the recheck finds 3 &gt;= 3, and the
		/// method returns false. A FuseValue of 0 never rejects.
		/// </summary>
		public bool CheckOrder(int orderId, string groupName, string[] accounts, int qty)
		{
			OrderAlarmInfo orderInfo;
			if (!TryGetOrderAlarmInfo(groupName, out orderInfo))
			{
				orderInfo = new OrderAlarmInfo() { LastTraceDate = DateTime.Today, OrderGroupName = groupName };
				_orderAlarms.Add(orderInfo);
			}
			// Called with (1, qty, 0) here and with (0, 0, 1) in UpdateRejectOrder, so orders and
			// rejections feed different counters of the same record.
			orderInfo.AddCount(1, qty, 0);

			List<AccountAlarmInfo> acctList = new List<AccountAlarmInfo>();
			bool isAcctAlarm = false;
			// An account listed twice is counted twice, and an empty array leaves only the group
			// check.
			foreach (string acct in accounts)
			{
				AccountAlarmInfo accountInfo;
				if (!TryGetAccountAlarmInfo(acct, out accountInfo))
				{
					accountInfo = new AccountAlarmInfo() { LastTraceDate = DateTime.Today, Account = acct };
					_acctAlarms.Add(accountInfo);
				}
				accountInfo.AddCount(1, qty, 0);
				// Only enabled records that are over their limit join the list passed to
				// listeners.
				if (accountInfo.Enable && accountInfo.IsOverLimit)
				{
					isAcctAlarm = true;
					acctList.Add(accountInfo);
				}
			}
			bool isOrderAlarm = orderInfo.Enable && orderInfo.IsOverLimit;

			// This check runs before counting. Once the count has reached the fuse, every later
			// order is rejected and counted again, even with no new alarm.
			bool isReject = _alarmSetting.FuseValue != 0 && _alarmSetting.AlarmCount >= _alarmSetting.FuseValue;
			if (isOrderAlarm || isAcctAlarm || isReject)
			{
				_alarmSetting.AddAlarmCount(1);
				isReject = _alarmSetting.FuseValue != 0 && _alarmSetting.AlarmCount >= _alarmSetting.FuseValue;
			}
			// Saves on every call, because the counters above changed even when no alarm fired.
			_setting.SaveAlarm();

			// Always called, but it does nothing when none of the three flags is set.
			SendAlarmMsg(orderId, accounts, orderInfo, acctList.ToArray(), isOrderAlarm, isAcctAlarm, isReject);
			return !isReject;
		}
		/// <summary>
		/// The separator starts empty, so the first line has no leading newline. The doubled
		/// separator before the closing line adds a blank line only after earlier lines. A reject
		/// with no new alarm yields just the over-count line, for example (3/3).
		/// </summary>
		private void SendAlarmMsg(int orderId, string[] orderAccts, OrderAlarmInfo orderAlarm, AccountAlarmInfo[] acctAlarms, bool isOrderAlarm, bool isAcctAlarm, bool isReject)
		{
			string alarmMsg = "";
			string and = "";
			if (isOrderAlarm)
			{
				alarmMsg += $"{and}超過 [{orderAlarm.OrderGroupName}] 委託模組警示設定！";
				and = "\n";
			}
			if (isAcctAlarm)
			{
				foreach (var info in acctAlarms)  // 可能多個帳戶超過警示
				{
					alarmMsg += $"{and}超過 [{info.Account}] 帳戶警示設定！";
					and = "\n";
				}
			}
			if (isOrderAlarm || isAcctAlarm || isReject)
			{
				// Read after CheckOrder has counted this alarm, so the text includes it.
				uint msgCount = _alarmSetting.AlarmCount;
				uint rejectCount = _alarmSetting.FuseValue;
				if (isReject)
					alarmMsg += $"{and}{and}超過警示次數({msgCount}/{rejectCount})，拒絕委託";
				else
					alarmMsg += $"{and}{and}第 {msgCount} 次警示！\n在第 {rejectCount} 次警示時就會拒絕委託！";
				if (_alarmSetting.NoticeVoice)
					_soundPlayer.Play(_alarmSetting.VoicePath);
				OnAlarmMsg?.Invoke(orderId, orderAccts, _setting, orderAlarm, acctAlarms, alarmMsg);
			}
		}
		/// <summary>
		/// Records one rejection against the group and against the account, creating either record
		/// if missing. It changes no global alarm count and raises no message.
		/// </summary>
		public void UpdateRejectOrder(string groupName, string account)
		{
			OrderAlarmInfo orderInfo;
			if (!TryGetOrderAlarmInfo(groupName, out orderInfo))
			{
				orderInfo = new OrderAlarmInfo() { LastTraceDate = DateTime.Today, OrderGroupName = groupName };
				_orderAlarms.Add(orderInfo);
			}
			orderInfo.AddCount(0, 0, 1);

			AccountAlarmInfo accountInfo;
			if (!TryGetAccountAlarmInfo(account, out accountInfo))
			{
				accountInfo = new AccountAlarmInfo() { LastTraceDate = DateTime.Today, Account = account };
				_acctAlarms.Add(accountInfo);
			}
			accountInfo.AddCount(0, 0, 1);
		}
		internal bool TryGetOrderAlarmInfo(string orderGroupName, out OrderAlarmInfo alarmInfo)
		{
			alarmInfo = _orderAlarms.FirstOrDefault(o => o.OrderGroupName == orderGroupName);
			return alarmInfo != null;
		}
		/// <summary>
		/// Every requested name gets a record, created if missing. Records come back in input
		/// order, with duplicates repeated, and the list is saved because it may have grown.
		/// </summary>
		internal IEnumerable<OrderAlarmInfo> GetCurrentOrderAlarm(IEnumerable<string> orderGroupNames)
		{
			List<OrderAlarmInfo> result = new List<OrderAlarmInfo>();
			foreach (string groupName in orderGroupNames)
			{
				OrderAlarmInfo alarmInfo;
				if (!TryGetOrderAlarmInfo(groupName, out alarmInfo))
				{
					alarmInfo = new OrderAlarmInfo() { LastTraceDate = DateTime.Today, OrderGroupName = groupName };
					_orderAlarms.Add(alarmInfo);
				}
				result.Add(alarmInfo);
			}
			_setting.SaveAlarm();
			return result;
		}
		internal bool TryGetAccountAlarmInfo(string account, out AccountAlarmInfo alarmInfo)
		{
			alarmInfo = _acctAlarms.FirstOrDefault(o => o.Account == account);
			return alarmInfo != null;
		}
		internal IEnumerable<AccountAlarmInfo> GetCurrentAccountAlarm(IEnumerable<string> accts)
		{
			List<AccountAlarmInfo> result = new List<AccountAlarmInfo>();
			foreach (string acct in accts)
			{
				AccountAlarmInfo alarmInfo;
				if (!TryGetAccountAlarmInfo(acct, out alarmInfo))
				{
					alarmInfo = new AccountAlarmInfo() { LastTraceDate = DateTime.Today, Account = acct };
					_acctAlarms.Add(alarmInfo);
				}
				result.Add(alarmInfo);
			}
			_setting.SaveAlarm();
			return result;
		}
		#endregion
		#region SerializeString
		/// <summary>
		/// Expects text like OrderAlarms[a|b]AccountAlarms[c|d]. Splitting on ']' gives one section
		/// per list, and splitting on '[' separates the section name from its body. A record whose
		/// name already exists is updated through its own FromString; otherwise the parsed record
		/// is added. The round trip holds only while no value contains '[', ']' or '|'.
		/// </summary>
		public void FromString(string str)
		{
			string[] lines = str.Split(new char[1] { ']' });
			foreach (string line in lines)
			{
				string[] items = line.Split(new char[1] { '[' });
				// Pieces without exactly one '[', such as the empty text after the last ']', are
				// skipped.
				if (items.Length == 2)
				{
					if (items[0] == nameof(OrderAlarms))
					{
						string[] oalarms = items[1].Split(new char[1] { '|' });
						foreach (string txt in oalarms)
						{
							OrderAlarmInfo tmp = new OrderAlarmInfo(txt);
							OrderAlarmInfo info;
							if (TryGetOrderAlarmInfo(tmp.OrderGroupName, out info))
								info.FromString(txt);
							else
								_orderAlarms.Add(tmp);
						}
					}
					if (items[0] == nameof(AccountAlarms))
					{
						string[] aalarms = items[1].Split(new char[1] { '|' });
						foreach (string txt in aalarms)
						{
							AccountAlarmInfo tmp = new AccountAlarmInfo(txt);
							AccountAlarmInfo info;
							if (TryGetAccountAlarmInfo(tmp.Account, out info))
								info.FromString(txt);
							else
								_acctAlarms.Add(tmp);
						}
					}
				}
			}
		}
		/// <summary>
		/// Writes each record through its ToString. The locals shadow the properties, but nameof
		/// still yields the property names that FromString compares against. With two groups and no
		/// accounts the result is OrderAlarms[x|y]AccountAlarms[].
		/// </summary>
		public string ToSerialize()
		{
			string OrderAlarms = "";
			{
				string splitter = "";
				string result = "";
				foreach (var info in _orderAlarms)
				{
					result += $"{splitter}{info}";
					splitter = "|";
				}
				OrderAlarms += $"{nameof(OrderAlarms)}[{result}]";
			}
			string AccountAlarms = "";
			{
				string splitter = "";
				string result = "";
				foreach (var info in _acctAlarms)
				{
					result += $"{splitter}{info}";
					splitter = "|";
				}
				AccountAlarms += $"{nameof(AccountAlarms)}[{result}]";
			}

			return $"{OrderAlarms}{AccountAlarms}";
		}
		public override string ToString()
		{
			return ToSerialize();
		}
		#endregion
	}
}
