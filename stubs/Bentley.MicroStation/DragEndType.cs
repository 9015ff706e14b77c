// Stands in for the CAD host's manipulator API (Bentley.MicroStation.Manipulators): what kind of end a drag
// manipulator holds, as the modelling framework's 3D manipulator (010) names it: a drag point or a locate pick.
namespace Bentley.MicroStation.Manipulators
    {
    public enum DragEndType
        {
        DragPoint,
        LocatePick
        }
    }
