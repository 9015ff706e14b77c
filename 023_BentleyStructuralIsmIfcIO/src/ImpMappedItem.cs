/*
 * Imports an IFC mapped item by reading its mapping-target transform, then following the mapping
 * source to its mapped representation and wrapping every swept solid found there in a MappedSolid.
 * Import must run first, because MappedSolids is filled only there and GetSweptSolidModels just
 * hands out that list. Each MappedSolid delegates to the solid it wraps and transforms the
 * geometric results afterwards. It uses the rigid part's LCS when Decompose produced one, and the
 * whole MappingTarget otherwise. Missing references are logged through Session and the import
 * carries on with what it has.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Geometry;

namespace Bentley.Structural.Ism.IfcIO
{
    internal class ImpMappedItem: ImpRepresentationItem
    {
        /// <summary>
        /// Created empty in the constructor, so it is never null; if the IFC target is missing it
        /// stays as constructed and MappedSolid still uses it.
        /// </summary>
        public ImpCartesianTransform MappingTarget;
        /// <summary>
        /// Null unless Decompose returned a rigid part; MappedSolid tests it to choose between
        /// placing results in the LCS and applying the full MappingTarget.
        /// </summary>
        public ImpPlacement MappingTargetRigidPart;
        /// <summary>
        /// Filled only by Import; stays empty when no mapping source, representation or swept solid
        /// is found.
        /// </summary>
        private List<MappedSolid> MappedSolids = new List<MappedSolid>();

        public ImpMappedItem (ImportSession session, ImpRepresentation representation, IECInstance item, ImpPlacement placement, double precision)
            : base (session, representation, item, placement, precision)
        {
            MappingTarget = new ImpCartesianTransform (Session);
        }

        public override void Import()
        {
            IECInstance mappingTargetInst = Session.IfcModel.RefMembers.GetSingle (ReprItem, "IfcMappedItem_MappingTarget", true);
            if (mappingTargetInst != null)
            {
                // Transform MappingTarget:
                MappingTarget.Import (mappingTargetInst);
                // If MappingTarget is rigid,
                bool mirror = false;
                // The mirror flag is only logged below: the rigid part is kept and used even when
                // mirror is true.
                MappingTargetRigidPart = MappingTarget.Decompose (out mirror, Precision);
                if (MappingTargetRigidPart != null)
                {
                    if (mirror)
                        Session.AddLogMessage (mappingTargetInst, Resources.Log_NotImplMappedItemMirror);
                }
                else
                {
                    // A null result leaves MappingTargetRigidPart null, so every MappedSolid falls
                    // back to MappingTarget.Transform.
                    Session.AddLogMessage (mappingTargetInst, Resources.Log_NotImplMappedItemRigid);
                }
            }
            else
            {
                // A missing target does not stop the import; the source is still read and
                // MappingTarget keeps its constructed state.
                Session.AddLogMessage (ReprItem, Resources.Log_MissReqProp, "IfcMappedItem.MappingTarget");
            }

            // What to map:
            IECInstance mappingSourceInst = Session.IfcModel.RefMembers.GetSingle (ReprItem, "IfcMappedItem_MappingSource", true);
            if (mappingSourceInst != null)
            {
                // Two hops are needed: the mapped item points to a representation map, which in
                // turn holds the mapped representation.
                IECInstance repr = Session.IfcModel.RefMembers.GetSingle (mappingSourceInst, "IfcRepresentationMap_MappedRepresentation", true);
                if (repr != null)
                {
                    ImpRepresentation reprEx = new ImpRepresentation (Session, repr, null, Placement);
                    bool someSolidsImported = false;
                    // Solids from all items are gathered into one list, each wrapped so it shares
                    // this item's transform.
                    foreach (ImpRepresentationItem representationItem in reprEx.GetItems())
                    {
                        List<ISweptSolidModel> solidsFound = new List<ISweptSolidModel>();
                        representationItem.GetSweptSolidModels (solidsFound);
                        foreach (ISweptSolidModel solid in solidsFound)
                        {
                            MappedSolid mappedSolid = new MappedSolid (solid, this);
                            MappedSolids.Add (mappedSolid);
                            someSolidsImported = true;
                        }
                    }
                    // If no solids found,
                    if (!someSolidsImported)
                        Session.AddLogMessage (reprEx.Repr, Resources.Log_UnsupportedSolidModel, reprEx.Type);
                }
                else
                {
                    Session.AddLogMessage (ReprItem, Resources.Log_MissReqProp, "IfcRepresentationMap.MappedRepresentation");
                }
            }
            else
            {
                Session.AddLogMessage (ReprItem, Resources.Log_MissReqProp, "IfcMappedItem.MappingSource");
            }
        }

        public override void GetSweptSolidModels (List<ISweptSolidModel> solids)
        {
            // Appends to the caller's list without clearing it; adds nothing if Import has not run
            // or found no solids.
            solids.AddRange (MappedSolids);
        }

        /// ---------------------------------------------------------------------
        /// Implements ISweptSolidModel interface, uses ISweptSolidModel methods 
        /// and "transform" to provide rotation/translation of the "solidToMap".
        /// Note that those methods that return ISM objects, apply "transform" 
        /// internally (not outside to the results.)
        /// ---------------------------------------------------------------------
        private class MappedSolid : ISweptSolidModel
        {
            private ISweptSolidModel SolidToMap;
            private ImpMappedItem MappedItem;

            public MappedSolid (ISweptSolidModel solid, ImpMappedItem mappedItem)
            {
                SolidToMap = solid;
                MappedItem = mappedItem;
            }

            public ImportSection.Data GetSection (out bool mirror)
            {
                // Section and mirror flag pass through unchanged; only placement-dependent results
                // are transformed.
                return SolidToMap.GetSection (out mirror);
            }

            public IsmPoint3D GetLCSAxis (int dim)
            {
                IsmPoint3D axis = SolidToMap.GetLCSAxis (dim);
                // A direction goes through TransformVector rather than Transform, and always
                // through the full MappingTarget, even when a rigid part exists.
                return MappedItem.MappingTarget.TransformVector (axis);
            }

            public void CreateSweptPath (ImportSection.Data forSection, out IsmCurve3D path, out IsmPlacementSurface baseSurfacePlacement)
            {
                                SolidToMap.CreateSweptPath (forSection, out path, out baseSurfacePlacement);
                if (MappedItem.MappingTargetRigidPart != null)
                {
                    // Transform around the target origin point only - because the 
                    // target was been already rotated and translated (it could be mirrored)
                    path = path.InGlobalCoordinates (MappedItem.MappingTargetRigidPart.LCS);
                }
                else
                {
                    path = MappedItem.MappingTarget.Transform (path);
                }
            }

            public IsmTrimmedSurface3D CreateBaseSurface()
            {
                IsmTrimmedSurface3D baseSurf = SolidToMap.CreateBaseSurface();
                if (MappedItem.MappingTargetRigidPart != null)
                {
                    // Transform around the target origin point only - because the 
                    // target was been already rotated and translated (it could be mirrored)
                    baseSurf = baseSurf.InGlobalCoordinates (MappedItem.MappingTargetRigidPart.LCS);
                }
                else
                {
                    baseSurf = MappedItem.MappingTarget.Transform (baseSurf);
                }
                return baseSurf;
            }

            /// <summary>
            /// The transform parameter is not used; the wrapped solid always receives this item's
            /// MappingTarget.
            /// </summary>
            public void ImportFeatures (IsmSpanningMember ismMember, ImpCartesianTransform transform = null)
            {
                SolidToMap.ImportFeatures (ismMember, MappedItem.MappingTarget);
            }

            public double GetPrecision()
            {
                // Returns the wrapped solid's precision, not the Precision given to this mapped
                // item.
                return SolidToMap.GetPrecision();
            }
        }
    }
}
