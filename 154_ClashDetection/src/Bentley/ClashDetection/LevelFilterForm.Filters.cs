using System.Collections.Generic;
using Bentley.DgnPlatform.Store;
using Bentley.Ustn;

namespace Bentley.ClashDetection
{
    internal sealed partial class LevelFilterForm
    {
        /// <summary>The level filters of the active file (its "LevelFilter" table), in name order.</summary>
        public static unsafe List<LevelFilter> GetFilterList()
        {
            List<LevelFilter> filters = new List<LevelFilter>();
            DgnModelRef* model = Module1.fw();
            if (null == model)
                return filters;
            Dictionary<string, Dictionary<string, string>> table;
            if (((ModelData)NativeObjects.Target(model)).File.Tables.TryGetValue("LevelFilter", out table))
            {
                uint id = 0;
                foreach (string name in table.Keys)
                    filters.Add(new LevelFilter(name) { Id = id++ });
            }
            filters.Sort((l, r) => string.Compare(l.Name, r.Name, System.StringComparison.OrdinalIgnoreCase));
            return filters;
        }

        /// <summary>The "None" entry: no filter.</summary>
        public static LevelFilter GetNoneFilter()
        {
            return new LevelFilter("None");
        }
    }
}
