using Bentley.DgnPlatformNET.FileIO;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// A .NET wrapper for the <c>DgnModelRef</c> class.
    /// </summary>
    public abstract class DgnModelRef
        {
        //  So that we can get the peer at the right offset
        internal abstract unsafe Bentley.DgnPlatform.DgnModelRef* GetNativeDgnModelRefP();

        //  Only called by C++
        protected DgnModelRef()
            {
            }

        /// <summary>
        /// Resolves a managed model ref to its native pointer, with null accepted only when the
        /// caller explicitly permits it.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.DgnModelRef* GetNativeDgnModelRefP(DgnModelRef managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            if (null == managed)
                {
                if (allowNull)
                    return null;
                // ThrowingPolicy decides how the ArgumentNullException is raised; the name "model"
                // is used whatever the caller's parameter was called.
                throw ThrowingPolicy.Apply(new ArgumentNullException("model"));
                }

            // Each subclass exposes its own native pointer at the correct offset, which is why the
            // instance accessor is abstract.
            return managed.GetNativeDgnModelRefP();
            }

        /// <summary>
        /// Returns whether this model is a DgnAttachment.
        /// </summary>
        public unsafe bool IsDgnAttachment
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return (bool)Module1.gnn(GetNativeDgnModelRefP()); }
            }

        /// <summary>
        /// Returns whether this model is a DgnAttachment and is directly referenced by the file that contains it.
        /// </summary>
        public unsafe bool IsDirectDgnAttachment
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return (bool)Module1.gnl(GetNativeDgnModelRefP()); }
            }

        /// <summary>
        /// Returns whether this is a nested DgnAttachment.
        /// </summary>
        public unsafe bool IsNestedDgnAttachment
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return (bool)Module1.gnm(GetNativeDgnModelRefP()); }
            }

        /// <summary>
        /// Returns whether this model is a DgnAttachment with "DWG Style Attachment" set to true.
        /// </summary>
        public unsafe bool IsDwgStyleAttachment
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return (bool)Module1.gnk(GetNativeDgnModelRefP()); }
            }

        /// <summary>
        /// Returns whether this model is the default model of its DgnFile.
        /// </summary>
        public unsafe bool IsDefault
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return (bool)Module1.gnj(GetNativeDgnModelRefP()); }
            }

        /// <summary>
        /// Returns the type of model ref. Use this to determine the dynamic type of this object.
        /// </summary>
        public unsafe DgnModelRefType ModelRefType
            {
            // Casts the native value straight to the managed enum, so the numeric values of the
            // two enums must stay in step.
            get { return (DgnModelRefType)Module1.gni(GetNativeDgnModelRefP()); }
            }

        /// <summary>
        /// Returns whether the model stores 3d coordinates.
        /// </summary>
        public unsafe bool Is3d
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return ((bool)Module1.fcw(GetNativeDgnModelRefP())); }
            }

        /// <summary>
        /// Returns whether to treat the model as 3d for viewing / snapping purposes.
        /// </summary>
        public unsafe bool TreatAs3d
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return (bool)Module1.gnh(GetNativeDgnModelRefP()); }
            }

        /// <summary>
        /// Returns whether this is a normal DgnModel or a sheet DgnModel.
        /// </summary>
        public unsafe DgnModelType ModelType
            {
            get { return (DgnModelType)Module1.fcx(GetNativeDgnModelRefP()); }
            }

        /// <summary>
        /// Collection of DgnAttachments directly referenced by this object.
        /// </summary>
        public DgnAttachmentCollection GetDgnAttachments()
            {
            // A fresh collection is built on every call and reads from this model ref, so it sees
            // current attachments, not a snapshot.
            return new DgnAttachmentCollection(this);
            }

        /// <summary>
        /// Finds a DgnAttachment that is directly referenced by this object
        /// and that has the specified element ID.
        /// </summary>
        /// <param name="attachmentID">
        /// Element ID in this model ref's control file that owns the attachment.
        /// </param>
        /// <returns>
        /// A DgnAttachment with the specified element ID. Null if no such attachment
        /// is directly referenced by this model ref.
        /// </returns>
        public unsafe DgnAttachment FindDgnAttachmentByElementId(ElementId attachmentID)
            {
            // Only the raw element ID is passed on; the native lookup covers direct attachments
            // only, and a miss comes back as null.
            return Convert.DgnAttachmentToManaged(Module1.gne(GetNativeDgnModelRefP(), attachmentID.m_elementId));
            }

        /// <summary>
        /// Gets the parent of this attachment.
        /// </summary>
        public unsafe DgnModelRef GetParentModelRef()
            {
            // The native parent pointer is wrapped as returned, so the result depends on how the
            // converter treats a null pointer for a root model.
            return Convert.DgnModelRefToManaged(Module1.gnd(GetNativeDgnModelRefP()));
            }

        /// <summary>
        /// Gets the DgnModel associated with this model ref.
        /// </summary>
        public unsafe DgnModel GetDgnModel()
            {
            return Convert.DgnModelToManaged(Module1.dpz(GetNativeDgnModelRefP()));
            }

        /// <summary>
        /// Gets the DgnFile that owns this model ref.
        /// </summary>
        public unsafe DgnFile GetDgnFile()
            {
            return Convert.DgnFileToManaged(Module1.dsr(GetNativeDgnModelRefP()));
            }

        /// <summary>
        /// Gets this object as a DgnModel.
        /// </summary>
        /// <returns>
        /// The underlying DgnModel. Null if ModelRefType != ModelRefType.DgnModel.
        /// </returns>
        public unsafe DgnModel AsDgnModel()
            {
            // The native cast returns null when this is not a DgnModel, so callers must check for
            // null before using the result.
            return Convert.DgnModelToManaged(Module1.gna(GetNativeDgnModelRefP()));
            }

        /// <summary>
        /// Gets this object as a DgnAttachment.
        /// </summary>
        /// <returns>
        /// The underlying DgnAttachment. Null if ModelRefType != ModelRefType.DgnAttachment.
        /// </returns>
        public unsafe DgnAttachment AsDgnAttachment()
            {
            // The native cast returns null when this is not an attachment, so callers must check
            // for null before using the result.
            return Convert.DgnAttachmentToManaged(Module1.gmz(GetNativeDgnModelRefP()));
            }

        /// <summary>
        /// Gets the level cache object associated with this object.
        /// </summary>
        public unsafe LevelCache GetLevelCache()
            {
            // Passing this model ref as the owner ties the level cache wrapper's lifetime to this
            // object.
            return Convert.LevelCacheToManaged(Module1.gmy(GetNativeDgnModelRefP()), this);
            }

        /// <summary>
        /// Creates a managed object for the specified native unmanaged peer.
        /// </summary>
        public static unsafe DgnModelRef GetModelRef(IntPtr nativeModelRef)
            {
            // The IntPtr is trusted to point to a native DgnModelRef; any other pointer is
            // reinterpreted without a check.
            return Convert.DgnModelRefToManaged((Bentley.DgnPlatform.DgnModelRef*)nativeModelRef.ToPointer());
            }

        /// <summary>
        /// Gets the native C++ object.
        /// </summary>
        /// <returns>Returns a native pointer to the C++ DgnModelRef object.  The caller does not own this pointer.</returns>
        public unsafe IntPtr GetNative()
            {
            // The returned pointer is borrowed, so it stays valid only while the native model ref
            // lives, and the caller must not free it.
            return new IntPtr(GetNativeDgnModelRefP());
            }

        /// <summary>
        /// Returns the DgnFile from which symbology should be derived for this DgnModelRef.
        /// </summary>
        /// <returns>The DgnFile from which symbology should be derived for this DgnModelRef.</returns>
        /// <remarks>Possibly returns a different DgnFile than DgnModelRef.GetDgnFile(), for example:
        /// <list type="bullet">
        /// <item><description>Dgn refer file attached as DWG style (will return referred design file)</description></item>
        /// <item><description>Dwg cloud attachment of Dgn file (will return dwg host file, not embedded design file)</description></item>
        /// </list>
        /// </remarks>
        /// <since>DGNPLATFORM_SS3 (08.11.07.423)</since>
        public unsafe DgnFile GetSymbologySourceDgnFile()
            {
            return Convert.DgnFileToManaged(Module1.gnc(GetNativeDgnModelRefP()));
            }
        }

    /// <summary>
    /// Options for enumerating referenced DgnModelRefs.
    /// </summary>
    /// <seealso cref="DgnFile.GetReachableModels()"/>
    public class ReachableModelRefOptions
        {
        /// <summary>
        /// All exclusion flags start out false, so by default nothing is excluded; each method can
        /// only turn its flag on and none turns it off.
        /// </summary>
        private bool m_excludeRoot;
        private bool m_excludeInterFileRefs;
        private bool m_excludeIntraFileRefs;
        private bool m_excludeEmbeddedFileRefs;
        private bool m_excludeNonEmbeddedFileRefs;
        private bool m_excludeNestedAttachments;
        private bool m_excludeRedundantAttachments;
        private bool m_excludeUndisplayedAttachments;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ReachableModelRefOptions()
            {
            }

        /// <summary>
        /// Excludes the root (start) DgnModelRef object.
        /// </summary>
        public void ExcludeRootModelRef()
            {
            m_excludeRoot = true;
            }

        /// <summary>
        /// Excludes DgnModelRefs in other files.
        /// </summary>
        public void ExcludeInterFileRefs()
            {
            m_excludeInterFileRefs = true;
            }

        /// <summary>
        /// Excludes DgnModelRefs in the same file.
        /// </summary>
        public void ExcludeIntraFileRefs()
            {
            m_excludeIntraFileRefs = true;
            }

        /// <summary>
        /// Excludes DgnModelRefs in embedded files.
        /// </summary>
        public void ExcludeEmbeddedFileRefs()
            {
            m_excludeEmbeddedFileRefs = true;
            }

        /// <summary>
        /// Excludes DgnModelRefs in non-embedded files.
        /// </summary>
        public void ExcludeNonEmbeddedFileRefs()
            {
            m_excludeNonEmbeddedFileRefs = true;
            }

        /// <summary>
        /// Excludes DgnAttachments from nested DgnModelRefs.
        /// </summary>
        public void ExcludeNestedAttachments()
            {
            m_excludeNestedAttachments = true;
            }

        /// <summary>
        /// Excludes duplicate DgnModelRefs.
        /// </summary>
        /// <remarks>
        /// Suppose the root DgnModelRef has two redundant DgnAttachments. Relative
        /// to the root, the child DgnModelRefs of that attachment are redundant, so
        /// only one of them is returned.
        /// </remarks>
        public void ExcludeRedundantAttachments()
            {
            m_excludeRedundantAttachments = true;
            }

        /// <summary>
        /// Excludes DgnAttachments that display the root DgnModelRef of the search.
        /// </summary>
        public void ExcludeUndisplayedAttachments()
            {
            m_excludeUndisplayedAttachments = true;
            }
        }
    }
