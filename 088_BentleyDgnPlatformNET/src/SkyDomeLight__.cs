/*
 * Extends Light with the sky-dome-specific physically based colour flag and a settable
 * CastsShadows. Both properties cast the shared base pointer to the sky-dome type for their native
 * calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    public partial class SkyDomeLight : Light
        {
        #region Private Members
        private unsafe global::Bentley.DgnPlatform.SkyDomeLight* /*SkyDomeLightP*/ GetNativeSkyDomeLightP ()
            {
            return (global::Bentley.DgnPlatform.SkyDomeLight*)this.GetNativeP();
            }
        #endregion
        #region Public Properties, Methods, etc.
        public unsafe Boolean IsColorPhysicallyBased
            {
            // Both accessors marshal as a one-byte boolean to match the native bool size.
            [return: MarshalAs (UnmanagedType.U1)]
            get { return global::Module1.ise((global::Bentley.DgnPlatform.SkyDomeLight*)this.GetNativeP()); }
            [param: MarshalAs (UnmanagedType.U1)]
            set { global::Module1.isd((global::Bentley.DgnPlatform.SkyDomeLight*)this.GetNativeP(), value); }
            }
        /// <summary>
        /// This settable property hides the read-only CastsShadows on Light. The getter uses the
        /// same native accessor as the base, and the setter uses a sky-dome-specific call.
        /// </summary>
        public unsafe Boolean CastsShadows
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return global::Module1.isj(this.GetNativeP()); }
            [param: MarshalAs (UnmanagedType.U1)]
            set { global::Module1.isc((global::Bentley.DgnPlatform.SkyDomeLight*)this.GetNativeP(), value); }
            }
        #endregion
        }
    }
