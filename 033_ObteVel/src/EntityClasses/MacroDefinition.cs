using System.Collections.Generic;
using ObteVel.Interfaces;

namespace ObteVel.EntityClasses
{
    /// <summary>
    /// A macro the machine knows: its name, group code, notching tool and the parameters that
    /// describe a piece end.
    /// </summary>
    public class MacroDefinition : IMacroDefinition
    {
        public MacroDefinition(string macroName, int groupCode, NotchingTool tool)
        {
            MacroName = macroName;
            GroupCode = groupCode;
            Tool = tool;
            KeyExtremetityParameters = new List<string>();
        }

        public string MacroName { get; private set; }
        public int GroupCode { get; private set; }
        public NotchingTool Tool { get; private set; }
        public List<string> KeyExtremetityParameters { get; set; }
    }
}
