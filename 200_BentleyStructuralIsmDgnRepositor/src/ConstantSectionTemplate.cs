using System;
using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.GeometryNET;
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.Structural.Ism.ApiImp;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;
using DgnFile = Bentley.DgnPlatformNET.DgnFile;

namespace Bentley.Structural.Ism.DgnRepository.Support
    {
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    /// <summary>
    /// This is the class that produces a constant section ism solid
    /// </summary>
    class ConstantSectionTemplate
        {
        /// <summary>
        /// Creates the constant section template as a shared cell definition if it does not exist yet.
        /// </summary>
        /// <param name="dgnFile">the dgnfile to create the template in.</param>
        /// <param name="instance">The ECInstance to use the geometry from.</param>
        /// <returns>The result reported by SharedCellDefinition.CreateIfNecessary.</returns>
        public static unsafe bool Create( DgnFile dgnFile, IECInstance instance )
            {
            // The shared cell is named by the instance sync id, so instances that share a sync id
            // share one definition.
            return SharedCellDefinition.CreateIfNecessary (FormatSharedCellName(instance), dgnFile, CreateComponents, instance);
            }

        /// <summary>
        /// Create or Update a constant section template. If the shared cell definition exists,
        /// it will updated, else, it will be created.
        /// </summary>
        /// <param name="dgnFile">the dgnfile to update the template in.</param>
        /// <param name="instance">The ECInstance to use the geometry from.</param>
        public static unsafe void Update( DgnFile dgnFile, IECInstance instance )
            {
            // Nothing is created here when the definition does not exist yet; Create is used for
            // that.
            SharedCellDefinition.UpdateWhenExists (FormatSharedCellName(instance), dgnFile, CreateComponents, instance);
            }

        /// <summary>
        /// If the shared cell definition exists, delete it.
        /// </summary>
        /// <param name="dgnFile">the dgnfile to check for shared cell definition</param>
        /// <param name="instance">The ECInstance to use the geometry from.</param>
        public static void Delete( DgnFile dgnFile, IECInstance instance )
            {
            SharedCellDefinition.DeleteWhenExists (FormatSharedCellName(instance), dgnFile);
            }

        /// <summary>
        /// Formats a sync id
        /// </summary>
        /// <param name="instance">The ECInstance to use the geometry from.</param>
        /// <returns>the formatted sync id for this constant section template</returns>
        public static string FormatSharedCellName( IECInstance instance )
            {
            IECPropertyValue syncId = instance.GetPropertyValue (IsmSchemaConstants.SyncId);
            // A missing or null sync id gives a null name, which is passed on to the shared cell
            // calls as is.
            if (null != syncId && !syncId.IsNull)
                return syncId.StringValue;

            return null;
            }

        /// <summary>
        /// match SharedCellDefinition.ComponentsProvider delegate. Create shared cell definition if available.
        /// </summary>
        /// <param name="components">the components agenda to fill out.</param>
        /// <param name="dgnModel">The dgn model these components belong to.</param>
        /// <param name="userArg">The user defined argument -- in this case and IECInstance, passed as ConstantSecitonTemplate.Create  arg.</param>
        /// <returns>True if the components could be produced, false otherwise.</returns>
        private static unsafe bool CreateComponents( ElementAgenda* components, DgnModel dgnModel, Object userArg )
            {
            // Get the section
            IECInstance instance = userArg as IECInstance;
            // The user argument must be the IECInstance handed in by Create or Update; anything
            // else produces no components.
            if (null == instance)
                return false;

            CurveVector sectionVector = GeometryPropertyHelper.GetCurveVector (instance, IsmSchemaConstants.Shape);
            if (null == sectionVector)
                return false;

            // Convert Section Units to DgnV8 Units.
            DTransform3d transform = MSElementHelper.GetIsmToDgnTransform (dgnModel, false /*includeOrigin*/);
            // With the origin left out, the section is only scaled and rotated into DgnModel units
            // and stays centred on the local origin.
            sectionVector.Transform (ref transform);                        // Transform Vectors

            double scaleFactor = MSElementHelper.GetIsmToDgnScaleFactor (dgnModel);
            DPoint3d start = new DPoint3d (0.0, 0.0, 0.0);
            // The section is swept along z by one Ism length unit in model units, for example 1000
            // model units at a scale factor of 1000, so each member can scale a single shared
            // solid to its own length.
            DPoint3d end = new DPoint3d (0.0, 0.0, scaleFactor);
            if (!MSElementHelper.ConstructSolidOfProjection(components, dgnModel, sectionVector, ref start, ref end))
                return false;

            // Default presentation is applied only once the projected solid has been built.
            MSElementHelper.SetDefaultAgendaPresentation (components);

            return true;
            }
        }
    }
