using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Setter for element color, line style, weight and level.
    /// </summary>
    public sealed partial class ElementPropertiesSetter : System.IDisposable
        {
        private unsafe DgnPlatform.ElementPropertiesSetter* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;

        /// <summary>
        /// Gets the native pointer.
        /// </summary>
        /// <returns>Native pointer for this managed instance.</returns>
        public unsafe DgnPlatform.ElementPropertiesSetter* GetNativeP ()
            { return m_native; }

        /// <summary>
        /// Gets the native pointer of a managed setter.
        /// </summary>
        /// <param name="managed">Managed setter.</param>
        /// <param name="allowNull">If true then a null setter yields a null pointer.</param>
        /// <returns>Native pointer for the managed instance.</returns>
        public static unsafe DgnPlatform.ElementPropertiesSetter* GetNativeElementPropertiesSetterP
            (
            ElementPropertiesSetter managed,
            [MarshalAs (UnmanagedType.U1)]bool allowNull
            )
            {
            // A null setter is mapped to a null pointer only when allowNull is true; otherwise a
            // null setter is dereferenced here.
            if (null == managed && allowNull)
                return (DgnPlatform.ElementPropertiesSetter*) 0;
            else
                return managed.m_native;
            }

        /// <summary>
        /// Sets color.
        /// </summary>
        /// <param name="color">Color.</param>
        public unsafe void SetColor (uint color)
            {
            m_native->SetColor (color);
            }

        /// <summary>
        /// Sets fill color.
        /// </summary>
        /// <param name="fillColor">Color.</param>
        public unsafe void SetFillColor (uint fillColor)
            {
            m_native->SetFillColor (fillColor);
            }

        /// <summary>
        /// Sets line style.
        /// </summary>
        /// <param name="style">Style.</param>
        /// <param name="lsParams">Params.</param>
        public unsafe void SetLinestyle (int style, LineStyleParameters lsParams)
            {
            DgnPlatform.LineStyleParams* pLsParams;
            // Null params are passed to native code as a null pointer.
            if (null != lsParams)
                {
                pLsParams = lsParams.GetNativeP ();
                }
            else
                pLsParams = null;
            m_native->SetLinestyle (style, pLsParams);
            // This keeps lsParams from being collected while native code still uses its pointer.
            GC.KeepAlive (lsParams);
            }

        /// <summary>
        /// Sets weight.
        /// </summary>
        /// <param name="weight">Weight.</param>
        public unsafe void SetWeight (uint weight)
            {
            m_native->SetWeight (weight);
            }

        /// <summary>
        /// Sets level.
        /// </summary>
        /// <param name="level">Level.</param>
        public unsafe void SetLevel (LevelId level)
            {
            // The level is copied locally and only its raw level id is passed down.
            LevelId native = level;
            m_native->SetLevel (native.m_levelId);
            }

        /// <summary>
        /// Sets element class.
        /// </summary>
        /// <param name="elmClass">Class.</param>
        public unsafe void SetElementClass (DgnElementClass elmClass)
            {
            m_native->SetElementClass ((DgnPlatform.DgnElementClass)elmClass);
            }

        /// <summary>
        /// Sets display priority.
        /// </summary>
        /// <param name="priority">Priority.</param>
        public unsafe void SetDisplayPriority (UInt32 priority)
            {
            // unchecked reinterprets the bits, so values above int.MaxValue become negative, for
            // example 4294967295 becomes -1.
            m_native->SetDisplayPriority (unchecked((int)priority));
            }

        /// <summary>
        /// Sets transparency.
        /// </summary>
        /// <param name="transparency">Transparency.</param>
        public unsafe void SetTransparency (double transparency)
            {
            m_native->SetTransparency (transparency);
            }

        /// <summary>
        /// Sets thickness.
        /// </summary>
        /// <param name="thickness">Thickness.</param>
        /// <param name="isCapped">Indicates if capped.</param>
        public unsafe void SetThickness (double thickness, [MarshalAs (UnmanagedType.U1)]bool isCapped)
            {
            // No direction is passed (a null pointer), and the final flag is always false.
            m_native->SetThickness (thickness, (double*)0, isCapped, false);
            }

        /// <summary>
        /// Sets font.
        /// </summary>
        /// <param name="font">Font.</param>
        public unsafe void SetFont (DgnFont font)
            {
            // A null font is silently ignored, and nothing is changed.
            if (null != font)
                {
                m_native->SetFont (font.GetNativeP ());
                // This keeps the font from being collected while native code holds its pointer.
                GC.KeepAlive (font);
                }
            }

        /// <summary>
        /// Sets option to change whole element.
        /// </summary>
        /// <param name="changeAll">If true then changes whole element.</param>
        public unsafe void SetChangeEntireElement ([MarshalAs (UnmanagedType.U1)]bool changeAll)
            {
            m_native->SetChangeEntireElement (changeAll);
            }

        #region IDispose Pattern

        /// <summary>
        /// Internal implementation of IDispose
        /// </summary>
        /// <param name="disposing"></param>
        [HandleProcessCorruptedStateExceptionsAttribute]
        protected void Dispose ([MarshalAs (UnmanagedType.U1)]bool disposing)
            {
            // The disposing branch releases the native setter now; the finalizer path uses
            // FinalizeNative.
            if (disposing)
                {
                unsafe
                    {
                    DisposeNative ();
                    }
                }
            else
                {
                unsafe
                    {
                    FinalizeNative ();
                    }
                }
            }

        /// <summary>
        /// Implementation of IDispose
        /// </summary>
        public void Dispose ()
            {
            this.Dispose (true);
            // Once disposal is done, finalization is skipped.
            GC.SuppressFinalize (this);
            }
        #endregion
        }
    }
