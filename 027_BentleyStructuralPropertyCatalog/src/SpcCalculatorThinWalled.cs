/*
 * Computes the section properties of a thin-walled profile from its segments, each a line between
 * two nodes with a thickness, and stores them as unit-tagged values keyed by short names.
 * Calculate runs a fixed chain of steps, and each step reads the fields written by the steps
 * before it. Area, centroid and bounding limits feed the centroidal inertias and elastic moduli.
 * Those give the principal angle and a rotated axis, which is then used for principal limits,
 * sectorial moments, shear center, warping, torsion and plastic properties. Results are held in
 * private m-prefixed fields, exposed through read-only getters, and copied into a dictionary that
 * the string indexer reads.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class SpcCalculatorThinWalled
    {
        #region fields
        /// <summary>
        /// Besides the geometry, the model supplies the external and internal perimeters and the
        /// length unit used in the unit id of every stored property.
        /// </summary>
        private SpcModel _model;
        private SpcUnitSystem _unitSystem;
        /// <summary>
        /// Holds the results keyed by property name, such as "A" or "IX". Dictionary.Add throws on
        /// a duplicate key, so each name can be stored only once per instance.
        /// </summary>
        private Dictionary<string, SpcExtnProperty> _calculatedProperties = 
            new Dictionary<string, SpcExtnProperty>();

        /// <summary>
        /// Sectorial coordinates are indexed by a node's position in this list. Segment end nodes
        /// are located here with IndexOf, so they must match entries of this list.
        /// </summary>
        private List<SpcSegmentNode> _segmentNodes;
        private LinkedList<SpcSegment> _segments;
        private Dictionary<string, string> _mapSpcProperties;

        #endregion
        #region constructor

        public SpcCalculatorThinWalled(SpcModel model, SpcUnitSystem unitSystem,SpcPart pPart)
        {
            _model = model;
            _unitSystem = unitSystem;
            // When pPart is given, its segments and nodes are used. Otherwise the parts are
            // scanned, and with several parts the segments and nodes of the last part enumerated
            // are kept.
            if (pPart != null)
            {
                _segments = pPart.SpcSegment;
                _segmentNodes = pPart.SpcSegmentNodes;
            }
            else if (_segments == null)
            {
                foreach (SpcPart part in model.Parts.Values)
                {
                    _segments = part.SpcSegment;
                    _segmentNodes = part.SpcSegmentNodes;
                }
            }
            _mapSpcProperties = new Dictionary<string, string>();
        }

        #endregion
        #region method

        /// <summary>
        /// Returns null for any name that has not been computed, which includes every name before
        /// Calculate has run.
        /// </summary>
        public SpcExtnProperty this[string strResID]
        {
            get
            {
                if (_calculatedProperties.ContainsKey(strResID))
                {
                    return _calculatedProperties[strResID];
                }
                return null;
            }
        }

        #endregion
        /// <summary>
        /// The call order below matters because each step reads fields set by earlier steps. For
        /// example, CalculateSectionModulus needs mMaxy from CalculateSectionLimits and mIrr from
        /// CalculateInertias, and the shear center needs mAxis from CalculateTransformationMatrix.
        /// </summary>
        public void Calculate(CalculationMethod method)
        {
            if (method != CalculationMethod.ThinWalled)
            {
                return;
            }
            // Stops a second run from repeating the work. A second run would otherwise throw on
            // the first duplicate key in AddCalculatedProperty, and it would also convert mAngleP
            // to degrees a second time.
            if (_calculatedProperties.Count > 0)
            {
                return;
            }
            CalculateAreaThinWalled();
            CalculateGravityCenter();
            CalculateSectionLimits();
            CalculateGeometricalCenter();
            CalculateDistancesToGravityCenterFromGeometricalCenter();
            CalculateInertias();
            CalculateSectionModulus();
            CalculatePrincipalInertias();
            CalculateTransformationMatrix();
            CalculatePrincipalSectionLimits();
            CalculatePrincipalSectionModulus();
            CalculateSectorialLinearMoments();
            CalculateShearCenter();
            CalculateWarpingConstant();
            CorrectDueToSecondaryWarping();
            CalculateThinWalledJandTormod();
            Calculatejrjt();
            CalculatePolarRadiousOfGyration();
            CalculateAwrandAwt();
            CalculatePlasticCenter();
            CalculatePlasticModulus();
            CalculatePrincipalPlasticCenter();
            CalculatePrincipalPlasticModulus();
  
            // PEXT and PINT are copied straight from the model and are not computed by this class.
            AddCalculatedProperty("Area", "A", mAreaThin);
            AddCalculatedProperty("Length", "PEXT", _model.Perimeter);
            AddCalculatedProperty("Length", "PINT", _model.InternalPerimeter);
            AddCalculatedProperty("Length", "X", mGravityCenter.X);
            AddCalculatedProperty("Length", "Y", mGravityCenter.Y);

            AddCalculatedProperty("Area", "AX", AXThinWalled);
            AddCalculatedProperty("Area", "AY", AYThinWalled);
            // AXPLUS to AYMINUS hold the raw extreme coordinates of the segments. They are not
            // distances measured from the centroid.
            AddCalculatedProperty("Length", "AXPLUS", AXPLUSThinWalled);
            AddCalculatedProperty("Length", "AXMINUS", AXMINUSThinWalled);
            AddCalculatedProperty("Length", "AYPLUS", AYPLUSThinWalled);
            AddCalculatedProperty("Length", "AYMINUS", AYMINUSThinWalled);
            AddCalculatedProperty("MomentOfInertia", "IX", IXXThinWalled);
            AddCalculatedProperty("MomentOfInertia", "IY", IYYThinWalled);
            AddCalculatedProperty("MomentOfInertia", "IXY", IXYThinWalled);
            AddCalculatedProperty("SectionModulus", "SXPLUS", SXPLUSThinWalled);
            AddCalculatedProperty("SectionModulus", "SXMINUS", SXMINUSThinWalled);
            AddCalculatedProperty("SectionModulus", "SYPLUS", SYPLUSThinWalled);
            AddCalculatedProperty("SectionModulus", "SYMINUS", SYMINUSThinWalled);
            AddCalculatedProperty("MomentOfInertia", "IU", IUThinWalled);
            AddCalculatedProperty("MomentOfInertia", "IV", IVThinWalled);
            AddCalculatedProperty("Length", "AUPLUS", AUPLUSThinWalled);
            AddCalculatedProperty("Length", "AVPLUS", AVPLUSThinWalled);
            AddCalculatedProperty("Length", "AUMINUS", AUMINUSThinWalled);
            AddCalculatedProperty("Length", "AVMINUS", AVMINUSThinWalled);
            AddCalculatedProperty("SectionModulus", "SUPLUS", SUPLUSThinWalled);
            AddCalculatedProperty("SectionModulus", "SUMINUS", SUMINUSThinWalled);
            AddCalculatedProperty("SectionModulus", "SVPLUS", SVPLUSThinWalled);
            AddCalculatedProperty("SectionModulus", "SVMINUS", SVMINUSThinWalled);
            AddCalculatedProperty("Distance", "XB", XBThinwalled);
            AddCalculatedProperty("Distance", "YB", YBThinwalled);
            AddCalculatedProperty("WarpingConstant", "CW", CWThinwalled);
            AddCalculatedProperty("MomentOfInertia", "J", JThinwalled);
            AddCalculatedProperty("Length", "RO", ROThinwalled);            
            
            if (Math.Abs(mAngleP - 90) < 1e-10)
            {
                AddCalculatedProperty("UnitLess", "TAN_ALPHA", double.PositiveInfinity);
            }
            else
            {
                AddCalculatedProperty("UnitLess", "TAN_ALPHA", Math.Tan(mAngleP));
            }
            // From this point on, mAngleP holds degrees. The tangent above is taken before this
            // conversion, so it is computed from the angle in radians.
            mAngleP = mAngleP * 180 / Math.PI;
            AddCalculatedProperty("Angle", "ALPHA", mAngleP);

            AddCalculatedProperty("SectionModulus", "ZX", ZXXThinwalled);
            AddCalculatedProperty("SectionModulus", "ZY", ZYYThinwalled);
            AddCalculatedProperty("SectionModulus", "ZU", ZUThinwalled);
            AddCalculatedProperty("SectionModulus", "ZV", ZVThinwalled);
            AddCalculatedProperty("Length", "XP", PlasticCentreThinWalled.X);
            AddCalculatedProperty("Length", "YP", PlasticCentreThinWalled.Y);
            // The guard keeps Add from throwing if the key were already present.
            if (!_calculatedProperties.ContainsKey("UP"))
            {
            AddCalculatedProperty("Length", "UP", PrincipalPlasticCentreThinWalled.X);
            }
            if (!_calculatedProperties.ContainsKey("VP"))
            {
                AddCalculatedProperty("Length", "VP", PrincipalPlasticCentreThinWalled.Y);
            }
            // Each MAX/MIN pair picks the larger and the smaller of the two extreme-fibre moduli.
            // For example, SXPLUS = 120 and SXMINUS = 80 give SXMAX = 120 and SXMIN = 80.
            AddCalculatedProperty("SectionModulus", "SXMAX", Math.Max(SXPLUSThinWalled, SXMINUSThinWalled));
            AddCalculatedProperty("SectionModulus", "SXMIN", Math.Min(SXPLUSThinWalled, SXMINUSThinWalled));
            AddCalculatedProperty("SectionModulus", "SYMAX", Math.Max(SYPLUSThinWalled, SYMINUSThinWalled));
            AddCalculatedProperty("SectionModulus", "SYMIN", Math.Min(SYPLUSThinWalled, SYMINUSThinWalled));
            AddCalculatedProperty("SectionModulus", "SUMAX", Math.Max(SUPLUSThinWalled, SUMINUSThinWalled));
            AddCalculatedProperty("SectionModulus", "SUMIN", Math.Min(SUPLUSThinWalled, SUMINUSThinWalled));
            AddCalculatedProperty("SectionModulus", "SVMAX", Math.Max(SVPLUSThinWalled, SVMINUSThinWalled));
            AddCalculatedProperty("SectionModulus", "SVMIN", Math.Min(SVPLUSThinWalled, SVMINUSThinWalled));
            // The sum of the principal inertias equals IX + IY, because the sum of the two axial
            // inertias does not change under rotation.
            AddCalculatedProperty("MomentOfInertia", "IPC", IUThinWalled + IVThinWalled);

            // Each radius of gyration is r = sqrt(I / A). For example, I = 800 and A = 8 give r =
            // 10. A zero area gives an infinite or NaN radius.
            AddCalculatedProperty("Length", "RX", Math.Sqrt(IXXThinWalled / mAreaThin));
            AddCalculatedProperty("Length", "RY", Math.Sqrt(IYYThinWalled / mAreaThin));
            AddCalculatedProperty("Length", "RT", Math.Sqrt((IUThinWalled + IVThinWalled) / mAreaThin));
            AddCalculatedProperty("Length", "RU", Math.Sqrt(IUThinWalled / mAreaThin));
            AddCalculatedProperty("Length", "RV", Math.Sqrt(IVThinWalled / mAreaThin));
        }
        #region public properties for external access

        /// <summary>
        /// The getters return whatever the Calculate* steps last stored. Before those steps run,
        /// every numeric getter returns 0.
        /// </summary>
        public double AreaThinWalled
        {
            get { return mAreaThin; }
        }

        public double AXThinWalled
        {
            get { return mAwr; }
        }

        public double AYThinWalled
        {
            get { return mAwt; }
        }

        /// <summary>
        /// These four are the running maximum and minimum of the segments' MaxR/MinR and MaxT/MinT
        /// values, taken in global coordinates.
        /// </summary>
        public double AXPLUSThinWalled
        {
            get { return mMaxx; }
        }

        public double AXMINUSThinWalled
        {
            get { return mMinx; }
        }

        public double AYPLUSThinWalled
        {
            get { return mMaxy; }
        }

        public double AYMINUSThinWalled
        {
            get { return mMiny; }
        }

        public Point2D GeometricalCentreThinWalled
        {
            get { return mGeometricalCenter; }
        }

        public double IXXThinWalled
        {
            get { return mIrr; }
        }

        public double IYYThinWalled
        {
            get { return mItt; }
        }

        public double IXYThinWalled
        {
            get { return mIrt; }
        }

        public double SXPLUSThinWalled
        {
            get { return mSrrPos; }
        }

        public double SXMINUSThinWalled
        {
            get { return mSrrNeg; }
        }

        public double SYPLUSThinWalled
        {
            get { return mSttPos; }
        }

        public double SYMINUSThinWalled
        {
            get { return mSttNeg; }
        }

        public double IUThinWalled
        {
            get { return mIrrP; }
        }

        public double IVThinWalled
        {
            get { return mIttP; }
        }

        public double AUPLUSThinWalled
        {
            get { return mMaxxP; }
        }

        public double AUMINUSThinWalled
        {
            get { return mMinxP; }
        }

        public double AVPLUSThinWalled
        {
            get { return mMaxyP; }
        }

        public double AVMINUSThinWalled
        {
            get { return mMinyP; }
        }

        public double SUPLUSThinWalled
        {
            get { return mSrrPPos; }
        }

        public double SUMINUSThinWalled
        {
            get { return mSrrPNeg; }
        }

        public double SVPLUSThinWalled
        {
            get { return mSttPPos; }
        }

        public double SVMINUSThinWalled
        {
            get { return mSttPNeg; }
        }



        /// <summary>
        /// XB and YB are the shear-center coordinates in the principal frame, measured from the
        /// centroid.
        /// </summary>
        public double XBThinwalled
        {
            get { return mRscP; }
        }

        public double YBThinwalled
        {
            get { return mTscP; }
        }

        public double CWThinwalled
        {
            get { return mCw; }
        }

        public double JThinwalled
        {
            get { return mJ; }
        }

        /// <summary>
        /// This value is computed by CalculateThinWalledJandTormod but is not stored in the
        /// property dictionary by Calculate.
        /// </summary>
        public double CThinwalled
        {
            get { return mTormod; }
        }

        public double ROThinwalled
        {
            get { return mr0; }
        }

        public double ZXXThinwalled
        {
            get { return mZrr; }
        }

        public double ZYYThinwalled
        {
            get { return mZtt; }
        }

        public double ZUThinwalled
        {
            get { return mZrrP; }
        }

        public double ZVThinwalled
        {
            get { return mZttP; }
        }

        /// <summary>
        /// Returns the offset of the plastic center from the centroid, not its absolute position,
        /// so XP and YP are reported as offsets.
        /// </summary>
        public Point2D PlasticCentreThinWalled
        {
            get { return mPlasticCenterNoShift; }
        }

        /// <summary>
        /// Returns the principal plastic-center offset rotated into global directions, without the
        /// centroid added.
        /// </summary>
        public Point2D PrincipalPlasticCentreThinWalled
        {
            get { return mPrincipalPlasticCenterNoShift; }
        }

        #endregion
        #region private methods

        private void FillSPCMapProperty()
        {
        }

        /// <summary>
        /// Looks up the kind of quantity by name and builds a unit id from the model's length unit,
        /// with "deg" passed for angles. An unknown kind name leaves koq null, so the CreateUnitID
        /// call throws. A name that is already stored makes Add throw ArgumentException.
        /// </summary>
        private void AddCalculatedProperty(string strKoq, string strPropName, double value)
        {
            SpcKindOfQuantity koq = null;
            _unitSystem.KindOfQuantities.TryGetValue(strKoq, out koq);
            string strUnitID = koq.CreateUnitID(_model.LengthUnit, null, null, null, "deg");
            SpcExtnProperty property = new SpcExtnProperty();
            property.Data = value;
            property.Unit = strUnitID;
            _calculatedProperties.Add(strPropName, property);
        }


        #endregion
           #region fields
        //----------thinwalled-------

        double mAreaThin;
        /// <summary>
        /// In these fields, an r suffix refers to the x direction and t to the y direction, and a
        /// trailing P refers to the principal axes, as the public getters map them.
        /// </summary>
        Point2D mGravityCenter;
        double mMaxx;
        double mMinx;
        double mMaxy;
        double mMiny;
        Point2D mGeometricalCenter;
        /// <summary>
        /// These two hold the offset of the centroid from the midpoint of the bounding box.
        /// </summary>
        double mRgc;
        double mTgc;
        double mIrr;
        double mItt;
        double mIrt;
        double mSrrPos;
        double mSrrNeg;
        double mSttPos;
        double mSttNeg;
        double mIrrP;
        double mIttP;
        /// <summary>
        /// Holds radians from CalculatePrincipalInertias until Calculate converts it to degrees
        /// while storing ALPHA.
        /// </summary>
        double mAngleP;
        double mCosAngleP;
        double mSinAngleP;
        /// <summary>
        /// The principal frame, with its origin at the centroid. ToLocal on this axis yields
        /// principal coordinates measured from the centroid.
        /// </summary>
        CAxis mAxis;
        double mMaxxP;
        double mMinxP;
        double mMaxyP;
        double mMinyP;
        double mSrrPPos;
        double mSrrPNeg;
        double mSttPPos;
        double mSttPNeg;
        /// <summary>
        /// These are sectorial products of inertia in the principal frame, and CalculateShearCenter
        /// divides them by the principal inertias.
        /// </summary>
        double mIwx;
        double mIwy;
        double mRscP;
        double mTscP;
        double mCw;
        double mJ;
        double mTormod;
        double mJrrP;
        double mJttP;
        double mr0;
        double mAwr;
        double mAwt;
        Point2D mPlasticCenter;
        Point2D mPrincipalPlasticCenter;
        double mZrr;
        double mZtt;
        double mZrrP;
        double mZttP;
        Point2D mPlasticCenterNoShift;
        Point2D mPrincipalPlasticCenterNoShift;

        #endregion
        #region method
        public void CalculateAreaThinWalled()
        {
            // The total is the sum of the segment areas. With no segments it is 0, which makes
            // every later division by mAreaThin infinite or NaN.
            double sum = 0;
            foreach (SpcSegment segment in _segments)
            {
                sum += segment.Area;
            }
            mAreaThin = sum;
        }

        public void CalculateGravityCenter()
        {
            // The centroid is the area-weighted mean of the segment centroids. For example, areas
            // 2 and 6 at x = 0 and x = 4 give X = (0 + 24) / 8 = 3.
            double sumx = 0;
            double sumy = 0;
            foreach (SpcSegment segment in _segments)
            {
                sumx += segment.GravityCentre.X * segment.Area;
                sumy += segment.GravityCentre.Y * segment.Area;
            }
            mGravityCenter = new Point2D(sumx / mAreaThin, sumy / mAreaThin);
        }

        public void CalculateSectionLimits()
        {
            // Starting from plus and minus infinity lets the first segment set all four limits.
            // With no segments, the limits keep these starting values.
            mMaxx = -MathEx.INFINITE;
            mMinx = MathEx.INFINITE;
            mMaxy = -MathEx.INFINITE;
            mMiny = MathEx.INFINITE;
            foreach (SpcSegment segment in _segments)
            {
                mMaxx = Math.Max(mMaxx, segment.MaxR);
                mMinx = Math.Min(mMinx, segment.MinR);
                mMaxy = Math.Max(mMaxy, segment.MaxT);
                mMiny = Math.Min(mMiny, segment.MinT);
            }
        }

        public void CalculateGeometricalCenter()
        {
            // This is the midpoint of the bounding box. For example, minx = -50 and maxx = 150
            // give x = 50.
            mGeometricalCenter = new Point2D((mMaxx + mMinx) / 2, (mMaxy + mMiny) / 2);
        }

        public void CalculateDistancesToGravityCenterFromGeometricalCenter()
        {
            mRgc = mGravityCenter.X - mGeometricalCenter.X;
            mTgc = mGravityCenter.Y - mGeometricalCenter.Y;
        }

        /// <summary>
        /// Calculate the moments and momentum of inertia about sectionarea
        /// the gravity point as center of the axis
        /// 
        /// Negative angle are calculated in counted clocwise, so we need to
        /// invert the sign of en angle to calculate the moments of inertia
        /// with that angle
        /// </summary>

        public void CalculateInertias()
        {
            mIrr = 0;
            mItt = 0;
            mIrt = 0;

            // The axis is placed at the centroid, so each segment's returned contribution is
            // already about centroidal axes and the contributions can simply be summed.
            CAxis CGuAxis = new CAxis(mGravityCenter);

            double dIrr, dItt, dIrt;

            foreach (SpcSegment segment in _segments)
            {
                segment.CalculateInertias(CGuAxis, out dIrr, out dItt, out dIrt);
                mIrr += dIrr;
                mItt += dItt;
                mIrt += dIrt;
            }

            // Snaps a near-zero product of inertia to exactly 0, so the principal-angle test
            // treats sections with tiny round-off as already aligned with the principal axes.
            if (MathEx.IsZero(mIrt))
            {
                mIrt = 0;
            }
        }

        /// <summary>
        /// Calculate the module resistance parallel regarding of the axis
        /// x and of the axis y
        /// </summary>

        public void CalculateSectionModulus()
        {
            // Each modulus is the inertia divided by the distance from the centroid to the extreme
            // fibre; Irr pairs with y distances and Itt with x distances. For example, Irr = 1000,
            // maxy = 10 and centroid y = 5 give 200. If the centroid lies on an extreme fibre, the
            // distance is zero and the modulus is infinite.
            mSrrPos = mIrr / (mMaxy - mGravityCenter.Y);
            mSrrNeg = mIrr / (mGravityCenter.Y - mMiny);

            mSttPos = mItt / (mMaxx - mGravityCenter.X);
            mSttNeg = mItt / (mGravityCenter.X - mMinx);
        }

        /// <summary>
        /// 
        /// Calculate the principal angles of the principal axis,
        /// the principal moments of inertia
        /// 
        /// PI/2 >= mAngleP >= -PI/2
        /// 
        /// Negative angles in counted clockwise!
        /// </summary>        

        public void CalculatePrincipalInertias()
        {
            // This is the radius of Mohr's circle, and the principal inertias are the average plus
            // or minus this radius. For example, Irr = 300, Itt = 100 and Irt = 0 give a radius of
            // 100, so IrrP = 300 and IttP = 100.
            double dMaEbene = Math.Sqrt(Math.Pow((mIrr - mItt) / 2, 2) + mIrt * mIrt);
            mIrrP = (mIrr + mItt) / 2 + dMaEbene;
            mIttP = (mIrr + mItt) / 2 - dMaEbene;

            // When the axial inertias are equal and the product is zero, every axis is principal
            // and the angle from Atan2 is meaningless, so 0 is used. Otherwise, for example, Irr =
            // 200, Itt = 100 and Irt = 50 give atan2(100, 100) = π/4, so the angle is -π/8.
            if (MathEx.IsZero((mIrr - mItt) / mIttP) && MathEx.IsZero(mIrt / mIttP))
            {
                mAngleP = 0;
            }
            else
            {
                mAngleP = -Math.Atan2(2 * mIrt, mIrr - mItt) / 2;
            }

            mCosAngleP = Math.Cos(mAngleP);
            mSinAngleP = Math.Sin(mAngleP);

        }

        public void CalculateTransformationMatrix()
        {
            // The first axis is (cos, sin), the second is (-sin, cos), and the origin is the
            // centroid, so ToLocal returns u and v coordinates measured from the centroid.
            mAxis = new CAxis(new Point2D(mCosAngleP, mSinAngleP),
                                 new Point2D(-mSinAngleP, mCosAngleP), Point2D.UNITARY_Z, mGravityCenter);
        }

        /// <summary>
        /// 
        /// Calculate the limits for the new parallel principal axis
        /// 
        /// </summary>

        public void CalculatePrincipalSectionLimits()
        {
            mMaxxP = -MathEx.INFINITE;
            mMinxP = MathEx.INFINITE;
            mMaxyP = -MathEx.INFINITE;
            mMinyP = MathEx.INFINITE;

            foreach (SpcSegment segment in _segments)
            {
                // Temporary segments are built from the endpoints transformed to principal
                // coordinates, keeping the same thickness. MaxR and its siblings then give extents
                // in the principal frame, computed the same way as in CalculateSectionLimits.
                SpcSegmentNode nodeP1 = new SpcSegmentNode(0, 0, 0, 0);
                Point2D point = new Point2D(mAxis.ToLocal(segment.StartPoint.Coordinate).X, mAxis.ToLocal(segment.StartPoint.Coordinate).Y);

                nodeP1.X = point.X;
                nodeP1.Y = point.Y;

                SpcSegmentNode nodeP2 = new SpcSegmentNode(0, 0, 0, 0);
                nodeP2.X = mAxis.ToLocal(segment.EndPoint.Coordinate).X;
                nodeP2.Y = mAxis.ToLocal(segment.EndPoint.Coordinate).Y;

                SpcSegment segmentP = new SpcSegment(nodeP1, nodeP2, segment.Thickness);

                mMaxxP = Math.Max(mMaxxP, segmentP.MaxR);
                mMinxP = Math.Min(mMinxP, segmentP.MinR);
                mMaxyP = Math.Max(mMaxyP, segmentP.MaxT);
                mMinyP = Math.Min(mMinyP, segmentP.MinT);
            }
        }

        /// <summary>
        /// Calculate the module resistance parallel to the principal axis
        /// </summary>

        public void CalculatePrincipalSectionModulus()
        {
            // The principal limits are already measured from the centroid, so nothing is
            // subtracted here. Negating a negative minimum gives a positive distance. For example,
            // MinyP = -8 and IrrP = 400 give 50.
            mSrrPPos = mIrrP / mMaxyP;
            mSrrPNeg = mIrrP / -mMinyP;

            mSttPPos = mIttP / mMaxxP;
            mSttPNeg = mIttP / -mMinxP;
        }

        public void CalculateSectorialLinearMoments()
        {
            // Sectorial coordinates are computed with mAxis as the reference frame. The indexer is
            // then read by node position in _segmentNodes.
            CSectorialCoordinates pSectiorialCoordinates = new CSectorialCoordinates(_segmentNodes, _segments);
            pSectiorialCoordinates.Calculate(mAxis);

            mIwx = 0;
            mIwy = 0;

            foreach (SpcSegment segment in _segments)
            {
                double Wi = pSectiorialCoordinates[_segmentNodes.IndexOf(segment.StartPoint)];
                double Wj = pSectiorialCoordinates[_segmentNodes.IndexOf(segment.EndPoint)];

                Point2D Pi = mAxis.ToLocal(segment.StartPoint.Coordinate);
                Point2D Pj = mAxis.ToLocal(segment.EndPoint.Coordinate);

                double ti = segment.Thickness;
                double l = segment.Length;

                // This is the exact integral of ω times the coordinate over a segment where both
                // vary linearly: t·l·(ωi·yi + ωj·yj)/3 + t·l·(ωi·yj + ωj·yi)/6.
                mIwx = mIwx + 1.0 / 3 * ((Wi * Pi.Y + Wj * Pj.Y) * ti * l) + 1.0 / 6 * ((Wi * Pj.Y + Wj * Pi.Y) * ti * l);
                mIwy = mIwy + 1.0 / 3 * ((Wi * Pi.X + Wj * Pj.X) * ti * l) + 1.0 / 6 * ((Wi * Pj.X + Wj * Pi.X) * ti * l);
            }
        }

        public void CalculateShearCenter()
        {
            // Both offsets are in principal coordinates from the centroid. mIwx pairs with the y
            // coordinate and mIrrP, and mIwy pairs with x and mIttP, with the opposite sign.
            mRscP = mIwx / mIrrP;
            mTscP = -mIwy / mIttP;
        }

        public void CalculateWarpingConstant()
        {
            mCw = 0;

            // Places the pole at the shear center by rotating its principal offsets back into
            // global directions and adding the centroid. At angle 0 this gives the point (Gx + XB,
            // Gy + YB).
            CAxis localAxis = new CAxis(new Point2D(mGravityCenter.X + mRscP * mCosAngleP - mTscP * mSinAngleP, mGravityCenter.Y + mRscP * mSinAngleP + mTscP * mCosAngleP));

            double theta = 0;

            CSectorialCoordinates pSectioralCoordinates = new CSectorialCoordinates(_segmentNodes, _segments);
            pSectioralCoordinates.Calculate(localAxis);

            foreach (SpcSegment segment in _segments)
            {
                double wi = pSectioralCoordinates[_segmentNodes.IndexOf(segment.StartPoint)];
                double wj = pSectioralCoordinates[_segmentNodes.IndexOf(segment.EndPoint)];

                double ti = segment.Thickness;
                double li = segment.Length;
                theta += (wi + wj) * ti * li;
            }
            // theta is the area-weighted mean sectorial coordinate, where each segment contributes
            // the average of its two node values times t·l, hence the factor 2. Subtracting theta
            // normalizes the coordinates so that their integral over the area is zero.
            theta = theta / (2 * mAreaThin);
            double[] givenSector = new double[_segmentNodes.Count];
            for (int i = 0; i < _segmentNodes.Count; i++)
            {
                givenSector[i] = pSectioralCoordinates[i] - theta;
            }

            foreach (SpcSegment segment in _segments)
            {
                double wi = givenSector[_segmentNodes.IndexOf(segment.StartPoint)];
                double wj = givenSector[_segmentNodes.IndexOf(segment.EndPoint)];
                double ti = segment.Thickness;
                double li = segment.Length;
                // This is the integral of ω² over a segment with linear ω: t·l·(wi² + wi·wj +
                // wj²)/3. For example, wi = 2, wj = 4, t = 1 and l = 3 give (4 + 8 + 16)/3 · 3 =
                // 28.
                mCw += (1.0 / 3) * (MathEx.Sqr(wi) + wi * wj + MathEx.Sqr(wj)) * ti * li;
            }
        }

        /// <summary>
        /// Returns true only if every segment's line passes within 0.2 of its thickness from the
        /// shear center. Both points are in principal coordinates from the centroid, as in sections
        /// whose legs all meet at one point.
        /// </summary>
        private bool AllSegmentsPassTroughtShearCenter()
        {
            Point2D P0 = new Point2D(mRscP, mTscP);
            foreach (SpcSegment Segment in _segments)
            {
                Point2D Pi = mAxis.ToLocal(Segment.StartPoint.Coordinate);
                Point2D Pj = mAxis.ToLocal(Segment.EndPoint.Coordinate);

                if (P0.DistanceToLine(Pi, Pj) > 0.2 * Segment.Thickness)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// The correction applies only when every segment passes through the shear center. It then
        /// keeps the larger of the primary warping constant and the secondary one.
        /// </summary>
        public void CorrectDueToSecondaryWarping()
        {
            if (!AllSegmentsPassTroughtShearCenter())
            {
                return;
            }
            double CwSecondary = 0;

            foreach (SpcSegment Segment in _segments)
            {
                // Each segment adds t³·l³/36. For example, t = 1 and l = 6 give 216/36 = 6.
                CwSecondary += Math.Pow(Segment.Thickness, 3) * Math.Pow(Segment.Length, 3) / 36.0;
            }

            mCw = Math.Max(mCw, CwSecondary);
        }


        /// <summary>
        /// Open segments add l·t³/3, so l = 90 and t = 1 add 30. Closed segments add the
        /// single-cell term 4·A²/Σ(l/t), so a square cell of side 10 with t = 1 gives A = 100,
        /// Σ(l/t) = 40 and 4·10000/40 = 1000.
        /// </summary>
        public void CalculateThinWalledJandTormod()
        {
            mJ = 0;
            double TwiAreai = 0;
            double TwiDiv = 0;

            double tmax = -MathEx.INFINITE;
            double tmin = MathEx.INFINITE;

            foreach (SpcSegment thinwalledsegment in _segments)
            {
                if (thinwalledsegment.Closed)
                {
                    Point2D thinwalledSegmentVector = thinwalledsegment.EndPoint.Coordinate.GetMinus(thinwalledsegment.StartPoint.Coordinate);
                    // This is the signed perpendicular distance from the global origin to the
                    // segment's line, computed as the cross product divided by the length.
                    // Multiplying it by the length and halving it gives the area of the triangle
                    // the segment sweeps about the origin. These signed areas are summed so that
                    // the parts outside the cell cancel, and the magnitude of the total is the
                    // enclosed area.
                    double thinwalledSegmentValue =
                        (thinwalledsegment.StartPoint.Coordinate.X * thinwalledSegmentVector.Y -
                        thinwalledsegment.StartPoint.Coordinate.Y * thinwalledSegmentVector.X) / thinwalledSegmentVector.Length();
                    TwiAreai += thinwalledSegmentValue * thinwalledSegmentVector.Length() / 2.0;
                    TwiDiv += thinwalledsegment.Length / thinwalledsegment.Thickness;
                    tmin = Math.Min(tmin, thinwalledsegment.Thickness);
                }
                else
                {
                    tmax = Math.Max(tmax, thinwalledsegment.Thickness);
                    mJ += 1.0 / 3.0 * thinwalledsegment.Length * Math.Pow(thinwalledsegment.Thickness, 3);
                }
            }
            TwiAreai = Math.Abs(TwiAreai);
            mTormod = 0;
            if (TwiDiv > MathEx.ZERO)
            {
                mJ += 4 * TwiAreai * TwiAreai / TwiDiv;
                if (TwiAreai > MathEx.ZERO)
                {
                    mTormod = 1 / (2 * TwiAreai * tmin);
                }
            }
            // Keeps the larger of the closed-cell value 1/(2·A·tmin) and the open value tmax/J.
            // With no open segments, tmax stays at minus infinity, so the closed term is kept.
            // With no closed segments, mTormod stays 0 until this line, so tmax/J is used.
            mTormod = Math.Max(mTormod, tmax / mJ);
        }

        private double Alpha(double Width, double Height)
        {
            if (Height > MathEx.ZERO)
            {
                double dAnt = Width / Height;
                if (dAnt > 1)
                {
                    dAnt = 1 / dAnt;
                }
                return (1 / 3.0 - 0.21 * dAnt * (1 - Math.Pow(dAnt, 4) / 12));
            }
            return 0;
        }

        /// <summary>
        /// jrpais and jtpais
        /// </summary>
        public void Calculatejrjt()
        {
            // Sums each segment's contributions in the principal frame. Each result is halved,
            // divided by the principal inertia and reduced by a shear-center offset. A zero
            // inertia leaves the matching field at its previous value.
            double jr = 0, jt = 0, _jr, _jt;

            foreach (SpcSegment thinwalledsegment in _segments)
            {
                thinwalledsegment.Calculatejrjt(mAxis, out _jr, out _jt);
                jr += _jr; jt += _jt;
            }
            if (!MathEx.IsZero(mIrrP))
            {
                mJrrP = jr / 2 / mIrrP - mTscP;
            }
            if (!MathEx.IsZero(mIttP))
            {
                mJttP = jt / 2 / mIttP - mRscP;
            }
        }

        /// <summary>
        /// form from IP-116 
        /// </summary>
        public void CalculatePolarRadiousOfGyration()
        {
            // This is the polar radius of gyration about the shear center: sqrt((IU + IV)/A + XB²
            // + YB²). For example, IU/A = 25, IV/A = 16, XB = 3 and YB = 4 give sqrt(66).
            mr0 = Math.Sqrt(mIrrP / mAreaThin + mRscP * mRscP + mIttP / mAreaThin + mTscP * mTscP);
        }

        public void CalculateAwrandAwt()
        {
            mAwr = 0;
            mAwt = 0;
            foreach (SpcSegment segment in _segments)
            {
                // Each segment adds its projected lengths times its thickness. For example, a
                // segment from (0,0) to (30,40) with t = 2 adds 60 to mAwr and 80 to mAwt.
                mAwt += Math.Abs(segment.EndPoint.Coordinate.Y - segment.StartPoint.Coordinate.Y) * segment.Thickness;
                mAwr += Math.Abs(segment.EndPoint.Coordinate.X - segment.StartPoint.Coordinate.X) * segment.Thickness;
            }
        }

        /// <summary>
        /// Builds a frame at Center whose first axis is (cos, sin) and adds each segment's
        /// positive-side area. Area is an accumulator passed by ref, so the caller must zero it
        /// first.
        /// </summary>
        private void AccumulatedPositiveArea(double CosAngle, double SinAngle, Point2D Center, ref double Area)
        {
            CAxis Axis = new CAxis(new Point2D(CosAngle, SinAngle), new Point2D(-SinAngle, CosAngle), Point2D.UNITARY_Z, Center);
            double dArea;

            foreach (SpcSegment Segment in _segments)
            {
                Segment.CalculatePositiveArea(Axis, out dArea);
                Area = Area + dArea;
            }
        }

        private double PlasticDifferentialAreaAlongX(double X)
        {
            Point2D Center = new Point2D(mGravityCenter.X + X, mGravityCenter.Y);

            double PositiveArea = 0;
            // The two calls use opposite axis directions, so the second measures the area on the
            // other side of the same line. The difference is zero where the line splits the area
            // equally, which is what the bisection searches for.
            AccumulatedPositiveArea(0, 1, Center, ref PositiveArea);

            double NegativeArea = 0;
            AccumulatedPositiveArea(0, -1, Center, ref NegativeArea);

            return PositiveArea - NegativeArea;

        }

        private double PlasticDifferentialAreaAlongY(double Y)
        {
            Point2D Center = new Point2D(mGravityCenter.X, mGravityCenter.Y + Y);

            double PositiveArea = 0;
            AccumulatedPositiveArea(1, 0, Center, ref PositiveArea);

            double NegativeArea = 0;
            AccumulatedPositiveArea(-1, 0, Center, ref NegativeArea);

            return PositiveArea - NegativeArea;
        }

        private double PlasticDifferentialAreaAlongPrincipalX(double X)
        {
            // The principal offset is turned into a global point and then shifted by the centroid,
            // and the frames are built from the principal direction cosines.
            Point2D Center = mAxis.ToGlobal(new Point2D(X, 0), false) + mGravityCenter;

            double PositiveArea = 0;
            AccumulatedPositiveArea(-mSinAngleP, mCosAngleP, Center, ref PositiveArea);

            double NegativeArea = 0;
            AccumulatedPositiveArea(mSinAngleP, -mCosAngleP, Center, ref NegativeArea);

            return PositiveArea - NegativeArea;
        }

        private double PlasticDifferentialAreaAlongPrincipalY(double Y)
        {
            Point2D Center = mAxis.ToGlobal(new Point2D(0, Y), false) + mGravityCenter;

            double PositiveArea = 0;
            AccumulatedPositiveArea(mCosAngleP, mSinAngleP, Center, ref PositiveArea);

            double NegativeArea = 0;
            AccumulatedPositiveArea(-mCosAngleP, -mSinAngleP, Center, ref NegativeArea);

            return PositiveArea - NegativeArea;
        }
        public void CalculatePlasticCenter()
        {
            CBisections Bisections = new CBisections();

            Bisections.onGetFunctionY=new DonGetFunctionY(PlasticDifferentialAreaAlongY);
            // The search range is the bounding box measured from the centroid. For example, maxy =
            // 20, miny = 0 and centroid y = 8 give [-8, 12], passed as the lower limit and the
            // width 20, with tolerance 1e-5 and at most 100 iterations.
            double UpperLimit = mMaxy - mGravityCenter.Y;
            double LowerLimit = mMiny - mGravityCenter.Y;
            double dY;
            if (!Bisections.Root(LowerLimit, UpperLimit - LowerLimit, 1e-5, 100, out dY))
            {
                // When no root is found, the offset falls back to 0, which puts the plastic center
                // on the centroid along this direction.
                dY = 0;
            }

            Bisections.onGetFunctionY = new DonGetFunctionY(PlasticDifferentialAreaAlongX);
            UpperLimit = mMaxx - mGravityCenter.X;
            LowerLimit = mMinx - mGravityCenter.X;
            double dX;
            if (!Bisections.Root(LowerLimit, UpperLimit - LowerLimit, 1e-5, 100, out dX))
            {
                dX = 0;
            }

            mPlasticCenter = new Point2D(mGravityCenter.X + dX, mGravityCenter.Y + dY);
            mPlasticCenterNoShift = new Point2D(dX, dY);
        }

        private void AccumulatePlasticModulus(double CosAngle, double SinAngle, Point2D Center, ref double ZP)
        {
            CAxis Axis = new CAxis(new Point2D(CosAngle, SinAngle, 0), new Point2D(-SinAngle, CosAngle, 0), Point2D.UNITARY_Z, Center);
            double dZ;

            foreach (SpcSegment Segment in _segments)
            {
                Segment.CalculatePlasticModulus(Axis, out dZ);
                ZP = ZP + dZ;
            }
        }

        /// <summary>
        /// Requires mPlasticCenter from CalculatePlasticCenter. Each modulus sums the contributions
        /// from both sides by reversing the axis direction.
        /// </summary>
        public void CalculatePlasticModulus()
        {
            mZrr = 0;
            AccumulatePlasticModulus(1, 0, mPlasticCenter, ref mZrr);
            AccumulatePlasticModulus(-1, 0, mPlasticCenter, ref mZrr);

            mZtt = 0;
            AccumulatePlasticModulus(0, 1, mPlasticCenter, ref mZtt);
            AccumulatePlasticModulus(0, -1, mPlasticCenter, ref mZtt);
        }

        public void CalculatePrincipalPlasticCenter()
        {
            CBisections Bisections = new CBisections();

            Bisections.onGetFunctionY = new DonGetFunctionY(PlasticDifferentialAreaAlongPrincipalY);
            // The principal limits are already measured from the centroid, so they are passed as
            // they stand. The U offset comes from the Y function and the V offset from the X
            // function.
            Bisections.MaxX = mMaxyP;
            Bisections.MinX = mMinyP;
            double dU;
            if (!Bisections.Root(mMinyP, mMaxyP - mMinyP, 1e-5, 100, out dU))
            {
                dU = 0;
            }

            Bisections.onGetFunctionY = new DonGetFunctionY(PlasticDifferentialAreaAlongPrincipalX);
            Bisections.MaxX = mMaxxP;
            Bisections.MinX = mMinxP;
            double dV;
            if (!Bisections.Root(mMinxP, mMaxxP - mMinxP, 1e-5, 100, out dV))
            {
                dV = 0;
            }

            // The offsets are assembled as (dV, dU), so the X-function result is the first
            // principal coordinate. The unshifted result is what UP and VP report, and the shifted
            // one is used for the principal plastic moduli.
            mPrincipalPlasticCenterNoShift = mAxis.ToGlobal(new Point2D(dV, dU), false);
            mPrincipalPlasticCenter = mPrincipalPlasticCenterNoShift + mGravityCenter;
        }

        /// <summary>
        /// Works like CalculatePlasticModulus, with frames rotated by the principal angle about the
        /// principal plastic center. ZU uses the ±(cos, sin) directions and ZV uses the
        /// perpendicular ±(-sin, cos) directions.
        /// </summary>
        public void CalculatePrincipalPlasticModulus()
        {
            mZrrP = 0;
            AccumulatePlasticModulus(mCosAngleP, mSinAngleP, mPrincipalPlasticCenter, ref mZrrP);
            AccumulatePlasticModulus(-mCosAngleP, -mSinAngleP, mPrincipalPlasticCenter, ref mZrrP);

            mZttP = 0;
            AccumulatePlasticModulus(-mSinAngleP, mCosAngleP, mPrincipalPlasticCenter, ref mZttP);
            AccumulatePlasticModulus(mSinAngleP, -mCosAngleP, mPrincipalPlasticCenter, ref mZttP);
        }
        #endregion
    }
}
