using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    using GeometryNET;
    using DgnPlatform;
    
    /// <summary>
    ///  <para>
    ///	 This class is used to control the way in which changes are made to instances of MSMlineStyle.
    ///  </para>
    ///  <para>
    ///  Each bit represents a specific attribute within the style object. If a 
    ///  specific bit is set, then the corresponding attribute is modified.
    ///  </para>
    ///  <para>
    /// As an example, if we wish to modify a style's space width, we would create a MlineStylePropMask 
    /// with this property's bit set. In fact, we could batch together numorous property bits
    /// using binary OR.
    ///   </para>
    /// </summary>
    public partial class MultilineStylePropertyMask : IDisposable
    {
        /// <summary>
        /// Native property mask. Every bit query and update below operates on it.
        /// </summary>
        private unsafe DgnPlatform.MultilineStylePropMask* m_native;
        unsafe ReleaseMarshaller* m_marshaller;

        /// <summary>
        /// Native access
        /// </summary>
        public unsafe DgnPlatform.MultilineStylePropMask* GetNativeP()
        {
            // Public, so callers can pass the mask straight to native style calls.
            return m_native;
        }


        /// <summary>
        /// <para>
        /// This function is used to query the mask to find out if the specified
        /// general property has been set. The value is ON (set) or OFF (not set).
        /// </para>
        /// </summary>
        /// <param name="item">(IN) Type of property to query</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetGeneralBit(uint item)
        {
            // The item value is passed to native code unchanged and selects one general property
            // bit.
            return Methods.MultilineStylePropMaskInterop.GetGeneralBit(m_native, item);
        }
        /// <summary>
        /// <para>
        /// This function is used to set/unset the bit for the specified general
        /// property.
        /// </para>
        /// </summary>
        /// <param name="item">(IN) Type of property to set</param>
        /// <param name="bitValue">(IN) Desired state</param>
        public unsafe BentleyStatus SetGeneralBit(uint item, [MarshalAs(UnmanagedType.U1)] bool bitValue)
        {
            // The native status is converted by numeric value to BentleyStatus, so callers should
            // check the result.
            return (BentleyStatus)Methods.MultilineStylePropMaskInterop.SetGeneralBit(m_native, item, bitValue);
        }
        /// <summary>
        /// <para>
        /// This function is used to query the mask to find out if the specified
        /// cap property has been set. The value is ON (set) or OFF (not set).
        /// </para>
        /// </summary>
        /// <param name="capIndex">(IN) Index of the cap to query</param>
        /// <param name="item">(IN) Type of property to query</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetCapBit(MultilineCapType capIndex, uint item)
        {
            // The cap type and item together select one bit within the cap properties.
            return Methods.MultilineStylePropMaskInterop.GetCapBit(m_native, capIndex, item);
        }
        /// <summary>
        /// <para>
        /// This function is used to set/unset the bit for the specified cap property.
        /// </para>
        /// </summary>
        /// <param name="capIndex">(IN) Index of the cap to query</param>
        /// <param name="item">(IN) Type of property to set</param>
        /// <param name="bitValue">(IN) Desired state</param>
        public unsafe BentleyStatus SetCapBit(MultilineCapType capIndex, uint item, [MarshalAs(UnmanagedType.U1)] bool bitValue)
        {
            // The native status is converted by numeric value to BentleyStatus, so callers should
            // check the result.
            return (BentleyStatus)Methods.MultilineStylePropMaskInterop.SetCapBit(m_native, capIndex, item, bitValue);
        }
        /// <summary>
        /// <para>
        /// This function is used to query the mask to find out if the specified
        /// profile property has been set. The value is ON (set) or OFF (not set).
        /// </para>
        /// </summary>
        /// <param name="profileIndex">(IN) Index of the profile to query</param>
        /// <param name="item">(IN) Type of property to query</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetProfileBit(uint profileIndex, uint item)
        {
            // The profile index and item together select one bit for a given profile.
            return Methods.MultilineStylePropMaskInterop.GetProfileBit(m_native, profileIndex, item);
        }
        /// <summary>
        /// <para>
        /// This function is used to set/unset the bit for the specified profile property.
        /// </para>
        /// </summary>
        /// <param name="profileIndex">(IN) Index of the profile to query</param>
        /// <param name="item">(IN) Type of property to set</param>
        /// <param name="bitValue">(IN) Desired state</param>
        public unsafe BentleyStatus SetProfileBit(uint profileIndex, uint item, [MarshalAs(UnmanagedType.U1)] bool bitValue)
        {
            // The native status is converted by numeric value to BentleyStatus, so callers should
            // check the result.
            return (BentleyStatus)Methods.MultilineStylePropMaskInterop.SetProfileBit(m_native, profileIndex, item, bitValue);
        }
        /// <summary>
        /// <para>
        /// Determines whether any property bits are set in the mask.
        /// </para>
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AnyBitSet()
        {
            // True when at least one general, cap or profile bit is set.
            return Methods.MultilineStylePropMaskInterop.AnyBitSet(m_native);
        }
        /// <summary>
        /// <para>
        /// Clears all property bits of the property mask.
        /// </para>
        /// </summary>
        public unsafe void ClearAllBits()
        {
            // After this call AnyBitSet returns false until a bit is set again.
            Methods.MultilineStylePropMaskInterop.ClearAllBits(m_native);
        }
        /// <summary>
        /// <para>
        /// Copies all bit values from "other" property mask to "this" property mask.
        /// </para>
        /// </summary>
        /// <param name="other">(IN) The property mask to copy values from</param>
        public unsafe void CopyValues(MultilineStylePropertyMask other)
        {
            // Rejects a null argument before its native pointer is read.
            StatusHandler.VerifyNotNull(other, "other");

            // Overwrites every bit in this mask with the values from other.
            Methods.MultilineStylePropMaskInterop.CopyValues(m_native, other.m_native);
            // Keeps other reachable until the native copy returns, so its finalizer cannot free
            // its native mask during the call.
            GC.KeepAlive(other);
        }
        //! Dispose pattern for IDisposable
        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches free the marshaller, so an undisposed mask is still released by the
            // finalizer.
            if (disposing)
            {
                //! dispose call, clean up any managed resources and call the destructor
                FreeMarshaller();
            }
            else
            {
                //! finalizer call clean up unmanaged resources here
                FreeMarshaller();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization after the explicit release.
            GC.SuppressFinalize(this);
        }
    }
}
