using System.Collections.Generic;
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET
{
    public partial class SingleLineText
        {
        public SingleLineText (IPlacement placement, string textString, string fontName, double characterXSize, double characterYSize, int justification)
            {
            m_placement = placement;
            m_textString = textString;
            m_fontName = fontName;
            m_characterXSize = characterXSize;
            m_characterYSize = characterYSize;
            m_justification = justification;
            }
        }

    /// <summary>
    /// A line string curve primitive. Points added for construction become the native line string
    /// when ValidateConstruction succeeds (two or more points).
    /// </summary>
    public class LineString : ParametricCurve, ILineString, ILineStringConstruction
        {
        private List<DPoint3d> m_constructionPoints;

        public virtual void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((ILineString)this);
            }
        public override IGeometry AsIGeometry { get { return this; } }

        public override LineString AsLineString { get { return this; } }

        public virtual int GetPointCount ()
            {
            int count;
            if (TryGetLineStringPointCount (out count))
                return count;
            return null == m_constructionPoints ? 0 : m_constructionPoints.Count;
            }

        public virtual IEnumerable<DPoint3d> Points ()
            {
            List<DPoint3d> points = new List<DPoint3d> ();
            if (!TryGetLineString (points) && null != m_constructionPoints)
                points.AddRange (m_constructionPoints);
            return points;
            }

        public virtual bool AddPoint (DPoint3d point)
            {
            if (null == m_constructionPoints)
                m_constructionPoints = new List<DPoint3d> ();
            m_constructionPoints.Add (point);
            return true;
            }

        public virtual unsafe bool ValidateConstruction ()
            {
            if (null == m_constructionPoints || m_constructionPoints.Count < 2)
                return false;
            Bentley.Bstdcxx.DPoint3dVector nativePoints = default (Bentley.Bstdcxx.DPoint3dVector);
            NativeCalls.CopyToNative (m_constructionPoints, &nativePoints);
            CaptureNativePointer (Bentley.ICurvePrimitive.CreateLineString (&nativePoints));
            m_constructionPoints = null;
            return true;
            }
        }

    public partial class TransitionSpiral
        {
        public virtual string GetSpiralType () { AssertConstructionSpiral (); return m_constructionData.GetSpiralType (); }
        public virtual Angle GetStartBearing () { AssertConstructionSpiral (); return m_constructionData.GetStartBearing (); }
        public virtual double GetStartRadius () { AssertConstructionSpiral (); return m_constructionData.GetStartRadius (); }
        public virtual Angle GetEndBearing () { AssertConstructionSpiral (); return m_constructionData.GetEndBearing (); }
        public virtual double GetEndRadius () { AssertConstructionSpiral (); return m_constructionData.GetEndRadius (); }
        public virtual bool ValidateConstruction () { AssertConstructionSpiral (); return m_constructionData.ValidateConstruction (); }
        }
}
