/*
 * Holds two enum settings, an inventory update mode and an exit order type, and converts them to
 * and from text.
 */
using Core.BaseBroker;

namespace Core.Setting.Inventory
{
    
    /// <summary>
    /// Written as "UpdateMode=n,ExitType=n" using the enum numbers. ExitType starts as Exit when
    /// absent.
    /// </summary>
    public class InventoryCommonSetting
    {
        /// <summary>
        /// Stays at the enum's default value until FromString reads a number for it.
        /// </summary>
        public InventoryUpdate UpdateMode;
        
        public OrderEType ExitType = OrderEType.Exit;
        
        public InventoryCommonSetting()
        {
        }
        
        public InventoryCommonSetting(string txt)
        {
            FromString(txt);
        }
        
        public override string ToString()
        {
            return $"UpdateMode={(int)UpdateMode},ExitType={(int)ExitType}";
        }
        
        public void FromString(string txt)
        {
            foreach (string kv in txt.Split(','))
            {
                string[] kvp = kv.Split('=');
                if (kvp.Length == 2)
                {
                    switch (kvp[0])
                    {
                        case "UpdateMode":
                            // A non-numeric UpdateMode skips to the next pair and keeps the old
                            // value; any number is cast and stored, even one outside the enum.
                            if (!int.TryParse(kvp[1], out var v))
                                continue;
                            UpdateMode = (InventoryUpdate)v;
                            break;
                        case "ExitType":
                            // ExitType follows the same rule: an unparsable value leaves the
                            // current value, Exit by default, in place.
                            if (int.TryParse(kvp[1], out var v1))
                                ExitType = (OrderEType)v1;
                            break;
                    }
                }
            }
        }


    }
}
