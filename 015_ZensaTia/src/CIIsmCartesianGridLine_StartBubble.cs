/*
 * Wraps the nullable StartBubble flag of a cartesian grid line behind INullableBool. Reads, writes
 * and clears are forwarded to that grid line, so a missing flag stays distinct from false.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCartesianGridLine_StartBubble : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine mOriginal;
        public CIIsmCartesianGridLine_StartBubble(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine Original)
        {
            this.mOriginal = Original;
        }

        public bool Value {
            get {
                // A missing flag is not read as false. The getter throws a plain Exception, so
                // check HasValue first.
                if (mOriginal.StartBubble.HasValue) {
                    return mOriginal.StartBubble.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                mOriginal.StartBubble = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.StartBubble.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.StartBubble = null;
        }
    }
}
