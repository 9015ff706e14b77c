using System.Runtime.InteropServices;

using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.EC.Persistence.Query;

using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    /// <summary>
    /// Ism graphics producer for FeatureSubtraction instances.
    /// </summary>
    [ECExtension]
    public partial class IsmFeatureSubtractionGraphics : IsmGraphicsProducer, IIsmDependentInstanceGraphicsProducer
    {
        #region IsmFeatureSubtractionGraphics Overrides
        /// <summary>
        /// Gets the name of the ECClass corresponding to this instance.
        /// This allows reduction of the switch scope in calls to methods in this class.
        /// </summary>
        public override string ECClassName { get { return IsmSchemaConstants.FeatureSubtraction; } }

        /// <summary>
        /// Gets this instance as an IIsmInstanceGraphicsProducer.
        /// </summary>
        public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer { get { return this; } }
        #endregion
        #region IIsmDependentInstanceGraphicsProducer Implementations
        /// <summary>
        /// When the ECInstance describes newly introduced geometry, it is first indentified and then handled uniquely.
        /// </summary>
        /// <param name="eeh">The resulting edit element.</param>
        /// <param name="dgnModel">The model containing the Bentley.Structural.Ism element (or copy), needed only for geometry scaling.</param>
        /// <param name="instance">The corresponding ECInstance.</param>
        /// <returns>True if successful, false otherwise.</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        unsafe public virtual bool CreateGraphicRepresentation (DgnPlatform.EditElementHandle* eeh, DgnModel dgnModel, IECInstance instance)
        {
            // A feature outline is tried first; the half-plane symbol is the fallback only when no
            // outline is made.
            if (!MemberFeaturesManager.GetInstance ().CreateFeatureOutline (eeh, dgnModel, instance, ECClassName) &&
                !CreateHalfPlaneSymbol (eeh, dgnModel, instance)) {
                return false;
            }

            // Presentation and handler are set only after one of the two representations succeeds.
            MSElementHelper.SetPresentation (eeh, dgnModel, "FeatureSubtraction");
            MSElementHelper.AddElementHandler (eeh);

            return true;
        }

        /// <summary>
        /// When the ECInstance has changed, an update request is triggered.
        /// </summary>
        /// <param name="eeh">The resulting edit element.</param>
        /// <param name="existingEh">The current element.</param>
        /// <param name="dgnModel">The model containing the element referenced by existingEh, needed only for geometry scaling.</param>
        /// <param name="instance">The corresponding ECInstance.</param>
        /// <param name="changeSet">Not needed for graphic producers.</param>
        /// <returns>True if successful, false otherwise.</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        unsafe public virtual bool UpdateGraphicRepresentation (DgnPlatform.EditElementHandle* eeh, DgnPlatform.ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance, ChangeSet changeSet)
        {
            // Any change rebuilds the whole graphic; the change set is not examined.
            return CreateGraphicRepresentation (eeh, dgnModel, instance);
        }
        #endregion
        #region IsmFeatureSubtractionGraphics Private Members
        /// <summary>
        /// Creates a shared cell instance to represent an unbounded subtraction instance.
        /// </summary>
        /// <param name="eeh">The resulting edit element.</param>
        /// <param name="dgnModel">The model containing the Bentley.Structural.Ism element (or copy), needed only for geometry scaling.</param>
        /// <param name="instance">The corresponding ECInstance.</param>
        /// <returns>True if a symbol was successfully created, false otherwise.</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        unsafe private bool CreateHalfPlaneSymbol (DgnPlatform.EditElementHandle* eeh, DgnModel dgnModel, IECInstance instance)
        {
            // See if there is a half-plane member feature
            DPlane3d plane = new DPlane3d ();
            // Only subtraction half-plane features loaded into the manager have a plane; anything
            // else gives no symbol.
            if (!MemberFeaturesManager.GetInstance ().GetFeatureSubtractionPlane (ref (plane), instance)) {
                return false;
            }

            // The name and content of the shared cell isn't instance-dependent, 
            // but ascribing the cell name to the actual class (and not class+"HalfPlane") could
            // result in cursed problems with the File -> Settings -> Reload option...
            string cellName = ECClassName + " HalfPlane";
            SharedCellDefinition.ComponentsProvider provider = new SharedCellDefinition.ComponentsProvider (CreateHalfPlaneSymbolComponents);
            // The shared cell definition is created once per file and reused by every half-plane
            // symbol.
            if (!SharedCellDefinition.CreateIfNecessary (cellName, dgnModel.GetDgnFile (), provider, null)) {
                return false;
            }

            // We need to rotate the view-aligned symbol about a point on the plane
            // and in the direction of its normal.
            // The vectors must form an orthogonal basis, project to the plane and
            // align with the global coordinate system as much as possible.
            DVector3d rAxis = new DVector3d (0.0);
            DVector3d sAxis = new DVector3d (0.0);
            DVector3d gridNormal = new DVector3d (0.0);
            // The normal becomes the third column, so the symbol's local Z axis follows the plane
            // normal.
            plane.Normal.TryGetNormalizedTriad (out (rAxis), out (sAxis), out (gridNormal));

            // Create the rotation matrix from vectors
            DMatrix3d rotation = new DMatrix3d ();
            rotation.SetColumns (rAxis, sAxis, gridNormal);

            // The symbol scale
            double symbolSize = s_symbolSize;
            // The scale is applied equally on all three axes.
            DPoint3d scale = new DPoint3d (symbolSize, symbolSize, s_symbolSize);

            DPoint3d origin = plane.Origin;
            return MSElementHelper.ConstructSharedCell (eeh, dgnModel, cellName, ref (origin), ref (rotation), ref (scale));
        }
        #endregion
        #region Private Members
        /// <summary>
        /// The symbol size is set in code; it is not scaled to the model here.
        /// </summary>
        private static double s_symbolSize = 0.1;
        #endregion
    }
}
