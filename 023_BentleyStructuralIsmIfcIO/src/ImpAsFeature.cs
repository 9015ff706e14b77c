/*
 * Imports an IFC entity as a feature addition or subtraction attached to an existing spanning
 * member, rather than as a standalone object. Callers pick the geometry source before running the
 * shared Execute flow: an explicit IsmSpace3D, a representation item, the entity's own product
 * representation, or any mix of these, since CreateObjects checks each in turn. Every path
 * converts to an IsmSpace3D and goes through CreateFeature. CreateFeature moves the geometry into
 * a curve member's start coordinate system. It then hands off to the subclass's CreateIsmFeature,
 * which builds the ISM object and records it in CreatedObjects.
 */
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.IfcIO
    {
    /////////////////////////////////////////////////////////////////////
    // class ImpAsFeature
    /////////////////////////////////////////////////////////////////////
    internal abstract class ImpAsFeature : ImpAsIsmObject
        {
        #region data

        protected IsmSpanningMember SpanningMember;

        private bool UseProductRepresentation;
        private IsmSpace3D FeatureGeom;
        private ImpRepresentationItem FeatureRepr;

        #endregion

        #region constructor

        /// <summary>
        /// Passes use 0 to the base; each subclass keeps the feature's own use value instead.
        /// </summary>
        public ImpAsFeature(ImportSession session, IECInstance ifcEntity, IsmSpanningMember member)
            : base(session, ifcEntity, 0)
            {
            SpanningMember = member;
            }


        #endregion

        public void FromIfcProductRepresentation()
            {
            UseProductRepresentation = true;
            }

        public void From(IsmSpace3D geom)
            {
            FeatureGeom = geom;
            }

        public void From(ImpRepresentationItem reprItem)
            {
            FeatureRepr = reprItem;
            }

        /// <summary>
        /// The three sources are independent, so setting more than one yields a feature per source.
        /// With none set, nothing is created and Execute skips all of its finishing steps.
        /// </summary>
        protected override void CreateObjects()
            {
            if (FeatureGeom != null)
                {
                CreateFeature(FeatureGeom);
                }

            if (FeatureRepr != null)
                {
                // A null result means this item gave no geometry for the member, and it is skipped
                // without a log message.
                IsmSpace3D ismGeom = FeatureRepr.CreateSpace3D(SpanningMember);
                if (ismGeom != null)
                    CreateFeature(ismGeom);
                }

            if (UseProductRepresentation)
                {
                base.CreateObjects();
                }
            }

        /// <summary>
        /// Reached through base.CreateObjects when UseProductRepresentation is set. It replaces the
        /// base swept-solid handling, so each body item becomes a feature directly.
        /// </summary>
        protected override void CreateObjects(ImpRepresentationItem repItem, IECInstance product)
            {
            IsmSpace3D ismGeom = repItem.CreateSpace3D(SpanningMember);
            if (ismGeom != null)
                CreateFeature(ismGeom);
            }

        // geometry can be in LCS or WCS
        private void CreateFeature(IsmSpace3D geom)
            {
            // Geometry for any other kind of spanning member is passed on unchanged.
            if (SpanningMember is IsmCurveMember) // CurveMember is in LCS, need to convert geometry to CurveMember's LCS
                {
                IsmCurveMember cm = SpanningMember as IsmCurveMember;
                IsmCoordinateSystem3D wcs = cm.CoordinateSystemAtStart();
                geom = geom.InLocalCoordinates(wcs);
                }

            CreateIsmFeature(geom);
            }

        protected abstract void CreateIsmFeature(IsmSpace3D geom);
        }

    /////////////////////////////////////////////////////////////////////
    // class ImpAsFeatureAddition
    /////////////////////////////////////////////////////////////////////
    internal class ImpAsFeatureAddition : ImpAsFeature
        {
        #region data

        IsmFeatureAdditionUse Use;

        #endregion

        #region constructor

        public ImpAsFeatureAddition(ImportSession session, IECInstance ifcSolid, IsmSpanningMember member,
                                    IsmFeatureAdditionUse use = 0)
            : base(session, ifcSolid, member)
            {
            Use = use;
            }

        #endregion

        protected override void CreateIsmFeature(IsmSpace3D geom)
            {
            // Only volumes can become additions; any other geometry kind is dropped with no log
            // message and no created object.
            IsmVolume3D vol = geom as IsmVolume3D;
            if (vol == null)
                return;

            string id = GetID();
            IsmFeatureAddition ismFeatAdd = SpanningMember.AddFeatureAddition(id);
            CreatedObjects.Add(ismFeatAdd);
            ismFeatAdd.Geometry = vol;
            // Zero is the constructor default and means the new feature keeps whatever Use it
            // already has.
            if (Use != 0)
                ismFeatAdd.Use = Use;
            }
        }

    /////////////////////////////////////////////////////////////////////
    // class ImpAsFeatureSubtraction
    /////////////////////////////////////////////////////////////////////
    internal class ImpAsFeatureSubtraction : ImpAsFeature
        {
        #region data

        IsmFeatureSubtractionUse Use;

        #endregion

        #region constructor

        public ImpAsFeatureSubtraction(ImportSession session, IECInstance ifcSolid, IsmSpanningMember member,
                                       IsmFeatureSubtractionUse use = 0)
            : base(session, ifcSolid, member)
            {
            Use = use;
            }

        #endregion

        protected override void CreateIsmFeature(IsmSpace3D geom)
            {
            // Unlike additions, subtractions accept any IsmSpace3D as geometry.
            string id = GetID();
            IsmFeatureSubtraction ismFeatSub= SpanningMember.AddFeatureSubtraction(id);
            CreatedObjects.Add(ismFeatSub);
            ismFeatSub.Geometry = geom;
            if (Use != 0)
                ismFeatSub.Use = Use;
            }
        }
    }
