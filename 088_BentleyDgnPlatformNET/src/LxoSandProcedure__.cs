/*
 * Wraps a native sand LXO procedure with a fraction value and two colours, reading and writing
 * through the pointer inherited from LxoProcedure. The double passes straight through. Colours are
 * converted to RgbFactor on read and split into red, green and blue on write.
 */
using System;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
        using RgbFactor = Bentley.GeometryNET.RgbFactor;
    public partial class LxoSandProcedure : LxoProcedure
        {
        /// <summary>
        /// Casts the base pointer to the sand type without a check, so it relies on how the object
        /// was created.
        /// </summary>
        internal unsafe global::Bentley.DgnPlatform.LxoSandProcedure* GetNativeLxoSandProcedureP ()
            {
            return (global::Bentley.DgnPlatform.LxoSandProcedure*)this.m_native;
            }
        /// <summary>
        /// Fraction is not clamped in managed code, so any double, including negative values,
        /// reaches the native setter.
        /// </summary>
        public unsafe Double Fraction
            {
            get
                {
                return global::Module1.iyf ((global::Bentley.DgnPlatform.LxoSandProcedure*)this.m_native);
                }
            set
                {
                global::Module1.iye ((global::Bentley.DgnPlatform.LxoSandProcedure*)this.m_native, value);
                }
            }
        public unsafe RgbFactor SandColor
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.iyd ((global::Bentley.DgnPlatform.LxoSandProcedure*)this.m_native));
                }
            set
                {
                global::Module1.iyc ((global::Bentley.DgnPlatform.LxoSandProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        /// <summary>
        /// The getter gives a converted copy, so changing it has no effect until it is assigned
        /// back to the property.
        /// </summary>
        public unsafe RgbFactor ContrastColor
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.iyb ((global::Bentley.DgnPlatform.LxoSandProcedure*)this.m_native));
                }
            set
                {
                global::Module1.iya ((global::Bentley.DgnPlatform.LxoSandProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        }
    }
