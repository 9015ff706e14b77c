/*
 * Registers the graphics producer for shear stud zone instances. Its create and update methods
 * both leave the element handle untouched and return false, so no geometry is supplied for a zone,
 * whether it is new or changed.
 */
#define This_Is_A_Generated_File__Do_Not_Modify_This_File_


using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.DgnPlatform;
using Bentley.DgnPlatformNET;

using Bentley.EC.Persistence.Query;

using Bentley.Geometry;
using Bentley.GeometryNET;

using Bentley.ECSystem.Extensibility;

using Bentley.Structural.Ism.DgnRepository.Support;

using DgnModel = Bentley.DgnPlatformNET.DgnModel;
using ChangeSet = Bentley.EC.Persistence.ChangeSet;

namespace Bentley.Structural.Ism.DgnRepository.Support
    {
    /// <summary>
    /// The ShearStudZoneGraphics class contains all of the code that is necessary
    /// to create MicroStation element graphics for shear stud zone instances.
    /// </summary>
    [ECExtension]
    public class IsmShearStudZoneGraphics : IsmGraphicsProducer, IIsmInstanceGraphicsProducer
        {
        #region IsmElementGraphicsHandler implementation

        public override string ECClassName
            {
            get
                {
                return IsmSchemaConstants.ShearStudZone;
                }
            }
        public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
            {
            get
                {
                return this;
                }
            }
        /// <summary>
        /// Returns false for every instance without writing to eeh.
        /// </summary>
        public virtual unsafe bool
        CreateGraphicRepresentation
        (
        EditElementHandle*          eeh,
        DgnModel                    dgnModel,
        IECInstance                 instance
        )
            {
            return false;
            }
        /// <summary>
        /// Returns false directly instead of regenerating, unlike the curve member producer, which
        /// rebuilds on every update.
        /// </summary>
        public virtual unsafe bool
        UpdateGraphicRepresentation
        (
        EditElementHandle*          eeh,
        ElementHandle*              existingEh,
        DgnModel                    dgnModel,
        IECInstance                 instance,
        ChangeSet                   changeSet
        )
            {
            return false;
            }

        #endregion // IsmElementGraphicsHandler implementation

        }
}
//Bentley.Structural.Ism.DgnRepository.Support
