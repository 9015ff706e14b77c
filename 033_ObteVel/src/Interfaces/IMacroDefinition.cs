/*
 * Declares a macro's name, group code and notching tool, plus a settable list of key extremity
 * parameters.
 */
using System.Collections.Generic;
using TALLENEX.StruCam;

namespace ObteVel.Interfaces
{
    public interface IMacroDefinition
    {
        string MacroName { get; }
        int GroupCode { get; }
        NotchingTool Tool { get; }
        List<string> KeyExtremetityParameters { get; set; }

    }
}
