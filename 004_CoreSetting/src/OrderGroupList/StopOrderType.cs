/*
 * Three stop-order handling choices, values 0 to 2, with display Descriptions.
 */
using System.ComponentModel;

namespace Core.Setting.OrderGroupList
{
	public enum StopOrderType
	{
		[Description("委託-停止")]
		OrderStop = 0,
		[Description("洗價-讓價")]
		WashAllowance = 1,
		[Description("洗價-市價")]
		WashMarket = 2
	}
}
