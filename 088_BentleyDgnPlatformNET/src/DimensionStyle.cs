/*
 * Wraps native dimension style and property mask objects for managed callers, and exposes a design
 * file's dimension styles as an enumerable sequence. DimensionStyle holds a raw pointer to a
 * native style. Each member turns its managed arguments into native pointers or raw values,
 * forwards the call, and returns the native integer result as a BentleyStatus or StatusInt. When a
 * call passes another wrapper's native pointer, it calls GC.KeepAlive on that wrapper afterwards,
 * so the wrapper stays reachable while native code uses the pointer. DimensionStyleCollection
 * creates a new DimensionStyleEnumerator on every GetEnumerator call; the enumerator advances on
 * MoveNext and caches the current member so that Current returns the same value until the next
 * MoveNext. DimensionStylePropertyMask wraps a native mask holding per-property bits and template
 * bits that are keyed by both a property and a DimensionType.
 */
using StatusHandler = Bentley.GeometryNET.StatusHandler;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    //=======================================================================================
    //@bsiclass                                                  
    //=======================================================================================
    public partial class DimensionStyle : IDisposable
        {
        /// <summary>
        /// Every instance member dereferences this pointer without a null check, so any call made
        /// while it is null faults inside the member rather than raising a managed argument error.
        /// </summary>
        private unsafe Bentley.DgnPlatform.DimensionStyle* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public unsafe Bentley.DgnPlatform.DimensionStyle* GetNativeP ()
            { 
            // Hands out the raw pointer without copying it and without transferring ownership. A
            // caller that passes it to native code should keep this wrapper reachable for that
            // whole time, as the methods below do with GC.KeepAlive.
            return m_native; 
            }
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        internal static unsafe Bentley.DgnPlatform.DimensionStyle* GetNativeDimensionStyleP (DimensionStyle managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            // With allowNull set, a null wrapper becomes a native null pointer. Without it, a null
            // wrapper throws NullReferenceException explicitly instead of being dereferenced. A
            // non-null wrapper always yields its m_native, which may itself be null.
            if ((null == managed) && allowNull)
                return (Bentley.DgnPlatform.DimensionStyle*) 0;
            if (null == managed)
                throw new System.NullReferenceException ();
            else
                return (Bentley.DgnPlatform.DimensionStyle*)managed.m_native;
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe System.String Name
            {
            // Each read converts the native wide string into a new managed string, so repeated
            // reads do not share one instance.
            get { return Convert.WStringToManaged (this.m_native->GetName ());}
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe ElementId ID
            {
            // ElementId is a struct whose m_elementId field is filled straight from the native id,
            // with no validation or translation.
            get { ElementId ret; ret.m_elementId = this.m_native->GetElementId (); return ret;}
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe uint TextStyleId
            { 
            get { return this.m_native->GetTextStyleId ();}
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public static unsafe BentleyStatus ReplaceSettings (DimensionStyle settings, DgnFile file)
            {
            Bentley.DgnPlatform.DimensionStyle* pArg0;
            // settings is dereferenced without a null check, so a null argument throws
            // NullReferenceException in managed code before either native pointer is obtained.
            Bentley.DgnPlatform.DimensionStyle* varDimensionStyle_settings = settings.m_native;;
            pArg0 = (Bentley.DgnPlatform.DimensionStyle*)varDimensionStyle_settings;;
            // The file is converted with allowNull false. Add is the only member of this class
            // that passes true for allowNull when converting a file.
            Bentley.DgnPlatform.DgnFile* pArg1 = DgnFile.GetNativeDgnFileP (file, false);
            var _ret = Bentley.DgnPlatform.DimensionStyle.ReplaceSettings (pArg0, pArg1);;
            // Both KeepAlive calls come after the native call. This keeps either wrapper from
            // becoming unreachable, and so eligible for finalization, while native code is still
            // using the raw pointers taken from it.
            System.GC.KeepAlive (settings);
            System.GC.KeepAlive (file);
            // The native integer is cast straight to the BentleyStatus enum with no range check,
            // so an unexpected code comes through as an undefined enum value rather than an
            // exception.
            return (BentleyStatus)_ret;
            }

        // Methods
        //-------------------------------------------------------------------------------------
        //!<returns>The error code. Returns SUCCESS if the settings are able to be successfully stored into the design file.</returns>
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe BentleyStatus Add (DgnFile file)
            {
            // Because allowNull is true, a null file does not throw during conversion here; the
            // resulting pointer is passed on to the native Add unchanged.
            Bentley.DgnPlatform.DgnFile* pArg0 = DgnFile.GetNativeDgnFileP (file, true);
            var _ret = this.m_native->Add (pArg0);;
            System.GC.KeepAlive (file);
            return (BentleyStatus)_ret;
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe DgnFile GetFile()
            {
            return Convert.DgnFileToManaged (this.m_native->GetFile ());
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe void CopyValues (DimensionStyle source)
            {
            // source is dereferenced directly, so null throws NullReferenceException before the
            // native copy. Passing this style as its own source sends the same pointer as both
            // target and argument.
            Bentley.DgnPlatform.DimensionStyle* pArg0 = source.m_native;;
            this.m_native->CopyValues (pArg0);
            System.GC.KeepAlive (source);
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt ConvertToFile (DgnFile file)
            {
            StatusInt ret;
            int _ret;
            // A null file goes through GetNativeDgnFileP with allowNull false, unlike Add. The
            // native status is then stored unchanged in the StatusInt's m_status field.
            Bentley.DgnPlatform.DgnFile* pArg0 = DgnFile.GetNativeDgnFileP (file, false);
            _ret = this.m_native->ConvertToFile (pArg0);;
            System.GC.KeepAlive (file);
            ret.m_status = _ret;
            return ret;
            }

        // Methods for setting the style properties individually.

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetAccuracyProp (byte valueIn, DimStyleProp iProp)
            {
            // Every Set*Prop method below has the same shape. The managed DimStyleProp is cast by
            // value to the native enum, nothing here checks that iProp belongs to that setter's
            // value type, and the native int result is stored unchanged in StatusInt.m_status.
            // This wrapper therefore does no validation of its own, and callers must inspect the
            // returned status to learn whether the property was accepted.
            StatusInt ret;
            ret.m_status = this.m_native->SetAccuracyProp (valueIn, (Bentley.DgnPlatform.DimStyleProp)iProp);
            return ret;
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetBooleanProp ([MarshalAs (UnmanagedType.U1)] bool valueIn, DimStyleProp iProp)
            {
            StatusInt ret;
            ret.m_status = this.m_native->SetBooleanProp (valueIn, (Bentley.DgnPlatform.DimStyleProp)iProp);
            return ret;
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetCharProp (ushort valueIn, DimStyleProp iProp)
            {
            StatusInt ret;
            // The character value is a 16-bit ushort rather than System.Char, so callers holding a
            // char must cast it.
            ret.m_status = this.m_native->SetCharProp (valueIn, (Bentley.DgnPlatform.DimStyleProp)iProp);
            return ret;
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetDistanceProp (double valueIn, DimStyleProp iProp, DgnModel model)
            {
            StatusInt ret;
            // Unlike SetDoubleProp, the distance setter also sends a model to the native call.
            // That model is converted with allowNull false.
            Bentley.DgnPlatform.DgnModel* pArg2 = DgnModel.GetNativeDgnModelP (model, false);
            ret.m_status = this.m_native->SetDistanceProp (valueIn, (Bentley.DgnPlatform.DimStyleProp)iProp, pArg2);
            return ret;
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetDoubleProp (double valueIn, DimStyleProp iProp)
            {
            StatusInt ret;
            ret.m_status = this.m_native->SetDoubleProp (valueIn, (Bentley.DgnPlatform.DimStyleProp)iProp);
            return ret;
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetIntegerProp (int valueIn, DimStyleProp iProp)
            {
            StatusInt ret;
            ret.m_status = this.m_native->SetIntegerProp (valueIn, (Bentley.DgnPlatform.DimStyleProp)iProp);
            return ret;
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetLevelProp (LevelId valueIn, DimStyleProp iProp)
            { 
            StatusInt ret;
            // LevelId is a struct; reading its m_levelId field passes the raw native level number
            // through without any lookup in a level cache.
            LevelId varLevelId_valueIn = valueIn;;
            ret.m_status = this.m_native->SetLevelProp (varLevelId_valueIn.m_levelId, (Bentley.DgnPlatform.DimStyleProp)iProp);;
            return ret;
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetFontProp (uint valueIn, DimStyleProp iProp)
            {
            // Font, color and weight are plain uint values that go to native code unchanged; no
            // managed font or color object is resolved here.
            StatusInt ret;
            ret.m_status = this.m_native->SetFontProp (valueIn, (Bentley.DgnPlatform.DimStyleProp)iProp);
            return ret;
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetColorProp (uint valueIn, DimStyleProp iProp)
            {
            StatusInt ret;
            ret.m_status = this.m_native->SetColorProp (valueIn, (Bentley.DgnPlatform.DimStyleProp)iProp);
            return ret;
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetWeightProp (uint valueIn, DimStyleProp iProp)
            {
            StatusInt ret;
            ret.m_status = this.m_native->SetWeightProp (valueIn, (Bentley.DgnPlatform.DimStyleProp)iProp);
            return ret;
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetLineStyleProp (int valueIn, DimStyleProp iProp)
            {
            StatusInt ret;
            // The line style value is a signed int, unlike the unsigned font, color and weight
            // values above.
            ret.m_status = this.m_native->SetLineStyleProp (valueIn, (Bentley.DgnPlatform.DimStyleProp)iProp);
            return ret;
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetTextStyleProp (DgnTextStyle valueIn, DimStyleProp iProp)
            {
            StatusInt ret;
            int _ret;
            // The text style is converted with allowNull false. It is kept alive until the native
            // setter returns, because only its native pointer is passed on.
            Bentley.DgnPlatform.DgnTextStyle* pArg0 = DgnTextStyle.GetNativeDgnTextStyleP (valueIn, false);
            _ret = this.m_native->SetTextStyleProp (pArg0, (Bentley.DgnPlatform.DimStyleProp)iProp);;
            System.GC.KeepAlive (valueIn);
            ret.m_status = _ret;
            return ret;
            }
        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetTemplateFlagProp (ushort valueIn, DimensionType dimensionType, DimStyleProp iProp)
            {
            StatusInt ret;
            // Template flags are set per dimension type. dimensionType and iProp are each cast to
            // their native enums, so the same property can carry a different flag for each type.
            ret.m_status = this.m_native->SetTemplateFlagProp (valueIn, (Bentley.DgnPlatform.DimensionType)dimensionType, (Bentley.DgnPlatform.DimStyleProp)iProp);
            return ret;
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // disposing is true when the call comes from the public Dispose and false on the
            // finalization path of the standard pattern. The two cases are sent to different
            // handlers, OnDispose and OnFinalize.
            if (disposing)
                {
                OnDispose ();
                }
            else
                {
                OnFinalize ();
                }
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public void Dispose()
            {
            // SuppressFinalize runs after Dispose(true) so the finalization path is not taken
            // later for an object that is already disposed.
            Dispose(true);
            System.GC.SuppressFinalize(this);
            }
        }


    //=======================================================================================
    //@bsiclass
    //=======================================================================================
    public partial class DimensionStyleEnumerator : IEnumerator<DimensionStyle>
        {
        /// <summary>
        /// Set once by the constructor; the enumerator keeps it as the file whose dimension styles
        /// it walks.
        /// </summary>
        private DgnFile m_designFile;                                  //!< The file we are iterating over
        /// <summary>
        /// Reset and Dispose both pass through FreeUnmanaged, so after either call this native
        /// state is not reused as it stood.
        /// </summary>
        private unsafe DimensionStyleEnumeratorImpl* m_native;
        /// <summary>
        /// Current returns only this cached value. It is null before the first MoveNext and after
        /// Reset.
        /// </summary>
        private DimensionStyle m_currentMember; // remembers the current member, which is needed since Microsoft separated the init/movenext/currentMember functions.
        private void SetCurrentMember ()
            {
            // The member is fetched once per MoveNext, so repeated reads of Current return the
            // same wrapper without going back to native code.
            this.m_currentMember = GetMember ();
            }
        internal DimensionStyleEnumerator (DgnFile designFile)
            {
            m_designFile = designFile;
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public virtual bool MoveNext ()
            {
            // The cached member is refreshed even when MoveNextInternal returns false. After the
            // end is reached, Current therefore holds whatever GetMember yields at that point, not
            // the last valid style.
            var _ret = this.MoveNextInternal ();;
            this.SetCurrentMember ();
            return _ret;
            }
        public virtual void Reset ()
            {
            // Reset clears the cached member and frees the native enumeration state instead of
            // rewinding it in place.
            this.m_currentMember = null;
            this.FreeUnmanaged ();
            }
        object System.Collections.IEnumerator.Current
            {
            get { return m_currentMember; }
            }
        public virtual DimensionStyle Current
            {
            get { return m_currentMember; }
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // The disposing flag is ignored. Explicit disposal and the finalization path both free
            // the unmanaged state in the same way.
            this.FreeUnmanaged ();
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public void Dispose ()
            {
            Dispose (true);
            // Calls SuppressFinalize once the unmanaged state has been released through
            // Dispose(true).
            System.GC.SuppressFinalize (this);
            }
        }

    //=======================================================================================
    //@bsiclass
    //=======================================================================================
    public class DimensionStyleCollection : IEnumerable<DimensionStyle>
        {
        /// <summary>
        /// The collection keeps only the file and no enumeration state, so several enumerators
        /// obtained from it run independently of each other.
        /// </summary>
        private DgnFile m_designFile;
        internal DimensionStyleCollection (DgnFile designFile)
            {
            m_designFile = designFile;
            }
        /// <summary>
        /// The non-generic GetEnumerator goes through RawGetEnumerator to the generic
        /// GetEnumerator. An override of the generic method therefore changes both enumeration
        /// paths.
        /// </summary>
        public virtual System.Collections.IEnumerator RawGetEnumerator ()
            { 
            return this.GetEnumerator();
            }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return this.RawGetEnumerator ();
            }
        public virtual System.Collections.Generic.IEnumerator<DimensionStyle> GetEnumerator ()
            {
            // A new enumerator is created on each call, so every foreach starts from its own fresh
            // state.
            return new DimensionStyleEnumerator(m_designFile);
            }
        }

    //=======================================================================================
    //@bsiclass
    //=======================================================================================
    public partial class DimensionStylePropertyMask : IDisposable
        {
        /// <summary>
        /// Every member dereferences this pointer without a null check.
        /// </summary>
        private unsafe Bentley.DgnPlatform.DimStylePropMask* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public unsafe Bentley.DgnPlatform.DimStylePropMask* GetNativeP ()
            { 
            return m_native; 
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe void From (DimensionStylePropertyMask value)
            {
            // value is checked for null before its pointer is read. The assignment on the next
            // line then copies the whole native mask by value into this mask's storage, so later
            // changes to either mask do not affect the other.
            StatusHandler.VerifyNotNull (value, "value");
            *this.m_native = *value.GetNativeP ();
            System.GC.KeepAlive (value);
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AnyBitSet()
            {
            // Returns the native answer directly, with no status attached.
            return this.m_native->AnyBitSet ();
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe void ClearAllBits()
            {
            this.m_native->ClearAllBits ();
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetPropertyBit (DimStyleProp dimStyleProp, [MarshalAs (UnmanagedType.U1)] bool bitValue)
            {
            StatusInt ret;
            // Property bits are keyed only by the property; template bits, set below, are keyed by
            // the property and a DimensionType together. The native status is returned unchanged,
            // so a property that has no bit shows up only as a failure code.
            ret.m_status = this.m_native->SetPropertyBit ((Bentley.DgnPlatform.DimStyleProp)dimStyleProp, bitValue);
            return ret;
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        public unsafe StatusInt SetTemplateBit (DimStyleProp dimStyleProp, [MarshalAs (UnmanagedType.U1)] bool bitValue, DimensionType dimensionType)
            {
            StatusInt ret;
            ret.m_status = this.m_native->SetTemplateBit ((Bentley.DgnPlatform.DimStyleProp)dimStyleProp, bitValue, (Bentley.DgnPlatform.DimensionType)dimensionType);
            return ret;
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetPropertyBit(DimStyleProp dimStyleProp)
            {
            // This getter returns a bare bool with no status. Through this wrapper, a property the
            // native mask rejects cannot be told apart from a bit that is cleared.
            return this.m_native->GetPropertyBit ((Bentley.DgnPlatform.DimStyleProp)dimStyleProp);
            }

        //-------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetTemplateBit(DimStyleProp dimStyleProp, DimensionType dimensionType)
            {
            // Reads the template bit for one property and dimension type pair. Setting it for one
            // DimensionType leaves the bits for other types as they were.
            return this.m_native->GetTemplateBit ((Bentley.DgnPlatform.DimStyleProp)dimStyleProp, (Bentley.DgnPlatform.DimensionType)dimensionType);
            }

        /// <summary>
        /// Follows the same pattern as DimensionStyle: true sends the call to OnDispose and false
        /// to OnFinalize.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                OnDispose ();
                }
            else
                {
                OnFinalize ();
                }
            }

        //-------------------------------------------------------------------------------------------
        //@bsimethod
        //-------------------------------------------------------------------------------------------
        public void Dispose()
            {
            // Dispose(true) runs first, then SuppressFinalize, so the finalization path is skipped
            // for a mask that has been disposed explicitly.
            Dispose(true);
            System.GC.SuppressFinalize(this);
            }
        } 
    }
