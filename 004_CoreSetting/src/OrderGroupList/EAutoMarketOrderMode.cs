/*
 * Two modes with fixed values 0 and 1 and display Descriptions.
 */
using System.ComponentModel;

namespace Core.Setting.OrderGroupList
{
	public enum EAutoMarketOrderMode
	{
		[Description("轉為市價單")]
		TurnMarket = 0,
		[Description("轉為取消單")]
		TurnCancel = 1
	}
}
