/*
 * Keeps a named collection of mods in a list sorted by name and exposes it through IMods as pairs
 * of name and persistent string. Copying goes through each mod's PersistentString, so AssignFrom
 * builds fresh mods with CreateNewMod rather than sharing instances. ModsBase supplies
 * CreateNewMod by calling the parameterless constructor. Load and Save pass the collection to
 * Tools.LoadRegistry and Tools.SaveRegistry together with the runtime type name.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using ATPluginInterface;
using IniTool;

namespace Core.BaseImplMCTP.Tools
{
    public abstract class ModsBase0<TMod> : IMods, ICloneable where TMod : IMod
    {
        protected SortedList<string, TMod> Mods_ = new SortedList<string, TMod>();
        public ModsBase0()
        {
        }

        public ModsBase0(ModsBase0<TMod> src)
        {
            AssignFrom(src);
        }

        public abstract object Clone();

        public virtual void AssignFrom(ModsBase0<TMod> src)
        {
            Mods_.Clear();
            int idx = 0;
            foreach (string sKey in src.ModNames)
            {
                // Keys and Values of a SortedList share one order, so idx pairs each name with its
                // own mod.
                TMod srcMd = src.Mods_.Values[idx++];
                TMod dstMd = CreateNewMod();

                dstMd.PersistentString = srcMd.PersistentString;
                Mods_.Add(sKey, dstMd);
            }
        }

        public IList<string> ModNames
        {
            get
            {
                return Mods_.Keys;
            }
        }

        public int Count
        {
            get { return Mods_.Count; }
        }

        public bool ContainsModName(string modName)
        {
            return Mods_.ContainsKey(modName);
        }

        public void Clear()
        {
            Mods_.Clear();
        }

        public TMod Fetch(string modName)
        {
            TMod md;
            // Returns the existing mod, or creates, stores and returns a new one, so repeated
            // calls with one name yield the same instance.
            if (Mods_.TryGetValue(modName, out md))
                return md;

            Mods_.Add(modName, md = CreateNewMod());

            return md;
        }

        protected abstract TMod CreateNewMod();

        public TMod Get(string modName)
        {
            TMod md;
            // A missing name leaves md at its default, so the caller gets null for reference types
            // and nothing is added.
            Mods_.TryGetValue(modName, out md);
            return md;
        }

        public bool Remove(string modName)
        {
            return Mods_.Remove(modName);
        }

        public virtual void Load(string regKey)
        {
            Tools.LoadRegistry(regKey + "\\" + this.GetType().Name, this);
        }

        public virtual string Save(string regKey)
        {
            return Tools.SaveRegistry(regKey, this.GetType().Name, this);
        }

        #region IMods ======
        void IMods.Add(string modName, string modPersistentString)
        {
            // Going through Fetch means a name already present keeps its mod and only has its
            // persistent string overwritten.
            TMod md = Fetch(modName);
            md.PersistentString = modPersistentString;
        }

        bool IMods.GetPersistentString(int idx, ref string modName, ref string modPersistentString)
        {
            // Out-of-range indexes return false and leave both ref arguments unchanged; valid
            // indexes walk the mods in sorted name order.
            if (idx < 0 || Mods_.Count <= idx)
                return false;

            modName = Mods_.Keys[idx];
            modPersistentString = Mods_.Values[idx].PersistentString;
            return true;
        }
        #endregion
        #region Mods Col 参数存储 ----- 
        public virtual void SaveModsParams(RegistryKey rk)
        {}

        public virtual void LoadModsParams(RegistryKey rk)
        {}
        #endregion
    }

    public abstract class ModsBase<TMod> : ModsBase0<TMod>
        where TMod : IMod, new()
    {
        public ModsBase() { }
        public ModsBase(ModsBase0<TMod> src)
            : base(src)
        {
        }

        protected override TMod CreateNewMod()
        {
            return new TMod();
        }

    }
}
