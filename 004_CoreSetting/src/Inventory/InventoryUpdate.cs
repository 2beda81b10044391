/*
 * Two update modes, values 0 and 1, each with display Description.
 */
using System.ComponentModel;

namespace Core.Setting.Inventory
{
	public enum InventoryUpdate
	{
		[Description("自動")]
		Auto = 0,
		[Description("半自動")]
		HalfAuto = 1
	}
}
