/*
 * Two market-order handling choices, values 0 and 1, with Descriptions.
 */
using System.ComponentModel;

namespace Core.Setting.OrderGroupList
{
	public enum MarketOrderType
	{
		[Description("委託-市價")]
		OrderMarket = 0,
		[Description("委託-讓價")]
		OrderAllowance = 1
	}
}
