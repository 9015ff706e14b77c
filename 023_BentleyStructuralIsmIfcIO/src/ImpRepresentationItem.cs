/*
 * Base for importers of single IFC representation items, holding the session, the owning
 * representation, the IFC instance, a placement and a precision. Callers find out what an item
 * provides through virtual queries. GetSweptSolidModels and GetCurveModel return the item itself
 * when it implements ISweptSolidModel or ICurveModel. Import and CreateSpace3D do nothing, or
 * return null, unless a subclass overrides them.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.IfcIO
    {
    //----------------------------------------------------------------------------------------
    // @bsiclass                                                09/2020
    //----------------------------------------------------------------------------------------
    internal abstract class ImpRepresentationItem
        {
        protected readonly ImportSession Session;
        public readonly ImpRepresentation Representation;
        public readonly IECInstance ReprItem;
        protected readonly ImpPlacement Placement;
        public readonly double Precision;
        //----------------------------------------------------------------------------------------
        // @bsimethod                                                09/2020
        //----------------------------------------------------------------------------------------
        protected ImpRepresentationItem(ImportSession session, ImpRepresentation representation, IECInstance item, ImpPlacement placement, double precision)
            {
            this.Session = session;
            this.Representation = representation;
            this.ReprItem = item;

            // A new placement is built for this item and, when one is given, passed to Set; with
            // null it stays as ImpPlacement constructs it.
            this.Placement = new ImpPlacement(this.Session);
            if (placement != null)
                {
                this.Placement.Set(placement);
                }
            // Returned by GetPrecision and used as the geometric tolerance for this item.
            this.Precision = precision;
            }
        //----------------------------------------------------------------------------------------
        // @bsimethod                                                09/2020
        //----------------------------------------------------------------------------------------
        public virtual void Import()
            {
            }
        //----------------------------------------------------------------------------------------
        // @bsimethod                                                09/2020
        //----------------------------------------------------------------------------------------
        public virtual void GetSweptSolidModels(List<ISweptSolidModel> solids)
            {
            // Adds this item only when it implements ISweptSolidModel, otherwise leaving the list
            // unchanged; overrides may add several solids.
            var solid = this as ISweptSolidModel;
            if (solid != null)
                solids.Add(solid);
            }
        //----------------------------------------------------------------------------------------
        // @bsimethod                                                09/2020
        //----------------------------------------------------------------------------------------
        public virtual ICurveModel GetCurveModel()
            {
            // Null when the item does not implement ICurveModel.
            return this as ICurveModel;
            }
        //----------------------------------------------------------------------------------------
        // @bsimethod                                                09/2020
        //----------------------------------------------------------------------------------------
        public virtual IsmSpace3D CreateSpace3D(IsmObject boxedObj)
            {
            // No space by default; ImportAsFeature passes the result straight on to the feature
            // importer.
            return null;
            }
        //----------------------------------------------------------------------------------------
        // @bsimethod                                              09/2020
        //----------------------------------------------------------------------------------------
        public double GetPrecision()
            {
            // Being public with this signature, it also satisfies ISweptSolidModel.GetPrecision
            // for any subclass that implements that interface.
            return this.Precision;
            }

        //==========================================================================================
        public interface ICurveModel
            {
            /// <summary>
            /// forceToClose defaults to false; how it is used is up to each implementation.
            /// </summary>
            IsmCurve3D CreateCurve(bool forceToClose = false);
            }

        public interface ISweptSolidModel
            {
            ImportSection.Data GetSection(out bool mirrored);
            IsmPoint3D GetLCSAxis(int dim);
            IsmTrimmedSurface3D CreateBaseSurface();
            /// <summary>
            /// The path and the base surface's placement come back as out values; the opening
            /// importer calls this with a null section.
            /// </summary>
            void CreateSweptPath(ImportSection.Data forSection, out IsmCurve3D path, out IsmPlacementSurface baseSurfacePlacement);
            void ImportFeatures(IsmSpanningMember ismMember, ImpCartesianTransform transform = null);
            double GetPrecision();
            }
        }
    }
