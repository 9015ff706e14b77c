using System;
using System.Collections.Generic;
using Bentley.Markup;
using Bentley.DgnPlatformNET;
using System.IO;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.DgnECPlugin;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.EC.AbstractUI;

namespace Bentley.DgnNavigator
    {
    /// <summary>
    /// Implementation of the IMarkupManagerController interface
    /// </summary>
    public partial class DgnNavigatorMarkupController : IMarkupManagerController, ICommitMarkupsController, ICreateMarkupController, IDgnViewGroupMonitor, IDgnViewMonitor, IDisposable, IMarkupConfiguration
        {
        #region Member variables
        DgnRepositoryConnection                 m_dgnConnection;
        RepositoryConnection                    m_repositoryConnection;
        /// <summary>
        /// These are static, so the first schema found is shared by every controller instance for
        /// the life of the process, even if later controllers use a different repository
        /// connection.
        /// </summary>
        static IECSchema                        s_markupSchema;
        static IECSchema                        s_markupExtensionSchema;
        #endregion

        #region Schema Helpers
        private IECSchema MarkupSchema
            {
            get 
                {
                // The result is cached only when a schema was found; a null result is not stored,
                // so each later access searches again.
                if (null == s_markupSchema)
                    s_markupSchema = LocateSchema(MarkupECClassHelper.SchemaName, 1, 0);

                return s_markupSchema;
                }
            }
        private IECSchema MarkupExtensionSchema
            {
            get 
                {
                if (null == s_markupExtensionSchema)
                    s_markupExtensionSchema = LocateSchema(MarkupECClassHelper.ExtensionSchemaName, 1, 1);

                return s_markupExtensionSchema;
                }
            }

        private IECSchema LocateSchema (string schemaName, int versionManjor, int versionMinor)
            {
            // The repository's schema context is tried first so the schema that came with the
            // connection wins; files on disk are only a fallback. This needs
            // m_repositoryConnection to be set before the first schema lookup.
            IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema(schemaName, versionManjor, versionMinor, SchemaMatchType.Exact, null, PersistenceServiceFactory.GetService().GetSchemaContext(m_repositoryConnection));
            if (null != schema)
                return schema;

            // Location can be empty, for example for an assembly loaded from bytes, so codeBase
            // becomes null and the search falls back to the current directory.
            string assemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string codeBase = string.IsNullOrEmpty(assemblyLocation) ? null : Path.GetDirectoryName(assemblyLocation);
            
            IECSchemaLocater markupSchemaLocater;
            // The current directory is only a last resort; it depends on the process state when
            // the schema is first needed.
            if (!string.IsNullOrEmpty(codeBase) && Directory.Exists(codeBase))
                markupSchemaLocater = new Bentley.ECObjects.XML.SearchPathSchemaFileLocater(codeBase);
            else
                markupSchemaLocater = new Bentley.ECObjects.XML.SearchPathSchemaFileLocater(Environment.CurrentDirectory);

            // Exact version matching is kept on both paths, so a schema file of a different
            // version is not picked up; a null result leaves the cached field null and the next
            // call searches again.
            return markupSchemaLocater.LocateSchema(schemaName, versionManjor, versionMinor, SchemaMatchType.Exact, null, null);
            }
        #endregion
        
        #region EC and Content member
        /// <summary>
        /// Returns null, not an exception, when either schema or the consolidated class cannot be
        /// found, so callers must check for null.
        /// </summary>
        private IECInstance CreateMarkupInstance ()
            {
            // The static fields are filled here directly rather than through the properties so a
            // missing schema can be detected and turned into a null result before
            // GetConsolidatedMarkupClass runs.
            if (null == s_markupSchema)
                s_markupSchema = LocateSchema(MarkupECClassHelper.SchemaName, 1, 0);

            if (null == s_markupSchema)
                return null;

            if (null == s_markupExtensionSchema)
                s_markupExtensionSchema = LocateSchema(MarkupECClassHelper.ExtensionSchemaName, 1, 1);

            if (null == s_markupExtensionSchema)
                return null;

            // By this point both static fields are non-null, so the properties return the cached
            // schemas without another search.
            IECClass consolidatedMarkupClass = MarkupECClassHelper.GetConsolidatedMarkupClass(MarkupSchema, MarkupExtensionSchema);
            if (null == consolidatedMarkupClass)
                return null;

            return consolidatedMarkupClass.CreateInstance();
            }
        #endregion

        /// <summary>
        /// The overlay test is a case-insensitive suffix match on the master file name, so a name
        /// such as "Site_Overlay.DGN" counts as an overlay, and so does any name that merely ends
        /// in "overlay.dgn".
        /// </summary>
        private bool IsRootModelOverlay ()
            {
            // This throws if MasterFileName is null.
            return MasterFileName.EndsWith("overlay.dgn", StringComparison.OrdinalIgnoreCase);
            }
        #region IMarkupManagerController Members

        /// <summary>
        /// This loads the full markup list on every read, so the cost grows with the number of
        /// markups.
        /// </summary>
        public int MarkupInstanceCount
            {
            get 
                {
                return GetMarkupInstances().Count;
                }
            }

        /// <summary>
        /// Get or set the RepositoryConnection object for connecting to EC repository.
        /// </summary>
        /// <value>The RepositoryConnection object.</value>
        public RepositoryConnection ECRepositoryConnection
            {
            get { return m_repositoryConnection; }
            set { m_repositoryConnection = value; }
            }

        /// <summary>
        /// Get or set the DgnRepositoryConnection object for connecting to EC functionlaity.
        /// </summary>
        /// <value>The DgnRepositoryConnection object.</value>
        public DgnRepositoryConnection DgnConnection
            {
            get { return m_dgnConnection; }
            set { m_dgnConnection = value; }
            }

        #region Raising Events
        /// <summary>
        /// Raise the OpenMarkupEvent event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="fileName">File name</param>
        /// <param name="markupName">Markup name</param>
        protected virtual void OnOpenMarkup (object sender, String fileName, String markupName)
            {
            // The delegate is copied to a local before the null check so that a handler removed on
            // another thread between the check and the call cannot cause a null reference. The
            // same pattern is used by every raiser below.
            MarkupEventHandler handler = OpenMarkupEvent;
            if (null != handler)
                handler(sender == null ? this : sender, fileName, markupName);
            }
        
        /// <summary>
        /// Raise the MarkupOpenedEvent event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="fileName">File name</param>
        /// <param name="markupName">Markup name</param>
        protected virtual void OnMarkupOpened (object sender, String fileName, String markupName)
            {
            MarkupEventHandler handler = MarkupOpenedEvent;
            if (null != handler)
                handler(sender == null ? this : sender, fileName, markupName);
            }        
        
        /// <summary>
        /// Raise the MarkupClosedEvent event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="fileName">File name</param>
        /// <param name="markupName">Markup name</param>
        protected virtual void OnMarkupClosed (object sender, String fileName, String markupName)
            {
            MarkupEventHandler handler = MarkupClosedEvent;
            if (null != handler)
                handler(sender == null ? this : sender, fileName, markupName);
            }
        
        /// <summary>
        /// Raise the MarkupSelectionChangedEvent event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="fileNames">List of file names</param>
        /// <param name="markupNames">List of markup names</param>
        protected virtual void OnMarkupSelectionChanged (object sender, IList<String> fileNames, IList<String> markupNames)
            {
            MultipleMarkupsEventHandler handler = MarkupSelectionChangedEvent;
            if (null != handler)
                handler(sender == null ? this : sender, fileNames, markupNames);
            }

        /// <summary>
        /// Raise the MarkupCreationPermissionChanged event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        protected virtual void OnMarkupCreationPermissionChanged (object sender)
            {
            EventHandler handler = MarkupCreationPermissionChanged;
            if (null != handler)
                handler(sender == null ? this : sender, new EventArgs());
            }
        
        /// <summary>
        /// Raise the MarkupCreatedEvent event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="fileName">File name</param>
        /// <param name="markupName">Markup name</param>
        protected virtual void OnMarkupCreated (object sender, String fileName, String markupName)
            {
            MarkupEventHandler handler = MarkupCreatedEvent;
            if (null != handler)
                handler(sender == null ? this : sender, fileName, markupName);
            }
        
        /// <summary>
        /// Raise the MarkupUpdatedEvent event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="fileName">File name</param>
        /// <param name="markupName">Markup name</param>
        protected virtual void OnMarkupUpdated (object sender, String fileName, String markupName)
            {
            MarkupEventHandler handler = MarkupUpdatedEvent;
            if (null != handler)
                handler(sender == null ? this : sender, fileName, markupName);
            }        
            
        /// <summary>
        /// Raise the DeleteMarkupsEvent event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        protected virtual void OnDeleteMarkups (object sender)
            {
            EventHandler handler = DeleteMarkupsEvent;
            if (null != handler)
                handler(sender == null ? this : sender, new EventArgs());
            }
        
        /// <summary>
        /// Raise the MarkupBeforeDeleteEvent event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="fileNames">List of file names</param>
        /// <param name="markupNames">List of markup names</param>
        /// <param name="cancel">Will be updated to true if this call got cancelled by any event handler</param>
        protected virtual void OnMarkupsBeforeDelete (object sender, IList<String> fileNames, IList<String> markupNames, ref bool cancel)
            {
            CancelableMultipleMarkupsEventHandler handler = MarkupsBeforeDeleteEvent;
            if (null != handler)
                handler(sender == null ? this : sender, fileNames, markupNames, ref cancel);
            }
        
        /// <summary>
        /// Raise the MarkupDeletedEvent event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="fileNames">List of file names</param>
        /// <param name="markupNames">List of markup names</param>
        protected virtual void OnMarkupsDeleted (object sender, IList<String> fileNames, IList<String> markupNames)
            {
            MultipleMarkupsEventHandler handler = MarkupsDeletedEvent;
            if (null != handler)
                handler(sender == null ? this : sender, fileNames, markupNames);
            } 
        /// <summary>
        /// Raise the SwitchedToReviewModeEvent event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="fileName">File name</param>
        /// <param name="markupName">Markup name</param>
        protected virtual void OnSwitchedToReviewMode (object sender, String fileName, String markupName)
            {
            MarkupEventHandler handler = SwitchedToReviewModeEvent;
            if (null != handler)
                handler(sender == null ? this : sender, fileName, markupName);
            }
            
        /// <summary>
        /// Raise the MarkupListChangedEvent event.
        /// </summary>
        /// <param name="sender">Sender object</param>
        protected virtual void OnMarkupListChanged (object sender)
            {
            EventHandler handler = MarkupListChangedEvent;
            if (null != handler)
                handler(sender == null ? this : sender, EventArgs.Empty);
            }
        #endregion
        #region Events

        #region OpenMarkupEvent
        /// <summary>
        /// Event handler called when a markup is being opened. 
        /// This event will be raised from the OnOpenMarkup member function. Override OnOpenMarkup to change the behavior.
        /// </summary>
        public virtual event MarkupEventHandler     OpenMarkupEvent;
        #endregion

        #region MarkupOpenedEvent        
        /// <summary>
        /// Event handler called when a markup has been opened.
        /// This event will be raised from the OnMarkupOpened member function. Override OnMarkupOpened to change the behavior.
        /// </summary>
        public virtual event MarkupEventHandler     MarkupOpenedEvent;
        #endregion

        #region MarkupClosedEvent        
        /// <summary>
        /// Event handler called when a markup has been closed.
        /// This event will be raised from the OnMarkupClosed member function. Override OnMarkupClosed to change the behavior.
        /// </summary>
        public virtual event MarkupEventHandler     MarkupClosedEvent;
        #endregion

        #region MarkupSelectionChangedEvent
        /// <summary>
        /// Event handler called when the selected markups has been changed in the user interface.
        /// This event will be raised from the OnMarkupSelectionChanged member function. 
        /// Override OnMarkupSelectionChanged to change the behavior.
        /// </summary>
        public virtual event MultipleMarkupsEventHandler    MarkupSelectionChangedEvent;
        #endregion

        #region MarkupCreationPermissionChanged
        /// <summary>
        /// Event handler called when the permission to create a new markup has been changed. 
        /// This event will be raised from OnMarkupCreationPermissionChanged member function. 
        /// Override OnMarkupCreationPermissionChanged member function to change the behavior.
        /// </summary>
        public virtual event EventHandler           MarkupCreationPermissionChanged;
        #endregion

        #region MarkupCreatedEvent
        /// <summary>
        /// Event handler called when a new markup has been created.
        /// This event will be raised from OnMarkupCreated member function. 
        /// Override OnMarkupCreated member function to change the behavior.
        /// </summary>
        public virtual event MarkupEventHandler     MarkupCreatedEvent;
        #endregion

        #region MarkupUpdatedEvent
        /// <summary>
        /// Event handler called when a markup has been modified.
        /// This event will be raised from OnMarkupUpdated member function. 
        /// Override OnMarkupUpdated member function to change the behavior.
        /// </summary>
        public virtual event MarkupEventHandler     MarkupUpdatedEvent;
        #endregion

        #region DeleteMarkupsEvent
        /// <summary>
        /// Event handler called when the user requested to delete some markups.
        /// This event will be raised from OnDeleteMarkups member function. 
        /// Override OnDeleteMarkups member function to change the behavior.
        /// </summary>
        public virtual event EventHandler           DeleteMarkupsEvent;
        #endregion

        #region MarkupsBeforeDeleteEvent
        /// <summary>
        /// Event handler called for every markup that's about to be deleted.
        /// This event will be raised from OnMarkupsBeforeDelete member function. 
        /// Override OnMarkupsBeforeDelete member function to change the behavior.
        /// </summary>
        public virtual event CancelableMultipleMarkupsEventHandler  MarkupsBeforeDeleteEvent;
        #endregion

        #region MarkupsDeletedEvent        
        /// <summary>
        /// Event handler called when a markup has been deleted.
        /// This event will be raised from OnMarkupsDeleted member function. 
        /// Override OnMarkupsDeleted member function to change the behavior.
        /// </summary>
        public virtual event MultipleMarkupsEventHandler    MarkupsDeletedEvent;
        #endregion        

        #region SwitchedToReviewModeEvent
        /// <summary>
        /// Event handler called when we are switching to review mode.
        /// This event will be raised from OnSwitchedToReviewMode member function. 
        /// Override OnSwitchedToReviewMode member function to change the behavior.
        /// </summary>
        public virtual event MarkupEventHandler     SwitchedToReviewModeEvent;
        #endregion

        #region MarkupListChangedEvent
        /// <summary>
        /// Event handler called when any markups has been added or removed, 
        /// or one markup's name has been modified. It doesn't mean the content of 
        /// a markup has changed. 
        /// This event will be raised from OnMarkupListChanged member function.
        /// Override OnMarkupListChanged member function to change the behavior.
        /// </summary>
        public virtual event EventHandler           MarkupListChangedEvent;
        #endregion

        #endregion

        /// <summary>
        /// This function is for the Markup manager to notify the containing application 
        /// that a different set of markups has been selected.
        /// </summary>
        /// <param name="selectedMarkupFileNames">An of file names of selected markups</param>
        /// <param name="selectedMarkupNames">An of markup names of selected markups</param>
        public virtual void NotifyMarkupSelectionChanged (IList<String> selectedMarkupFileNames, IList<String> selectedMarkupNames)
            {
            OnMarkupSelectionChanged(this, selectedMarkupFileNames, selectedMarkupNames);
            }
            
        /// <summary>
        /// For the Markup module to notify underlying application after its been committed to the data source.
        /// </summary>
        public virtual void NotifyMarkupsDeleted (IList<String> markupFileNames, IList<String> markupNames)
            {
            OnMarkupsDeleted(this, markupFileNames, markupNames);
            }
            
        /// <summary>
        /// For the Markup module to notify underlying application that a list change has been completed.
        /// </summary>
        public virtual void NotifyMarkupListChanged ()
            {
            OnMarkupListChanged(this);
            }
            
        /// <summary>
        /// This function is called from the Markup module when the user clicked Apply View button 
        /// in Markup manager. 
        /// The underlying MarkupManagerController should move the primary reference model by 
        /// the delta between the saved view and the current view then switch to the reference
        /// model's master model, in addition of applying the saved view. 
        /// </summary>
        /// <param name="fileName">Markup file name</param>
        /// <param name="markupName">Markup name</param>
        /// <returns>True if the operation succeeds.</returns>
        public virtual Boolean ApplyMarkupSavedView (String fileName, String markupName)
            {
            // The saved view is applied by switching to review mode; the result is always true, so
            // callers are not told about any failure.
            SwitchToReviewMode(fileName, markupName);
            return true;
            }
            
        /// <summary>
        /// This function is for the Markup time bar module call the containing application 
        /// to attach/open/merge a markup to/during playback. 
        /// </summary>
        /// <param name="fileName">A string of markup system file name</param>
        /// <param name="markupName">A string of markup name</param>
        /// <returns>True if the operation succeeds.</returns>
        public virtual Boolean AttachMarkup (String fileName, String markupName)
            {
            throw new NotSupportedException();
            }
        
        /// <summary>
        /// This function is for the Markup time bar module call the containing application 
        /// to detach/close a markup on screen. 
        /// </summary>
        /// <param name="fileName">A string of markup system file name</param>
        /// <param name="markupName">A string of markup name</param>
        /// <returns>True if the operation succeeds.</returns>
        public virtual Boolean DetachMarkup (String fileName, String markupName)
            {
            throw new NotSupportedException();
            }
        
        /// <summary>
        /// Get the selected markup filter. This function is called from Markup module.
        /// Markup will filter out user's selection in Markup manager according to this setting.
        /// </summary>
        /// <returns>Current markup filter</returns>
        public virtual MarkupFilters GetSelectedMarkupFilter()
            {
            // This is the default behavior and has not been overriden
            return MarkupFilters.All;
            }

        /// <summary>
        /// Check if overlay models are available for viewing and editing its markups
        /// </summary>
        /// <returns>True if sucessful</returns>
        public virtual Boolean IsDisplayMarkupAllowedOnActive ()
            {
            // This is the same suffix test as IsRootModelOverlay.
            if (MasterFileName.EndsWith("overlay.dgn", StringComparison.OrdinalIgnoreCase))
                return true;
            else
                return false;
            }
        
        /// <summary>
        /// Check if the active model can receive an attachment
        /// </summary>
        /// <returns>True if sucessful</returns>
        public virtual Boolean IsMarkupAttachmentAllowedOnActive ()
            {
            return false;
            }
        
        /// <summary>
        /// Check if a markup is attached to the document
        /// </summary>
        /// <param name="fileName">Markup file name</param>
        /// <param name="markupName">Markup name</param>
        /// <returns>True if sucessful</returns>
        public virtual Boolean IsMarkupAttached (String fileName, String markupName)
            {
            return false;
            }
        
        /// <summary>
        /// Check if the active model can be edited
        /// </summary>
        /// <returns>True if sucessful</returns>
        public virtual bool IsMarkupModelActive ()
            {
            return DgnUtilities.IsViewingMarkupModel();
            }
        
        /// <summary>
        /// This function is called from Markup module when trying to 
        /// check if a markup can be opened. 
        /// </summary>
        /// <returns>True if it's ok to open or add new markups.</returns>
        public virtual Boolean IsMarkupOpeningAllowed ()
            {
            // Return true unless you decide that now is the wrong time to be opening new markups
            return true;
            }
        
        /// <summary>
        /// This function is called from Markup module when trying to check 
        /// if the specified markup can be editable or not. 
        /// </summary>
        /// <param name="fileName">Markup file name</param>
        /// <param name="markupName">Markup name</param>
        /// <returns>True if it's ok to allow this markup to be editable.</returns>
        public virtual Boolean IsMarkupEditable (String fileName, String markupName)
            {
            // All markups are editable (i.e. can be deleted)
            return true;
            }
        
        /// <summary>
        /// Check if editing the markups on that file is allowed
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <returns>True if sucessful</returns>
        public virtual Boolean IsMarkupEditingAllowedOnFile (String fileName)
            {
            // Editing is allowed only on the master file itself and only when that file is an
            // overlay. The name comparison is ordinal and ignores case, so a path written
            // differently, for example a relative path or one with other separators, is refused.
            if (0 != String.Compare(MasterFileName, fileName, StringComparison.OrdinalIgnoreCase))
                return false;

            if (!MasterFileName.EndsWith("overlay.dgn", StringComparison.OrdinalIgnoreCase))
                return false;

            return true;
            }
        
        /// <summary>
        /// This function is called when user want to load a markup from 
        /// data source.
        /// </summary>
        /// <param name="fileName">Markup file name</param>
        /// <param name="markupName">Markup name</param>
        /// <returns>True if the operation succeeds.</returns>
        public virtual Boolean OpenMarkup (String fileName, String markupName)
            {
            // Subscribers see OpenMarkupEvent before the switch to the active model, so they run
            // while the previous model is still shown.
            OnOpenMarkup(this, fileName, markupName);
            DgnPlatformHelper.SwitchToModel(DgnPlatformHelper.GetActiveDgnModel());
            return true;
            }
        
        /// <summary>
        /// Called from Markup module when user wants to retrieve 
        /// a markup. The underlying application should return an 
        /// IECInstance object that describes this markup. 
        /// </summary>
        /// <param name="fileName">Markup file name</param>
        /// <param name="markupName">Markup name</param>
        /// <returns>An IECInstance object describing this markup</returns>
        public virtual IECInstance GetMarkupData (String fileName, String markupName)
            {
            throw new NotSupportedException();
            }
        
        /// <summary>
        /// Called from the Markup manager dialog to delete the selected markups.
        /// </summary>
        public virtual void DeleteSelectedMarkups ()
            {
            OnDeleteMarkups(this);
            }
        
        /// <summary>
        /// Called from the Markup manager dialog to get the icon image used to 
        /// represent the markup item type in the Markup manager list view.
        /// </summary>
        /// <param name="name">MarkupManagerIconBitmapNames. This function should return correct icon image for MarkupItemType type.</param>
        /// <param name="iconSize">The size that the returned IconBitmap will be resized to</param>
        /// <returns>A Bitmap for the part of UI that the name represents, resized to iconSize.</returns>
        public virtual System.Drawing.Bitmap GetIconBitmapByName (MarkupManagerIconBitmapNames name, System.Drawing.Size iconSize)
            {
            // Null is returned for every icon name, so the markup module always uses its own
            // icons.
            if (MarkupManagerIconBitmapNames.MarkupItem != name)
                return null;

            // Just use the ones from our control
            return null;
            }
        
        /// <summary>
        /// Called from the Markup manager dialog to get localized strings such as column names.
        /// </summary>
        /// <param name="key">An enum string to specify which string the user wants. If the value of key 
        /// doesn't represent any string, this function must return a null string.</param>
        /// <returns>The localized string to be shown in the Markup manager dialog</returns>
        public virtual String GetLocalizedString (MarkupManagerLocalizableStrings key)
            {
            // Null means "no localized text", so the markup manager uses its own default strings
            // for every key.
            return null;
            }
        
        /// <summary>
        /// Get an object that represents markup related settings.
        /// Callers should do sublass check after obtaining the result since it might
        /// be subclassed by other modules.
        /// </summary>
        public virtual IMarkupConfiguration MarkupConfiguration
            {
            // The controller serves as its own configuration object.
            get { return this; }
            }
        #endregion

        #region IMarkupConfiguration
        /// <summary>
        /// Called by the markup module to determine if editing markup within this app is enabled.
        /// </summary>
        public virtual bool IsMarkupEditingAllowedOnActive ()
            {
            // This throws if DgnConnection has not been set. Editing needs the root file to be an
            // overlay and the viewer not to be showing a markup model.
            DgnFile file = m_dgnConnection.DgnFile;
            return IsRootModelOverlay() && !DgnUtilities.IsViewingMarkupModel(file);
            }
        #endregion

        #region Miscellaneous message functions
        /// <summary>
        /// Displays an information message
        /// </summary>
        /// <param name="message">Information message to display</param>
        /// <param name="details">Additional details about the information message to display</param>
        /// <param name="showDialog">If true this method should pop up an information dialog to show the user the information message. Otherwise the method should return immediately without doing anything.</param>
        public virtual void ShowInfoMessage (string message, string details, bool showDialog)
            {
            // MessageBox.Show takes the text first and the caption second, so details appears as
            // the dialog title. DefaultDesktopOnly shows the box on the active desktop without an
            // owner window.
            if (showDialog)
                System.Windows.Forms.MessageBox.Show(message, details, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
            }
        
        /// <summary>
        /// Displays an error message.
        /// </summary>
        /// <param name="message">Error message to display</param>
        /// <param name="details">Additional details about the error message to display</param>
        /// <param name="showDialog">If true this method should pop up an error dialog to show the user the error message. Otherwise the method should return immediately without doing anything.</param>
        public virtual void ShowErrorMessage (string message, string details, bool showDialog)
           {
            // This uses the same argument order as ShowInfoMessage, with the Hand (error) icon.
            if (showDialog)
                System.Windows.Forms.MessageBox.Show(message, details, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
            }
        
        /// <summary>
        /// Get the active file and model names
        /// </summary>
        /// <param name="fileName">[Out Parameter] file name</param>
        /// <param name="modelName">[Out Parameter] model name</param>
        public virtual void GetActiveModel (ref string fileName, ref string modelName)
            {
            // Both values are read from the current DgnConnection, so it must be set first; the
            // ref parameters are always overwritten.
            fileName = m_dgnConnection.DgnFile.GetFileName();
            modelName = m_dgnConnection.DgnModel.ModelName;
            }
        #endregion

        #region ICommitMarkupsController Members

        /// <summary>
        /// No markups are ever held back for a later commit, so commit mode is never reported and
        /// CommitUpdatedMarkups is not expected to be called.
        /// </summary>
        public virtual Boolean AreAnyUncommittedMarkups()
            {
            return false;
            }

        public virtual void CommitUpdatedMarkups()
            {
            throw new NotSupportedException();
            }

        public virtual Boolean IsMarkupCommitMode()
            {
            return false;
            }

        #endregion


        ///<summary>
        /// Called by the markup module to activate the new markup dialog
        ///</summary>
        public virtual void CreateMarkup()
            {
            string source = "DgnToolBarProvider_CreateMarkup";
            // This runs a command by its string id through the abstract UI executor using the EC
            // repository connection. No arguments are passed, and the command itself shows the new
            // markup dialog.
            AUICommandExecutor.GetInstance().ExecuteCommand(m_repositoryConnection, source, null);
            }

        /// <summary>
        /// Called by the markup module to determine if a markup can be created.
        /// </summary>
        public virtual bool IsMarkupCreationAllowed()
            {
            // A markup cannot be created while a markup model is on screen, which keeps markups
            // from being created inside another markup.
            return !DgnPlatformHelper.IsViewingMarkupModel();
            }

        public virtual void OnViewGroupAdded(ViewGroupCollection collection, ViewGroup added)
            {
            DgnFile file = m_dgnConnection.DgnFile;
            int markupModelId = (int) file.FindModelIdByName(added.Name);
            // FindModelIdByName signals "no model with that name" with -2; only a real id is
            // loaded, so view groups added without a matching model raise nothing.
            if (-2 != markupModelId)
                {
                // The id is known to be non-negative here, so the cast to uint keeps its value.
                DgnModelRef newlyCreatedMarkup = file.LoadModelById((uint)markupModelId);
                // Only markup-set models count as new markups; other models added with a view
                // group are ignored, so MarkupCreatedEvent fires once per markup-set view group.
                if ((MarkupModelType)newlyCreatedMarkup.GetModelType() == MarkupModelType.MarkupSet)
                    OnMarkupCreated(this, MasterFileName, added.Name);
                }
            }

        public virtual void OnViewChangeJournalled(Viewport viewport, ViewChangeType changeType)
            {
            }
        #region IDisposable Members
        /// <summary>
        /// Releases the resources held by this controller
        /// </summary>
        /// <param name="disposing">true if being disposed explicitly rather than by garbage collection</param>

        protected virtual void Dispose(bool disposing)
            {
            // Resources are released only on explicit disposal. When called from a finalizer the
            // method does nothing, because managed objects may already have been collected.
            if (disposing)
                {
                ReleaseResources();
                }
            }

        /// <summary>
        /// calls the other Dispose() to do the actual work
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            // The finalizer is suppressed because the resources have already been released.
            GC.SuppressFinalize(this);
            }

        #endregion
        }
    }
