using System;
using BentleyDgnManagedWrappers = bentleyManagedWrappers;


namespace Bentley.DgnPlatformNET.FileIO
{
	/// <summary>
	/// The base for managed model refs. Every member goes through the native pointer that the
	/// subclass supplies.
	/// </summary>
	public abstract class DgnModelRef
	{
        internal abstract unsafe Bentley.DgnPlatform.DgnModelRef* GetNativeDgnModelRefP ();

        protected DgnModelRef()
        {
        }

        internal static unsafe Bentley.DgnPlatform.DgnModelRef* GetNativeDgnModelRefP (DgnModelRef managed, bool allowNull)
		{
			// When allowNull is false, a null managed argument throws a NullReferenceException on
			// the next line.
			if (null == managed && allowNull)
			{
				return null;
			}
			return managed.GetNativeDgnModelRefP();
		}

        /// <summary>
        /// True if this model has a corresponding DgnAttachment object.
        /// </summary> 
        public unsafe bool IsDgnAttachment
        {
            get
            {
                // The native call returns an int; nonzero means it is an attachment.
                return 0 != BentleyDgnManagedWrappers.DgnModelRef_IsDgnAttachment(this.GetNativeDgnModelRefP());
            }
        }

        /// <summary>
        /// Returns true if this DgnModelRef is a nested DgnAttachment
        /// </summary>
        public unsafe bool IsNestedDgnAttachment
        {
            get
            {
                return BentleyDgnManagedWrappers.DgnModelRef_IsNestedDgnAttachment(this.GetNativeDgnModelRefP());
            }
        }

        /// <summary>
        /// ModelRef type (eg. model or attachment)
        /// </summary>
        public unsafe DgnModelRefType ModelRefType
        {
            get
            {
                return (DgnModelRefType)BentleyDgnManagedWrappers.DgnModelRef_GetModelRefType(this.GetNativeDgnModelRefP());
            }
        }

        /// <summary> ModelRef is 3D if underlying model is 3D </summary> 
        public unsafe bool Is3d
        {
            get
            {
                return BentleyDgnManagedWrappers.DgnModelRef_Is3d(this.GetNativeDgnModelRefP());
            }
        }

        /// <summary>
        /// Returns a cache of the active DgnAttachments for this model.
        /// </summary> 
        /// 
        /// 
        public DgnAttachmentCollection GetDgnAttachments()
        {
            // The collection holds this model ref and reads the attachments only when it is
            // enumerated.
            return new DgnAttachmentCollection(this);
        }

		/// <summary>
		/// Find a DgnAttachment attached to this model by its ElementId.
		/// </summary>
		/// <param name="attachmentID"> (ID number of the attachment) </param>
		/// <returns> The DgnAttachment or NULL if none could be found.
		/// </returns>
		public unsafe DgnAttachment FindDgnAttachmentByElementId (ElementId attachmentID)
		{
            // The -1 argument is passed to the native lookup unchanged.
            return WrapperHelper.ConvertDgnAttachmentToManaged(this.GetNativeDgnModelRefP()->FindDgnAttachmentByElementId(attachmentID.m_elementId, -1));
		}

        /// <summary>
        /// Returns the parent ModelRef.
        /// </summary> 
        public unsafe DgnModelRef GetParentModelRef()
        {
            return WrapperHelper.ConvertDgnModelRefToManaged(this.GetNativeDgnModelRefP()->GetParentModelRefP());
        }

        /// <summary>
        /// Returns a pointer to the Model or NULL if Model cannot be accessed.
        /// </summary> 
        public unsafe DgnModel GetDgnModel()
        {
            return WrapperHelper.ConvertDgnModelToManaged(bentleyManagedWrappers.DgnModelRef_GetDgnModelP(this.GetNativeDgnModelRefP()));
        }

        /// <summary>
        /// Returns a pointer to the DgnFile or NULL if DgnFile cannot be accessed.
        /// </summary> 
        public unsafe DgnFile GetDgnFile()
        {
            return WrapperHelper.ConvertDgnFileBaseToManaged(bentleyManagedWrappers.DgnModelRef_GetDgnFileP(this.GetNativeDgnModelRefP()));
        }

        /// <summary>
        /// Returns the ModelInfo.
        /// </summary> 
        public unsafe ModelInfo GetModelInfo()
        {
            Bentley.DgnPlatform.ModelInfo* modelInfoP = bentleyManagedWrappers.DgnModelRef_GetModelInfoCP(this.GetNativeDgnModelRefP());
            // A null native info pointer gives null without calling the converter.
            return modelInfoP == null ? null : WrapperHelper.ConvertModelInfoToManaged(modelInfoP);
        }

        /// <summary>
        /// Returns this ModelRef as a DgnModel if it is one. 
        /// </summary> 
        public unsafe DgnModel AsDgnModel()
        {
            return WrapperHelper.ConvertDgnModelToManaged(bentleyManagedWrappers.DgnModelRef_ToDgnModelP(this.GetNativeDgnModelRefP()));
        }

        /// <summary>
        /// Returns this ModelRef as a DgnAttachment if it is one.
        /// </summary> 
        public unsafe DgnAttachment AsDgnAttachment()
        {
            return WrapperHelper.ConvertDgnAttachmentToManaged(bentleyManagedWrappers.DgnModelRef_ToDgnAttachmentP(this.GetNativeDgnModelRefP()));
        }

        /// <summary> Returns the cache of level symbologies for this model. </summary> 
        public unsafe LevelCache GetLevelCache()
        {
            // This model ref is passed along with the cache so that the cache keeps its source
            // reachable.
            return WrapperHelper.ConvertLevelCacheToManaged(bentleyManagedWrappers.DgnModelRef_GetLevelCache(this.GetNativeDgnModelRefP()), this);
        }

        /// <summary> Returns cache of file levels. </summary> 
        public unsafe FileLevelCache GetFileLevelCache()
        {
            return WrapperHelper.ConvertFileLevelCacheToManaged(bentleyManagedWrappers.DgnModelRef_GetFileLevelCache(this.GetNativeDgnModelRefP()), this);
        }

        ///<summary> Static method to convert the native pointer to managed class. </summary>
		///
		///<returns>
		///Returns converted DgnModelRef class
		///</returns> 
		public static unsafe DgnModelRef GetModelRef(IntPtr nativeModelRef)
        {
        	// The caller must supply a pointer to a native DgnModelRef; it is cast without any
        	// check.
        	return WrapperHelper.ConvertDgnModelRefToManaged((Bentley.DgnPlatform.DgnModelRef*)nativeModelRef.ToPointer());
        }		
		
        /// <summary>
        /// Returns a pointer to the native DgnModelRef object.
        /// </summary> 
        public unsafe IntPtr GetNative()
		{
			// Exposes the raw pointer with no reference held, so it stays valid only while the
			// native model ref exists.
			IntPtr native = new IntPtr(this.GetNativeDgnModelRefP());
			return native;
		}
	}

}
