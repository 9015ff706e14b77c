/*
 * Gives an advanced-wood LXO procedure two colour properties on top of the native pointer it
 * inherits from LxoProcedure. Each getter converts the native colour to a managed RgbFactor. Each
 * setter passes the red, green and blue components as separate arguments.
 */
using System;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
        using RgbFactor = Bentley.GeometryNET.RgbFactor;
    public partial class LxoAdvancedWoodProcedure : LxoProcedure
        {
        /// <summary>
        /// Reinterprets the inherited m_native as the wood type, with no check, so it is only
        /// meaningful when the native object is that type.
        /// </summary>
        internal unsafe global::Bentley.DgnPlatform.LxoAdvancedWoodProcedure* GetNativeLxoAdvancedWoodProcedureP ()
            {
            return (global::Bentley.DgnPlatform.LxoAdvancedWoodProcedure*)this.m_native;
            }
        public unsafe RgbFactor WoodColor
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.iwn ((global::Bentley.DgnPlatform.LxoAdvancedWoodProcedure*)this.m_native));
                }
            set
                {
                // Only the Red, Green and Blue fields reach the native setter, and the managed
                // code does no range check.
                global::Module1.iwm ((global::Bentley.DgnPlatform.LxoAdvancedWoodProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        public unsafe RgbFactor RingColor
            {
            get
                {
                return Convert.RgbFactorToManaged (global::Module1.iwl ((global::Bentley.DgnPlatform.LxoAdvancedWoodProcedure*)this.m_native));
                }
            set
                {
                global::Module1.iwk ((global::Bentley.DgnPlatform.LxoAdvancedWoodProcedure*)this.m_native, value.Red, value.Green, value.Blue);
                }
            }
        }
    }
