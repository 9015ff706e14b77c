/*
 * Produces graphics for surface member modifier instances as a dependent-instance producer; the
 * surface member producer lists modifiers among its dependent instances.
 * UpdateGraphicRepresentation rebuilds the graphics from the instance on every call and does not
 * read the existing element or the change set. The producer returns itself as its instance
 * graphics producer.
 */
using System.Runtime.InteropServices;

using Bentley.ECSystem;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Extensibility;

using Bentley.Geometry;
using Bentley.Geometry.Common;

using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Elements;

using Bentley.Structural.Ism.Api;
using Bentley.Structural.Ism.GeometryUtils;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
  {
  [ECExtension]
  public partial class IsmSurfaceMemberModifierGraphics : IsmGraphicsProducer, IIsmDependentInstanceGraphicsProducer
    {
    public override string ECClassName
      {
      get { return IsmSchemaConstants.SurfaceMemberModifier; }
      }
    public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
      {
      get { return this; }
      }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool UpdateGraphicRepresentation (DgnPlatform.EditElementHandle* eeh, DgnPlatform.ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance, ChangeSet changeSet)
      {
      return CreateGraphicRepresentation (eeh, dgnModel, instance);
      }
    }
  }
