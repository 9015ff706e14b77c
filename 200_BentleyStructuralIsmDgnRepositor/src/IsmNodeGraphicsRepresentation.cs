using System.Runtime.InteropServices;
using Bentley.DgnPlatform;
using Bentley.ECObjects.Instance;
using Bentley.Geometry.Common;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DgnModel = Bentley.DgnPlatformNET.DgnModel;
    using DMatrix3d = Bentley.GeometryNET.DMatrix3d;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    public partial class IsmNodeGraphics
    {
        public IsmNodeGraphics()
        {
            m_graphicProperties = new ChangeSetHelper.PropertiesToExamine();
        }

        /// <summary>
        /// Places the node's cube, s_nodeSize on a side, at its Location; false for a node without a location.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool CreateGraphicRepresentation(EditElementHandle* eeh, DgnModel dgnModel, IECInstance instance)
        {
            IECPropertyValue location = instance.GetPropertyValue(IsmSchemaConstants.Location);
            ICoordinate coordinate = null == location ? null : location.NativeValue as ICoordinate;
            if (null == coordinate)
                return false;

            const string cellName = "Node";
            if (!SharedCellDefinition.CreateIfNecessary(cellName, dgnModel.GetDgnFile(), new SharedCellDefinition.ComponentsProvider(SymbolProvider.CreateCube), null))
                return false;

            Bentley.Geometry.DPoint3d point;
            coordinate.GetCoordinate(out point);
            double toDgn = MSElementHelper.GetIsmToDgnScaleFactor(dgnModel);
            DPoint3d origin = new DPoint3d(point.X * toDgn, point.Y * toDgn, point.Z * toDgn);
            DMatrix3d matrix = DMatrix3d.Identity;
            DPoint3d scale = new DPoint3d(s_nodeSize, s_nodeSize, s_nodeSize);
            if (!MSElementHelper.ConstructSharedCell(eeh, dgnModel, cellName, ref origin, ref matrix, ref scale))
                return false;

            MSElementHelper.SetPresentation(eeh, dgnModel, "Node");
            MSElementHelper.AddElementHandler(eeh);
            return true;
        }
    }
}
