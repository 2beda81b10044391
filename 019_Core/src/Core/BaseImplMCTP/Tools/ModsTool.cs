/*
 * Declares mods that keep their settings in a persistent string. Also declares a collection that
 * adds them by name, reads them back by index and saves or loads them through a registry key.
 */
using Microsoft.Win32;

namespace Core.BaseImplMCTP.Tools
{
    public interface IMod
    {
        string PersistentString { get; set; }
    }

    public interface IMods
    {
        void Clear();
        void Add(string modName, string modPersistentString);
        bool GetPersistentString(int idx, ref string modName, ref string modPersistentString);

        void SaveModsParams(RegistryKey rk);
        void LoadModsParams(RegistryKey rk);
    }    
}
