namespace Core.Setting
{
    /// <summary>
    /// General options, written as "DisconnectDeny=True,CheckOrderDisconnect=False,..."
    /// (registry value CommonSetting). WashPriceRange is a percentage.
    /// </summary>
    public class CommonSetting : ISettingItemSerializable
    {
        public bool DisconnectDeny { get; set; }
        public bool CheckOrderDisconnect { get; set; }
        public bool CheckWashPriceRange { get; set; }
        public int WashPriceRange { get; set; }
        public bool SendApp { get; set; }

        public CommonSetting() { }

        public void FromString(string txt)
        {
            if (string.IsNullOrEmpty(txt))
                return;
            foreach (string t in txt.Split(','))
            {
                string[] temp = t.Split('=');
                if (temp.Length == 2)
                {
                    switch (temp[0])
                    {
                        case nameof(DisconnectDeny):
                            DisconnectDeny = temp[1] == "True";
                            break;
                        case nameof(CheckOrderDisconnect):
                            CheckOrderDisconnect = temp[1] == "True";
                            break;
                        case nameof(CheckWashPriceRange):
                            CheckWashPriceRange = temp[1] == "True";
                            break;
                        case nameof(WashPriceRange):
                            if (int.TryParse(temp[1], out int range))
                                WashPriceRange = range;
                            break;
                        case nameof(SendApp):
                            SendApp = temp[1] == "True";
                            break;
                    }
                }
            }
        }

        public string ToSerialize()
        {
            return $"{nameof(DisconnectDeny)}={DisconnectDeny}" + ","
                    + $"{nameof(CheckOrderDisconnect)}={CheckOrderDisconnect}" + ","
                    + $"{nameof(CheckWashPriceRange)}={CheckWashPriceRange}" + ","
                    + $"{nameof(WashPriceRange)}={WashPriceRange}" + ","
                    + $"{nameof(SendApp)}={SendApp}";
        }

        public override string ToString()
        {
            return ToSerialize();
        }
    }
}
