/*
 * Declares a struct pairing a direction point with a scale factor, plus delegate signatures for
 * item type library, model info and material table events.
 */
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
    public partial struct JointDefinition
    {
        public DPoint3d direction;
        public double scale;
    }

    public delegate void ItemTypeLibraryChangedEventHandler(object sender, ItemTypeLibraryChangedEventArgs args);

    public delegate void ModelInfoChangedEventHandler(object sender, ModelInfoChangedEventArgs args);

    public delegate void OnActiveTableChangedEventHandler (MaterialTable newActiveTable, DgnModel model);
    public delegate void OnAddAssignmentEventHandler (MaterialTable table, MaterialAssignment assignment);
}
