namespace Bentley.DgnPlatformNET.FileIO
{
    /// <summary>
    /// A reference to a file. A DgnAttachment is an attached reference file. It implements the DgnModelRef abstract base class and may used anywhere a DgnModelRef is called for. In fact, a DgnAttachment "is a" DgnModelRef that is a child of some parent DgnModelRef, which itself may be a DgnModel or another DgnAttachment.
    /// </summary>
    /// <see cref="Bentley.DgnPlatformNET.DgnModelRef"/>
	public partial class DgnAttachment : DgnModelRef
		{
		#region Enums, declarations, and static methods for interoperation		

        /// <summary>
        /// Values are cast directly to the native ScaleMode, so they must stay numerically aligned
        /// with it.
        /// </summary>
        public enum ScaleMode
            {
            /// <summary>
            /// Scale is 1.0
            /// </summary>
            TrueScale       = 0,
            StorageUnits    = 1,
            Direct          = 2,
            };

		#endregion	

		#region InstanceMethods

        /// <summary>
        /// Get the name of the underlying DgnModel that is attached via this reference file.
        /// <para>Note: this method does NOT actually load the file.</para>
        /// </summary>
        /// <see cref="Bentley.DgnPlatformNET.DgnFile"/>
        /// <see cref="Bentley.DgnPlatformNET.DgnModel"/>
		public unsafe string AttachModelName
            {
            get 
                { 
                return WrapperHelper.ConvertToManaged (Module1.dkw(GetDgnAttachmentP()));
                }
            }

		/// <summary>
		/// Tests if the file to be attached is missing.
        /// <para>Note: this method does NOT load the attached file, but instead looks in its cache to see if the referenced file can actually be found.</para>
		/// </summary>
		public unsafe bool IsMissingFile
            {
            get { return Module1.dkv (GetDgnAttachmentP()); }
            }
            
		/// <summary>
		/// Test if the referenced DgnModel is actually missing.
        /// <para>Note: this method does NOT actually load the model to check for its existence.</para>
		/// </summary>
		public unsafe bool IsMissingModel
            {
            get {return Module1.dku (GetDgnAttachmentP()); }
            }

		public unsafe double Scale
            {
            get { return Module1.dkt (GetDgnAttachmentP()); }
            set { Module1.dks (GetDgnAttachmentP(), value); }
            }

        public unsafe bool IsLocateLocked
            {
            get { return Module1.dkr (GetDgnAttachmentP()); }
            }

		public unsafe DgnAttachmentLocateStatus LocateStatus
            {
            get { return (DgnAttachmentLocateStatus) Module1.dkq (GetDgnAttachmentP()); }
            }

		public unsafe bool IsSnapLocked
            {
            get { return Module1.dkp (GetDgnAttachmentP()); }
            }

		public unsafe bool IsDisplayed
            {
            get { return Module1.dko(GetDgnAttachmentP()); }
            }
          
        public unsafe LevelId DgnAttachmentLevel
            { 
            get { return new LevelId() {m_levelId = Module1.dkn(GetDgnAttachmentP())}; }
            set { Module1.dkm(GetDgnAttachmentP(), value.m_levelId); }
            }

		public unsafe int NestDepth
            {
            get { return Module1.dkl(GetDgnAttachmentP()); }
            // The value is narrowed to ushort. Negative or oversized depths wrap instead of
            // throwing, for example 65536 becomes 0.
            set { Module1.dkk(GetDgnAttachmentP(), (ushort) value); }
            }

		public unsafe bool DoNotDisplayAsNested
            {
            get { return Module1.dkj(GetDgnAttachmentP()); }
            set { Module1.dki(GetDgnAttachmentP(), value); }
            }
        
		public unsafe bool IsInSS
            {
            get { return Module1.dkh(GetDgnAttachmentP()); }
            }

		public unsafe bool IsClipped
            {
            get { return Module1.dkg(GetDgnAttachmentP()); }
            }

		public unsafe ElementId ClipElementId
            {
            get { return new ElementId() { m_elementId = Module1.dkf(GetDgnAttachmentP()) }; }
            set { Module1.dke(GetDgnAttachmentP(), value.m_elementId); }
            }

		public unsafe bool HasBackClip
            {
            get { return Module1.dkd(GetDgnAttachmentP()); }
            }

