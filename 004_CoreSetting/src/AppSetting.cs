/*
 * Stores one boolean flag and round-trips it as text, written by bool.ToString and read back by
 * FromString.
 */
namespace Core.Setting
{
    public class AppSetting: ISettingItemSerializable
    {
        public bool AppSend { get;
            set;
        }

        public AppSetting()
        {
        }

        public AppSetting(string txt) : this()
        {
            this.FromString(txt);
        }
        public override string ToString()
        {
            return ToSerialize();
        }
        public void FromString(string str)
        {
            // Only the exact text "True" sets it; "true", null or any other text clears it.
            AppSend = str == "True";
        }
        public string ToSerialize()
        {
            return AppSend.ToString();
        }
    }
}
