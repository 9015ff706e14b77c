/*
 * Builds the "name=expression" assignments for notch features by prefixing each caller-supplied
 * expression with a parameter name from CopeLibrary. Square and mid-square notches pick between
 * plain and depth-axis parameter names through a flag. They also derive diagram label assignments
 * from the object prefix of each expression: the text up to its first dot with minus signs
 * removed, followed by boundsEdge. All values are fixed in the constructors and exposed read-only.
 */
namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Pairs a notch width and depth expression with their CopeLibrary parameter names; the private
    /// constructor leaves only the two-argument one usable from outside.
    /// </summary>
    internal class NotchChamferedComponents
    {
        private readonly string mWidthExpression;
        private readonly string mDepthExpression;

        private NotchChamferedComponents() { }

        public NotchChamferedComponents(string widthExpression, string depthExpression)
        {
            // E.g. expression w gives the NotchComponentWidth name, an equals sign, then w; the
            // depth goes under the NotchComponentHeight name.
            mWidthExpression = CopeLibrary.NotchComponentWidth + "=" + widthExpression;
            mDepthExpression = CopeLibrary.NotchComponentHeight + "=" + depthExpression;
        }

        public string Width { get { return mWidthExpression; } }
        public string Depth { get { return mDepthExpression; } }
    };

    /// <summary>
    /// Mid-notch variant with separate left and right heights and radii plus an origin expression
    /// taken from the width.
    /// </summary>
    internal class MidNotchSquareComponents
    {
        private readonly string mMidOriginExpression;
        private readonly string mWidthExpression;
        private readonly string mHeightExpressionL;
        private readonly string mHeightExpressionR;
        private readonly string mRadiusExpressionL;
        private readonly string mRadiusExpressionR;

        private readonly string[] mDiagramWidthExpressions;
        private readonly string[] mDiagramHeightExpressions;

        private MidNotchSquareComponents() { }

        public MidNotchSquareComponents(string widthExpression, string heightExpressionL, string heightExpressionR, string radiusExpressionL, string radiusExpressionR, bool isDepthAxis)
        {
            // The origin expression is the width expression with every .x replaced by .midOrigin,
            // e.g. a.x becomes a.midOrigin; its key name is the same on both axes.
            string sMidOriginExpr = string.Copy(widthExpression);
            sMidOriginExpr = sMidOriginExpr.Replace(".x", ".midOrigin");
            if (isDepthAxis)
            {
                mMidOriginExpression = CopeLibrary.MidNotchComponentOrigin + "=" + sMidOriginExpr;
                mWidthExpression = CopeLibrary.MidNotchComponentDepthWidth + "=" + widthExpression;
                mHeightExpressionL = CopeLibrary.MidNotchComponentDepthHeightL + "=" + heightExpressionL;
                mHeightExpressionR = CopeLibrary.MidNotchComponentDepthHeightR + "=" + heightExpressionR;
                mRadiusExpressionL = CopeLibrary.MidNotchComponentDepthRadiusL + "=" + radiusExpressionL;
                mRadiusExpressionR = CopeLibrary.MidNotchComponentDepthRadiusR + "=" + radiusExpressionR;
            }
            else
            {
                mMidOriginExpression = CopeLibrary.MidNotchComponentOrigin + "=" + sMidOriginExpr;
                mWidthExpression = CopeLibrary.MidNotchComponentWidth + "=" + widthExpression;
                mHeightExpressionL = CopeLibrary.MidNotchComponentHeightL + "=" + heightExpressionL;
                mHeightExpressionR = CopeLibrary.MidNotchComponentHeightR + "=" + heightExpressionR;
                mRadiusExpressionL = CopeLibrary.MidNotchComponentRadiusL + "=" + radiusExpressionL;
                mRadiusExpressionR = CopeLibrary.MidNotchComponentRadiusR + "=" + radiusExpressionR;
            }

            // Keeps each expression up to and including its first dot and drops minus signs, e.g.
            // -a.x gives a.; with no dot IndexOf is -1, so the prefix is empty and the label is
            // just boundsEdge.
            string s0 = widthExpression.Substring(0, widthExpression.IndexOf(".") + 1);
            string s1 = heightExpressionL.Substring(0, heightExpressionL.IndexOf(".") + 1);
            string s2 = heightExpressionR.Substring(0, heightExpressionR.IndexOf(".") + 1);
            s0 = s0.Replace("-", "");
            s1 = s1.Replace("-", "");
            s2 = s2.Replace("-", "");

            // Entries 0, 1 and 2 come from the width, left height and right height prefixes; the
            // height array below uses the same prefixes under another key name, and the diagram
            // keys do not change with the axis flag.
            mDiagramWidthExpressions = new string[3]
            {
                CopeLibrary.NotchComponent_DiagramWidthExpression + "0=" + s0 + "boundsEdge",
                CopeLibrary.NotchComponent_DiagramWidthExpression + "1=" + s1 + "boundsEdge",
                CopeLibrary.NotchComponent_DiagramWidthExpression + "2=" + s2 + "boundsEdge"
            };

            mDiagramHeightExpressions = new string[3]
            {
                CopeLibrary.NotchComponent_DiagramHeightExpression + "0=" + s0 + "boundsEdge",
                CopeLibrary.NotchComponent_DiagramHeightExpression + "1=" + s1 + "boundsEdge",
                CopeLibrary.NotchComponent_DiagramHeightExpression + "2=" + s2 + "boundsEdge"
            };
        }

        public string MidOrigin { get { return mMidOriginExpression; } }
        public string Width { get { return mWidthExpression; } }
        public string HeightL { get { return mHeightExpressionL; } }
        public string HeightR { get { return mHeightExpressionR; } }
        public string RadiusL { get { return mRadiusExpressionL; } }
        public string RadiusR { get { return mRadiusExpressionR; } }

        public string[] diagramWidthExpressions { get { return mDiagramWidthExpressions; } }
        public string[] diagramHeightExpressions { get { return mDiagramHeightExpressions; } }
    };

    /// <summary>
    /// Single-height square notch; the flag picks depth-axis key names for both the assignments and
    /// the diagram labels, and is kept for IsDepthAxis.
    /// </summary>
    internal class NotchSquareComponents
    {
        private readonly string mWidthExpression;
        private readonly string mHeightExpression;
        private readonly string mRadiusExpression;
        private readonly string[] mDiagramWidthExpressions;
        private readonly string[] mDiagramHeightExpressions;
        private readonly bool mIsDepthAxis;

        private NotchSquareComponents() { }

        public NotchSquareComponents(string widthExpression, string heightExpression, string radiusExpression, bool isDepthAxis)
        {
            mIsDepthAxis = isDepthAxis;
            if (isDepthAxis)
            {
                mWidthExpression = CopeLibrary.NotchComponentDepthWidth + "=" + widthExpression;
                mHeightExpression = CopeLibrary.NotchComponentDepthHeight + "=" + heightExpression;
                mRadiusExpression = CopeLibrary.NotchComponentDepthRadius + "=" + radiusExpression;
            }
            else
            {
                mWidthExpression = CopeLibrary.NotchComponentWidth + "=" + widthExpression;
                mHeightExpression = CopeLibrary.NotchComponentHeight + "=" + heightExpression;
                mRadiusExpression = CopeLibrary.NotchComponentRadius + "=" + radiusExpression;
            }

            // Same prefix rule as the mid notch, applied only to width and height, so the radius
            // gets no diagram label.
            string s0 = widthExpression.Substring(0, widthExpression.IndexOf(".") + 1);
            string s1 = heightExpression.Substring(0, heightExpression.IndexOf(".") + 1);
            s0 = s0.Replace("-", "");
            s1 = s1.Replace("-", "");

            // Diagram keys differ by axis: NotchComponent_ names in this branch,
            // NotchComponentDepth_ names in the else branch, each with suffixes 0 for width and 1
            // for height.
            if (isDepthAxis == false)
            {
                mDiagramWidthExpressions = new string[2]
                {
                CopeLibrary.NotchComponent_DiagramWidthExpression + "0=" + s0 + "boundsEdge",
                CopeLibrary.NotchComponent_DiagramWidthExpression + "1=" + s1 + "boundsEdge"
                };

                mDiagramHeightExpressions = new string[2]
                {
                CopeLibrary.NotchComponent_DiagramHeightExpression + "0=" + s0 + "boundsEdge",
                CopeLibrary.NotchComponent_DiagramHeightExpression + "1=" + s1 + "boundsEdge"
                };
            }
            else
            {
                mDiagramWidthExpressions = new string[2]
                {
                CopeLibrary.NotchComponentDepth_DiagramWidthExpression + "0=" + s0 + "boundsEdge",
                CopeLibrary.NotchComponentDepth_DiagramWidthExpression + "1=" + s1 + "boundsEdge"
                };

                mDiagramHeightExpressions = new string[2]
                {
                CopeLibrary.NotchComponentDepth_DiagramHeightExpression + "0=" + s0 + "boundsEdge",
                CopeLibrary.NotchComponentDepth_DiagramHeightExpression + "1=" + s1 + "boundsEdge"
                };
            }
        }

        public bool IsDepthAxis { get { return mIsDepthAxis; } }

        public string Width { get { return mWidthExpression; } }
        public string Height { get { return mHeightExpression; } }
        public string Radius { get { return mRadiusExpression; } }

        public string[] diagramWidthExpressions { get { return mDiagramWidthExpressions; } }
        public string[] diagramHeightExpressions { get { return mDiagramHeightExpressions; } }
    };
} // namespace TALLENEX.Applications.Cam
