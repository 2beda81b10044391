/*
 * Setting kinds, where Stock is the zero default and None comes last.
 */
namespace Core.Setting
{
	public enum SettingType
	{
		Stock,
		Future,
		None
	}
}
