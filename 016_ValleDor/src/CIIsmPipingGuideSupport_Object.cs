/*
 * Exposes two nullable numeric properties of a piping guide support, each through its own small
 * adapter class that implements CalteRio.INullableDouble. Each adapter keeps a reference to the
 * support passed to its constructor and reads or writes that support's property on every call,
 * holding no value of its own, so several adapters over one support all see the same data. Callers
 * must test HasValue before reading Value, because an absent value makes Value throw.
 */
using System;

namespace ValleDor
{
    internal class CIIsmPipingGuideSupport_PipeDiameter : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport mOriginal;
        public CIIsmPipingGuideSupport_PipeDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                // Only null counts as absent; a stored 0.0 is returned as 0.0 rather than treated
                // as missing.
                if (mOriginal.PipeDiameter != null)
                    return ((mOriginal.PipeDiameter ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.PipeDiameter = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.PipeDiameter != null;
            }
        }
        public void Clear()
        {
            mOriginal.PipeDiameter = null;
        }
    }
    internal class CIIsmPipingGuideSupport_Stiffness : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport mOriginal;
        public CIIsmPipingGuideSupport_Stiffness(Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                if (mOriginal.Stiffness != null)
                    return ((mOriginal.Stiffness ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.Stiffness = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.Stiffness != null;
            }
        }
        public void Clear()
        {
            mOriginal.Stiffness = null;
        }
    }
}
