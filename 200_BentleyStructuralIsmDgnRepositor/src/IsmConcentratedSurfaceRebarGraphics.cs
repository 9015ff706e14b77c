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
    /// Produces DgnV8 graphical representation of an ISM IsmConcentratedSurfaceRebar
    /// </summary>
    [ECExtension (Name = "IsmConcentratedSurfaceRebarGraphics", VersionMajor = 01, VersionMinor = 00, Description = "Graphic representation producer for ISM ConcentratedSurfaceRebar")]
    public partial class IsmConcentratedSurfaceRebarGraphics : IsmGraphicsProducer, IIsmComplexInstanceGraphicsProducer
        {
        /// <summary>
        /// The ECClass that this IECInstanceGraphicsProducer implements support for
        /// </summary>
        public override string ECClassName { get { return IsmSchemaConstants.ConcentratedSurfaceRebar; } }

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
            // DO NOT create graphical representations ab initio. Graphics are special and always in model space.
            // This limitation applies to all classes in the rebar topoloy (i.e., IsmRebar*Graphics)
            return null;
            }

        /// <summary>
        /// Returns a SelectCriteria for a Bentley.ECObjects.IECInstance that will find the related IECInstances needed to generate the graphics. 
        /// </summary>
        /// <param name="ismSchema">IECSchema to use for resolving IsmSchemaConstants</param>
        /// <returns>The criteria to use to find related instances</returns>
        public virtual SelectCriteria GetRelatedInstancesCriteria (IECSchema ismSchema)
            {
            // Unlike the area producer, these criteria are rebuilt on every call rather than
            // cached.
            return IsmRebarGraphics.GetRelatedMaterialAndMemberCriteria (ismSchema);
            }

        #endregion

        #region Private Methods

        /// <summary>
        /// Constructs rebar and its template for a ConcentratedSurfaceRebar.
        /// </summary>
        /// <param name="eeh">The EditElementHandle to fill out.</param>
        /// <param name="dgnModel">The dgn model these graphics apply to.</param>
        /// <param name="instance">The instance representing the rebar.</param>
        /// <returns>True if EditElementHandle graphics could be produced, false otherwise.</returns>
        private unsafe bool CreateBarTemplate (EditElementHandle* eeh, DgnModel dgnModel, IECInstance instance)
            {
            IsmConcentratedSurfaceRebarGeometry ismGeometry = null;
            // Any failure while building the geometry is treated the same as no geometry, so a bad
            // instance yields no graphics instead of throwing.
            try
                {
                ismGeometry = IsmRebarGeometryBuilder.GenerateConcentratedSurfaceRebarGeometry (instance);
                }
            catch (Exception)
                {
                ismGeometry = null;
                }
			
            // The bar shape is drawn as a full 3D bar at the bar diameter, with the area pattern
            // enabled.
            if (null == ismGeometry || !IsmRebarGraphics.ConstructFull3dRepresentation (eeh, dgnModel, ismGeometry.BarShape, ismGeometry.BarDiameter, true /* use area pattern*/))
                return false;

            return true;
            }

        #endregion
        }
    }
