/*
 * Produces graphics for surface member openings and rebuilds them only when the opening's Location
 * has changed in the change set. It reports itself as a single-property producer and as its own
 * instance graphics producer.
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
  public partial class IsmSurfaceMemberOpeningGraphics : IsmGraphicsProducer, IIsmInstanceGraphicsProducer
    {
    /// <summary>
    /// Kept across calls, so the narrowing to Location done in UpdateGraphicRepresentation happens
    /// once and later calls reuse it.
    /// </summary>
    readonly ChangeSetHelper.PropertiesToExamine m_graphicProperties = new ChangeSetHelper.PropertiesToExamine();

    public override string ECClassName
      {
      get { return IsmSchemaConstants.SurfaceMemberOpening; }
      }
    public override bool IsSinglePropertyGraphicsProducer
      {
      [return: MarshalAs (UnmanagedType.U1)]
      get { return true; }
      }
    public override IIsmInstanceGraphicsProducer InstanceGraphicsProducer
      {
      get { return this; }
      }

    [return: MarshalAs (UnmanagedType.U1)]
    public virtual unsafe bool UpdateGraphicRepresentation (DgnPlatform.EditElementHandle* eeh, DgnPlatform.ElementHandle* existingEh, DgnModel dgnModel, IECInstance instance, ChangeSet changeSet)
      {
      ChangeSetHelper.PropertiesToExamine special = this.m_graphicProperties;
      // If the criteria still cover all properties, the first call turns that off and adds
      // Location as the only examined property.
      if (special.AllProperties)
        {
        special.AllProperties = false;
        this.m_graphicProperties.PropertyNames.Add (IsmSchemaConstants.Location);
        }

      bool changed = ChangeSetHelper.IsModifiedInstance (changeSet, instance.InstanceId, this.m_graphicProperties);

      // Returns false and leaves eeh untouched when the opening has no change in the examined
      // property.
      if (changed)
        return CreateGraphicRepresentation (eeh, dgnModel, instance);

      return false;
      }
    }
  }