		public unsafe bool HasFrontClip
            {
            get { return Module1.dkc(GetDgnAttachmentP()); }
            }

		public unsafe double FrontClipDepth
            {
            get { return Module1.dkb(GetDgnAttachmentP()); }
            set { Module1.dka(GetDgnAttachmentP(), value); }
            }

		public unsafe double BackClipDepth
            {
            get { return Module1.djz(GetDgnAttachmentP()); }
            set { Module1.djy(GetDgnAttachmentP(), value); }
            }

		public unsafe bool IsRotateClipping
            {
            get { return Module1.djx(GetDgnAttachmentP()); }
            }

        /// <summary>
        /// Retrieve the logical name for this attachment.  Note that this name does not have to be unique.
        /// </summary>
		public unsafe string LogicalName
            {
            get {return WrapperHelper.ConvertToManaged (Module1.djw(GetDgnAttachmentP())); }
            }

		public unsafe string AttachDescription
            {
            get {return WrapperHelper.ConvertToManaged (Module1.dju(GetDgnAttachmentP())); }
            }

        public unsafe bool IsSynchWithNamedView
            {
            get { return Module1.djs(GetDgnAttachmentP()); }
            }

		/// <summary>
		/// The native status code is returned unchanged, and no exception is raised on failure.
		/// </summary>
		public unsafe StatusInt Write(bool loadRasterRefs)
            {
            return new StatusInt() { m_status = Module1.djr(GetDgnAttachmentP(), loadRasterRefs) };
            }

        public unsafe ElementId GetElementId ()
            {
            return new ElementId () { m_elementId = Module1.djq(GetDgnAttachmentP()) };
            }

		/// <summary>
		/// Hashtable.Add throws ArgumentException on a duplicate key, and also throws if the key is
		/// null. Remove the old entry first to replace it.
		/// </summary>
		public void SetApplicationData(object key, object applicationData)		    
			{
		    if (null == m_applicationData)
		        m_applicationData = new System.Collections.Hashtable ();
		        
			m_applicationData.Add (key, applicationData);
			}
			
		public void RemoveApplicationData (object key)
		    {
		    if (null != m_applicationData)
		        m_applicationData.Remove (key);
		    }            

		/// <summary>
		/// Returns null both when the key is absent and when null was stored under it.
		/// </summary>
		public object FindApplicationData(object key)
			{
		    if (null == m_applicationData)
		        return null;

			return m_applicationData [key];
			}

        /// <summary>
		/// Get the parent of the DgnAttachment (since a reference file can also have references from other reference files)
        /// </summary>
        public unsafe DgnModelRef GetParent ()
            {
            return WrapperHelper.ConvertDgnModelRefToManaged (Module1.djp(GetDgnAttachmentP()));
            }
            
		public unsafe DgnAttachment GetParentDgnAttachment()
		    {
		    return WrapperHelper.ConvertDgnAttachmentToManaged (Module1.djo(GetDgnAttachmentP()));
		    }

		public unsafe DgnAttachment GetBaseDgnAttachment()
		    {
		    return WrapperHelper.ConvertBaseDgnAttachmentToManaged (Module1.djn(GetDgnAttachmentP()));
		    }

		/// <summary>
		/// KeepAlive keeps the moniker wrapper, and with it the native pointer taken from it,
		/// reachable until the native call returns.
		/// </summary>
		public unsafe void SetAttachMoniker(DgnDocumentMoniker dgnDocumentMoniker)
		    {
		    DgnPlatform.DgnAttachment* nativeAttachment = GetDgnAttachmentP();
		    DgnPlatform.DgnDocumentMoniker* pDocMoniker = DgnDocumentMoniker.GetNativeDgnDocumentMonikerP (dgnDocumentMoniker, false);
		    
		    Module1.djk(nativeAttachment, pDocMoniker);
            System.GC.KeepAlive (dgnDocumentMoniker);
		    }

		public unsafe Bentley.GeometryNET.DMatrix3d GetRotation()
		    {
		    return WrapperHelper.ConvertRotMatrixToManaged (Module1.djh(GetDgnAttachmentP()));
		    }

