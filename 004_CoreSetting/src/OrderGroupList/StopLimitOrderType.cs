/*
 * Two stop-limit handling choices, values 0 and 1, with Descriptions.
 */
using System.ComponentModel;

namespace Core.Setting.OrderGroupList
{
	public enum StopLimitOrderType
	{
		[Description("委託-停限")]
		OrderStopLimit = 0,
		[Description("洗價-讓價")]
		WashAllowance = 1
	}
}
