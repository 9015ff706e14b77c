/*
 * Exposes the fields of a native override material symbology through properties and methods, each
 * calling a Cs_ getter or setter on the stored pointer. The wrapper neither allocates nor frees
 * that pointer and has no finalizer, so the native object must outlive every instance built on it.
 * Line and fill colors, width and raster pattern can be read and written as properties. The color
 * indices are read-only here and change only through SetIndexedLineColor and SetIndexedFillColor.
 * Flags are exchanged as a raw UInt32, and transparent colors are set through their own methods.
 */
using System;

using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

#pragma warning disable 1591, 1574  // XML Documentation comments and constructors not exposed by native code

namespace Bentley.DgnPlatformNET
{
    public partial class OverrideMaterialSymbology
    {
        /// <summary>
        /// Not owned: set once from the constructor's peer and never freed here.
        /// </summary>
        unsafe Bentley.DgnPlatform.OvrMatSymb* m_native;

        public unsafe Bentley.DgnPlatform.OvrMatSymb* GetNativeP ()
            {
            return m_native;
            }

        /// <summary>
        /// Internal, so instances come only from code in this assembly that already holds a native
        /// pointer.
        /// </summary>
        internal unsafe OverrideMaterialSymbology (Bentley.DgnPlatform.OvrMatSymb* peer)
            {
            m_native = peer;
            }

        /// <summary>
        /// LineColor
        /// </summary>
        public unsafe System.UInt32 LineColor
            {
            set
                {
                // The value is passed unchanged, with no managed check; the other setters follow
                // the same pattern.
                Cs_setLineColor (this.GetNativeP (), value);
                }
            get
                {

                UInt32   _result  =  Cs_getLineColor (this.GetNativeP ());
                return _result;
                }
            }

        /// <summary>
        /// FillColor
        /// </summary>
        public unsafe System.UInt32 FillColor
            {
            set
                {
                Cs_setFillColor (this.GetNativeP (), value);
                }
            get
                {

                UInt32   _result  =  Cs_getFillColor (this.GetNativeP ());
                return _result;
                }
            }

        /// <summary>
        /// LineColorIndex
        /// </summary>
        public unsafe System.Int32 LineColorIndex
            {
            get
                {

                // There is no setter; an index changes only through SetIndexedLineColor, which
                // takes the index and a color together.
                Int32   _result  =  Cs_getLineColorIndex (this.GetNativeP ());
                return _result;
                }
            }

        /// <summary>
        /// FillColorIndex
        /// </summary>
        public unsafe System.Int32 FillColorIndex
            {
            get
                {

                Int32   _result  =  Cs_getFillColorIndex (this.GetNativeP ());
                return _result;
                }
            }

        /// <summary>
        /// Width
        /// </summary>
        public unsafe System.UInt32 Width
            {
            set
                {
                Cs_setWidth (this.GetNativeP (), value);
                }
            get
                {

                UInt32   _result  =  Cs_getWidth (this.GetNativeP ());
                return _result;
                }
            }

        /// <summary>
        /// RasterPat
        /// </summary>
        public unsafe System.UInt32 RasterPat
            {
            set
                {
                Cs_setRasterPat (this.GetNativeP (), value);
                }
            get
                {

                UInt32   _result  =  Cs_getRasterPat (this.GetNativeP ());
                return _result;
                }
            }

        /// <summary>
        /// GetFlags
        /// </summary>

        public unsafe System.UInt32 GetFlags()
            {
            // Reads m_native directly, the same pointer that GetNativeP returns.
            System.UInt32   _result  =  Cs_getFlags (m_native);
            return _result;
            }


        /// <summary>
        /// SetFlags
        /// </summary>

        public unsafe void SetFlags(System.UInt32 flags)
            {
             // Sends the raw value as given; no bits are merged in managed code.
             Cs_setFlags (m_native, flags);
            }


        /// <summary>
        /// SetIndexedLineColor
        /// </summary>

        public unsafe void SetIndexedLineColor(System.Int32 index, System.UInt32 lineColor)
            {
             // Both the index and the color are passed unchanged, with no managed range check.
             Cs_setIndexedLineColor (m_native, index, lineColor);
            }


        /// <summary>
        /// SetIndexedFillColor
        /// </summary>

        public unsafe void SetIndexedFillColor(System.Int32 index, System.UInt32 fillColor)
            {
             Cs_setIndexedFillColor (m_native, index, fillColor);
            }


        /// <summary>
        /// SetTransparentLineColor
        /// </summary>

        public unsafe void SetTransparentLineColor(System.UInt32 transparency)
            {
             // The transparency value goes to native code unchanged; any effect on LineColor is
             // decided there.
             Cs_setTransparentLineColor (m_native, transparency);
            }


        /// <summary>
        /// SetTransparentFillColor
        /// </summary>

        public unsafe void SetTransparentFillColor(System.UInt32 transparency)
            {
             Cs_setTransparentFillColor (m_native, transparency);
            }
        #region IDisposable Members
        #endregion IDisposable Members
        }
    }