		public unsafe Bentley.GeometryNET.DPoint3d GetMasterOrigin()
		    {
		    return WrapperHelper.ConvertDPoint3dToManaged (Module1.djf(GetDgnAttachmentP()));
		    }

		public unsafe Bentley.GeometryNET.DPoint3d GetRefOrigin()
		    {
		    return WrapperHelper.ConvertDPoint3dToManaged (Module1.djd(GetDgnAttachmentP()));
		    }

        /// <summary>
        /// Set how the attachment is scaled
        /// </summary>
        public unsafe void SetScaleMode (ScaleMode scaleMode)
            {
            Module1.djc(GetDgnAttachmentP(), (DgnPlatform.DgnAttachment.ScaleMode)scaleMode);
            }

        /// <summary>
        /// Get's the scale mode that determines how the attachment scale is determined
        /// </summary>
        /// <returns>How the scale is determined which can be True scale, storage units, or a manually set value via SetScale.</returns>
		public unsafe DgnAttachment.ScaleMode GetScaleMode()
		    {
		    return (DgnAttachment.ScaleMode) Module1.djb(GetDgnAttachmentP());
		    }

        /// <summary>
        /// Set or clear a transient flag that determines whether  or not the attached file should participate in the location, element snapping, or 3D hit testing processes.
        /// </summary>
        public unsafe void SetLocateLock (bool doLock)
            {
            Module1.dja(GetDgnAttachmentP(), doLock) ;
            }

        /// <summary>
        /// Set or clear a transient flag that determines whether  or not the attached file should participate in the snapping process for snaps other than element or 3D Hit test.
        /// </summary>
		public unsafe void SetSnapLock (bool doLock)
		    {
		    Module1.diz(GetDgnAttachmentP(), doLock) ;
		    }

        /// <summary>
        /// Set or clear a transient flag that determines whether or not the attached file should be displayed in a viewport that shows this DgnModel.
        /// </summary>
        /// <param name="state">true to turn it on, false to turn it off.</param>
        /// <param name="loadIfNecessary">if the state is being turned on, and the underlying DgnModel is not already loaded, then passing true for this parameter will cause the DgnModel to be loaded.</param>
		public unsafe void SetIsDisplayed (bool state, bool loadIfNecessary)
		    {
		    // The trailing true is always passed to the native call, so callers cannot override
		    // it.
		    Module1.diy(GetDgnAttachmentP(), state, loadIfNecessary, true) ;
		    }

		public unsafe bool DoesLevelControlDisplay()
		    {
		    return Module1.dix(GetDgnAttachmentP());
		    }

		public unsafe void SetLevelControlsDisplay (bool doesLevelControlDisplay)
		    {
		    Module1.diw(GetDgnAttachmentP(), doesLevelControlDisplay) ;
		    }

		/// <summary>
		/// The native count or status is returned as-is.
		/// </summary>
		public unsafe int MoveNestedAttachmentsToParent (int nestDepth)
		    {
		    return Module1.div(GetDgnAttachmentP(), nestDepth);
		    }

		public unsafe bool IsHighlighted (bool checkParents)
		    {
		    return Module1.diu(GetDgnAttachmentP(), checkParents);
		    }

		public unsafe Bentley.GeometryNET.DMatrix3d GetClipRotMatrix()
		    {
		    return WrapperHelper.ConvertRotMatrixToManaged (Module1.diq(GetDgnAttachmentP()));
		    }

		public unsafe void SetRotateClipping (bool yesNo)
		    {
		    Module1.dio(GetDgnAttachmentP(), yesNo);
		    }

		public unsafe void SetUniqueLogical()
		    {
		    Module1.din(GetDgnAttachmentP());
		    }

		public unsafe StatusInt ApplyStandardView(StandardView stdview, double userScale, double acsScale)
		    {
            // The managed StandardView is cast to the native StandardViews, so both enums must
            // share numeric values.
            return new StatusInt () { m_status = Module1.dim(GetDgnAttachmentP(), (Bentley.DgnPlatform.StandardViews) stdview, userScale, acsScale) } ;
		    }

        public unsafe void SetSynchWithNamedView (bool syncWithNamedView)
            {
            Module1.dik(GetDgnAttachmentP(), syncWithNamedView);
            }
            
		#endregion
		}

    } // end namespace Bentley.DgnPlatformNET.FileIO
