using System.Collections.Generic;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Store;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DgnModel = Bentley.DgnPlatformNET.DgnModel;
    using DMatrix3d = Bentley.GeometryNET.DMatrix3d;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    /// <summary>
    /// Builds the design-file elements of ISM graphics over the host's native core (written from the producers'
    /// calls; only the members the built producers use). A built element is put into the edit handle the producer
    /// was given, and the DgnECPlugin writes the instance onto it.
    /// </summary>
    internal static unsafe partial class MSElementHelper
    {
        /// <summary>The element type of a shared cell instance.</summary>
        private const int SharedCellElementType = 35;

        /// <summary>Design-file units per ISM unit (ISM lengths are in metres).</summary>
        public static double GetIsmToDgnScaleFactor(DgnModel dgnModel)
        {
            return DgnPlatformNativeModule.DgnModel_GetUorPerMeter((Bentley.DgnPlatform.DgnModel*)dgnModel.GetNative().ToPointer());
        }

        /// <summary>
        /// Places the named shared cell definition at origin, turned by matrix and scaled by scale. Its points are the
        /// origin and the ends of the three scaled axes; false when the file holds no definition of that name.
        /// </summary>
        public static bool ConstructSharedCell(EditElementHandle* eeh, DgnModel dgnModel, string cellName, ref DPoint3d origin, ref DMatrix3d matrix, ref DPoint3d scale)
        {
            DesignFileData data = NativeStore.File((DgnFile*)dgnModel.GetDgnFile().GetNative().ToPointer());
            Dictionary<string, Dictionary<string, string>> table;
            if (null == data || null == cellName || !data.Tables.TryGetValue("SharedCells", out table) || !table.ContainsKey(cellName))
                return false;

            Bentley.GeometryNET.DVector3d x = matrix.ColumnX, y = matrix.ColumnY, z = matrix.ColumnZ;
            double[] axes = { x.X * scale.X, x.Y * scale.X, x.Z * scale.X,
                              y.X * scale.Y, y.Y * scale.Y, y.Z * scale.Y,
                              z.X * scale.Z, z.Y * scale.Z, z.Z * scale.Z };
            double* points = stackalloc double[12];
            points[0] = origin.X; points[1] = origin.Y; points[2] = origin.Z;
            for (int i = 0; i < 3; i++)
                for (int k = 0; k < 3; k++)
                    points[3 + 3 * i + k] = points[k] + axes[3 * i + k];

            int status;
            PersistentElementRef* cell = DgnPlatformNativeModule.DgnModel_AddElement((Bentley.DgnPlatform.DgnModel*)dgnModel.GetNative().ToPointer(), SharedCellElementType, 0, points, 4, &status);
            if (null == cell)
                return false;
            NativeStore.Element(cell).Text = cellName;
            table[cellName]["Used"] = "true";
            eeh->SetElementRef(cell);
            return true;
        }

        /// <summary>Gives the element the level, colour, weight and line style of the named presentation.</summary>
        public static void SetPresentation(EditElementHandle* eeh, DgnModel dgnModel, string presentationName)
        {
            ElementData element = NativeStore.Element(eeh->GetElementRef());
            IsmGraphicsPresentation presentation = IsmPresentationManager.GetInstance().GetGraphicsPresentation(presentationName);
            if (null == element || null == presentation)
                return;
            element.Level = LevelHelper.GetIDFromName(presentation.LevelName, dgnModel.GetDgnFile(), true).m_levelId;
            element.Color = (uint)presentation.Color;
            element.Weight = presentation.Weight;
            element.Style = presentation.StyleCode;
        }

        /// <summary>Marks the element as an ISM element (an XAttribute of the ISM element handler holding its id).</summary>
        public static void AddElementHandler(EditElementHandle* eeh)
        {
            ushort handlerId = IsmDgnIds.HandlerId;
            DgnPlatformNativeModule.ElementRef_AddXAttribute(eeh->GetElementRef(), IsmDgnIds.HandlerId, 0, 0, (byte*)&handlerId, sizeof(ushort));
        }
    }
}
