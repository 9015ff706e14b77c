/*
 * Exposes two scalar settings and two colours of a native marble LXO procedure through the pointer
 * inherited from LxoProcedure. Scalar properties pass doubles straight through. Colour properties
 * convert native colours to RgbFactor on read and split them into red, green and blue arguments on
 * write. No property checks ranges in managed code.
 */
using System;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
        using RgbFactor = Bentley.GeometryNET.RgbFactor;
    public partial class LxoMarbleProcedure : LxoProcedure
        {
        /// <summary>
        /// Casts the inherited pointer to the marble type without a check, so it relies on the
        /// object having been created as a marble procedure.
        /// </summary>
        internal unsafe global::Bentley.DgnPlatform.LxoMarbleProcedure* GetNativeLxoMarbleProcedureP ()
            {
            return (global::Bentley.DgnPlatform.LxoMarbleProcedure*)this.m_native;
            }
        /// <summary>
        /// Each read asks the native object again, so a value set through another wrapper of the
        /// same native pointer shows up here.
        /// </summary>
        public unsafe Double VeinTightness
            {
            get
                {
                return global::Module1.iyn ((global::Bentley.DgnPlatform.LxoMarbleProcedure*)this.m_native);
                }
            set
                {
                global::Module1.iym ((global::Bentley.DgnPlatform.LxoMarbleProcedure*)this.m_native, value);
                }
            }
        public unsafe Double Complexity
            {
            get
                {
                return global::Module1.iyl ((global::Bentley.DgnPlatform.LxoMarbleProcedure*)this.m_native);
                }
            set
                {
                global::Module1.iyk ((global::Bentley.DgnPlatform.LxoMarbleProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// The getter returns a newly converted RgbFactor, so changing the returned value does not
        /// update the procedure until it is assigned back.
        /// </summary>
        public unsafe RgbFactor MarbleColor
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.iyj ((global::Bentley.DgnPlatform.LxoMarbleProcedure*)this.m_native));
                }
            set
                {
                global::Module1.iyi ((global::Bentley.DgnPlatform.LxoMarbleProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        public unsafe RgbFactor VeinColor
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.iyh ((global::Bentley.DgnPlatform.LxoMarbleProcedure*)this.m_native));
                }
            set
                {
                global::Module1.iyg ((global::Bentley.DgnPlatform.LxoMarbleProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        }
    }
