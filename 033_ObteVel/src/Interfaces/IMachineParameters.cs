/*
 * Declares what a machine supplies: one tool set each for the web, top flange, bottom flange and
 * rear web, the stationary vice position and its off-load codes.
 */
using System.Collections.Generic;
using ObteVel.EntityClasses;
using ObteVel.Enums;


namespace ObteVel.Interfaces
{
    public interface IMachineParameters
    {
        ToolSet GetWebToolSet();
        ToolSet GetTopFlangeToolSet();
        ToolSet GetBottomFlangeToolSet();
        ToolSet GetRearWebToolSet();
        StationaryVice GetStationaryVicePosition();
        List<OffLoadCode> OffLoadCodes();
    }
}
