/*
 * Exposes the settings of a native stone LXO procedure through the pointer inherited from
 * LxoProcedure. It has two doubles, two Int32 values and two colours. Numeric values pass through
 * unchanged. Colours are converted to RgbFactor on read and split into red, green and blue on
 * write. No setter here validates its input.
 */
using System;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
        using RgbFactor = Bentley.GeometryNET.RgbFactor;
    public partial class LxoStoneProcedure : LxoProcedure
        {
        /// <summary>
        /// Unchecked cast of the inherited pointer, so it is only meaningful when the native object
        /// is a stone procedure.
        /// </summary>
        internal unsafe global::Bentley.DgnPlatform.LxoStoneProcedure* GetNativeLxoStoneProcedureP ()
            {
            return (global::Bentley.DgnPlatform.LxoStoneProcedure*)this.m_native;
            }
        /// <summary>
        /// MortarWidth and Noisiness are plain doubles, passed straight through.
        /// </summary>
        public unsafe Double MortarWidth
            {
            get
                {
                return global::Module1.ixz ((global::Bentley.DgnPlatform.LxoStoneProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ixy ((global::Bentley.DgnPlatform.LxoStoneProcedure*)this.m_native, value);
                }
            }
        public unsafe Double Noisiness
            {
            get
                {
                return global::Module1.ixx ((global::Bentley.DgnPlatform.LxoStoneProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ixw ((global::Bentley.DgnPlatform.LxoStoneProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// StoneColors is a signed Int32, and this wrapper does not stop zero or negative values
        /// from reaching the native setter.
        /// </summary>
        public unsafe Int32 StoneColors
            {
            get
                {
                return global::Module1.ixv ((global::Bentley.DgnPlatform.LxoStoneProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ixu ((global::Bentley.DgnPlatform.LxoStoneProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// StoneColorOffset is also an Int32 with no managed range check, and it is stored
        /// independently of StoneColors.
        /// </summary>
        public unsafe Int32 StoneColorOffset
            {
            get
                {
                return global::Module1.ixt ((global::Bentley.DgnPlatform.LxoStoneProcedure*)this.m_native);
                }
            set
                {
                global::Module1.ixs ((global::Bentley.DgnPlatform.LxoStoneProcedure*)this.m_native, value);
                }
            }
        /// <summary>
        /// TintColor and MortarColor use separate native accessors, so setting one never changes
        /// the other.
        /// </summary>
        public unsafe RgbFactor TintColor
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.ixr ((global::Bentley.DgnPlatform.LxoStoneProcedure*)this.m_native));
                }
            set
                {
                // Only the Red, Green and Blue fields are sent, with no clamping in managed code.
                global::Module1.ixq ((global::Bentley.DgnPlatform.LxoStoneProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        public unsafe RgbFactor MortarColor
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.ixp ((global::Bentley.DgnPlatform.LxoStoneProcedure*)this.m_native));
                }
            set
                {
                global::Module1.ixo ((global::Bentley.DgnPlatform.LxoStoneProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        }
    }
