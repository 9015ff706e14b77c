using System;
using System.Collections.Generic;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Extensibility;
using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;
using Bentley.Structural.Ism.ApiImp;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
    {
    /// <summary>
    /// This is a base class for a set of classes that produce graphical representations.
    /// </summary>
    public partial class IsmPerpendicularRebarGraphics : IsmGraphicsProducer, IIsmComplexInstanceGraphicsProducer
        {
        /// <summary>
        /// Use this to handle complex data
        /// </summary>
        public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer { get { return this as IIsmInstanceGraphicsProducer; } }

        #region IIsmComplexInstanceGraphicsProducer Members

        /// <summary>
        /// Updates the IECInstance graphical representation with new EditElementHandle
        /// </summary>
        /// <param name="eeh">The new EditElementHandle that should represent the IECInstance</param>
        /// <param name="existingEh">The existing ElementHandle that currently represents the IECInstance</param>
        /// <param name="dgnModel">The DgnModel in which to place the new continuation element</param>
        /// <param name="instance">The IECInstance to create graphics for</param>
        /// <param name="changeSet">The ChangeSet data set that is persisted as each iteration.</param>
        /// <returns>True if able to produce graphical representation for the IECInstance. False otherwise.</returns>
        public virtual unsafe bool UpdateGraphicRepresentation (EditElementHandle* eeh, ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance, ChangeSet changeSet)
            {
            // Updating always rebuilds from scratch; the existing element and the change set are
            // not consulted.
            return CreateGraphicRepresentation (eeh, dgnModel, instance);
            }

        /// <summary>
        /// Determines if the specified ChangeSet contains something that prevents producing graphical representation from the context of the ChangeSet. 
        /// </summary>
        /// <param name="changeSet">The ChangeSet to investigate.</param>
        /// <param name="dgnModel">The DgnModel that holds the element graphics are being generated for.</param>
        /// <param name="ismSchema">The Ism ECSchema that provides the ECClass definitions for this ECInstance.</param>
        /// <returns>A list of Ism.Application.Repository.Instance_Id strings to find in the repository that need graphics updated that are not represented in the ChangeSet.</returns>
        public virtual IList<string> FindWhatNeedsUpdating (ChangeSet changeSet, DgnModel dgnModel, IECSchema ismSchema)
            {
            // Do not create graphical representations ab initio. Graphics are special and always in model space.
            // This applies to all classes in the rebar topoloy (i.e., IsmRebar*Graphics)
            return null;
            }

        /// <summary>
        /// Returns a SelectCriteria for a Bentley.ECObjects.IECInstance that will find the related IECInstances needed to generate the graphics. 
        /// </summary>
        /// <param name="ismSchema">IECSchema to use for resolving IsmSchemaConstants</param>
        /// <returns>The criteria to use to find related instances</returns>
        public virtual SelectCriteria GetRelatedInstancesCriteria (IECSchema ismSchema)
            {
            // The criteria are built on every call by the shared rebar helper.
            return IsmRebarGraphics.GetRelatedMaterialAndMemberCriteria (ismSchema);
            }

        #endregion

        #region Complext Bar Methods

        /// <summary>
        /// Constructs rebar and its templates from a sample layout geometry.
        /// </summary>
        /// <param name="typicalVar">The EditElementHandle to with the typical template to fill out.</param>
        /// <param name="firstBar">The EditElementHandle to with the first bar template to fill out.</param>
        /// <param name="lastBar">The EditElementHandle to with the last bar template to fill out.</param>
        /// <param name="dgnModel">The dgn model these graphics apply to.</param>
        /// <param name="instance">The ECInstance to build the graphical representation for.</param>
        /// <returns>True if EditElementHandle graphics could be produced, false otherwise.</returns>
        private unsafe bool CreateBarTemplates (EditElementHandle* typicalVar, EditElementHandle* firstBar, EditElementHandle* lastBar, DgnModel dgnModel, IECInstance instance)
            {
            IsmPerpendicularRebarGeometry ismGeometry = null;
            // Any failure while building the geometry is treated the same as no geometry, so a bad
            // instance yields no graphics instead of throwing.
            try
                {
                ismGeometry = IsmRebarGeometryBuilder.GeneratePerpendicularRebarGeometry (instance);
                }
            catch (Exception)
                {
                ismGeometry = null;
                }

            if (null == ismGeometry)
                return false;
			
            // Generate layouts, including special bars.
            if (!IsmRebarGraphics.ConstructFull3dRepresentation (typicalVar, dgnModel, ismGeometry.TypicalBarShape, ismGeometry.BarDiameter, true))
                return false;

            // When there is no special first bar, firstBar is left untouched, and the same holds
            // for lastBar below.
            if (ismGeometry.HasSpecialFirstBar && !IsmRebarGraphics.ConstructFull3dRepresentation (firstBar, dgnModel, ismGeometry.FirstBarShape, ismGeometry.BarDiameter, true))
                return false;

            if (ismGeometry.HasSpecialLastBar && !IsmRebarGraphics.ConstructFull3dRepresentation (lastBar, dgnModel, ismGeometry.LastBarShape, ismGeometry.BarDiameter, true))
                return false;

            return true;
            }
        #endregion
        }

    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM CircleTieRebar.
    /// </summary>
    [ECExtension (Name = "IsmCircleTieRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM CircleTieRebar")]
    public class IsmCircleTieRebarGraphics : IsmPerpendicularRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.CircleTieRebar; } }
        }

    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM DiamondTieRebar.
    /// </summary>
    [ECExtension (Name = "IsmDiamondTieRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM DiamondTieRebar")]
    public class IsmDiamondTieRebarGraphics : IsmPerpendicularRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.DiamondTieRebar; } }
        }

    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM LappedTopRectangleTieRebar.
    /// </summary>
    [ECExtension (Name = "IsmLappedTopRectangleTieRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM LappedTopRectangleTieRebar")]
    public class IsmLappedTopRectangleTieRebarGraphics : IsmPerpendicularRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.LappedTopRectangleTieRebar; } }
        }

    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM OpenUTieRebar.
    /// </summary>
    [ECExtension (Name = "IsmOpenUTieRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM OpenUTieRebar")]
    public class IsmOpenUTieRebarGraphics : IsmPerpendicularRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.OpenUTieRebar; } }
        }

    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM RectangleTieRebar.
    /// </summary>
    [ECExtension (Name = "IsmRectangleTieRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM RectangleTieRebar")]
    public class IsmRectangleTieRebarGraphics : IsmPerpendicularRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.RectangleTieRebar; } }
        }

    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM SpiralTieRebar.
    /// </summary>
    [ECExtension (Name = "IsmSpiralTieRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM SpiralTieRebar")]
    public class IsmSpiralTieRebarGraphics : IsmPerpendicularRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.SpiralTieRebar; } }
        }

    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM StraightPerpendicularRebar.
    /// </summary>
    [ECExtension (Name = "IsmStraightPerpendicularRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM StraightPerpendicularRebar")]
    public class IsmStraightPerpendicularRebarGraphics : IsmPerpendicularRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.StraightPerpendicularRebar; } }
        }

    /// <summary>
    /// Produces DgnV8 graphical representation of an ISM CustomPerpendicularRebar.
    /// </summary>
    [ECExtension (Name = "IsmCustomPerpendicularRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM CustomPerpendicularRebar")]
    public class IsmCustomPerpendicularRebarGraphics : IsmPerpendicularRebarGraphics
        {
        public override string ECClassName { get { return IsmSchemaConstants.CustomPerpendicularRebar; } }
        }
    }
