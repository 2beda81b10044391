/*
 * Symbol setting kinds with explicit values 0 to 3, where None is 0.
 */
namespace Core.Setting.OrderGroupList
{
	public enum SymbolSettingType
	{
		None = 0,
		SwitchMonth = 1,
		StrikePrice = 2,
		GroupSymbol = 3
	}
}
