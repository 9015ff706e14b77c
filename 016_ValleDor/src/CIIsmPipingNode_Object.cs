/*
 * Exposes nullable properties of a piping node through small adapter classes that implement
 * CalteRio.INullableDouble or INullableIsmPipingJointType. Each adapter is constructed around one
 * node and forwards HasValue, Value and Clear to the matching property on it. The node therefore
 * stays the single store of the data, and adapters over the same node never disagree. Value throws
 * System.Exception when the property is null, so HasValue is the check to run before any read.
 * Setting Value or calling Clear can be done at any time.
 */
using System;
using Bentley.Structural.Ism.Api_7_0;

namespace ValleDor
{
    internal class CIIsmPipingNode_InPlaneStressIntensificationFactor : CalteRio.INullableDouble
    {
        /// <summary>
        /// The node given to the constructor; every member of this adapter reads or writes its
        /// in-plane factor directly, with no local copy.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingNode mOriginal;
        public CIIsmPipingNode_InPlaneStressIntensificationFactor(Bentley.Structural.Ism.Api_7_0.IIsmPipingNode Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                // A factor stored as 1.0 is returned as 1.0; only a null property makes the getter
                // throw, and no default is ever substituted.
                if (mOriginal.InPlaneStressIntensificationFactor != null)
                    return ((mOriginal.InPlaneStressIntensificationFactor ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                // Any double is accepted and passed on unchanged; this adapter applies no range
                // check.
                mOriginal.InPlaneStressIntensificationFactor = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.InPlaneStressIntensificationFactor != null;
            }
        }
        public void Clear()
        {
            mOriginal.InPlaneStressIntensificationFactor = null;
        }
    }
    /// <summary>
    /// Typed adapter: Value is an IsmPipingJointType rather than a double, but HasValue, Value and
    /// Clear follow the same null rules as the numeric adapters.
    /// </summary>
    internal class CIIsmPipingNode_JointType : INullableIsmPipingJointType
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingNode mOriginal;
        public CIIsmPipingNode_JointType(Bentley.Structural.Ism.Api_7_0.IIsmPipingNode Original) { mOriginal = Original; }
        public IsmPipingJointType Value
        {
            get
            {
                // An unset joint type throws here instead of yielding a default member, so
                // HasValue is the way to tell "no joint type" from any real one.
                if (mOriginal.JointType != null)
                    return ((mOriginal.JointType ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.JointType = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.JointType != null;
            }
        }
        public void Clear()
        {
            // Clears only JointType; offsets, factors and weld size on the same node are
            // untouched.
            mOriginal.JointType = null;
        }
    }
    internal class CIIsmPipingNode_OffsetAverage : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingNode mOriginal;
        public CIIsmPipingNode_OffsetAverage(Bentley.Structural.Ism.Api_7_0.IIsmPipingNode Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                if (mOriginal.OffsetAverage != null)
                    return ((mOriginal.OffsetAverage ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                // Writes straight to the node; reading Value afterwards returns whatever the
                // node's OffsetAverage then reports.
                mOriginal.OffsetAverage = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.OffsetAverage != null;
            }
        }
        public void Clear()
        {
            mOriginal.OffsetAverage = null;
        }
    }
    internal class CIIsmPipingNode_OffsetJoint : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingNode mOriginal;
        public CIIsmPipingNode_OffsetJoint(Bentley.Structural.Ism.Api_7_0.IIsmPipingNode Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                // Only null counts as missing here, so an offset of 0.0 is returned as a real
                // value.
                if (mOriginal.OffsetJoint != null)
                    return ((mOriginal.OffsetJoint ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.OffsetJoint = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.OffsetJoint != null;
            }
        }
        public void Clear()
        {
            mOriginal.OffsetJoint = null;
        }
    }
    /// <summary>
    /// No relation between the average, joint and maximum offsets is checked; each adapter writes
    /// its own property, so a maximum smaller than the average is passed to the node unchanged.
    /// </summary>
    internal class CIIsmPipingNode_OffsetMaximum : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingNode mOriginal;
        public CIIsmPipingNode_OffsetMaximum(Bentley.Structural.Ism.Api_7_0.IIsmPipingNode Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                if (mOriginal.OffsetMaximum != null)
                    return ((mOriginal.OffsetMaximum ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.OffsetMaximum = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.OffsetMaximum != null;
            }
        }
        public void Clear()
        {
            mOriginal.OffsetMaximum = null;
        }
    }
    internal class CIIsmPipingNode_OutPlaneStressIntensificationFactor : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingNode mOriginal;
        public CIIsmPipingNode_OutPlaneStressIntensificationFactor(Bentley.Structural.Ism.Api_7_0.IIsmPipingNode Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                // The out-of-plane factor is separate from the in-plane and general factors; each
                // of the three can be set, read or cleared alone.
                if (mOriginal.OutPlaneStressIntensificationFactor != null)
                    return ((mOriginal.OutPlaneStressIntensificationFactor ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.OutPlaneStressIntensificationFactor = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.OutPlaneStressIntensificationFactor != null;
            }
        }
        public void Clear()
        {
            mOriginal.OutPlaneStressIntensificationFactor = null;
        }
    }
    internal class CIIsmPipingNode_StressIntensificationFactor : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingNode mOriginal;
        public CIIsmPipingNode_StressIntensificationFactor(Bentley.Structural.Ism.Api_7_0.IIsmPipingNode Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                // The getter reads the property twice, once for this null test and once for the ??
                // unwrap; "Value Not Assigned" is reached only if the second read is null after
                // the first was not.
                if (mOriginal.StressIntensificationFactor != null)
                    return ((mOriginal.StressIntensificationFactor ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.StressIntensificationFactor = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.StressIntensificationFactor != null;
            }
        }
        public void Clear()
        {
            mOriginal.StressIntensificationFactor = null;
        }
    }
    internal class CIIsmPipingNode_WeldSize : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingNode mOriginal;
        public CIIsmPipingNode_WeldSize(Bentley.Structural.Ism.Api_7_0.IIsmPipingNode Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                // A weld size of 6.0 is returned as 6.0; a null weld size throws "Doesn't have
                // value" rather than reading as zero.
                if (mOriginal.WeldSize != null)
                    return ((mOriginal.WeldSize ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.WeldSize = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.WeldSize != null;
            }
        }
        public void Clear()
        {
            // After this call HasValue is false until Value is assigned again.
            mOriginal.WeldSize = null;
        }
    }
}
