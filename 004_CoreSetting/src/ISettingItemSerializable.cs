/*
 * Contract for settings that load from and save to plain text.
 */
namespace Core.Setting
{
	public interface ISettingItemSerializable
	{
		void FromString(string str);
		string ToSerialize();
	}
}
