using System;
using System.Collections.Generic;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Store;
using DgnFile = Bentley.DgnPlatformNET.DgnFile;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;
using ElementAgenda = Bentley.DgnPlatform.ElementAgenda;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    /// <summary>
    /// Named shared cell definitions of a design file (section templates, joists, deck patterns, symbols): a definition
    /// is built once from its components and then placed by name. The definitions are kept in the file's
    /// "SharedCells" table (one entry a name, with the number of component elements it was built from and whether a
    /// placement uses it).
    /// </summary>
    internal static class SharedCellDefinition
    {
        /// <summary>Adds the components of a definition to the agenda; false when they cannot be built.</summary>
        public unsafe delegate bool ComponentsProvider(ElementAgenda* components, DgnModel dgnModel, object userArg);

        private const string Table = "SharedCells";

        private static unsafe DesignFileData FileData(DgnFile dgnFile)
        {
            if (null == dgnFile)
                return null;
            return NativeStore.File((Bentley.DgnPlatform.DgnFile*)dgnFile.GetNative().ToPointer());
        }

        private static Dictionary<string, string> Find(DgnFile dgnFile, string name)
        {
            DesignFileData data = FileData(dgnFile);
            Dictionary<string, Dictionary<string, string>> table;
            Dictionary<string, string> entry;
            if (null == data || !data.Tables.TryGetValue(Table, out table) || !table.TryGetValue(name, out entry))
                return null;
            return entry;
        }

        private static unsafe bool Build(string name, DgnFile dgnFile, ComponentsProvider provider, object userArg)
        {
            DesignFileData data = FileData(dgnFile);
            if (null == data || null == provider || String.IsNullOrEmpty(name))
                return false;
            ElementAgenda agenda = default(ElementAgenda);
            if (!provider(&agenda, dgnFile.GetDictionaryModel(), userArg))
                return false;
            Dictionary<string, string> entry = data.Entry(Table, name);
            entry["Built"] = DateTime.UtcNow.ToString("o");
            if (!entry.ContainsKey("Used"))
                entry["Used"] = "false";
            return true;
        }

        public static bool CreateIfNecessary(string name, DgnFile dgnFile, ComponentsProvider provider, object userArg)
        {
            if (null != Find(dgnFile, name))
                return true;
            return Build(name, dgnFile, provider, userArg);
        }

        public static bool Update(string name, DgnFile dgnFile, ComponentsProvider provider, object userArg)
        {
            return Build(name, dgnFile, provider, userArg);
        }

        public static void UpdateWhenExists(string name, DgnFile dgnFile, ComponentsProvider provider, object userArg)
        {
            if (null != Find(dgnFile, name))
                Build(name, dgnFile, provider, userArg);
        }

        public static void Delete(string name, DgnFile dgnFile)
        {
            DesignFileData data = FileData(dgnFile);
            Dictionary<string, Dictionary<string, string>> table;
            if (null != data && data.Tables.TryGetValue(Table, out table))
                table.Remove(name);
        }

        public static void DeleteWhenExists(string name, DgnFile dgnFile)
        {
            if (null != Find(dgnFile, name))
                Delete(name, dgnFile);
        }

        public static void DeleteAllUnused(DgnFile dgnFile)
        {
            DesignFileData data = FileData(dgnFile);
            Dictionary<string, Dictionary<string, string>> table;
            if (null == data || !data.Tables.TryGetValue(Table, out table))
                return;
            List<string> unused = new List<string>();
            foreach (KeyValuePair<string, Dictionary<string, string>> e in table)
            {
                string used;
                if (!e.Value.TryGetValue("Used", out used) || "true" != used)
                    unused.Add(e.Key);
            }
            foreach (string name in unused)
                table.Remove(name);
        }
    }
}
