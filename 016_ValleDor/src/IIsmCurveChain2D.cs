/*
 * A 2D chain of curves reached by index below CurveCount through Curve. Its transforms redeclare
 * the IIsmCurve2D ones to return IIsmCurveChain2D, so the chain type is kept.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("88D0EBF3-90B1-40BE-8477-9E7D26DD6B53")]
    public interface IIsmCurveChain2D : IIsmCurve2D
    {
        Int32 CurveCount { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCurveChain2D GetInterface();
        IIsmCurve2D Curve(Int32 index);
        IIsmCurveChain2D Offset(IIsmPoint2D distance);
        IIsmCurveChain2D RotatedAbout(IIsmPoint2D center, Double angle);
        IIsmCurveChain2D Rotated(Double angle);
        IIsmCurveChain2D MirroredAboutYAxis();
    }
}
