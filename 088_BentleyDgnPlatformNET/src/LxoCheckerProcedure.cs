/*
 * Wraps a native checker procedure whose numbered properties come in pairs (Alpha1 and Alpha2,
 * Value1 and Value2, Color1 and Color2) alongside Bias, Gain and TransitionWidth. Each property
 * calls its native getter or setter on m_native every time, so no managed copy can fall out of
 * step. A color write splits the RgbFactor into Red, Green and Blue arguments, and a read builds
 * one with Convert.RgbFactorToManaged. CheckerType converts by plain numeric cast: a managed
 * member with underlying value n reaches the native side as n, and a number outside the defined
 * members passes through in either direction.
 */
using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Class for accessing checker procedure for linestyle.
    /// </summary>
    public partial class LxoCheckerProcedure : LxoProcedure
        {
        /// <summary>
        /// Returns m_native reinterpreted as the native checker type, the same cast each property
        /// performs. It does not confirm that the object really is a checker procedure, and it is
        /// meaningful only while the native object is alive.
        /// </summary>
        internal unsafe DgnPlatform.LxoCheckerProcedure* GetNativeLxoCheckerProcedureP() {return (DgnPlatform.LxoCheckerProcedure*)m_native;}

        /// <summary>
        /// First alpha value used.
        /// </summary>
        public unsafe double Alpha1 {get{return  LxoCheckerProcedure_get_Alpha1 ((DgnPlatform.LxoCheckerProcedure*)m_native);} set{LxoCheckerProcedure_set_Alpha1 ((DgnPlatform.LxoCheckerProcedure*)m_native, value);}}

        /// <summary>
        /// Second alpha value used.
        /// </summary>
        public unsafe double Alpha2 {get{return  LxoCheckerProcedure_get_Alpha2 ((DgnPlatform.LxoCheckerProcedure*)m_native);} set{LxoCheckerProcedure_set_Alpha2 ((DgnPlatform.LxoCheckerProcedure*)m_native, value);}}

        /// <summary>
        /// Bias value.
        /// </summary>
        public unsafe double Bias {get{return  LxoCheckerProcedure_get_Bias ((DgnPlatform.LxoCheckerProcedure*)m_native);} set{LxoCheckerProcedure_set_Bias ((DgnPlatform.LxoCheckerProcedure*)m_native, value);}}

        /// <summary>
        /// Gain value.
        /// </summary>
        public unsafe double Gain {get{return  LxoCheckerProcedure_get_Gain ((DgnPlatform.LxoCheckerProcedure*)m_native);} set{LxoCheckerProcedure_set_Gain ((DgnPlatform.LxoCheckerProcedure*)m_native, value);}}

        /// <summary>
        /// First value used.
        /// </summary>
        public unsafe double Value1 {get{return  LxoCheckerProcedure_get_Value1 ((DgnPlatform.LxoCheckerProcedure*)m_native);} set{LxoCheckerProcedure_set_Value1 ((DgnPlatform.LxoCheckerProcedure*)m_native, value);}}

        /// <summary>
        /// Second value used.
        /// </summary>
        public unsafe double Value2 {get{return  LxoCheckerProcedure_get_Value2 ((DgnPlatform.LxoCheckerProcedure*)m_native);} set{LxoCheckerProcedure_set_Value2 ((DgnPlatform.LxoCheckerProcedure*)m_native, value);}}

        /// <summary>
        /// Transition width.
        /// </summary>
        public unsafe double TransitionWidth {get{return  LxoCheckerProcedure_get_TransitionWidth ((DgnPlatform.LxoCheckerProcedure*)m_native);} set{LxoCheckerProcedure_set_TransitionWidth ((DgnPlatform.LxoCheckerProcedure*)m_native, value);}}

        /// <summary>
        /// First color used.
        /// </summary>
        public unsafe GeometryNET.RgbFactor Color1 {get{return  Convert.RgbFactorToManaged (LxoCheckerProcedure_get_Color1 ((DgnPlatform.LxoCheckerProcedure*)m_native));} set{LxoCheckerProcedure_set_Color1 ((DgnPlatform.LxoCheckerProcedure*)m_native, value.Red, value.Green, value.Blue);}}

        /// <summary>
        /// Second color used.
        /// </summary>
        public unsafe GeometryNET.RgbFactor Color2 {get{return  Convert.RgbFactorToManaged (LxoCheckerProcedure_get_Color2 ((DgnPlatform.LxoCheckerProcedure*)m_native));} set{LxoCheckerProcedure_set_Color2 ((DgnPlatform.LxoCheckerProcedure*)m_native, value.Red, value.Green, value.Blue);}}

        /// <summary>
        /// Checker type.
        /// </summary>
        public unsafe CheckerType CheckerType {get{return (CheckerType) LxoCheckerProcedure_get_CheckerType ((DgnPlatform.LxoCheckerProcedure*)m_native);} set{LxoCheckerProcedure_set_CheckerType ((DgnPlatform.LxoCheckerProcedure*)m_native, (DgnPlatform.LxoCheckerProcedure.CheckerType) value);}}
        };  // LxoCheckerProcedure
    }   // Bentley.DgnPlatformNET namespace
