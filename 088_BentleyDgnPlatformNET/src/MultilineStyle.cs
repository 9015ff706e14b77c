/*
 * Managed wrappers that forward most properties and methods to a native multiline, element agenda,
 * thumbnail or model object held through a raw pointer, converting enums, id structs and returned
 * native objects along the way. Multiline symbology, profiles and styles are edited in place
 * through their pointers: a profile reuses the symbology pointer cast to the profile type, and a
 * style takes profiles by index and cap symbology by reference. The collection classes build a new
 * enumerator on each request, over a file's styles or over a model's control and graphic element
 * lists. DgnModel guards its native pointer with a validity flag that AppDataCleanup clears, after
 * which any member that goes through GetDgnModelP throws. DgnModel also keeps a table of
 * application data, created on first use. Wherever a managed argument's pointer is handed to
 * native code, GC.KeepAlive follows, so that argument cannot be finalized before the native call
 * returns.
 */
using StatusHandler = Bentley.GeometryNET.StatusHandler;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.Exceptions;


namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Define settings applied to a multiline element and profile
    /// </summary>
    /// <ingroup MultiLineGroup</ingroup>
    public partial class MultilineSymbology : System.IDisposable
        {
        private unsafe ReleaseMarshaller* m_marshaller;
        /// <summary>
        /// Native symbology that every member of this class reads and writes. It is internal so
        /// that MultilineStyle's cap setters and MultilineProfile's casts can reach the pointer of
        /// another instance directly.
        /// </summary>
        internal unsafe Bentley.DgnPlatform.MultilineSymbology* m_native;

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineSymbology.GetNativeP</summary>
        public unsafe Bentley.DgnPlatform.MultilineSymbology* GetNativeP () { return m_native; }

        /// <summary>
        /// The native level value is wrapped in a LevelId on read and unwrapped on write. No range
        /// check is made here, so any id the caller supplies reaches native code unchanged.
        /// </summary>
        public unsafe LevelId Level
            {
            get
                {
                // default(LevelId) zero-fills the struct before its one native value is copied in.
                LevelId                 retVal = default (LevelId);

                retVal.m_levelId = NativeMethods.MultilineSymbology_GetLevel (m_native);
                return retVal;
                }
            set
                {
                LevelId                  arg = value;
                NativeMethods.MultilineSymbology_SetLevel (m_native, arg.m_levelId);
                }
            }

        /// <summary>
        /// The linestyle number is an int, passed through unchanged in both directions.
        /// </summary>
        public unsafe int       Linestyle
            {
            get
                {
                return NativeMethods.MultilineSymbology_GetLinestyle (m_native);
                }

            set
                {
                NativeMethods.MultilineSymbology_SetLinestyle (m_native, value);
                }
            }

        /// <summary>
        /// Weight and Color are raw unsigned values handed to and from native code without
        /// conversion or validation.
        /// </summary>
        public unsafe uint       Weight
            {
            get
                {
                return NativeMethods.MultilineSymbology_GetWeight (m_native);
                }

            set
                {
                NativeMethods.MultilineSymbology_SetWeight (m_native, value);
                }
            }

        public unsafe uint       Color
            {
            get
                {
                return NativeMethods.MultilineSymbology_GetColor (m_native);
                }

            set
                {
                NativeMethods.MultilineSymbology_SetColor (m_native, value);
                }
            }

        /// <summary>
        /// The managed and native DgnElementClass enums are converted by a plain cast, which relies
        /// on their numeric values matching one to one.
        /// </summary>
        public unsafe DgnElementClass         Class
            {
            get
                {
                return  (DgnElementClass) NativeMethods.MultilineSymbology_GetClass (m_native);
                }

            set
                {
                NativeMethods.MultilineSymbology_SetClass (m_native, (Bentley.DgnPlatform.DgnElementClass) value);
                }
            }

        public unsafe bool      UseLinestyle
            {
            // U1 marshals the bool as a single byte for interop. Every Use flag below applies the
            // same one-byte form to both its getter and its setter.
            [return: MarshalAsAttribute (UnmanagedType.U1)]
            get
                {
                return NativeMethods.MultilineSymbology_GetUseLinestyle (m_native);
                }

            [param: MarshalAsAttribute (UnmanagedType.U1)]
            set
                {
                NativeMethods.MultilineSymbology_SetUseLinestyle (m_native, value);
                }
            }

        public unsafe bool      UseWeight
            {
            [return: MarshalAsAttribute (UnmanagedType.U1)]
            get
                {
                return NativeMethods.MultilineSymbology_GetUseWeight (m_native);
                }

            [param: MarshalAsAttribute (UnmanagedType.U1)]
            set
                {
                NativeMethods.MultilineSymbology_SetUseWeight (m_native, value);
                }
            }

        public unsafe bool      UseColor
            {
            [return: MarshalAsAttribute (UnmanagedType.U1)]
            get
                {
                return NativeMethods.MultilineSymbology_GetUseColor (m_native);
                }

            [param: MarshalAsAttribute (UnmanagedType.U1)]
            set
                {
                NativeMethods.MultilineSymbology_SetUseColor (m_native, value);
                }
            }

        public unsafe bool      UseClass
            {
            [return: MarshalAsAttribute (UnmanagedType.U1)]
            get
                {
                return NativeMethods.MultilineSymbology_GetUseClass (m_native);
                }

            [param: MarshalAsAttribute (UnmanagedType.U1)]
            set
                {
                NativeMethods.MultilineSymbology_SetUseClass (m_native, value);
                }
            }


        public unsafe bool      UseCapLine
            {
            [return: MarshalAsAttribute (UnmanagedType.U1)]
            get
                {
                return NativeMethods.MultilineSymbology_GetUseCapLine (m_native);
                }

            [param: MarshalAsAttribute (UnmanagedType.U1)]
            set
                {
                NativeMethods.MultilineSymbology_SetUseCapLine (m_native, value);
                }
            }

        public unsafe bool      UseCapInnerArc
            {
            [return: MarshalAsAttribute (UnmanagedType.U1)]
            get
                {
                return NativeMethods.MultilineSymbology_GetUseCapInnerArc (m_native);
                }

            [param: MarshalAsAttribute (UnmanagedType.U1)]
            set
                {
                NativeMethods.MultilineSymbology_SetUseCapInnerArc (m_native, value);
                }
            }

        public unsafe bool      UseCapOuterArc
            {
            [return: MarshalAsAttribute (UnmanagedType.U1)]
            get
                {
                return NativeMethods.MultilineSymbology_GetUseCapOuterArc (m_native);
                }

            [param: MarshalAsAttribute (UnmanagedType.U1)]
            set
                {
                NativeMethods.MultilineSymbology_SetUseCapOuterArc (m_native, value);
                }
            }

        public unsafe bool      UseCapColorFromSegment
            {
            [return: MarshalAsAttribute (UnmanagedType.U1)]
            get
                {
                return NativeMethods.MultilineSymbology_GetUseCapColorFromSegment (m_native);
                }
            [param: MarshalAsAttribute (UnmanagedType.U1)]
            set
                {
                NativeMethods.MultilineSymbology_SetUseCapColorFromSegment (m_native, value);
                }
            }


        /// <summary>
        /// Overwrites this symbology with other's values in native code. A null other is rejected
        /// by VerifyNotNull before its pointer is read, and KeepAlive holds other until the native
        /// copy finishes.
        /// </summary>
        public unsafe void Copy(MultilineSymbology other)
            {
            StatusHandler.VerifyNotNull(other, "other");
            NativeMethods.MultilineSymbology_Copy (m_native, other.m_native);
            GC.KeepAlive (other);
            }

        /// <summary>
        /// The answer comes from native code, not from the Level property's value.
        /// </summary>
        [return: MarshalAsAttribute (UnmanagedType.U1)]
        public unsafe bool UsesLevel()
            {
            return NativeMethods.MultilineSymbology_UsesLevel (m_native);
            }

        public unsafe LineStyleParameters GetLinestyleParams()
            {
            // The native linestyle parameters are turned into a managed LineStyleParameters by
            // Convert on every call, so each call yields a separate managed result.
            return Convert.LineStyleParamsToManaged (NativeMethods.MultilineSymbology_GetLinestyleParams (m_native));
            }


        #region DISPOSE_PATTERN

        /// <summary>
        /// Dispose(true), from the public Dispose, runs OnDispose. Dispose(false), from the
        /// finalizer, runs OnFinalize. This lets the two paths release the native object
        /// differently. The attribute allows corrupted-state exceptions raised in native cleanup to
        /// be handled within this method.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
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

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~MultilineSymbology ()
            {
            Dispose (false);
            }

        public void Dispose()
            {
            Dispose (true);
            // Suppressing finalization after Dispose(true) keeps the finalizer from releasing the
            // native object a second time.
            GC.SuppressFinalize (this);
            }

        #endregion // DISPOSE_PATTERN

        }  // MultilineSymbology

    /// <summary>
    /// Define the parameters of a multiline profile line
    /// </summary>
    /// <ingroup MultiLineGroup</ingroup>
    public partial class MultilineProfile : MultilineSymbology
        {

        /// <summary>
        /// new hides the base GetNativeP and returns the same pointer cast to the profile type. The
        /// cast is valid because the internal constructor is given a native profile pointer.
        /// </summary>
        public unsafe new Bentley.DgnPlatform.MultilineProfile* GetNativeP () { return (Bentley.DgnPlatform.MultilineProfile*) m_native; }

        /// <summary>
        /// The profile pointer is stored through the base symbology constructor, so m_native holds
        /// a profile upcast to symbology. Each profile member below casts it back before calling
        /// native code.
        /// </summary>
        internal unsafe MultilineProfile (Bentley.DgnPlatform.MultilineProfile* peer) : base((Bentley.DgnPlatform.MultilineSymbology*)peer) {}


        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineProfile.Distance</summary>
        public unsafe double       Distance
            {
            get
                {
                // Distance is read and written on the profile view of the shared pointer, so
                // symbology members and profile members act on the same native object.
                return NativeMethods.MultilineProfile_GetDistance ((Bentley.DgnPlatform.MultilineProfile*) m_native);
                }

            set
                {
                NativeMethods.MultilineProfile_SetDistance ((Bentley.DgnPlatform.MultilineProfile*) m_native, value);
                }
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineProfile.ScaleDistance</summary>
        public unsafe void ScaleDistance(double scale)
            {
            // Scaling is done in native code. The managed Distance property reads the result
            // afterwards rather than computing it.
            NativeMethods.MultilineProfile_ScaleDistance ((Bentley.DgnPlatform.MultilineProfile*) m_native, scale);
            }
        }  // MultilineProfile


/// <summary>
/// A MultilineStyle defines a symbology profile that is used for multiline elements.
/// A multiline has any number of lines that "run next to eachother" but that have
/// offsets from each other and that optionally have different symbology.
/// <para>
/// To create a MultilineStyle in a design file you must: set all the properties of the MultilineStyle, set all the properties of any MultilineProfile(s), define a default style and call Add.
/// It is important that the Default style be set before calling Add.
/// </para>
/// @ingroup MultiLineGroup
/// </summary>
    public partial class MultilineStyle : System.IDisposable
        {
        /// <summary>
        /// Native style that every member below edits in place. It is private, so only this class
        /// passes it to native code.
        /// </summary>
        private unsafe Bentley.DgnPlatform.MultilineStyle* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.GetNativeP</summary>
        public unsafe Bentley.DgnPlatform.MultilineStyle* GetNativeP () { return m_native; }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.ID</summary>
        public unsafe ElementId        ID
            {
            get
                {
                ElementId      retVal;
                // The ElementId is built by copying the native id into its single field.
                retVal.m_elementId = NativeMethods.MultilineStyle_GetId (m_native);
                return retVal;
                }
            }


        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.FillColor</summary>
        public unsafe uint       FillColor
            {
            get
                {
                return NativeMethods.MultilineStyle_GetFillColor (m_native);
                }

            set
                {
                NativeMethods.MultilineStyle_SetFillColor (m_native, value);
                }
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.Filled</summary>
        public unsafe bool      Filled
            {
            [return: MarshalAsAttribute (UnmanagedType.U1)]
            get
                {
                return NativeMethods.MultilineStyle_GetFilled (m_native);
                }

            [param: MarshalAsAttribute (UnmanagedType.U1)]
            set
                {
                NativeMethods.MultilineStyle_SetFilled (m_native, value);
                }
            }

    /// <summary>
    /// __PUBLISH_EXTRACT_MultilineStyle.ProfileLineCount__NOTYPE__ReadOnly__ReadOnly</summary>
    public unsafe uint       ProfileLineCount
            {
            get
                {
                return NativeMethods.MultilineStyle_GetProfileLineCount (m_native);
                }
            }


        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.OriginAngle</summary>
        public unsafe double       OriginAngle
            {
            get
                {
                return NativeMethods.MultilineStyle_GetOriginAngle (m_native);
                }

            set
                {
                NativeMethods.MultilineStyle_SetOriginAngle (m_native, value);
                }
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.EndAngle</summary>
        public unsafe double       EndAngle
            {
            get
                {
                return NativeMethods.MultilineStyle_GetEndAngle (m_native);
                }

            set
                {
                NativeMethods.MultilineStyle_SetEndAngle (m_native, value);
                }
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.ReplaceSettings</summary>
        public static unsafe BentleyStatus ReplaceSettings (MultilineStyle settings, DgnFile file)
            {
            // Only settings is null-checked. file is dereferenced through GetDgnFileP, so a null
            // file fails in managed code with NullReferenceException before native code is
            // reached.
            StatusHandler.VerifyNotNull (settings, "settings");

            Bentley.DgnPlatform.MultilineStyle* settingsP = settings.m_native;
            Bentley.DgnPlatform.DgnFile* fileP = file.GetDgnFileP ();

            Bentley.DgnPlatformNET.BentleyStatus retVal = NativeMethods.MultilineStyle_ReplaceSettings (settingsP, fileP);
            // Both arguments are kept alive until the native replacement returns, because each
            // one's pointer was taken before the call.
            GC.KeepAlive (settings);
            GC.KeepAlive (file);

            return (BentleyStatus) retVal;
            }


        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.Add</summary>
        public unsafe BentleyStatus Add (DgnFile file)
            {
            // Passing true lets a null file through as a null native pointer instead of throwing
            // here. The native Add decides what that means, and its status is returned.
            Bentley.DgnPlatform.DgnFile* fileP = DgnFile.GetNativeDgnFileP (file, true);

            Bentley.DgnPlatformNET.BentleyStatus retVal = NativeMethods.MultilineStyle_Add (m_native, fileP);
            GC.KeepAlive (file);

            return (BentleyStatus) retVal;
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.CopyValues</summary>
        public unsafe void CopyValues(MultilineStyle style)
            {
            // Copies style's values into this style natively. A null style is rejected first, and
            // style stays alive until the copy ends.
            StatusHandler.VerifyNotNull (style, "style");
            NativeMethods.MultilineStyle_CopyValues (m_native, style.m_native);
            GC.KeepAlive (style);
            }


        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.GetFile</summary>
        public unsafe DgnFile GetFile()
            {
            // The native file pointer that owns this style is converted by Convert into a managed
            // DgnFile.
            return Convert.DgnFileToManaged (NativeMethods.MultilineStyle_GetFile (m_native));
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.Scale</summary>
        public unsafe void Scale(double scale)
            {
            // Scales the whole style in native code with one factor, whereas
            // MultilineProfile.ScaleDistance scales a single profile.
            NativeMethods.MultilineStyle_Scale (m_native, scale);
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.ReplaceProfile</summary>
        public unsafe BentleyStatus ReplaceProfile(MultilineProfile profile, uint profileNum)
            {
            // A null profile is rejected before its symbology pointer is cast to the profile type.
            // profileNum is not range-checked here, so native code handles any bounds check and
            // its status is returned.
            StatusHandler.VerifyNotNull (profile, "profile");
            Bentley.DgnPlatform.MultilineProfile* profileP = (Bentley.DgnPlatform.MultilineProfile*) profile.m_native;

            Bentley.DgnPlatformNET.BentleyStatus retVal = NativeMethods.MultilineStyle_ReplaceProfile (m_native, profileP, profileNum);
            GC.KeepAlive (profile);

            return (BentleyStatus) retVal;
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.InsertProfile</summary>
        public unsafe BentleyStatus InsertProfile(MultilineProfile profile, uint profileNum)
            {
            // Inserts rather than replaces at profileNum. The null check, the cast and the index
            // handling are the same as in ReplaceProfile.
            StatusHandler.VerifyNotNull (profile, "profile");
            Bentley.DgnPlatform.MultilineProfile* profileP = (Bentley.DgnPlatform.MultilineProfile*) profile.m_native;

            Bentley.DgnPlatformNET.BentleyStatus retVal = NativeMethods.MultilineStyle_InsertProfile (m_native, profileP, profileNum);
            GC.KeepAlive (profile);

            return (BentleyStatus) retVal;
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.RemoveProfile</summary>
        public unsafe BentleyStatus RemoveProfile(uint profileNum)
            {
            // No managed check on profileNum; the native status for the index is returned as it
            // is.
            return (BentleyStatus) NativeMethods.MultilineStyle_RemoveProfile (m_native, profileNum);
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.ClearProfiles</summary>
        public unsafe void ClearProfiles()
            {
            // Clears the profile list in native code; no status is returned.
            NativeMethods.MultilineStyle_ClearProfiles (m_native);
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.SetOriginCap</summary>
        public unsafe void SetOriginCap(MultilineSymbology symbology)
            {
            // The parameter is the base symbology type, so a MultilineProfile is accepted too. A
            // null symbology is rejected, and the argument stays alive until the native cap setter
            // returns.
            StatusHandler.VerifyNotNull (symbology, "symbology");
            NativeMethods.MultilineStyle_SetOriginCap (m_native, symbology.m_native);
            GC.KeepAlive (symbology);
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.SetEndCap</summary>
        public unsafe void SetEndCap(MultilineSymbology symbology)
            {
            // Same null check and lifetime rule as SetOriginCap, applied to the end cap.
            StatusHandler.VerifyNotNull (symbology, "symbology");
            NativeMethods.MultilineStyle_SetEndCap (m_native, symbology.m_native);
            GC.KeepAlive (symbology);
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyle.SetMidCap</summary>
        public unsafe void SetMidCap(MultilineSymbology symbology)
            {
            // Same null check and lifetime rule as SetOriginCap, applied to the cap between
            // segments.
            StatusHandler.VerifyNotNull (symbology, "symbology");
            NativeMethods.MultilineStyle_SetMidCap (m_native, symbology.m_native);
            GC.KeepAlive (symbology);
            }


        #region DISPOSE_PATTERN
        /// <summary>
        /// Same split as the symbology class: OnDispose for explicit disposal, OnFinalize from the
        /// finalizer.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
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

        ~MultilineStyle ()
            {
            Dispose (false);
            }

        public void Dispose()
            {
            Dispose (true);
            // Keeps the finalizer from running after explicit disposal.
            GC.SuppressFinalize (this);
            }

        #endregion // DISPOSE_PATTERN

        }  // MultilineStyle


    /// <summary>
    /// Enumerates the MultilineStyles in a given DgnFile.
    /// Use this instead of Foreach.
    /// </summary>
    public partial class MultilineStyleEnumerator : IEnumerator<MultilineStyle>
        {
        /// <summary>
        /// File whose styles are enumerated. It is stored at construction and never replaced.
        /// </summary>
        private DgnFile                 m_designFile;
        /// <summary>
        /// Native enumeration state. FreeUnmanaged releases it from Reset and from both disposal
        /// paths.
        /// </summary>
        private unsafe MultilineStyleEnumeratorImpl*             m_native;
        /// <summary>
        /// Cached style returned by both Current properties. It is refreshed on every MoveNext and
        /// cleared by Reset.
        /// </summary>
        private MultilineStyle                  m_currentMember;

        private void SetCurrentMember ()
            {
            // Caching here means reading Current repeatedly does not call into native code.
            m_currentMember = GetMember();
            }

        /// <summary>
        /// Only the file is stored. The native state is not set up in this constructor.
        /// </summary>
        internal MultilineStyleEnumerator (DgnFile designFile)
            {
            m_designFile = designFile;
            }

        [return: MarshalAsAttribute (UnmanagedType.U1)]
        public virtual bool MoveNext()
            {
            // SetCurrentMember runs even when MoveNextInternal returns false. After the final
            // MoveNext, Current holds whatever GetMember yields at that point, not the last style.
            bool retVal = MoveNextInternal();
            SetCurrentMember ();
            return retVal;
            }


        /// <summary>
        /// Reset the enumerator. Resets it to the initial point before the first item.
        /// </summary>
        public virtual void Reset()
            {
            // Current is cleared and the native state is freed together, so Current stays null
            // until the next MoveNext.
            m_currentMember = null;
            FreeUnmanaged ();
            }


        object IEnumerator.Current
            {
            get
                {
                // The non-generic Current returns the same cached style as the generic one.
                return m_currentMember;
                }
            }


        public virtual MultilineStyle Current
            {
            get
                {
                return m_currentMember;
                }
            }


        /// <summary>
        /// Finalization only frees native state and does not touch m_currentMember.
        /// </summary>
        private void OnFinalize ()
            {
            FreeUnmanaged ();
            }

        #region DISPOSE_PATTERN
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // Both branches end in FreeUnmanaged, either directly or through OnFinalize, so
            // explicit disposal and finalization release the same native state.
            if (disposing)
                {
                FreeUnmanaged ();
                }
            else
                {
                OnFinalize ();
                }
            }

        ~MultilineStyleEnumerator ()
            {
            Dispose (false);
            }

        public void Dispose()
            {
            Dispose (true);
            // Stops the finalizer from calling FreeUnmanaged again after Dispose.
            GC.SuppressFinalize (this);
            }
        #endregion DISPOSE_PATTERN
        }


    /// <summary>
    /// This collection enumerates the Multiline styles in a DgnFile
    /// </summary>
    public class MultilineStyleCollection : IEnumerable<MultilineStyle>
        {
        /// <summary>
        /// File handed to each enumerator this collection creates.
        /// </summary>
        private DgnFile                     m_designFile;

        internal MultilineStyleCollection (DgnFile designFile)
            {
            m_designFile = designFile;
            }

        /// <summary>
        /// Returns the generic enumerator typed as the non-generic interface. It serves the
        /// explicit IEnumerable implementation below.
        /// </summary>
        public virtual IEnumerator RawGetEnumerator ()
            {
            return GetEnumerator ();
            }

        IEnumerator IEnumerable.GetEnumerator()
            {
            return    RawGetEnumerator ();
            }


        /// <summary>
        /// __PUBLISH_EXTRACT_MultilineStyleCollection.GenericGetEnumerator</summary>
        public virtual IEnumerator<MultilineStyle> GetEnumerator()
            {
            // Each call builds a new enumerator over the same file, so separate foreach loops do
            // not share a position.
            return new MultilineStyleEnumerator (m_designFile);
            }
        }

    /// <summary>
    /// A set of elements to modify graphically.
    /// </summary>
    public partial class ElementAgenda : System.IDisposable
        {
        private unsafe ReleaseMarshaller* m_marshaller;
        private unsafe Bentley.DgnPlatform.ElementAgenda* m_native;

        /// <summary>
        /// When managed is null and allowNull is true, a null native pointer is returned for
        /// optional arguments. Otherwise the agenda's own pointer is returned.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.ElementAgenda* GetNativeElementAgendaP (ElementAgenda managed, [MarshalAs (UnmanagedType.U1)] bool allowNull)
            {
            if (null == managed)
                {
                if (allowNull)
                    {
                    return null;
                    }
                }

            return managed.m_native;
            }

        internal unsafe Bentley.DgnPlatform.ElementAgenda* GetElementAgendaP()
            {
            return m_native;
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_ElementAgenda.Source</summary>
        public unsafe ModifyElementSource Source
            {
            get
                {
                return  (ModifyElementSource) NativeMethods.ElementAgenda_GetSource (m_native);
                }

            set
                {
                // The managed and native ModifyElementSource enums are converted by a plain cast
                // in both directions.
                NativeMethods.ElementAgenda_SetSource (m_native, (Bentley.DgnPlatform.ModifyElementSource) value);
                }
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_ElementAgenda.SetCapacity</summary>
        public unsafe void SetCapacity(int nEntries)
            {
            // nEntries is passed to native code unchecked.
            NativeMethods.ElementAgenda_SetCapacity (m_native, nEntries);
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_ElementAgenda.InsertPath_1</summary>
        public unsafe Bentley.DgnPlatformNET.Elements.Element InsertPath
            (
            DisplayPath path,
            [MarshalAs (UnmanagedType.U1)] bool                 doGroups,
            [MarshalAs (UnmanagedType.U1)] bool                 groupLockState,
            [MarshalAs (UnmanagedType.U1)] bool                 allowLocked
            )
            {
            // true lets a null path through as a null native pointer.
            Bentley.DgnPlatform.DisplayPath* pathP = DisplayPath.GetNativeDisplayPathP (path, true);

            // The three flags are passed unchanged. The native call returns an edit handle for the
            // inserted entry.
            Bentley.DgnPlatform.EditElementHandle* retVal = NativeMethods.ElementAgenda_InsertPath (m_native, pathP, doGroups, groupLockState, allowLocked);
            GC.KeepAlive (path);

            // The native edit handle is converted into a managed Element by Convert.
            return Convert.ElementToManaged (retVal);
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_ElementAgenda.BuildFromViewport</summary>
        public unsafe void BuildFromViewport(Viewport viewPort)
            {
            // Unlike InsertPath, false is passed for the viewport, so no null is accepted on the
            // caller's behalf.
            Bentley.DgnPlatform.Viewport* viewPortP = Viewport.GetNativeViewportP (viewPort, false);
            NativeMethods.ElementAgenda_BuildFromViewport (m_native, viewPortP);
            GC.KeepAlive (viewPort);
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_ElementAgenda.CreateFromNative</summary>
        public static unsafe ElementAgenda CreateFromNative(System.IntPtr nativeElementAgendaP)
            {
            // The IntPtr is reinterpreted as a typed native agenda pointer and wrapped in a new
            // managed agenda. Nothing here checks that it really points to one.
            return new ElementAgenda ((Bentley.DgnPlatform.ElementAgenda*) ((void*)nativeElementAgendaP));
            }

        /// <summary>
        /// __PUBLISH_EXTRACT_ElementAgenda.GetNativeRawPointer</summary>
        public unsafe System.IntPtr GetNativeRawPointer ()
            {
            // Returns the pointer CreateFromNative accepts, so an agenda can be handed across as
            // an IntPtr and wrapped again.
            System.IntPtr native_ptr = new System.IntPtr((void*)m_native);
            return native_ptr;
            }

        #region DISPOSE_PATTERN
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // Explicit disposal runs OnDispose and finalization runs OnFinalize, as in the other
            // wrappers.
            if (disposing)
                {
                OnDispose ();
                }
            else
                {
                OnFinalize ();
                }
            }

        ~ElementAgenda ()
            {
            Dispose (false);
            }

        public void Dispose()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }
        #endregion DISPOSE_PATTERN
        }


    /// <summary>
    /// Wraps a native drawer pointer that is set once by the internal constructor and used by the
    /// single drawing method.
    /// </summary>
    public class IDrawElementAgenda
        {
        private unsafe Bentley.DgnPlatform.IDrawElementAgenda* m_native;
        internal unsafe IDrawElementAgenda (Bentley.DgnPlatform.IDrawElementAgenda* peer)
            {
            m_native = peer;
            }

        public unsafe void DrawElementAgenda(ElementAgenda agenda, DgnDrawMode drawMode, DrawPurpose purpose)
            {
            // false is passed for agenda, so no null is accepted on the caller's behalf. The mode
            // and purpose enums are cast to their native counterparts.
            Bentley.DgnPlatform.ElementAgenda* agendaP = ElementAgenda.GetNativeElementAgendaP (agenda, false);
            NativeMethods.IDrawElementAgenda_DrawElementAgenda (m_native, agendaP, (Bentley.DgnPlatform.DgnDrawMode) drawMode, (Bentley.DgnPlatform.DrawPurpose) purpose);
            GC.KeepAlive (agenda);
            }
        }


    /// <summary>
    /// __PUBLISH_EXTRACT_ModelElementsEnumerator</summary>
public partial class ModelElementsEnumerator : IEnumerator<Bentley.DgnPlatformNET.Elements.Element>
    {
    /// <summary>
    /// Managed buffer that the constructor sizes to hold a native list iterator in place.
    /// </summary>
    private byte[]                              m_native;
    private unsafe Bentley.DgnPlatform.PersistentElementRefList*           m_currentElements;
    private unsafe Bentley.DgnPlatform.PersistentElementRefList*           m_controlElements;
    private unsafe Bentley.DgnPlatform.PersistentElementRefList*           m_graphicElements;
    private unsafe Bentley.DgnPlatform.PersistentElementRef*               m_current;
    /// <summary>
    /// Cleared by Reset, which touches no other field.
    /// </summary>
    private bool                                m_haveFirst;

    internal unsafe ModelElementsEnumerator
        (
        Bentley.DgnPlatform.PersistentElementRefList*                       controlElements,
        Bentley.DgnPlatform.PersistentElementRefList*                       graphicElements
        )
        {
        // Stores the two lists that the collection supplies. A control and a graphic list can both
        // be present, as GetElements passes them.
        m_controlElements = controlElements;
        m_graphicElements = graphicElements;

        /* Size = sizeof (PersistentElementRefList::Iterator) */
        m_native = new byte [24];
        }

    /// <summary>
    /// Only m_haveFirst is cleared. The iterator buffer and the list and element pointers keep
    /// their values.
    /// </summary>
    public virtual void Reset()
        {
        m_haveFirst = false;
        }


    object IEnumerator.Current
        {
        get
            {
            // GetMember is called on every access rather than cached, unlike
            // MultilineStyleEnumerator.
            return GetMember();
            }
        }

    public virtual Elements.Element Current
        {
        get
            {
            // Same uncached lookup as the non-generic Current.
            return GetMember();
            }
        }


    #region DISPOSE_PATTERN
    /// <summary>
    /// Nothing is released here. The lists were passed in from outside, and the buffer is a managed
    /// array that the GC collects.
    /// </summary>
    protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

    public void Dispose()
        {
        Dispose (true);
        // No finalizer is declared in this class, so SuppressFinalize has no finalizer of its own
        // to cancel here.
        GC.SuppressFinalize (this);
        }
        #endregion DISPOSE_PATTERN
    }


/// <summary>
/// Collection object for model elements.
/// </summary>
public class ModelElementsCollection : IEnumerable<Bentley.DgnPlatformNET.Elements.Element>
    {
    /// <summary>
    /// Model the lists came from. GetDgnModel returns it, but it is not passed to the enumerators.
    /// </summary>
    private DgnModel    m_dgnModel;
    private unsafe Bentley.DgnPlatform.PersistentElementRefList*          m_controlElements;
    private unsafe Bentley.DgnPlatform.PersistentElementRefList*          m_graphicElements;

    /// <summary>
    /// Either list pointer may stand alone. GetControlElements and GetGraphicElements each produce
    /// one list, while GetElements supplies both.
    /// </summary>
    internal unsafe ModelElementsCollection
            (
            DgnModel               dgnModel,
            Bentley.DgnPlatform.PersistentElementRefList*           controlElements,
            Bentley.DgnPlatform.PersistentElementRefList*           graphicElements
            )
        {
        m_dgnModel = dgnModel;
        m_controlElements = controlElements;
        m_graphicElements = graphicElements;
        }

    /// <summary>
    /// ____PUBLISH_EXTRACT_ModelElementsCollection.GetDgnModel_1</summary>
    public DgnModel GetDgnModel()
        {
        return m_dgnModel;
        }

    public virtual IEnumerator RawGetEnumerator()
        {
        return GetEnumerator();
        }

    IEnumerator IEnumerable.GetEnumerator()
        {
        return RawGetEnumerator();
        }

      /// <summary>
    /// __PUBLISH_EXTRACT_ModelElementsCollection.GenericGetEnumerator_1</summary>
    public virtual unsafe IEnumerator<Bentley.DgnPlatformNET.Elements.Element> GetEnumerator()
        {
        // Every enumerator receives the same two list pointers, so several can run over the same
        // lists independently.
        return new ModelElementsEnumerator (m_controlElements, m_graphicElements);
        }
    }

    /// <summary>
    /// read only collection of DgnAttachments
    /// </summary>
    [System.Reflection.DefaultMemberAttribute ("Item")] // So language will correctly see this as indexer
    public class ReferencedByCollection : System.Collections.ObjectModel.ReadOnlyCollection<DgnAttachment>
    {
        /// <summary>
        /// ReadOnlyCollection wraps the given list without copying it, so later changes to that
        /// list show through. The DefaultMember attribute exposes Item as the indexer.
        /// </summary>
        internal ReferencedByCollection(IList<DgnAttachment> attachments) : base(attachments) {}
    };


/// <summary>
/// Provides thumbnail information for a DgnModel (view).
/// </summary>
public partial class ModelThumbnail : System.IDisposable
    {
    private unsafe Bentley.DgnPlatform.ModelThumbnail*    m_native;
    private unsafe ReleaseMarshaller* m_marshaller;

    /// <summary>
    /// Internal access to the native thumbnail whose format and size the properties below read.
    /// </summary>
    internal unsafe Bentley.DgnPlatform.ModelThumbnail* GetNativeP() {return m_native;}

    /// <summary>
    /// __PUBLISH_EXTRACT_ModelThumbnail.Format</summary>
    public unsafe ThumbnailFormat    Format
        {
        get
            {
            // Format, Height and Width are read-only and read directly from native code on every
            // access.
            return  (ThumbnailFormat) NativeMethods.ModelThumbnail_GetFormat (m_native);
            }
        }

    /// <summary>
    /// __PUBLISH_EXTRACT_ModelThumbnail.Height</summary>
    public unsafe uint       Height
        {
        get
            {
            return NativeMethods.ModelThumbnail_GetHeight (m_native);
            }
        }

    /// <summary>
    /// __PUBLISH_EXTRACT_ModelThumbnail.Width</summary>
    public unsafe uint       Width
        {
        get
            {
            return NativeMethods.ModelThumbnail_GetWidth (m_native);
            }
        }


    #region DISPOSE_PATTERN

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        if (disposing)
            {
            // Explicit disposal runs OnDispose and finalization runs OnFinalize, as in the other
            // wrappers.
            OnDispose ();
            }
        else
            {
            OnFinalize ();
            }
        }

    ~ModelThumbnail ()
        {
        Dispose (false);
        }

    public void Dispose()
        {
        Dispose (true);
        GC.SuppressFinalize (this);
        }
    #endregion DISPOSE_PATTERN
    }


/// <summary>
/// Provides information for a DgnModel (view).
/// </summary>
public partial class DgnModel : DgnModelRef
    {
    /// <summary>
    /// Set false by AppDataCleanup. GetDgnModelP checks it before handing out the native pointer.
    /// </summary>
    private bool            m_objectIsValid;

    private unsafe Bentley.DgnPlatform.DgnModel*       m_native;
    private unsafe DgnModelMapAppData* m_appData;
       private bool m_isOwner;
    /// <summary>
    /// Application data table. It stays null until the first SetApplicationData call, and its
    /// contents belong only to this managed instance.
    /// </summary>
    private System.Collections.Hashtable m_applicationData;

    /// <summary>
    /// A null model returns null only when allowNull is true and throws ArgumentNullException
    /// otherwise. This static path returns m_native without checking m_objectIsValid.
    /// </summary>
    internal static unsafe Bentley.DgnPlatform.DgnModel* GetNativeDgnModelP (DgnModel model, [MarshalAs (UnmanagedType.U1)] bool allowNull)
        {
        if (null == model)
            {
            if (allowNull)
                {
                return null;
                }
            else
                {
                // ThrowingPolicy.Apply receives the exception before it is thrown and supplies
                // what is actually thrown.
                throw Bentley.Exceptions.ThrowingPolicy.Apply (new System.ArgumentNullException ("model"));
                }
            }

        return model.m_native;
        }

    /// <summary>
    /// Every public member that needs the native model goes through this check. After
    /// AppDataCleanup, each such member throws DgnPlatformNetException instead of using a stale
    /// pointer.
    /// </summary>
    internal unsafe Bentley.DgnPlatform.DgnModel* GetDgnModelP ()
        {
        if (false == m_objectIsValid)
            {
            throw Bentley.Exceptions.ThrowingPolicy.Apply (new DgnPlatformNetException ("Invalid DgnModel"));
            }

        return m_native;
        }


    [return: MarshalAs (UnmanagedType.U1)]
    internal bool            IsValid ()
        {
        return m_objectIsValid;
        }

    internal override unsafe Bentley.DgnPlatform.DgnModelRef* GetNativeDgnModelRefP ()
        {
        // The model-ref view of this model also passes the validity check.
        return (Bentley.DgnPlatform.DgnModelRef*) GetDgnModelP ();
        }


    /// <summary>
    /// Returns the wrapper FindManagedDgnModel finds, so repeated lookups of an already wrapped
    /// model give the same instance and its application data. Only when none is found is a new
    /// wrapper built, with false as its second argument.
    /// </summary>
    internal static unsafe DgnModel GetManagedDgnModel (Bentley.DgnPlatform.DgnModel* nativeDgnModel)
        {
        DgnModel  foundModel = FindManagedDgnModel (nativeDgnModel);
        if (null != foundModel)
            {
            return foundModel;
            }

        return new DgnModel (nativeDgnModel, false);
        }

    internal void AppDataCleanup ()
        {
        // Only the flag changes. m_native keeps its value, but GetDgnModelP refuses to return it
        // from now on.
        m_objectIsValid = false;
        }


    /// <summary>
    /// __PUBLISH_EXTRACT_DgnModel.IsDictionaryModel</summary>
    public unsafe bool              IsDictionaryModel
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return NativeMethods.DgnModel_IsDictionaryModel (GetDgnModelP ());
            }
        }


    /// <summary>
    /// __PUBLISH_EXTRACT_DgnModel.ModelName</summary>
    public unsafe string          ModelName
        {
        get
            {
            // The native name is converted to a managed string by Convert on each read.
            return Convert.ToManaged (NativeMethods.DgnModel_GetModelName (GetDgnModelP ()));
            }

        }


    /// <summary>
    /// __PUBLISH_EXTRACT_DgnModel.IsReadOnly_1</summary>
    public unsafe bool              IsReadOnly
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return NativeMethods.DgnModel_IsReadOnly (GetDgnModelP ());
            }
        }


    /// <summary>
    /// Fill the specified sections of the model, loading elements if necessary.
    /// </summary>
    public unsafe StatusInt FillSections(DgnModelSections sectionsToFill)
        {
        StatusInt    retVal;

        Bentley.DgnPlatform.DgnModel* thisP = GetDgnModelP ();
        // The native fill receives null as its third argument. Its status is copied into the
        // StatusInt field.
        retVal.m_status = NativeMethods.DgnModel_FillSections (thisP, (Bentley.DgnPlatform.DgnModelSections) sectionsToFill, null);

        return retVal;
        }


    /// <summary>
    /// Mark the elements which would be held in the given ModelSections as
    /// no longer loaded. Optionally deallocate the storage for them.
    /// </summary>
    public unsafe void Empty([MarshalAs (UnmanagedType.U1)] bool evenIfDirty, [MarshalAs (UnmanagedType.U1)] bool andFree)
        {
        // Both flags are passed to native code unchanged.
        NativeMethods.DgnModel_Empty (GetDgnModelP (), evenIfDirty, andFree);
        }


    /// <summary>
    /// Determine whether the given sections of the DgnModel are filled (loaded) or not.
    /// </summary>
    public unsafe DgnModelSections IsFilled(DgnModelSections sections)
        {
        // The result is a DgnModelSections value from native code, so it can name only part of the
        // requested sections.
        return  (DgnModelSections) NativeMethods.DgnModel_IsFilled (GetDgnModelP (), (Bentley.DgnPlatform.DgnModelSections) sections);
        }


    /// <summary>
    /// Get the number of elements that would be held in the given ModelSections
    /// </summary>
    public unsafe uint GetElementCount(DgnModelSections sections)
        {
        // The count is native; the sections are not filled first.
        return NativeMethods.DgnModel_GetElementCount (GetDgnModelP (), (Bentley.DgnPlatform.DgnModelSections) sections);
        }


    /// <summary>
    /// Get the list of control elements for this model
    /// </summary>
    public unsafe ModelElementsCollection GetControlElements()
        {
        Bentley.DgnPlatform.PersistentElementRefList* retVal = NativeMethods.DgnModel_GetControlElements (GetDgnModelP ());
        // Wraps just the control list. The graphic list slot of the collection stays unset by this
        // path.
        return Convert.PersistentElementRefListToManaged (this, retVal);
        }


    /// <summary>
    /// Get the list of graphic elements for this model
    /// </summary>
    public unsafe ModelElementsCollection GetGraphicElements()
        {
        Bentley.DgnPlatform.PersistentElementRefList* retVal = NativeMethods.DgnModel_GetGraphicElements (GetDgnModelP ());
        // Wraps just the graphic list, the counterpart of GetControlElements.
        return Convert.PersistentElementRefListToManaged (this, retVal);
        }

    /// <summary>
    /// Get a list of all elements in the model
    /// </summary>
    public unsafe ModelElementsCollection GetElements()
        {
        Bentley.DgnPlatform.DgnModel* thisP = GetDgnModelP ();
        // Both lists are fetched from the same validated pointer, so enumeration covers control
        // and graphic elements in one collection.
        Bentley.DgnPlatform.PersistentElementRefList* controlElements = NativeMethods.DgnModel_GetControlElements (thisP);
        Bentley.DgnPlatform.PersistentElementRefList* graphicElements = NativeMethods.DgnModel_GetGraphicElements (thisP);

        return Convert.PersistentElementRefListToManaged (this, controlElements, graphicElements);
        }


    /// <summary>
    /// Increment the reference count.
    /// </summary>
    public unsafe int AddRef()
        {
        // The returned int is the native result of the increment.
        return NativeMethods.DgnModel_AddRef (GetDgnModelP ());
        }

    /// <summary>
    /// Decrement the reference count and, if it reaches zero, free the DgnModel instance.
    /// </summary>
    public unsafe int Release()
        {
        // A validated pointer is required, so Release throws after AppDataCleanup, like every
        // other member here.
        return NativeMethods.DgnModel_Release (GetDgnModelP ());
        }


    /// <summary>
    /// Get an element from the model by its ElementId
    /// </summary>
    public unsafe Bentley.DgnPlatformNET.Elements.Element FindElementById (ElementId id)
        {
        // The id is unwrapped to its native value, and the element reference found is converted by
        // Convert.
        return Convert.PersistentElementRefToManaged (NativeMethods.DgnModel_FindElementById (GetDgnModelP (), id.m_elementId));
        }


    /// <summary>
    /// Get the model's unique ID
    /// </summary>
    public unsafe ModelId    GetModelId()
        {
        ModelId        retVal;
        retVal.m_modelId = NativeMethods.DgnModel_GetModelId (GetDgnModelP ());
        return retVal;
        }


    /// <summary>
    /// Update the information about this model. The expectation is that this DgnModel already comes from the modelInfoCPtr's DgnFile.
    /// </summary>
    public unsafe DgnModelStatus SetModelInfo (ModelInfo modelInfo)
        {
        // A null modelInfo is rejected here. GetNativeModelInfoP is still called with false, so
        // null is not allowed there either.
        StatusHandler.VerifyNotNull (modelInfo, "modelInfo");

        Bentley.DgnPlatform.DgnModel* thisP = GetDgnModelP ();
        Bentley.DgnPlatform.ModelInfo* modelInfoP = ModelInfo.GetNativeModelInfoP (modelInfo, false);
        Bentley.DgnPlatform.DgnModelStatus retVal = NativeMethods.DgnModel_SetModelInfo (thisP, modelInfoP);
        // modelInfo stays alive until the native update returns.
        GC.KeepAlive (modelInfo);

        return (DgnModelStatus) retVal;
        }


    /// <summary>
    /// Performs a immediate update of the current model information.
    /// </summary>
    public unsafe StatusInt    SaveModelSettings()
        {
        StatusInt    retVal;

        Bentley.DgnPlatform.DgnModel* thisP = GetDgnModelP ();
        // The native save status is copied into the StatusInt field.
        retVal.m_status = NativeMethods.DgnModel_SaveModelSettings (thisP);

        return retVal;
        }


    /// <summary>
    /// In 3D models, return the ElementId at which control elements start.
    /// </summary>
    public unsafe uint       GetControlElementStart()
        {
        // The start value is a raw unsigned number from native code.
        return NativeMethods.DgnModel_GetControlElementStart (GetDgnModelP ());
        }


    /// <summary>
    /// In 3D models, return the ElementId at which graphic elements start. All elements above or equal to this value are graphic elements.
    /// </summary>
    public unsafe uint       GetGraphicElementStart()
        {
        return NativeMethods.DgnModel_GetGraphicElementStart (GetDgnModelP ());
        }


    /// <summary>
    /// Get the DgnAttachment structures which reference this DgnModel
    /// </summary>
    public unsafe ReferencedByCollection GetReferencedBy()
        {
        // The native attachment array is converted into a read-only ReferencedByCollection.
        return Convert.ReferencedByArrayToManaged (NativeMethods.DgnModel_GetReferencedBy (GetDgnModelP ()));
        }

    /// <summary>
    /// __PUBLISH_EXTRACT_DSGNMODEL_FILELEVEL.SET_APPLICATION_DATA</summary>
    public void SetApplicationData (object key, object applicationData)
        {
        // Removing the key first turns Add into replace. Without it, Hashtable.Add would throw
        // ArgumentException on a duplicate key. For example, setting key k to A and then to B
        // leaves B. Hashtable rejects a null key with ArgumentNullException.
        if (null != m_applicationData)
            {
            m_applicationData.Remove (key);
            }

        // The table is created on first use. On the first call the Remove above is skipped because
        // there is nothing to remove.
        if (null == m_applicationData)
            m_applicationData = new System.Collections.Hashtable ();

        m_applicationData.Add (key, applicationData);
        }

    /// <summary>
    /// __PUBLISH_EXTRACT_DSGNMODEL_FILELEVEL.REMOVE_APPLICATION_DATA</summary>
    public void RemoveApplicationData (object key)
        {
        // No-op when nothing was ever stored. Hashtable.Remove ignores a missing key.
        if (null != m_applicationData)
            m_applicationData.Remove (key);
        }

    /// <summary>
    /// __PUBLISH_EXTRACT_DSGNMODEL_FILELEVEL.FIND_APPLICATION_DATA</summary>
    public object FindApplicationData (object key)
        {
        // Returns null when nothing was ever stored. The indexer also returns null for a missing
        // key, so null cannot tell a missing key from a stored null.
        if (null == m_applicationData)
            return null;

        return m_applicationData[key];
        }
    }

}
