using Microsoft.Win32;

namespace Core.BaseImplMCTP.Tools
{
    /// <summary>
    /// IMods 與註冊碼之間的存取: 每個 mod 為 HKCU\{regKey} 下的一個字串值 (名稱 = mod 名稱).
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// A missing key leaves the mods as they are.
        /// </summary>
        public static void LoadRegistry(string regKey, object target)
        {
            IMods mods = (IMods)target;
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(regKey);
            if (rk == null)
                return;

            mods.Clear();
            foreach (string name in rk.GetValueNames())
            {
                mods.Add(name, rk.GetValue(name)?.ToString() ?? "");
            }
            mods.LoadModsParams(rk);
        }

        /// <summary>
        /// Replaces every value under HKCU\{regKey}\{subKeyName} and returns that key path.
        /// </summary>
        public static string SaveRegistry(string regKey, string subKeyName, object source)
        {
            IMods mods = (IMods)source;
            string path = regKey + "\\" + subKeyName;
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(path);
            foreach (string name in rk.GetValueNames())
            {
                rk.DeleteValue(name);
            }

            string modName = "", modPersistentString = "";
            for (int idx = 0; mods.GetPersistentString(idx, ref modName, ref modPersistentString); idx++)
            {
                rk.SetValue(modName, modPersistentString ?? "");
            }
            mods.SaveModsParams(rk);
            return path;
        }
    }
}
