/*
 * Combines machine parameters, supported macros and macro tool queries, and adds the machine's
 * macro definitions.
 */
using System.Collections.Generic;
using ObteVel.EntityClasses;
using ObteVel.Tools;

namespace ObteVel.Interfaces
{
    public interface IMachineSetUp: IMachineParameters, IMacrosSupported, IMacrosTools
    {
        List<MacroDefinition> Macros();
    }
}
