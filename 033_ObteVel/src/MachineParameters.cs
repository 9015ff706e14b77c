/*
 * Implements the machine setup with fixed answers. The web, top flange, bottom flange and rear web
 * tool sets are new ToolSets for faces C, A, B and D, built on each call. The stationary vice is
 * at Top, the rectangular tool width is 50 and there is no rotating blade. The macro and off-load
 * lists come back empty, so a piece mapped with these parameters gets no off-load code. Asking for
 * the supported macros throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using ObteVel.EntityClasses;
using ObteVel.Enums;
using ObteVel.Interfaces;
using ObteVel.Tools;



namespace ObteVel
{

    public class MachineParameters : IMachineSetUp
    {

        public ToolSet GetWebToolSet()
        {
            var ws = new ToolSet(FeniceFace.C);
            return ws;
        }

        public ToolSet GetTopFlangeToolSet()
        {
            var ws = new ToolSet(FeniceFace.A);
            return ws;
        }

        public ToolSet GetBottomFlangeToolSet()
        {
            var ws = new ToolSet(FeniceFace.B);
            return ws;
        }

        public ToolSet GetRearWebToolSet()
        {
            var ws = new ToolSet(FeniceFace.D);
            return ws;
        }

        public StationaryVice GetStationaryVicePosition()
        {
            StationaryVice f = StationaryVice.Top;
            return f;
        }

        public List<string> GetListOfMacrosSupported()
        {
            throw new NotSupportedException();
        }

        public double RectangularToolWidth()
        {
            return 50;
        }

        public bool HasRotatingBlade()
        {
            return false;
        }

        public List<MacroDefinition> Macros()
        {

            var machineMacros = new List<MacroDefinition>();


            return machineMacros;
        }

        public List<OffLoadCode> OffLoadCodes()
        {
            var offLoadCodes = new List<OffLoadCode>();
            return offLoadCodes;
        }



    }
}
