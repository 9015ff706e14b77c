/*
 * Holds a cone shape given by two section centers, a pair of cross-section vectors, a radius at
 * each section and a capped flag. The values are set once in the constructor and read back through
 * GetDgnCone. DgnConeProxy wraps another IDgnCone and forwards reads to it. Both classes pass
 * themselves to a handler cast as IDgnCone, so the IDgnCone overload of DDHandle is chosen at
 * compile time.
 */
using System;
using System.ComponentModel;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// Only the concrete cone is marked Serializable; the proxy below is not.
    /// </summary>
    [Serializable]
    public class DgnCone : NullGeometry, IDgnCone
        {
        /// <summary>
        /// No setters exist, so these fields change only through the constructor.
        /// </summary>
        DPoint3d mCenterA;
        DPoint3d mCenterB;
        DVector3d mVectorX;
        DVector3d mVectorY;
        double mRadiusA;
        double mRadiusB;
        bool mCapped;

        public void GetDgnCone
            (
            [Description("center at cross section A")]  out DPoint3d centerA,
            [Description("center at cross section B")]  out DPoint3d centerB,
            [Description("x vector for cross sections")] out DVector3d  vectorX,
            [Description("y vector for cross sections")] out DVector3d  vectorY,
            [Description("radius at section A")] out double radiusA,
            [Description("radius at section B")] out double radiusB,
            [Description("true for closed ends")] out bool capped
            )
            {
            // Every out parameter must be assigned before returning, so all seven fields are
            // copied even when a caller needs just one.
            centerA = mCenterA;
            centerB = mCenterB;
            vectorX = mVectorX;
            vectorY = mVectorY;
            radiusA = mRadiusA;
            radiusB = mRadiusB;
            capped = mCapped;
            }
        
        public DgnCone
            (
            [Description ("center at cross section A")]  DPoint3d centerA,
            [Description ("center at cross section B")]  DPoint3d centerB,
            [Description ("x vector for cross sections")] DVector3d  vectorX,
            [Description ("y vector for cross sections")] DVector3d  vectorY,
            [Description ("radius at section A")] double radiusA,
            [Description ("radius at section B")] double radiusB,
            [Description ("true for closed ends")] bool capped
            )
            {
            // Values are stored as given, with no check on radius sign, vector length or whether
            // the two centers coincide.
            mCenterA = centerA;
            mCenterB = centerB;
            mVectorX = vectorX;
            mVectorY = vectorY;
            mRadiusA = radiusA;
            mRadiusB = radiusB;
            mCapped = capped;
            }

        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // The cast makes the call bind to the IDgnCone overload of DDHandle, whatever other
            // overloads the handler has.
            handler.DDHandle ((IDgnCone)this);
            }
        }

    public class DgnConeProxy : GeometryProxy<IDgnCone>, IDgnCone
        {
        public DgnConeProxy (IDgnCone client) : base (client) {}


        /// <summary>
        /// The proxy itself reaches the handler, not its client, so the handler's reads go through
        /// the forwarding GetDgnCone below.
        /// </summary>
        public void DispatchToDDHandler(AbstractDDHandler handler)
            {
            handler.DDHandle ((IDgnCone)this);
            }

        public void GetDgnCone
            (
            [Description("center at cross section A")]  out DPoint3d centerA,
            [Description("center at cross section B")]  out DPoint3d centerB,
            [Description("x vector for cross sections")] out DVector3d  vectorX,
            [Description("y vector for cross sections")] out DVector3d  vectorY,
            [Description("radius at section A")] out double radiusA,
            [Description("radius at section B")] out double radiusB,
            [Description("true for closed ends")] out bool capped
            )
            {
            // This forwards to the client held by the GeometryProxy base; results come straight
            // from the client and are not cached here.
            Client.GetDgnCone (out centerA, out centerB, out vectorX, out vectorY, out radiusA, out radiusB, out capped);
            }
        }
    }
