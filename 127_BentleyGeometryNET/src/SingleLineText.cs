using Bentley.GeometryNET.Common;
using Bentley.GeometryNET.FfiHelpers;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// SingleLineText is a class describing a single line of text
    /// </summary>
    public partial class SingleLineText : AnyGeometry, ISingleLineText
        {
        private IPlacement m_placement;
        private string m_textString;
        private string m_fontName;
        private double m_characterXSize;
        private double m_characterYSize;
        private int m_justification;

        /// <summary>
        /// Call DDHandle on the object of the DDHandler.  The DDHandler will in turn call back to this SingleLineText to retrieve its properties.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The cast picks the ISingleLineText overload of DDHandle.
            handler.DDHandle((ISingleLineText)this);
            }
        /// <summary>
        /// Return this SingleLineText instance
        /// </summary>
        public override IGeometry AsIGeometry { get { return this; } }

        #region ISingleLineText properties
        /// <summary>
        /// Returns all properties of the given :ref:`ISingleLineText` instance.
        /// </summary>
        public virtual void GetSingleLineText (out IPlacement placement, out string textString, out string fontName, out double characterXSize, out double characterYSize, out int justification)
            {
              // Returns the stored fields as they are, including any null placement or strings.
              placement = m_placement;
              textString = m_textString;
              fontName = m_fontName;
              characterXSize = m_characterXSize;
              characterYSize = m_characterYSize;
              justification = m_justification;
  }
        #endregion
        }

    /// <summary>
    /// LineSegment is a class describing a line segment between two points
    /// </summary>
    public partial class LineSegment : ParametricCurve, ILineSegment
        {
        /// <summary>
        /// Call DDHandle on the object of the DDHandler.  The DDHandler will in turn call back to this LineSegment to retrieve its properties.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The cast picks the ILineSegment overload of DDHandle.
            handler.DDHandle((ILineSegment)this);
            }
        /// <summary>
        /// Return this LineSegment instance
        /// </summary>
        public override IGeometry AsIGeometry { get { return this; } }

        /// <summary>
        /// Return this LineSegment instance as LineSegment
        /// </summary>
        public override LineSegment AsLineSegment { get { return this; } }

        #region ILineSegment properties
        /// <summary>
        /// Returns the :ref:`DSegment3d` of the :ref:`ILineSegment` instance
        /// </summary>
        /// <returns>
        /// DSegment3d instance of the :ref:`ILineSegment` instance
        /// </returns>
        /// <group>ILineSegment properties</group>
        public DSegment3d AsDSegment3d { get { DSegment3d dSegment3d = new DSegment3d (0, 0, 0, 0, 0, 0); TryGetLine (out dSegment3d); return dSegment3d; } }

      /// <summary>
      /// Returns the start and end points of the :ref:`ILineSegment` instance
      /// </summary>
      public virtual void GetLineSegment (out DPoint3d startPoint, out DPoint3d endPoint)
         {
         // The TryGetLine result is ignored; what is returned in that case depends on TryGetLine's
         // out value.
         DSegment3d dSegment3d = new DSegment3d (0, 0, 0, 0, 0, 0); TryGetLine (out dSegment3d);
              startPoint = dSegment3d.StartPoint;
              endPoint = dSegment3d.EndPoint;
            }
        #endregion

        }

    /// <summary>
    /// EllipticArc is a class describing an elliptic arc
    /// </summary>
    public partial class EllipticArc : ParametricCurve, IEllipticArc
        {
        /// <summary>
        /// Call DDHandle on the object of the DDHandler.  The DDHandler will in turn call back to this EllipticArc to retrieve its properties.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The cast picks the IEllipticArc overload of DDHandle.
            handler.DDHandle((IEllipticArc)this);
            }
        /// <summary>
        /// Return this EllipticArc instance
        /// </summary>
        public override IGeometry AsIGeometry { get { return this; } }

        /// <summary>
        /// Return this EllipticArc instance as EllipticArc
        /// </summary>
        public override EllipticArc AsEllipticArc { get { return this; } }

        #region IEllipticArc properties
        /// <summary>
        /// Returns the :ref:`DEllipse3d` of the :ref:`IEllipticArc` instance
        /// </summary>
        /// <returns>
        /// DEllipse3d instance of the :ref:`IEllipticArc` instance
        /// </returns>
        /// <group>IEllipticArc properties</group>
        public DEllipse3d AsDEllipse3d { get { DEllipse3d dEllipse3d = new DEllipse3d ();TryGetArc (out dEllipse3d); return dEllipse3d; } }
        /// <summary>
        /// Returns the :ref:`IPlacement`, radii and angles of the :ref:`IEllipticArc` instance
        /// </summary>
        /// <group>IEllipticArc properties</group>
        public virtual void GetEllipticArc (out IPlacement placement, out double radiusA, out double radiusB, out Angle startAngle, out Angle sweepAngle)
           {
           PlacementZX placementZX = null;
           DEllipse3d ellipse = new DEllipse3d (); 
           // The TryGetArc result is ignored; the placement is derived from whatever ellipse it
           // outputs.
           TryGetArc (out ellipse);
             placementZX = null;
            PlacementZX.FromDEllipse3d (ellipse, out placementZX, out radiusA, out radiusB, out startAngle, out sweepAngle);
                         placement = placementZX;
            }
        #endregion
        }

    /// <summary>
    /// CircularArc is a class describing an arc in a plane
    /// </summary>
    public partial class CircularArc : ParametricCurve, ICircularArc
        {
        /// <summary>
        /// Call DDHandle on the object of the DDHandler.  The DDHandler will in turn call back to this CircularArc to retrieve its properties.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The cast picks the ICircularArc overload of DDHandle.
            handler.DDHandle((ICircularArc)this);
            }
        /// <summary>
        /// Return this CircularArc instance
        /// </summary>
        public override IGeometry AsIGeometry { get { return this; } }

        /// <summary>
        /// Return this CircularArc instance as CircularArc
        /// </summary>
        public override CircularArc AsCircularArc { get { return this; } }

        #region ICircularArc properties
        /// <summary>
        /// Returns the :ref:`DEllipse3d` of the :ref:`ICircularArc` instance
        /// </summary>
        /// <returns>
        /// DEllipse3d instance of the :ref:`ICircularArc` instance
        /// </returns>
        /// <group>ICircularArc properties</group>
        public DEllipse3d AsDEllipse3d { get { DEllipse3d dEllipse3d = new DEllipse3d ();TryGetArc (out dEllipse3d); return dEllipse3d; } }

            /// <summary>
            /// Returns the :ref:`IPlacement`, radius and angles of the :ref:`ICircularArc` instance
            /// </summary>
            /// <group>ICircularArc properties</group>
            public virtual void GetCircularArc (out IPlacement placement, out double radius, out Angle startAngle, out Angle sweepAngle)
                {
                PlacementZX placementZX = null;
                         DEllipse3d ellipse = new DEllipse3d ();
                         TryGetArc (out ellipse);
                         placementZX = null;
                // The second radius from the conversion is discarded; only the first is reported
                // as the circle radius.
                double radiusB;
                         PlacementZX.FromDEllipse3d (ellipse, out placementZX, out radius, out radiusB, out startAngle, out sweepAngle);
                placement = placementZX;
            }
        #endregion
        }

    /// <summary>
    /// TransitionSpiral is a class describing a transition spiral
    /// </summary>
    public partial class TransitionSpiral : CurvePrimitive, ITransitionSpiral, ITransitionSpiralConstruction
        {

        /// <summary>
        /// Holds setter values until native geometry exists. It is created on first use, either by
        /// a setter or by a getter when m_native is null.
        /// </summary>
        private Bentley.GeometryNET.Common.ITransitionSpiralConstruction m_constructionData = null;

        /// <summary>
        /// Call DDHandle on the object of the DDHandler.  The DDHandler will in turn call back to this TransitionSpiral to retrieve its properties.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
            {
            handler.DDHandle((ITransitionSpiral)this);
            }
        /// <summary>
        /// Return this TransitionSpiral instance
        /// </summary>
        public override IGeometry AsIGeometry { get { return this; } }

        private void AssertConstructionSpiral ()
            {
            if ( m_constructionData == null)
                m_constructionData = new Basic.TransitionSpiral ();
            }
        /// <summary>
        /// Set the type of transition spiral.
        /// </summary>
        public virtual bool SetSpiralType (string spiralType)
            {
            if (m_constructionData == null)
                m_constructionData = new Basic.TransitionSpiral ();
            // Each setter always returns true; the value is only stored in the construction data.
            m_constructionData.SetSpiralType (spiralType);
            return true;
            }

        /// <summary>
        /// If this spiral is being constructed, set the placement for the new spiral.
        /// </summary>
        public virtual bool SetPlacement (IPlacement placement)
            {
            if (m_constructionData == null)
                m_constructionData = new Basic.TransitionSpiral ();
            m_constructionData.SetPlacement (placement);
            return true;
            }

        /// <summary>
        /// If this spiral is being constructed, set the startBearing for the new spiral.
        /// </summary>
        public virtual bool SetStartBearing (Angle startBearing)
            {
            if (m_constructionData == null)
                m_constructionData = new Basic.TransitionSpiral ();
            m_constructionData.SetStartBearing (startBearing);
            return true;
            }

        /// <summary>
        /// If this spiral is being constructed, set the startRadius for the new spiral.
        /// distances are signed in that positive radius corresponds to positive bearing
        /// curvature change, and vice versa.
        /// </summary>
        public virtual bool SetStartRadius (double startRadius)
            {
            if (m_constructionData == null)
                m_constructionData = new Basic.TransitionSpiral ();
            m_constructionData.SetStartRadius (startRadius);
            return true;
            }

        /// <summary>
        /// If this spiral is being constructed, set the endBearing for the new spiral.
        /// </summary>
        public virtual bool SetEndBearing (Angle endBearing)
            {
            if (m_constructionData == null)
                m_constructionData = new Basic.TransitionSpiral ();
            m_constructionData.SetEndBearing (endBearing);
            return true;
            }

        /// <summary>
        /// If this spiral is being constructed, set the endRadius for the new spiral.
        /// distances are signed in that positive radius corresponds to positive bearing
        /// curvature change, and vice versa.
        /// </summary>
        public virtual bool SetEndRadius (double endRadius)
            {
            if (m_constructionData == null)
                m_constructionData = new Basic.TransitionSpiral ();
            m_constructionData.SetEndRadius (endRadius);
            return true;
            }

        /// <summary>
        /// If this spiral is being constructed, set the activeStartFraction for the new spiral.
        /// </summary>
        public virtual bool SetActiveStartFraction (double activeStartFraction)
            {
            if (m_constructionData == null)
                m_constructionData = new Basic.TransitionSpiral ();
            m_constructionData.SetActiveStartFraction (activeStartFraction);
            return true;
            }

        /// <summary>
        /// If this spiral is being constructed, set the activeEndFraction for the new spiral.
        /// </summary>
        public virtual bool SetActiveEndFraction (double activeEndFraction)
            {
            if (m_constructionData == null)
                m_constructionData = new Basic.TransitionSpiral ();
            m_constructionData.SetActiveEndFraction (activeEndFraction);
            return true;
            }

        /// <summary>
        /// If this spiral is being constructed, set the geometry for the new spiral.
        /// </summary>
        public virtual bool SetGeometry (IGeometry geometry)
            {
            if (m_constructionData == null)
                m_constructionData = new Basic.TransitionSpiral ();
            m_constructionData.SetGeometry (geometry);
            return true;
            }

        #region ITransitionSpiral properties

        /// <summary>
        /// Return the :ref:`IPlacement` of this ITransitionSpiral
        /// </summary>
        public virtual IPlacement GetPlacement ()
            {
            unsafe
                {
                Bentley.DSpiral2dPlacement *spiral2dPlacementP;
                Bentley.ICurvePrimitive * curvePrimitiveP = m_native;
                // Once native geometry exists, the native placement is read and the construction
                // data is not consulted.
                if (curvePrimitiveP != null)
                    {
                    spiral2dPlacementP = DllExtern.norlaniaDSpiral2dbase_getPlacementCP(curvePrimitiveP );
                    if (spiral2dPlacementP != null)
                        {
                        DVector3d axisZ, axisX;
                        // The transform is read from 8 bytes into the native spiral placement. Its
                        // Z and X columns become the placement axes.
                        DTransform3d dTransform = WrapperHelper.ToDTransform3d((Bentley.Transform*)(((byte*)spiral2dPlacementP) + 8));
                        axisX = dTransform.ColumnX;
                        axisZ = dTransform.ColumnZ;
                        PlacementZX placementZX = new PlacementZX(dTransform.Translation, axisZ, axisX);
                        return placementZX;
                        }

                    // A native primitive with no spiral placement gives null.
                    return null;
                    }

                // With no native geometry, the value comes from the construction data, created
                // here if needed.
                if (m_constructionData == null)
                    m_constructionData = new Bentley.GeometryNET.Basic.TransitionSpiral();

                return ((ITransitionSpiral)m_constructionData).GetPlacement();
                }
            }

        /// <summary>
        /// Returns the relative spiral fraction at the active start of this ITransitionSpiral
        /// </summary>
        public virtual double GetActiveStartFraction ()
            {
            unsafe
                {
                Bentley.ICurvePrimitive* curvePrimitiveP = m_native;
                if (curvePrimitiveP != null)
                    {
                    Bentley.DSpiral2dPlacement* spiral2dPlacementP = DllExtern.norlaniaDSpiral2dbase_getPlacementCP(curvePrimitiveP);
                    if (spiral2dPlacementP != null)
                        {
                        // The active start fraction is read from byte offset 104 of the native
                        // placement.
                        double activeFraction = *(double *)(((byte*)spiral2dPlacementP) + 104);
                        return activeFraction;
                        }

                    // A native primitive with no spiral placement reports 0.
                    return 0.0;
                    }

                if (m_constructionData == null)
                    m_constructionData = new Bentley.GeometryNET.Basic.TransitionSpiral();

                return ((ITransitionSpiral)m_constructionData).GetActiveStartFraction();
                }
            }
        /// <summary>
        /// Returns the relative spiral fraction at the active end of this ITransitionSpiral
        /// </summary>
        public virtual double GetActiveEndFraction ()
            {
            unsafe
                {
                Bentley.ICurvePrimitive* curvePrimitiveP = m_native;
                if (curvePrimitiveP != null)
                    {
                    Bentley.DSpiral2dPlacement* spiral2dPlacementP = DllExtern.norlaniaDSpiral2dbase_getPlacementCP(curvePrimitiveP);
                    if (spiral2dPlacementP != null)
                        {
                        // The active end fraction is read from byte offset 112, right after the
                        // start fraction.
                        double activeFraction = *(double*)(((byte*)spiral2dPlacementP) + 112);
                        return activeFraction;
                        }

                    // A native primitive with no spiral placement reports 0.
                    return 0.0;
                    }

                if (m_constructionData == null)
                    m_constructionData = new Bentley.GeometryNET.Basic.TransitionSpiral();

                return ((ITransitionSpiral)m_constructionData).GetActiveEndFraction();
                }
            }

        /// <summary>
        /// Return the geometry of this ITransitionSpiral
        /// </summary>
        public virtual IGeometry GetGeometry ()
            {

            // Always null, even after SetGeometry; the stored geometry is not returned.
            return null;
            }
    #endregion ITransitionSpiral properties

        }
    }
