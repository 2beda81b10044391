/*
 * Holds the global alarm options: the fuse that rejects orders, the running alarm count, the sound
 * settings and an app flag, all stored as comma-separated key=value text.
 */
using System;

namespace Core.Setting.Alarm
{
	public class AlarmSetting : ISettingItemSerializable
	{
		#region Property
		public uint FuseValue { get; set; }
		public uint AlarmCount { get; set; }
		public bool NoticeVoice { get; set; }
		public string VoicePath { get; set; } = "";
		public bool SendApp { get; set; }
		#endregion
		#region Function
		/// <summary>
		/// Adds the absolute value, so negative input still increases the count. The sum is
		/// computed as a long and clamped, so uint.MaxValue - 1 plus 5 gives uint.MaxValue.
		/// </summary>
		public void AddAlarmCount(int alarm)
		{
			alarm = Math.Abs(alarm);
			long value = AlarmCount + alarm;
			if (value > uint.MaxValue || value < 0)
				AlarmCount = uint.MaxValue;
			else
				AlarmCount = (uint)value;
		}
		#endregion
		#region SerializeString
		/// <summary>
		/// Unknown keys, pieces without exactly one '=' and unparsable numbers are ignored, keeping
		/// the old value. Flags are true only for the exact text True. A VoicePath containing ','
		/// or '=' would not read back.
		/// </summary>
		public void FromString(string txt)
		{
			if (string.IsNullOrEmpty(txt))
				return;
			string[] vals = txt.Split(new char[1] { ',' });
			foreach (string t in vals)
			{
				string[] temp = t.Split(new char[] { '=' });
				if (temp.Length == 2)
				{
					switch (temp[0])
					{
						case nameof(FuseValue):
							if (uint.TryParse(temp[1], out uint tmpUint))
								FuseValue = tmpUint;
							break;
						case nameof(AlarmCount):
							if (uint.TryParse(temp[1], out tmpUint))
								AlarmCount = tmpUint;
							break;
						case nameof(NoticeVoice):
							NoticeVoice = temp[1] == "True" ? true : false;
							break;
						case nameof(VoicePath):
							VoicePath = temp[1];
							break;
						case nameof(SendApp):
							SendApp = temp[1] == "True" ? true : false;
							break;
					}
				}
			}
		}
		public string ToSerialize()
		{
			return $"{nameof(FuseValue)}={FuseValue}" + ","
					+ $"{nameof(AlarmCount)}={AlarmCount}" + ","
					+ $"{nameof(NoticeVoice)}={NoticeVoice}" + ","
					+ $"{nameof(VoicePath)}={VoicePath}" + ","
					+ $"{nameof(SendApp)}={SendApp}";
		}
		public override string ToString()
		{
			return ToSerialize();
		}
		#endregion
	}
}
