/*
 * Two return-price choices with fixed values 0 and 1 and Descriptions.
 */
using System.ComponentModel;

namespace Core.Setting.OrderGroupList
{
	public enum ReturnPriceType
	{
		[Description("實際價格")]
		TruePrice = 0,
		[Description("委託價格")]
		OrderPrice = 1
	}
}
