/*
 * Holds one order group's alarm record: its trace date, an enable flag, counts and limits for
 * orders, quantity and refusals, and a midnight-clear flag. Each setter stores the value and
 * raises a property-changed notification with that property's name, on every set, even when the
 * value is unchanged. The record reads and writes itself as comma-separated key=value text, which
 * AlarmManager joins with '|' into its saved string.
 */
namespace Core.Setting.Alarm
{
	public class OrderAlarmInfo : AAlarmInfo
	{
		#region Field
		private System.DateTime _lastTraceDate;
		private bool _enable;
		private string _orderGroupName = "";
		private uint _orderCount;
		private uint _orderLimit;
		private uint _qtyCount;
		private uint _qtyLimit;
		private uint _refuseCount;
		private uint _refuseLimit;
		private bool _midnightClear;
		#endregion
		#region Property
		public override System.DateTime LastTraceDate
		{
			get { return _lastTraceDate; }
			set
			{
				_lastTraceDate = value;
				OnPropertyChanged(nameof(LastTraceDate));
			}
		}
		public override bool Enable
		{
			get { return _enable; }
			set
			{
				_enable = value;
				OnPropertyChanged(nameof(Enable));
			}
		}
		public string OrderGroupName
		{
			get { return _orderGroupName; }
			set
			{
				_orderGroupName = value;
				OnPropertyChanged(nameof(OrderGroupName));
			}
		}
		public override uint OrderCount
		{
			get { return _orderCount; }
			set
			{
				_orderCount = value;
				OnPropertyChanged(nameof(OrderCount));
			}
		}
		public override uint OrderLimit
		{
			get { return _orderLimit; }
			set
			{
				_orderLimit = value;
				OnPropertyChanged(nameof(OrderLimit));
			}
		}
		public override uint QtyCount
		{
			get { return _qtyCount; }
			set
			{
				_qtyCount = value;
				OnPropertyChanged(nameof(QtyCount));
			}
		}
		public override uint QtyLimit
		{
			get { return _qtyLimit; }
			set
			{
				_qtyLimit = value;
				OnPropertyChanged(nameof(QtyLimit));
			}
		}
		public override uint RefuseCount
		{
			get { return _refuseCount; }
			set
			{
				_refuseCount = value;
				OnPropertyChanged(nameof(RefuseCount));
			}
		}
		public override uint RefuseLimit
		{
			get { return _refuseLimit; }
			set
			{
				_refuseLimit = value;
				OnPropertyChanged(nameof(RefuseLimit));
			}
		}
		public override bool MidnightClear
		{
			get { return _midnightClear; }
			set
			{
				_midnightClear = value;
				OnPropertyChanged(nameof(MidnightClear));
			}
		}
		#endregion
		public OrderAlarmInfo() { }
		/// <summary>
		/// Fields missing from txt keep their defaults. AlarmManager uses this constructor to read
		/// a record's name before deciding whether to merge it into an existing record.
		/// </summary>
		public OrderAlarmInfo(string txt)
		{
			FromString(txt);
		}
		#region SerializeString
		/// <summary>
		/// Parses piece by piece, so an existing record can be updated without touching fields
		/// absent from the text. Numbers that fail to parse and dates not in yyyyMMdd form leave
		/// the old value, and booleans are true only for the exact text True.
		/// </summary>
		public override void FromString(string txt)
		{
			string[] texts = txt.Split(new char[1] { ',' });
			foreach (var t in texts)
			{
				string[] temp = t.Split(new char[1] { '=' });
				if (temp.Length == 2)
				{
					switch (temp[0])
					{
						case nameof(LastTraceDate):
							// A null provider means the current culture is used. Only the date
							// part is kept, matching what ToSerialize writes.
							if (System.DateTime.TryParseExact(temp[1], "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out System.DateTime dt))
								LastTraceDate = dt;
							break;
						case nameof(Enable):
							Enable = temp[1] == "True" ? true : false;
							break;
						case nameof(OrderGroupName):
							OrderGroupName = temp[1];
							break;
						case nameof(OrderCount):
							if (uint.TryParse(temp[1], out uint tmpUint))
								OrderCount = tmpUint;
							break;
						case nameof(OrderLimit):
							if (uint.TryParse(temp[1], out tmpUint))
								OrderLimit = tmpUint;
							break;
						case nameof(QtyCount):
							if (uint.TryParse(temp[1], out tmpUint))
								QtyCount = tmpUint;
							break;
						case nameof(QtyLimit):
							if (uint.TryParse(temp[1], out tmpUint))
								QtyLimit = tmpUint;
							break;
						case nameof(RefuseCount):
							if (uint.TryParse(temp[1], out tmpUint))
								RefuseCount = tmpUint;
							break;
						case nameof(RefuseLimit):
							if (uint.TryParse(temp[1], out tmpUint))
								RefuseLimit = tmpUint;
							break;
						case nameof(MidnightClear):
							MidnightClear = temp[1] == "True" ? true : false;
							break;
					}
				}
			}
		}
		/// <summary>
		/// Writes every field as key=value, with LastTraceDate in yyyyMMdd form. The trailing comma
		/// leaves an empty last piece, which FromString skips. A group name containing ',' or '='
		/// would not parse back.
		/// </summary>
		public override string ToSerialize()
		{
			return $"{nameof(LastTraceDate)}={LastTraceDate.ToString("yyyyMMdd")}" + ","
					+ $"{nameof(Enable)}={Enable}" + ","
					+ $"{nameof(OrderGroupName)}={OrderGroupName}" + ","
					+ $"{nameof(OrderCount)}={OrderCount}" + ","
					+ $"{nameof(OrderLimit)}={OrderLimit}" + ","
					+ $"{nameof(QtyCount)}={QtyCount}" + ","
					+ $"{nameof(QtyLimit)}={QtyLimit}" + ","
					+ $"{nameof(RefuseCount)}={RefuseCount}" + ","
					+ $"{nameof(RefuseLimit)}={RefuseLimit}" + ","
					+ $"{nameof(MidnightClear)}={MidnightClear}" + ",";
		}
		#endregion
	}
}
