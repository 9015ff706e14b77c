using System;
using Bentley.Structural.Ism.Api_5_0;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

namespace Bentley.Structural.Ism.ApiImp
{
    public partial class IsmApi : MarshalByRefObject, Api_3_0.IIsmApi, Api_4_0.IIsmApi, Api_5_0.IIsmApi
    {
        #region IIsmApi Methods (Common to all API versions)

        //
        // Public methods - NOTE THAT ANY CHANGES HERE MUST BE MIRRORED UNDER THE INTERFACES BELOW!
        //

        public IsmApi()
        {
        }

        /// <summary>
        /// Sets the unit codes used to return the data to the API consumer
        /// </summary>
        /// <param name="lengthUnit"></param>
        /// <param name="forceUnit"></param>
        /// <param name="massUnit"></param>
        /// <param name="angleUnit"></param>
        /// <param name="temperatureUnit"></param>
        /// <returns></returns>
        public void SetApiUnits(IsmLengthUnit lengthUnit, IsmForceUnit forceUnit, 
            IsmMassUnit massUnit, IsmAngleUnit angleUnit, IsmTemperatureUnit temperatureUnit)
        {
            // Delegates entirely to the static IsmUnits, so the units are set through a static
            // call rather than stored on this instance. Unlike SetUserUnits, it runs no in-process
            // guard and makes no IPC call of its own. The versioned SetApiUnits implementations
            // reach this method after passing each of their own enum values through SC.Cast.
            IsmUnits.SetApiUnits(lengthUnit, forceUnit, massUnit, angleUnit, temperatureUnit);
        }

        /// <summary>
        /// Gets the unit codes used to return the data to the API consumer
        /// </summary>
        /// <param name="lengthUnit"></param>
        /// <param name="forceUnit"></param>
        /// <param name="massUnit"></param>
        /// <param name="angleUnit"></param>
        /// <param name="temperatureUnit"></param>
        /// <returns></returns>
        public void GetApiUnits(out IsmLengthUnit lengthUnit, out IsmForceUnit forceUnit,
            out IsmMassUnit massUnit, out IsmAngleUnit angleUnit, out IsmTemperatureUnit temperatureUnit)
        {
            // Reads back whatever IsmUnits currently holds. The versioned GetApiUnits
            // implementations call this and then assign each of their own out parameters from the
            // matching local value.
            IsmUnits.GetApiUnits(out lengthUnit, out forceUnit, out massUnit, out angleUnit, out temperatureUnit);
        }

        /// <summary>
        /// Sets the unit codes used to return the data to the user at engine startup
        /// </summary>
        /// <param name="userUnits"></param>
        /// <returns></returns>
        public void SetUserUnits(IsmUserUnits userUnits)
        {
            // The guard runs before any state is touched. If it fails, neither the local units nor
            // the UI units are changed.
            ThrowIfInEngineProcess();
            // Units are applied in two places, first locally through IsmUnits and then over IPC as
            // the UI units. Because of this order, a failure in SetUiUnits leaves the local units
            // already changed while the UI side keeps its old values.
            IsmUnits.SetUserUnits(userUnits);
            IsmIpcApplicationSide.SetUiUnits(userUnits);
        }

        /// <summary>
        /// Sets a custom application name for design history entries in the project's
        /// repository.  If not called, will default to the value of the ApplicationName
        /// property on the main IsmApi class.
        /// </summary>
        /// <param name="applicationName"></param>
        public void SetApplicationName(string applicationName)
        {
            ThrowIfInEngineProcess();
            // Stored through the static IsmApiImplementation, so the name applies to every IsmApi
            // instance in this process, not only to this one. A later call replaces the earlier
            // name.
            IsmApiImplementation.ApplicationName = applicationName;
        }

        /// <summary>
        /// Gets a list of this repository's revisions. The list is in 
        /// chronological order, i.e. original to most recent.
        /// </summary>
        /// <param name="ismRepositoryPath">Path to the ISM repository (.dgn) file.</param>
        public List<IsmDesignHistoryRevision> GetDesignHistory(string ismRepositoryPath)
        {
            int[] majorVersion, minorVersion;
            string[] applicationName, description;
            // The IPC call returns the history as four parallel arrays, one element per revision,
            // plus an error description that is null when the read succeeded. The arrays are only
            // read after that description has been checked.
            string errorDesc = IsmIpcApplicationSide.GetDesignHistory(ismRepositoryPath,
                        out majorVersion, out minorVersion, out applicationName, out description);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
            // All four arrays must have the same length, because element i of each is combined
            // into one revision below. For example, three revisions give four arrays of length 3.
            // Any mismatch is reported as an internal error rather than reading past the end of a
            // shorter array.
            if (majorVersion.Length != minorVersion.Length ||
                    majorVersion.Length != applicationName.Length ||
                    majorVersion.Length != description.Length)
            {
                IsmExceptionHelper.ThrowInternalError(
                    "Array lengths differ in IsmApi.GetDesignHistory");
            }
            List<IsmDesignHistoryRevision> revisions = new List<IsmDesignHistoryRevision>();
            // The count comes from majorVersion, which the check above tied to the other three
            // lengths. An empty history gives an empty list, not null.
            int count = majorVersion.Length;
            for (int i = 0; i < count; i++)
            {
                // Each revision is stamped with the repository path it was read from.
                // MergeDesignHistoryRevisions, RecoverDesignHistoryRevision,
                // UndoDesignHistoryRevisionsBackTo and the revision overloads of ReadRepository
                // all take the file to act on from that path. Revisions are added in the order the
                // IPC side returned them.
                IsmDesignHistoryRevision revision = new IsmDesignHistoryRevision(
                        ismRepositoryPath, majorVersion[i], minorVersion[i], applicationName[i], description[i]);
                revisions.Add(revision);
            }
            return revisions;
        }

        /// <summary>
        /// Merges a repository's design history from a revision 
        /// to a later revision. After the merge, all of the intermediate revisions 
        /// will be permanently deleted.
        /// </summary>
        public void MergeDesignHistoryRevisions(IsmDesignHistoryRevision startRevision,
                IsmDesignHistoryRevision endRevision, string description)
        {
            // Both revisions must name the same repository, compared as plain strings with ordinal
            // equality. Two spellings of one file, such as a different letter case or a relative
            // path, count as different repositories here.
            if (startRevision.RepositoryPath != endRevision.RepositoryPath)
            {
                IsmExceptionHelper.ThrowInvalidOperation(
                    "Cannot merge design history revisions from two different repositories.");
            }
            // Rejects any start revision that is not strictly earlier, comparing major versions
            // first and then minor versions. Start 2.5 to end 3.0 passes because 2 < 3. Start 3.2
            // to end 3.2 fails because the minors are equal, and 3.4 to 3.1 fails because 4 >= 1
            // with equal majors. End 3.0 before start 2.9 also fails because 3 > 2.
            if (startRevision.MajorVersion > endRevision.MajorVersion
                    || (startRevision.MajorVersion == endRevision.MajorVersion
                        &&startRevision.MinorVersion >= endRevision.MinorVersion))
            {
                IsmExceptionHelper.ThrowInvalidOperation(
                    "Cannot merge design history revisions with start revision is not earlier than end revision.");
            }

            // Only the start revision's path is sent, which is enough because the check above
            // required both paths to be equal. The four version numbers and the description are
            // forwarded unchanged.
            string errorDesc = IsmIpcApplicationSide.MergeDesignHistoryRevisions(
                startRevision.RepositoryPath, startRevision.MajorVersion, startRevision.MinorVersion,
                endRevision.MajorVersion, endRevision.MinorVersion, description);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
        }

        /// <summary>
        /// Recovers an ISM repository file to a specific design history revision.
        /// </summary>
        public void RecoverDesignHistoryRevision(IsmDesignHistoryRevision revision, string description)
        {
            // Unlike the merge, nothing is validated locally. The revision's path and major/minor
            // pair go straight to the IPC side, and any problem comes back through the returned
            // error description.
            string errorDesc = IsmIpcApplicationSide.RecoverDesignHistoryRevision(
                revision.RepositoryPath, revision.MajorVersion, revision.MinorVersion, description);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
        }

        /// <summary>
        /// Undoes any design history revisions made after the specified one, thereby
        /// restoring the repository to a previous state.  NOTE that currently, no new
        /// history revision is recorded indicating that an undo occurred, nor is there 
        /// any way to restore the newer revisions once they are undone.
        /// </summary>
        /// <param name="revision"></param>
        public void UndoDesignHistoryRevisionsBackTo(IsmDesignHistoryRevision revision)
        {
            // Follows the same call-then-check pattern as RecoverDesignHistoryRevision, but sends
            // no description. Only the revision's path and version pair identify the cut-off
            // point.
            string errorDesc = IsmIpcApplicationSide.UndoDesignHistoryRevisionsBackTo(
                revision.RepositoryPath, revision.MajorVersion, revision.MinorVersion);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
        }

        /// <summary>
        /// Creates a new CustomData structure, which when filled in and written 
        /// via IIsmApi.SetCustomData(), will provide a means for a 3rd party application
        /// to store custom data in the ISM.
        /// </summary>
        /// <param name="applicationId">Unique identifier for the owning 3rd party application</param>
        /// <param name="dataId">Unique identifier for kind of data written</param>
        /// <returns></returns>
        public IsmCustomData NewCustomData(Guid applicationId, string dataId)
        {
            // Only builds the object locally. Nothing reaches a repository until SetCustomData is
            // called with it, so creating and discarding one leaves every file unchanged.
            ThrowIfInEngineProcess();
            return new IsmCustomData(applicationId, dataId);
        }

        /// <summary>
        /// Adds or modifies the custom data entry specified by ApplicationId and DataId
        /// for the specified ISM repository file.  The RawData dictionary in the customData
        /// argument must contain only strings that contain characters that are convertible to
        /// UTF8 encoding (since they must be passed to the UPB via the WCF service).
        /// </summary>
        /// <param name="repositoryPath">full path to an ISM repository (.DGN) file</param>
        /// <param name="customData">custom data structure from NewCustomData() method</param>
        public void SetCustomData(string repositoryPath, IsmCustomData customData)
        {
            ThrowIfInEngineProcess();
            // customData is read for five properties in the next call, so it is checked for null
            // first.
            IsmExceptionHelper.CheckForNullArgument(customData, "customData");
            // Sends the identifying pair (ApplicationId and DataId), their display names and the
            // RawData dictionary as separate arguments rather than the object itself. The pair
            // decides whether an existing entry is modified or a new one is added.
            string errorDesc = IsmIpcApplicationSide.SetCustomData(repositoryPath,
                customData.ApplicationId, customData.ApplicationName,
                customData.DataId, customData.DataName, customData.RawData);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
        }

        /// <summary>
        /// Reads the custom data specified by the ApplicationId and dataId arguments from the 
        /// specified ISM repository file.
        /// </summary>
        /// <param name="repositoryPath">full path to an ISM repository (.DGN) file</param>
        /// <param name="applicationId">unique identifier for application that wrote the data</param>
        /// <param name="dataId">unique identifier for kind of data requested</param>
        /// <returns>null if custom data is not found</returns>
        public IsmCustomData GetCustomData(string repositoryPath, Guid applicationId, string dataId)
        {
            ThrowIfInEngineProcess();
            dataId = dataId ?? ""; // prevent null for reading of data stored before this was enforced
            IsmExceptionHelper.CheckForNullArgument(applicationId, "applicationId");

            string applicationName = null;
            string dataName = null;
            Dictionary<string, string> rawData = null;
            // The out values start null and are filled by this call. A successful call can still
            // report that no entry matched.
            string errorDesc = IsmIpcApplicationSide.GetCustomData(repositoryPath, applicationId,
                                out applicationName, dataId, out dataName, out rawData);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }

            // A null rawData after a successful call means no entry matched applicationId and
            // dataId. That case returns null instead of raising an error, so callers must test the
            // result.
            if (rawData == null)
            {
                return null;
            }

            // The result is rebuilt from the caller's applicationId and the normalized dataId, so
            // a null dataId comes back as an empty string. Only the names and the raw data come
            // from the repository.
            IsmCustomData customData = new IsmCustomData(applicationId, dataId);
            customData.ApplicationName = applicationName;
            customData.DataName = dataName;
            customData.RawData = rawData;
            return customData;
        }
        
        /// <summary>
        /// Gets all custom data IDs that exist in the specified ISM repository
        /// </summary>
        /// <param name="repositoryPath">full path to an ISM repository (.DGN) file</param>
        /// <returns>collection of IsmCustomData objects with ApplicationId and DataId filled in</returns>
        public List<IsmCustomData> GetCustomDataIds(string repositoryPath)
        {
            ThrowIfInEngineProcess();
            Guid[] applicationIds = null;
            string[]  applicationNames = null, dataIds = null, dataNames = null;
            // Returns four parallel arrays, one element per stored entry, in whatever order the
            // IPC side lists them.
            string errorDesc = IsmIpcApplicationSide.GetCustomDataIds(repositoryPath,
                                out applicationIds, out applicationNames, 
                                out dataIds, out dataNames);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
            // The count is taken from applicationIds, and the list is presized to that count. An
            // empty repository gives an empty list.
            int count = applicationIds.Length;
            List<IsmCustomData> ret = new List<IsmCustomData>(count);
            for (int i = 0; i < count; i++)
            {
                // RawData is not assigned here, so these objects only identify entries.
                // GetCustomData must be called with an entry's ApplicationId and DataId to read
                // its contents.
                var customData = new IsmCustomData(applicationIds[i], dataIds[i]);
                customData.ApplicationName = applicationNames[i];
                customData.DataName = dataNames[i];
                ret.Add(customData);
            }
            return ret;
        }

        /// <summary>
        /// Creates a new empty ISM to which to add data.
        /// </summary>
        /// <returns></returns>
        private IsmModel CreateModel()
        {
            // Private because it is reached only through the versioned CreateModel
            // implementations. The guard runs before any model is created.
            ThrowIfInEngineProcess();
            return IsmApiImplementation.CreateModel();
        }

        /// <summary>
        /// Version of ReadRepositoryWithoutUi that doesn't accept a revision argument.
        /// </summary>
        /// <returns></returns>
        public IsmModel ReadRepository(string repositoryPath, 
                string filterDllPath, string filterClassName, string filterInitializer)
        {
            // Plain alias for ReadRepositoryWithoutUi. Both routes end in InternalReadRepository.
            return ReadRepositoryWithoutUi(repositoryPath, filterDllPath, 
                            filterClassName, filterInitializer);
        }

        /// <summary>
        /// Same as ReadRepositoryWithUi, but does not show a progress dialog.
        /// </summary>
        public IsmModel ReadRepositoryWithoutUi(string repositoryPath,
            string filterDllPath, string filterClassName, string filterInitializer)
        {
            // Passes 0 for both the major and minor version, the same pair InternalDgnToTempTxr
            // uses for the head revision. So this reads the current state rather than a historical
            // revision.
            return InternalReadRepository(repositoryPath,
                    0, 0, filterDllPath, filterClassName, filterInitializer);
        }

        /// <summary>
        /// Opens the .dgn file pointed to by ismRepositoryPath and exports
        /// its objects, modifiers, and lookup table entries to a new IsmModel.
        /// </summary>
        /// <param name="repositoryPath"></param>
        /// <param name="filterDllPath"></param>
        /// <param name="filterClassName"></param>
        /// <param name="filterInitializer"></param>
        /// <returns></returns>
        public IsmModel ReadRepositoryWithUi(string repositoryPath,
            string filterDllPath, string filterClassName, string filterInitializer,
            string applicationModelId)
        {
            // Reads versions 0, 0 through the UI path. It returns null when
            // InternalReadRepositoryWithUi gets no output path back.
            return InternalReadRepositoryWithUi(repositoryPath, 0, 0, filterDllPath,
                    filterClassName, filterInitializer, applicationModelId);
        }

        /// <summary>
        /// Version of ReadRepositoryWithoutUi that accepts a revision argument.
        /// </summary>
        /// <returns></returns>
        public IsmModel ReadRepository(IsmDesignHistoryRevision revision,
                string filterDllPath, string filterClassName, string filterInitializer)
        {
            // Alias for the revision overload of ReadRepositoryWithoutUi.
            return ReadRepositoryWithoutUi(revision, filterDllPath, filterClassName, filterInitializer);
        }

        /// <summary>
        /// Same as ReadRepositoryWithUi, but does not show a progress dialog and
        /// accepts a revision argument.
        /// </summary>
        /// <returns></returns>
        public IsmModel ReadRepositoryWithoutUi(IsmDesignHistoryRevision revision,
                string filterDllPath, string filterClassName, string filterInitializer)
        {
            // Unpacks the revision into its path and its two version numbers. The revision object
            // itself is never sent over IPC.
            return InternalReadRepository(revision.RepositoryPath, revision.MajorVersion, revision.MinorVersion,
                    filterDllPath, filterClassName, filterInitializer);
        }

        /// <summary>
        /// Version of ReadRepositoryWithUi that accepts a revision argument.
        /// </summary>
        /// <param name="revision"></param>
        /// <returns></returns>
        public IsmModel ReadRepositoryWithUi(IsmDesignHistoryRevision revision,
                string filterDllPath, string filterClassName, string filterInitializer)
        {
            // Passes null as applicationModelId because this overload has no such parameter,
            // unlike the path-based ReadRepositoryWithUi.
            return InternalReadRepositoryWithUi(revision.RepositoryPath, revision.MajorVersion, revision.MinorVersion,
                    filterDllPath, filterClassName, filterInitializer, null);
        }

        /// <summary>
        /// Same as CreateRepositoryWithoutUi.
        /// </summary>
        /// <param name="repositoryPath"></param>
        /// <param name="model"></param>
        public void CreateRepository(string repositoryPath, 
                IsmModel model, string historyLogMessage)
        {
            // Alias kept alongside the WithoutUi name. Behaviour is identical.
            CreateRepositoryWithoutUi(repositoryPath, model, historyLogMessage);
        }

        /// <summary>
        /// Saves model to the file at repositoryPath without showing UI.
        /// </summary>
        /// <param name="repositoryPath">path to existing file or file to create</param>
        /// <param name="model">model to write to file path</param>
        public void CreateRepositoryWithoutUi(string repositoryPath, 
                IsmModel model, string historyLogMessage)
        {
            // The guard runs before the model is touched. If it fails, UpdateModel is not called.
            ThrowIfInEngineProcess();
            // Declared outside the try and set to null, so the finally block has a defined value
            // even when UpdateModel or path generation throws before the path is assigned.
            string tempTxrPath = null;
            try
            {
                // UpdateModel is called before WriteTxr, the same order used by every write path
                // here except LiteralUpdateRepository. The temporary file is written from the
                // model after that refresh.
                model.UpdateModel();
                tempTxrPath = IsmUtilities.GenerateRandomTempPath();
                model.WriteTxr(tempTxrPath);

                // The engine receives only the temporary .txr path, not the model object, so the
                // file must be fully written before this call. historyLogMessage is forwarded
                // unchanged.
                string errorDesc = IsmIpcApplicationSide.CreateRepositoryWithoutUi(repositoryPath, tempTxrPath, historyLogMessage);
                if (errorDesc != null)
                {
                    IsmExceptionHelper.Throw(errorDesc);
                }
            }
            finally
            {
                // Removes the temporary file whether creation succeeded, reported an error
                // description, or threw. The caller never sees the .txr path.
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
            }
        }

        /// <summary>
        /// Generates a new repository specified by file path and contained in
        /// the IsmModel data structure.
        /// </summary>
        /// <param name="repositoryPath">Full path of new repository.</param>
        /// <param name="model">ISM model containing the new repository data.</param>
        /// <returns>False if the user cancelled the update</returns>
        public bool CreateRepositoryWithUi(string repositoryPath, IsmModel model,
            string applicationModelId)
        {
            // Runs the same guard and temporary-file sequence as CreateRepositoryWithoutUi.
            ThrowIfInEngineProcess();
            String tempTxrPath = null;
            try
            {
                model.UpdateModel();
                tempTxrPath = IsmUtilities.GenerateRandomTempPath();
                model.WriteTxr(tempTxrPath);

                // create repository
                bool user_canceled;
                // The UI variant also takes applicationModelId and reports back through
                // user_canceled instead of taking a history message.
                string errorDesc = IsmIpcApplicationSide.CreateRepositoryWithUi(repositoryPath, tempTxrPath, applicationModelId, out user_canceled);

                if (errorDesc != null)
                {
                    IsmExceptionHelper.Throw(errorDesc);
                }
                // Returns the user_canceled flag exactly as the IPC side set it. Any exception
                // from the error check leaves this line unreached, and the finally block still
                // deletes the file.
                return user_canceled;
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
            }
        }

        /// <summary>
        /// Same as UpdateRepositoryWithUi.
        /// </summary>
        /// <param name="repositoryPath"></param>
        /// <param name="appModel"></param>
        /// <param name="filterDllPath"></param>
        /// <param name="filterClassName"></param>
        /// <param name="filterInitializer"></param>
        /// <param name="applicationModelId"></param>
        /// <returns></returns>
        public bool UpdateRepository(string repositoryPath, IsmModel appModel,
            string filterDllPath, string filterClassName, string filterInitializer,
            string applicationModelId)
        {
            // Alias for UpdateRepositoryWithUi with identical arguments and result.
            return UpdateRepositoryWithUi(repositoryPath, appModel, filterDllPath, 
                            filterClassName, filterInitializer, applicationModelId);
        }

        /// <summary>
        /// Updates the application-level data in the ISM repository to match that
        /// of the application's copy of the data, including showing a user
        /// interface allowing the user to select which changes to commit.
        /// </summary>
        /// <param name="repositoryPath">Full path of repository to update.</param>
        /// <param name="appModel">ISM model containing the updated model data.</param>
        /// <param name="filterDllPath">Path to dll containing filter class</param>
        /// <param name="filterClassName">Name of class implementing IIsmModelFilter</param>
        /// <param name="filterInitializer">Initializer passed to filter class to set up dll</param>
        /// <param name="applicationModelId"></param>
        /// <returns>False if the user cancelled the update</returns>
        public bool UpdateRepositoryWithUi(string repositoryPath, IsmModel appModel,
            string filterDllPath, string filterClassName, string filterInitializer,
            string applicationModelId)
        {
            ThrowIfInEngineProcess();
            // majorChange is fixed to false and historyLogMessage to null here.
            // InternalUpdateRepository only forwards those two values on its non-UI branch, so
            // with userControl true neither is used.
            bool majorChange = false;
            return this.InternalUpdateRepository(repositoryPath, appModel,
                        filterDllPath, filterClassName, filterInitializer,
                        majorChange, null, true, applicationModelId);
        }

        public void UpdateRepositoryWithoutUi(string repositoryPath, IsmModel appModel,
            string filterDllPath, string filterClassName, string filterInitializer,
            IsmChangeMagnitude magnitude, string historyLogMessage)
        {
            ThrowIfInEngineProcess();
            // A history message is required on this path because it is forwarded to the non-UI IPC
            // update. The UI path passes null instead.
            IsmExceptionHelper.CheckForNullArgument(historyLogMessage, "historyLogMessage");
            // applicationModelId is only used on the UI branch of InternalUpdateRepository, so
            // null is passed here.
            String applicationModelId = null;

            // Only IsmChangeMagnitude.Major maps to true. Every other magnitude value is sent as a
            // minor change.
            bool majorChange = (magnitude == IsmChangeMagnitude.Major);
            // The boolean result is discarded. On the non-UI branch it is always true, because
            // finished keeps its initial value there.
            this.InternalUpdateRepository(repositoryPath, appModel,
                        filterDllPath, filterClassName, filterInitializer,
                        majorChange, historyLogMessage, false, applicationModelId);
        }

        public void LiteralUpdateRepository(string repositoryPath, IsmModel appModel, 
                IsmChangeMagnitude magnitude, string historyLogMessage)
        {
            // Writes the model into the repository with no filter DLL, class or initializer.
            // Unlike the other write paths, it writes appModel as it stands, without calling
            // UpdateModel first.
            ThrowIfInEngineProcess();
            IsmExceptionHelper.CheckForNullArgument(historyLogMessage, "historyLogMessage");

            // The magnitude maps to the boolean the same way as in UpdateRepositoryWithoutUi.
            bool majorChange = (magnitude == IsmChangeMagnitude.Major);
            string tempTxrPath = null;
            try
            {
                // The path is generated inside the try, so the finally block removes the file even
                // when WriteTxr fails partway.
                tempTxrPath = IsmUtilities.GenerateRandomTempPath();
                appModel.WriteTxr(tempTxrPath);
                string errorDesc = IsmIpcApplicationSide.LiteralUpdateRepository(repositoryPath, tempTxrPath, majorChange, historyLogMessage);
                if (errorDesc != null)
                {
                    // Wraps the text in a new Exception and uses the Exception overload of Throw,
                    // rather than the string overload used by most methods in this class.
                    IsmExceptionHelper.Throw(new Exception(errorDesc));
                }
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
            }
        }

        /// <summary>
        /// Updates the application model from the ISM repository, showing UI.
        /// </summary>
        /// <param name="repositoryPath">Path to ISM repository</param>
        /// <param name="appModel">Model of ISM</param>
        /// <param name="filterDllPath">Path to dll containing filter class</param>
        /// <param name="filterClassName">Name of class implementing IIsmModelFilter</param>
        /// <param name="filterInitializer">Initializer passed to filter class to set up dll</param>
        /// <param name="applicationModelId"></param>
        /// <returns></returns>
        public IsmUpdateApplicationInfo UpdateApplication(string repositoryPath, IsmModel appModel,
            string filterDllPath, string filterClassName, string filterInitializer, 
            string applicationModelId)
        {
            // Alias for UpdateApplicationWithUi.
            return UpdateApplicationWithUi(repositoryPath, appModel, 
                    filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        /// <summary>
        /// Same as UpdateApplicationWithoutUi, but shows the ISM Change Management UI to
        /// allow the user to select which subset of the differences are imported.
        /// </summary>
        /// <param name="repositoryPath">Path to ISM repository</param>
        /// <param name="appModel">Model of ISM</param>
        /// <param name="filterDllPath">Path to dll containing filter class</param>
        /// <param name="filterClassName">Name of class implementing IIsmModelFilter</param>
        /// <param name="filterInitializer">Initializer passed to filter class to set up dll</param>
        /// <param name="applicationModelId"></param>
        /// <returns></returns>
        public IsmUpdateApplicationInfo UpdateApplicationWithUi(string repositoryPath, IsmModel appModel,
            string filterDllPath, string filterClassName, string filterInitializer, 
            string applicationModelId)
        {
            // useUi true selects the IPC call that takes applicationModelId.
            return InternalUpdateApplication(repositoryPath, appModel,
                    filterDllPath, filterClassName, filterInitializer, applicationModelId, true);
        }

        /// <summary>
        /// Same as UpdateApplicationWithUi, but shows no UI.
        /// </summary>
        public IsmUpdateApplicationInfo UpdateApplicationWithoutUi(string repositoryPath, IsmModel appModel,
            string filterDllPath, string filterClassName, string filterInitializer)
        {
            // Without UI there is no applicationModelId, so null is passed along with useUi false.
            return InternalUpdateApplication(repositoryPath, appModel,
                    filterDllPath, filterClassName, filterInitializer, null, false);
        }

        /// <summary>
        /// Common part of UpdateApplicationWithUi and UpdateApplicationWithoutUi.
        /// </summary>
        /// <returns>null if no updated model was produced</returns>
        private IsmUpdateApplicationInfo InternalUpdateApplication(string repositoryPath, IsmModel appModel,
            string filterDllPath, string filterClassName, string filterInitializer,
            string applicationModelId, bool useUi)
        {
            // The guard runs first for both the UI and non-UI variants, since both public methods
            // reach this point.
            ThrowIfInEngineProcess();
            // All five paths start null so the finally block can clean up whichever were assigned
            // before a failure. Four of them are named by the IPC call rather than here.
            string tempTxrPath = null;
            string addedIdsPath = null;
            string removedIdsPath = null;
            string modifiedIdsPath = null;
            string updatedTxrPath = null;
            try
            {
                // The application's model is refreshed and written to a temporary .txr, which is
                // the only form in which the IPC side sees it.
                appModel.UpdateModel();
                tempTxrPath = IsmUtilities.GenerateRandomTempPath();
                appModel.WriteTxr(tempTxrPath);

                string errorDesc;
                // Both branches fill the same four out paths. The UI branch also takes
                // applicationModelId.
                if (useUi)
                {
                    errorDesc = IsmIpcApplicationSide.UpdateApplicationWithUi(repositoryPath,
                                    filterDllPath, filterClassName, filterInitializer,
                                    tempTxrPath, applicationModelId, out updatedTxrPath,
                                    out addedIdsPath, out removedIdsPath, out modifiedIdsPath);
                }
                else
                {
                    errorDesc = IsmIpcApplicationSide.UpdateApplicationWithoutUi(repositoryPath,
                                    filterDllPath, filterClassName, filterInitializer,
                                    tempTxrPath, out updatedTxrPath,
                                    out addedIdsPath, out removedIdsPath, out modifiedIdsPath);
                }

                if (errorDesc != null)
                {
                    IsmExceptionHelper.Throw(errorDesc);
                }
                // A null updated .txr path means no updated model was produced, and null is
                // returned instead of an info object. Any id files that were named are still
                // deleted by the finally block.
                if (updatedTxrPath == null)
                {
                    return null;
                }

                // The updated model is read with its ids reassigned, the same handling used when
                // reading repositories.
                IsmModel updatedModel = IsmModel.CreateFromTxr(updatedTxrPath, EcInstanceIdHandling.Reassign);
                // Added and modified ids are looked up in the updated model, but removed ids are
                // looked up in appModel, because a removed object exists only in the model the
                // application already had. For example, if the app held A and B and the result
                // holds B and C, A is found in appModel, C in updatedModel as added, and B in
                // updatedModel as modified.
                List<IsmObject> addedObjects = GenerateListOfMatchingObjects(IsmUtilities.ReadTxrIsmIds(addedIdsPath), updatedModel);
                List<IsmObject> removedObjects = GenerateListOfMatchingObjects(IsmUtilities.ReadTxrIsmIds(removedIdsPath), appModel);
                List<IsmObject> modifiedObjects = GenerateListOfMatchingObjects(IsmUtilities.ReadTxrIsmIds(modifiedIdsPath), updatedModel);

                // The info object keeps a reference to the caller's appModel as OriginalModel,
                // next to the new updated model. The three object lists point into those two
                // models.
                IsmUpdateApplicationInfo info = new IsmUpdateApplicationInfo();
                info.OriginalModel = appModel;
                info.UpdatedModel = updatedModel;
                info.AddedObjects = addedObjects;
                info.ModifiedObjects = modifiedObjects;
                info.RemovedObjects = removedObjects;
                return info;
            }
            finally
            {
                // Deletes the input .txr and all four files named by the IPC side. Once this
                // method returns or throws, the caller holds only in-memory results.
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
                IsmUtilities.RemoveFileIfExists(addedIdsPath);
                IsmUtilities.RemoveFileIfExists(removedIdsPath);
                IsmUtilities.RemoveFileIfExists(modifiedIdsPath);
                IsmUtilities.RemoveFileIfExists(updatedTxrPath);
            }
        }

        /// <summary>
        /// Displays the contents of a model.
        /// </summary>
        public void DisplayModel(IsmModel model, string caption)
        {
            ThrowIfInEngineProcess();
            string tempTxrPath = null;
            try
            {
                // Refreshes the model before writing. InternalModelToTempTxr deletes its own file
                // if writing fails, and the finally block deletes it after the display.
                model.UpdateModel();
                tempTxrPath = InternalModelToTempTxr(model);
                InternalDisplayTxr(tempTxrPath, caption);
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
            }
        }

        /// <summary>
        /// Displays the contents of an ISM repository.
        /// </summary>
        public void DisplayRepository(string ismRepositoryPath, string caption)
        {
            ThrowIfInEngineProcess();
            // The repository is displayed straight from its path, so no temporary .txr is created,
            // unlike DisplayModel.
            string errorDesc = IsmIpcApplicationSide.DisplayDgn(ismRepositoryPath, caption);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
        }

        /// <summary>
        /// Shows the revision history of an ISM repository.
        /// </summary>
        public void ShowRevisionHistory(string ismRepositoryPath, out bool latestVersionChanged)
        {
            ThrowIfInEngineProcess();
            // latestVersionChanged is set by the IPC call and passed straight out to the caller.
            // It is read only after the error check.
            string errorDesc = IsmIpcApplicationSide.ShowRevisionHistory(ismRepositoryPath, out latestVersionChanged);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
        }

        /// <summary>
        /// Shows the differences between two models.
        /// </summary>
        public void CompareModels(IsmModel baseModel, IsmModel revisedModel, string caption)
        {
            ThrowIfInEngineProcess();
            string baseTxrPath = null;
            string revisedTxrPath = null;
            try
            {
                // Both models are refreshed before either file is written. If writing the revised
                // model fails, baseTxrPath is already assigned and the finally block removes it.
                baseModel.UpdateModel();
                revisedModel.UpdateModel();
                baseTxrPath = InternalModelToTempTxr(baseModel);
                revisedTxrPath = InternalModelToTempTxr(revisedModel);
                InternalCompareTxrs(baseTxrPath, revisedTxrPath, caption);
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(baseTxrPath);
                IsmUtilities.RemoveFileIfExists(revisedTxrPath);
            }
        }

        /// <summary>
        /// Shows the differences between two ISM repositories.
        /// </summary>
        public void CompareRepositories(string baseRepositoryPath, string revisedRepositoryPath, string caption)
        {
            ThrowIfInEngineProcess();
            string baseTxrPath = null;
            string revisedTxrPath = null;
            try
            {
                // Each repository is exported at versions 0, 0 with no filter. If the second
                // export fails, the finally block removes the first file, and
                // InternalFilteredDgnToTxr has already removed its own partial output.
                baseTxrPath = InternalDgnToTempTxr(baseRepositoryPath);
                revisedTxrPath = InternalDgnToTempTxr(revisedRepositoryPath);
                InternalCompareTxrs(baseTxrPath, revisedTxrPath, caption);
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(baseTxrPath);
                IsmUtilities.RemoveFileIfExists(revisedTxrPath);
            }
        }

        /// <summary>
        /// Reads a model from an .fsr file.
        /// </summary>
        public IsmModel ReadFsr(string repositoryPath)
        {
            ThrowIfInEngineProcess();
            // The path is generated before the try. An exception from path generation therefore
            // leaves nothing behind to remove.
            string tempTxrPath = IsmUtilities.GenerateRandomTempPath();
            try
            {
                // The IPC side writes the converted model into the path chosen here.
                InternalFsrToTxr(repositoryPath, tempTxrPath);
                // Reads with ids left untouched, unlike repository reads, which reassign them.
                return IsmModel.CreateFromTxr(tempTxrPath, EcInstanceIdHandling.LeaveUntouched);
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
            }
        }

        /// <summary>
        /// Writes a model to an .fsr file.
        /// </summary>
        public void WriteFsr(IsmModel model, string repositoryPath)
        {
            ThrowIfInEngineProcess();
            string tempTxrPath = IsmUtilities.GenerateRandomTempPath();
            try
            {
                // Refreshes and writes the model to the temporary .txr, then converts that file to
                // .fsr at repositoryPath.
                model.UpdateModel();
                model.WriteTxr(tempTxrPath);
                InternalTxrToFsr(tempTxrPath, repositoryPath);
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
            }
        }

        /// <summary>
        /// Displays the contents of an .fsr file.
        /// </summary>
        public void DisplayFsr(string fsrPath, string caption)
        {
            ThrowIfInEngineProcess();
            string tempTxrPath = IsmUtilities.GenerateRandomTempPath();
            try
            {
                // Converts first and then displays. A conversion error stops the method before the
                // display step, and the temporary file is still removed.
                InternalFsrToTxr(fsrPath, tempTxrPath);
                InternalDisplayTxr(tempTxrPath, caption);
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
            }
        }

        /// <summary>
        /// Shows the differences between two .fsr files.
        /// </summary>
        public void CompareFsrs(string baseFsrPath, string revisedFsrPath, string caption)
        {
            ThrowIfInEngineProcess();
            // Both temporary paths are generated up front, so the finally block has both to remove
            // even if the base conversion fails before the revised file is written.
            string baseTxrPath = IsmUtilities.GenerateRandomTempPath();
            string revisedTxrPath = IsmUtilities.GenerateRandomTempPath();
            try
            {
                InternalFsrToTxr(baseFsrPath, baseTxrPath);
                InternalFsrToTxr(revisedFsrPath, revisedTxrPath);
                InternalCompareTxrs(baseTxrPath, revisedTxrPath, caption);
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(baseTxrPath);
                IsmUtilities.RemoveFileIfExists(revisedTxrPath);
            }
        }

        /// <summary>
        /// Writes an i-model from an ISM repository, showing UI.
        /// </summary>
        public void WriteIModelWithUI(string ismRepositoryPath)
        {
            ThrowIfInEngineProcess();
            // Only the repository path is supplied. The fixed true argument is the same one
            // WriteIModel and WriteDgnDbIModel pass in the matching position.
            string errorDesc = IsmIpcApplicationSide.WriteIModelWithUI(ismRepositoryPath, true);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
        }

        /// <summary>
        /// Writes an i-model from an ISM repository.
        /// </summary>
        public void WriteIModel(string ismRepositoryPath, string iModelPath, bool allowPrinting,
            bool allowExport, string password, DateTime? expiry)
        {
            ThrowIfInEngineProcess();
            // The IPC call takes iModelPath before ismRepositoryPath, the reverse of this method's
            // parameter order, so swapping them here would swap source and destination. A null
            // expiry is forwarded as is; the version 4 interface always passes null.
            string errorDesc = IsmIpcApplicationSide.WriteIModel(iModelPath, ismRepositoryPath, true,
                                    allowPrinting, allowExport, password, expiry);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
        }

        /// <summary>
        /// Writes a DgnDb i-model from an ISM repository.
        /// </summary>
        public void WriteDgnDbIModel(string ismRepositoryPath, string iModelPath, IList<string> documentsToEmbed)
        {
            ThrowIfInEngineProcess();
            // Same argument order as WriteIModel, with the output path first. documentsToEmbed is
            // forwarded unchanged.
            string errorDesc = IsmIpcApplicationSide.WriteDgnDbIModel(iModelPath, ismRepositoryPath, true, documentsToEmbed);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
        }

        /// <summary>
        /// Writes a model to an IFC file.
        /// </summary>
        public void WriteIfc(IsmModel model, string ifcPath)
        {
            ThrowIfInEngineProcess();
            string tempTxrPath = null;
            try
            {
                model.UpdateModel();
                // The model is refreshed and written to a temporary .txr. That file, a fixed false
                // flag and the destination path go to the IPC side.
                tempTxrPath = InternalModelToTempTxr(model);
                string errorDesc = IsmIpcApplicationSide.WriteIfc(tempTxrPath, false, ifcPath);
                if (errorDesc != null)
                {
                    IsmExceptionHelper.Throw(errorDesc);
                }
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
            }
        }

        /// <summary>
        /// Imports a model from an IFC file.
        /// </summary>
        /// <returns>null if no model was produced</returns>
        public IsmModel ImportIfc(string ifcPath, IList<string> tableSectionStandards)
        {
            ThrowIfInEngineProcess();
            string tempTxrPath = null;
            try
            {
                // The IPC side chooses the .txr path and returns it through tempTxrPath, so this
                // method deletes a file it did not name.
                string errorDesc = IsmIpcApplicationSide.ImportIfc(ifcPath, tableSectionStandards, out tempTxrPath);
                if (errorDesc != null)
                {
                    IsmExceptionHelper.Throw(errorDesc);
                }
                // File.Exists returns false for a null or missing path. So when the import
                // produces no file, the method returns null instead of failing inside
                // CreateFromTxr.
                return File.Exists(tempTxrPath) ? IsmModel.CreateFromTxr(tempTxrPath, EcInstanceIdHandling.LeaveUntouched) : null;
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
            }
        }

        /// <summary>
        /// Imports a model from an IFC file, showing UI.
        /// </summary>
        /// <returns>null if no model was produced</returns>
        public IsmModel ImportIfcWithUI(string ifcPath)
        {
            ThrowIfInEngineProcess();
            string tempTxrPath = null;
            try
            {
                // Same flow as ImportIfc, but the UI replaces the tableSectionStandards argument.
                string errorDesc = IsmIpcApplicationSide.ImportIfcWithUI(ifcPath, out tempTxrPath);
                if (errorDesc != null)
                {
                    IsmExceptionHelper.Throw(errorDesc);
                }
                // A missing file gives a null model, just as in ImportIfc.
                return File.Exists(tempTxrPath) ? IsmModel.CreateFromTxr(tempTxrPath, EcInstanceIdHandling.LeaveUntouched) : null;
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
            }
        }

        /// <summary>
        /// Gets the supported property infos for the given type.
        /// </summary>
        public List<IsmPropertyInfo> GetPropertyInfoForType(IsmObjectType ismType)
        {
            ThrowIfInEngineProcess();
            // Looks up the type's property-holder info and returns only its supported property
            // infos. GetInfoForType is keyed by the version 5 IsmObjectType, which the versioned
            // wrappers pass after SC.Cast.
            return IsmPropertyHolderInfo.GetInfoForType(ismType).GetSupportedPropertyInfos();
        }

        /// <summary>
        /// Returns whether the named command is supported for the given API version.
        /// </summary>
        public bool SupportsCommand(string command, Api apiVersion)
        {
            // Only the three Api4.* commands depend on the version, and they are supported only
            // when apiVersion is V4. For example, "Api4.FixNodes" with Api.V4 gives true but with
            // Api.V5 gives false, while "Test.UndoChanges" gives true for every version. Matching
            // is exact and case-sensitive, so "test.undochanges" gives false.
            switch (command)
            {
                case "Test.StartTrackingChanges":
                case "Test.StopTrackingChanges":
                case "Test.UndoChanges":
                case "Test.SpeedAndMemory":
                case "Test.UserSettings":
                case "Test.NullArrayComparisons":
                    return true;
                case "SpcSectionProfileRadiusEnable":
                case "SpcSectionProfileRadiusDisable":
                    return true;
                case "Api4.FixNodes":
                case "Api4.AddMissingNodes":
                case "Api4.RemoveBadNodes":
                    return apiVersion == Api.V4;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Runs the named command with the given parameters.
        /// </summary>
        public object Command(string command, object[] parameters, Api apiVersion)
        {
            // Names that SupportsCommand rejects for this apiVersion are handed to
            // IsmExceptionHelper.Throw with an "Unknown command" message before the switch.
            if (!SupportsCommand(command, apiVersion))
            {
                string message = string.Format("Unknown command \"{0}\"", command);
                IsmExceptionHelper.Throw(message);
            }

            switch (command)
            {
                case "Api4.FixNodes":
                    {
                        // The count is checked before any element is read or cast, so a wrong
                        // number of parameters gets this message instead of an index or cast
                        // error.
                        if (parameters.Length != 6)
                        {
                            IsmExceptionHelper.Throw("Invalid parameter count - expected 6.");
                        }
                        // The cast to IsmModel throws InvalidCastException for a non-null object
                        // of another type. Only a null element reaches the check below.
                        IsmModel model = (IsmModel)parameters[0];
                        if (model == null)
                        {
                            IsmExceptionHelper.Throw("Invalid parameter 0 - expected a valid IIsmModel.");
                        }
                        // These are unboxing casts, so each element must hold exactly a boxed
                        // double or bool. For example, a boxed int 1 in parameters[1] throws
                        // InvalidCastException rather than becoming 1.0. The expected order is
                        // model, connectivity tolerance, merging tolerance, separation factor,
                        // curve flag, surface flag.
                        double connectivityTolerance = (double)parameters[1];
                        double nodeMergingTolerance = (double)parameters[2];
                        double nodeMemberSeparationFactor = (double)parameters[3];
                        bool ignoreCurveMemberSections = (bool)parameters[4];
                        bool ignoreSurfaceMemberSections = (bool)parameters[5];
                        // Returns whatever FixNodes reports, typed as object.
                        return model.FixNodes(connectivityTolerance, nodeMergingTolerance, nodeMemberSeparationFactor, ignoreCurveMemberSections, ignoreSurfaceMemberSections);
                    }
                case "Api4.AddMissingNodes":
                    {
                        if (parameters.Length != 5)
                        {
                            IsmExceptionHelper.Throw("Invalid parameter count - expected 5.");
                        }
                        // Uses the same layout as FixNodes without the separation factor: model,
                        // connectivity tolerance, merging tolerance, curve flag and surface flag,
                        // five in all.
                        IsmModel model = (IsmModel)parameters[0];
                        if (model == null)
                        {
                            IsmExceptionHelper.Throw("Invalid parameter 0 - expected a valid IIsmModel.");
                        }
                        double connectivityTolerance = (double)parameters[1];
                        double nodeMergingTolerance = (double)parameters[2];
                        bool ignoreCurveMemberSections = (bool)parameters[3];
                        bool ignoreSurfaceMemberSections = (bool)parameters[4];
                        return model.AddMissingNodes(connectivityTolerance, nodeMergingTolerance, ignoreCurveMemberSections, ignoreSurfaceMemberSections);
                    }
                case "Api4.RemoveBadNodes":
                    {
                        if (parameters.Length != 5)
                        {
                            IsmExceptionHelper.Throw("Invalid parameter count - expected 5.");
                        }
                        IsmModel model = (IsmModel)parameters[0];
                        if (model == null)
                        {
                            IsmExceptionHelper.Throw("Invalid parameter 0 - expected a valid IIsmModel.");
                        }
                        // Here parameters[2] is the separation factor rather than the merging
                        // tolerance. So a five-element array built for AddMissingNodes passes the
                        // count check but carries a different meaning in this slot.
                        double connectivityTolerance = (double)parameters[1];
                        double nodeMemberSeparationFactor = (double)parameters[2];
                        bool ignoreCurveMemberSections = (bool)parameters[3];
                        bool ignoreSurfaceMemberSections = (bool)parameters[4];
                        model.RemoveBadNodes(connectivityTolerance, nodeMemberSeparationFactor, ignoreCurveMemberSections, ignoreSurfaceMemberSections);
                        // Any result of RemoveBadNodes is not passed back, so this command returns
                        // null.
                        return null;
                    }
                case "TestStartTrackingChanges":
                case "Test.StartTrackingChanges":
                    // The first parameter is cast to IsmModel with no count or null check. An
                    // empty array therefore throws IndexOutOfRangeException.
                    Test_StartTrackingChanges((IsmModel)parameters[0]);
                    return null;
                case "TestStopTrackingChanges":
                case "Test.StopTrackingChanges":
                    // Returns the tracked-change list that the undo command later expects as its
                    // second parameter.
                    return Test_StopTrackingChanges((IsmModel)parameters[0]);
                case "TestUndoChanges":
                case "Test.UndoChanges":
                    // parameters[1] is passed on as object, and Test_UndoChanges casts it to
                    // List<IsmModelChange>.
                    Test_UndoChanges((IsmModel)parameters[0], parameters[1]);
                    return null;
                case "Test.SpeedAndMemory":
                    {
                        // The as-cast gives null for a non-string first parameter instead of
                        // throwing. Test.UserSettings below uses a direct cast, which throws for a
                        // non-string.
                        string speedTestParameter = parameters[0] as string;
                        IsmSpeedTest.TestSpeedAndSize(speedTestParameter);
                        return null;
                    }
                case "Test.UserSettings":
                    {
                        string settingsParameter = (string)parameters[0];
                        IsmUserSettings.RunVerificationTests(settingsParameter);
                        return null;
                    }
                case "Test.NullArrayComparisons":
                    // Takes no parameters, so the array's contents are not read.
                    TestNullArrayComparisons.Run();
                    return null;
                case "SpcSectionProfileRadiusEnable":
                    // ProfileRadii is set through the static IsmSpcSections, so enabling it here
                    // affects all later work in the process, not one model, until the disable
                    // command runs.
                    IsmSpcSections.ProfileRadii = true;
                    return null;
                case "SpcSectionProfileRadiusDisable":
                    IsmSpcSections.ProfileRadii = false;
                    return null;
                default:
                    {
                        string message = string.Format("Unknown command \"{0}\"", command);
                        // The return null after the call is required because
                        // IsmExceptionHelper.Throw is an ordinary method call, not a throw
                        // statement, so the method still needs a return on this path.
                        IsmExceptionHelper.Throw(message);
                        return null;
                    }
            }
        }

        /// <summary>
        /// Common part of the code for exporting objects from an .dgn into an IsmModel data structure.
        /// </summary>
        /// <param name="repositoryPath"></param>
        /// <param name="majorVersion"></param>
        /// <param name="minorVersion"></param>
        /// <param name="filterDllPath"></param>
        /// <param name="filterClassName"></param>
        /// <param name="filterInitializer"></param>
        /// <returns></returns>
        private IsmModel InternalReadRepository(string repositoryPath, 
            int majorVersion, int minorVersion, 
            string filterDllPath, string filterClassName, string filterInitializer)
        {
            ThrowIfInEngineProcess();
            string outputTxrPath = null;
            try
            {
                // The filtered export names a temporary .txr that this method owns once it is
                // returned. The file is loaded with ids reassigned and is deleted in the finally
                // block whether or not loading succeeds.
                outputTxrPath = this.InternalFilteredDgnToTxr(repositoryPath, majorVersion, minorVersion,
                                    filterDllPath, filterClassName, filterInitializer);
                return IsmModel.CreateFromTxr(outputTxrPath, EcInstanceIdHandling.Reassign);
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(outputTxrPath);
            }
        }

        /// <summary>
        /// Common part of the APIs for exporting the .dgn into an IsmModel data structure.
        /// </summary>
        /// <param name="repositoryPath"></param>
        /// <param name="majorVersion"></param>
        /// <param name="minorVersion"></param>
        /// <param name="filterDllPath"></param>
        /// <param name="filterClassName"></param>
        /// <param name="filterInitializer"></param>
        /// <returns></returns>
        private IsmModel InternalReadRepositoryWithUi(string repositoryPath, 
            int majorVersion, int minorVersion,
            string filterDllPath, string filterClassName, string filterInitializer,
            string applicationModelId)
        {
            ThrowIfInEngineProcess();
            string outputTxrPath = null;
            try
            {
                // The UI export may return a null path.
                outputTxrPath = this.InternalFilteredDgnToTxrWithUi(repositoryPath, majorVersion, minorVersion,
                                    filterDllPath, filterClassName, filterInitializer, applicationModelId);
                // A null path from the UI export becomes a null model. The finally block is still
                // entered but has no file to remove.
                if (outputTxrPath == null)
                {
                    return null;
                }
                return IsmModel.CreateFromTxr(outputTxrPath, EcInstanceIdHandling.Reassign);
            }
            finally
            {
                IsmUtilities.RemoveFileIfExists(outputTxrPath);
            }
        }

        /// <summary>
        /// Filter .dgn to .txr from specified version while showing no UI.
        /// </summary>
        /// <returns>
        /// The TXR output file path (which the caller is responsible to clean up on success).
        /// </returns>
        private string InternalFilteredDgnToTxr(string repositoryPath, 
            int majorVersion, int minorVersion,
            string filterDllPath, string filterClassName, string filterInitializer)
        {
            ThrowIfInEngineProcess();
            string tempTxrPath = null;
            try
            {
                // The IPC side picks the output path and returns it through tempTxrPath, so on
                // failure the out value can already name a file that needs deleting.
                string errorDesc = IsmIpcApplicationSide.ReadFilteredRepositoryWithoutUi(
                        repositoryPath, majorVersion, minorVersion,
                        filterDllPath, filterClassName, filterInitializer, out tempTxrPath);
                if (errorDesc != null)
                {
                    IsmExceptionHelper.Throw(errorDesc);
                }
                // Ownership of the file passes to the caller only on a normal return. On any
                // exception the output is deleted here, and the bare throw rethrows the original
                // exception with its stack trace intact.
                return tempTxrPath;
            }
            catch (Exception)
            {
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
                throw;
            }
        }

        /// <summary>
        /// Filter .dgn to .txr from specified version while showing UI.
        /// </summary>
        /// <returns>
        /// The TXR output file path or null if the user cancelled
        /// (in either case, the caller is responsible to clean up on success).
        /// </returns>
        private string InternalFilteredDgnToTxrWithUi(string repositoryPath, 
            int majorVersion, int minorVersion,
            string filterDllPath, string filterClassName, string filterInitializer,
            string applicationModelId)
        {
            ThrowIfInEngineProcess();
            string tempTxrPath = null;
            try
            {
                // Same as the non-UI export, plus applicationModelId. A null out path is returned
                // to the caller as is.
                string errorDesc = IsmIpcApplicationSide.ReadFilteredRepositoryWithUi(
                        repositoryPath, majorVersion, minorVersion,
                        filterDllPath, filterClassName, filterInitializer, applicationModelId, out tempTxrPath);
                if (errorDesc != null)
                {
                    IsmExceptionHelper.Throw(errorDesc);
                }
                return tempTxrPath;
            }
            catch (Exception)
            {
                // Deletes any named output before rethrowing, so callers only ever clean up after
                // a normal return.
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
                throw;
            }
        }

        /// <summary>
        /// Push application changes to the .dgn, potentially showing UI, and report success.
        /// </summary>
        /// <returns>True unless the extra UI was cancelled</returns>
        private bool InternalUpdateRepository(string repositoryPath, IsmModel appModel,
            string filterDllPath, string filterClassName, string filterInitializer,
            bool majorChange, string historyLogMessage, bool userControl,
            string applicationModelId)
        {ThrowIfInEngineProcess();
            // Declared before the try so the finally block can always refer to it.
            string tempTxrPath = null;
            try
            {
                // The model is refreshed and written before the branch is chosen, so both branches
                // send the same file.
                appModel.UpdateModel();
                tempTxrPath = IsmUtilities.GenerateRandomTempPath();
                appModel.WriteTxr(tempTxrPath);
                // finished defaults to true and is overwritten only by the UI call, so the non-UI
                // branch always reports true.
                bool finished = true;

                string errorDesc;
                // userControl selects the branch. The UI call uses applicationModelId and sets
                // finished, while the non-UI call uses majorChange and historyLogMessage instead,
                // so each branch ignores the other branch's arguments.
                if (userControl)
                {
                    errorDesc = IsmIpcApplicationSide.UpdateRepositoryWithUi(repositoryPath,
                                    filterDllPath, filterClassName, filterInitializer,
                                    tempTxrPath, applicationModelId, out finished);
                }
                else
                {
                    errorDesc = IsmIpcApplicationSide.UpdateRepositoryWithoutUi(repositoryPath,
                                    filterDllPath, filterClassName, filterInitializer,
                                    tempTxrPath, majorChange, historyLogMessage);
                }

                if (errorDesc != null)
                {
                    // Wraps the text in a new Exception, as LiteralUpdateRepository does.
                    IsmExceptionHelper.Throw(new Exception(errorDesc));
                }
                return finished;
            }
            finally
            {
                // The temporary file is removed after either branch, including when the error
                // check raises.
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
            }
        }

        /// <summary>
        /// Filter .dgn to .txr from HEAD while showing no UI.
        /// </summary>
        /// <returns>
        /// The TXR output file path (which the caller is responsible to clean up on success).
        /// </returns>
        private string InternalDgnToTempTxr(string dgnPath)
        {
            // Reads versions 0, 0 with no filter DLL, class or initializer. The returned file
            // belongs to the caller, which must delete it.
            return InternalFilteredDgnToTxr(dgnPath, 0, 0, null, null, null);
        }

        /// <summary>
        /// Copy the model to disk as .TXR and return its path on success.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private string InternalModelToTempTxr(IsmModel model)
        {
            // The path is generated before the try. If WriteTxr throws, the partial file is
            // deleted and the exception rethrown; otherwise the caller must delete the returned
            // file.
            string tempTxrPath = IsmUtilities.GenerateRandomTempPath();
            try
            {
                model.WriteTxr(tempTxrPath);
                return tempTxrPath;
            }
            catch (Exception)
            {
                IsmUtilities.RemoveFileIfExists(tempTxrPath);
                throw;
            }
        }

        /// <summary>
        /// Diff two .txr files, showing a UI.
        /// </summary>
        private void InternalCompareTxrs(string baseTxrPath, string revisedTxrPath, string caption)
        {
            // The IPC side shows the comparison. This method only turns an error description into
            // an exception and never deletes the input files, which stay with the caller.
            string errorDesc = IsmIpcApplicationSide.CompareTxrs(baseTxrPath, revisedTxrPath, caption);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
        }

        /// <summary>
        /// Display the contents of a .txr file.
        /// </summary>
        private void InternalDisplayTxr(string txrPath, string caption)
        {
            // Same call-then-check pattern as InternalCompareTxrs. The file is left for the caller
            // to remove.
            string errorDesc = IsmIpcApplicationSide.DisplayTxr(txrPath, caption);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
        }

        /// <summary>
        /// Convert an .fsr file to .txr.
        /// </summary>
        private void InternalFsrToTxr(string fsrPath, string txrPath)
        {
            // The destination path is chosen by the caller, which also deletes the file
            // afterwards.
            string errorDesc = IsmIpcApplicationSide.FsrToTxr(fsrPath, txrPath);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
        }

        /// <summary>
        /// Convert a .txr file to .fsr.
        /// </summary>
        private void InternalTxrToFsr(string txrPath, string fsrPath)
        {
            // Used by WriteFsr after the model has been refreshed and written to txrPath.
            string errorDesc = IsmIpcApplicationSide.TxrToFsr(txrPath, fsrPath);
            if (errorDesc != null)
            {
                IsmExceptionHelper.Throw(errorDesc);
            }
        }

        /// <summary>
        /// Lookup, by full Id, entities returned from the IPC layer in the base of an IsmModel
        /// </summary>
        /// <param name="ismIdsToMatch"></param>
        /// <param name="fullModel"></param>
        /// <returns></returns>
        static private List<IsmObject> GenerateListOfMatchingObjects(IList<string> ismIdsToMatch, IsmModel fullModel)
        {
            // Ids that cannot be found are logged and skipped instead of failing the update, so
            // the result can be shorter than the input. For example, ids [A, B, X] with X absent
            // give [A, B] and one logged error. Results keep the id order, and an id listed twice
            // is looked up and added twice.
            List<IsmObject> matchedObjects = new List<IsmObject>();
            foreach (string inString in ismIdsToMatch) {
                IsmObject found = fullModel.FindObject(inString);
                if (found == null) {
                    string message = "Can't find match for \"" + inString + "\" in GenerateListOfMatchingObjects "
                        + "(possibly user selected inconsistent set in Change Management UI)";
                    IsmLogger.error(message);
                } else {
                    matchedObjects.Add(found);
                }

            }
            return matchedObjects;
        }


        /// <summary>
        /// Asserts no exceptions are thrown while iterating over an instance of IsmUpdateApplicationInfo
        /// </summary>
        /// <param name="info"></param>
        [Conditional("DEBUG")]
        static private void Debug_CheckIsmUpdateApplicationInfo(IsmUpdateApplicationInfo info)
        {
            // Just touching every property on the complex object
            _ = info.OriginalModel;
            _ = info.UpdatedModel;

            // The three lists are read before they are iterated. Reading each object's Id makes
            // any exception from those getters appear in a debug run. Calls to this method are
            // dropped unless the DEBUG symbol is defined for the calling code.
            var added = info.AddedObjects;
            var removed = info.RemovedObjects;
            var modified = info.ModifiedObjects;

            foreach (var obj in added) { _ = obj.Id; }
            foreach (var obj in removed) { _ = obj.Id; }
            foreach (var obj in modified) { _ = obj.Id; }
        }

        /// <summary>
        /// Test-only API. Runs model filter independent of a particular type of model filter DLL.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="dllPath"></param>
        /// <param name="filterClassName"></param>
        /// <param name="filterInitializer"></param>
        public void Test_FilterModel(IsmModel model,
                string dllPath, string filterClassName, string filterInitializer)
        {
            // Builds a filter from the DLL path, class name and initializer, then runs it on the
            // model with this IsmApi passed in. Filter code can therefore call back into methods
            // such as GenerateShortId.
            ThrowIfInEngineProcess();
            var filter = new IsmModelFilter(dllPath, filterClassName, filterInitializer);
            filter.FilterModel(this, model);
        }

        /// <summary>
        /// Test-only API. Compares two models on a test case by test case basis. Intended to
        /// work with models from XML fixture data or for testing an API that exports ISMs.
        /// </summary>
        /// <param name="testName"></param>
        /// <param name="expectedModel"></param>
        /// <param name="actualModel"></param>
        /// <returns></returns>
        private IsmTestResult Test_CompareModels(string testName, IsmModel expectedModel, IsmModel actualModel)
        {
            ThrowIfInEngineProcess();
            // Private, so it is reached only through the versioned Test_CompareModels
            // implementations. The comparison itself is done by IsmModelComparer.
            return IsmModelComparer.CompareModels(testName, expectedModel, actualModel);
        }

        /// <summary>
        /// Start logging in-process modifications to classes of objects handled as IsmObjectXxx.
        /// </summary>
        /// <param name="model"></param>
        private void Test_StartTrackingChanges(IsmModel model)
        {
            ThrowIfInEngineProcess();
            // Strict handling is used both here and in Test_UndoChanges, so changes are recorded
            // and undone in the same mode.
            model.TrackChanges(ModelChangeHandling.Strict);
        }

        private object Test_StopTrackingChanges(IsmModel model)
        {
            ThrowIfInEngineProcess();

            ModelChangeHandling mode;
            // The changes are read before StopTrackingChanges is called. The mode out value is not
            // used. The returned list is what the undo command later accepts.
            var retval = model.GetTrackedChanges(out mode);
            model.StopTrackingChanges();

            return retval;
        }

        private void Test_UndoChanges(IsmModel model, object changes)
        {
            ThrowIfInEngineProcess();
            // The direct cast throws InvalidCastException if changes is anything other than a
            // List<IsmModelChange>, such as an array of changes.
            model.UndoChanges((List<IsmModelChange>)changes, ModelChangeHandling.Strict);
        }
        #endregion

        #region IIsmApi Methods v5.0

        //
        // Public v5.0 methods
        //

        /// <summary>
        /// Keeps the remoted object alive indefinitely.
        /// </summary>
        override public object InitializeLifetimeService()
        {
            // Returning null from InitializeLifetimeService gives this MarshalByRefObject an
            // infinite remoting lease. The object is therefore not released by lease expiry
            // however long a client leaves its proxy idle.
            return null;
        }
        #endregion

        /// <summary>
        /// This is an indirect call back into the API from within a filter class.
        /// The value of this to the caller is so they don't have to use fixed 
        /// "Text Equals String" instance IDs in their filter classes to identify
        /// modifiers - instead it will create a unique ID every time and return it.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GenerateShortId(string id)
        {
            // Forwards the id unchanged to the static IsmObject.GenerateShortId. All three
            // interface versions route here.
            return IsmObject.GenerateShortId(id);
        }

        /// <summary>
        /// Throws if called from within the engine process.
        /// </summary>
        private void ThrowIfInEngineProcess()
        {
            // Methods that use this guard call it as their first statement, so the process check
            // is kept in one place, IsmApiImplementation.EnsureInAppProcess.
            IsmApiImplementation.EnsureInAppProcess();
        }

        /// <summary>
        /// Builds caches and starts up the engine.
        /// </summary>
        public void BuildCaches()
        {
            ThrowIfInEngineProcess();
            // Cache building and engine startup run in that order inside one try. If cache
            // building throws, startup is skipped. Any exception from either step is logged and
            // discarded, so callers get no exception from this method.
            try
            {
                IsmApiImplementation.BuildCaches();
                IsmIpcApplicationSide.StartUpEngine();
            }
            catch(Exception ex)
            {
                IsmLogger.error(ex, "Swallowing Exception thrown in IsmApi.BuildCaches");
            }
        }

        /// <summary>
        /// Clears caches and shuts down the engine.
        /// </summary>
        public void ClearCaches()
        {
            ThrowIfInEngineProcess();
            // Unlike BuildCaches, nothing is caught here. If clearing the caches throws, the
            // engine is not shut down and the exception reaches the caller.
            IsmApiImplementation.ClearCaches();
            IsmIpcApplicationSide.ShutDownEngine();
        }

        public string ImplementationVersion()
        {
            // Returns IsmApiImplementation's version string without a guard, so it can be called
            // from either process.
            return IsmApiImplementation.ImplementationVersion();
        }

        /// <summary>
        /// Static and created once, so every IsmApi instance returns the same geometry helper from
        /// the version 4 and 5 GeometryApi properties.
        /// </summary>
        private static readonly IsmGeometryApi GeometryApi = new IsmGeometryApi();
        /// <summary>
        /// Likewise shared across instances and returned by both ProjectWiseApi properties.
        /// </summary>
        private static readonly IsmProjectWiseApi PwApi = new IsmProjectWiseApi();

        #region IIsmApi Implementations

        /// <summary>
        /// Version 3 explicit implementations start here. Each forwards to the shared method,
        /// passes interface-typed arguments through SC where the types differ, and supplies Api.V3
        /// where the shared method takes a version.
        /// </summary>
        void Api_3_0.IIsmApi.BuildCaches()
        {
            BuildCaches();
        }

        void Api_3_0.IIsmApi.ClearCaches()
        {
            ClearCaches();
        }

        object Api_3_0.IIsmApi.Command(string command, object[] parameters)
        {
            // Command parameters go through SC.UniversalCastIn3 before dispatch, and the version
            // is fixed to V3. SupportsCommand therefore rejects the Api4.* commands from this
            // interface.
            return Command(command, SC.UniversalCastIn3(parameters), Api.V3);
        }

        void Api_3_0.IIsmApi.CompareFsrs(string baseFsrPath, string revisedFsrPath, string caption)
        {
            CompareFsrs(baseFsrPath, revisedFsrPath, caption);
        }

        void Api_3_0.IIsmApi.CompareModels(Api_3_0.IIsmModel baseModel, Api_3_0.IIsmModel revisedModel, string caption)
        {
            // Both models go through SC.Cast before the shared CompareModels refreshes and writes
            // them.
            CompareModels(SC.Cast(baseModel), SC.Cast(revisedModel), caption);
        }

        void Api_3_0.IIsmApi.CompareRepositories(string baseRepositoryPath, string revisedRepositoryPath, string caption)
        {
            CompareRepositories(baseRepositoryPath, revisedRepositoryPath, caption);
        }

        Api_3_0.IIsmModel Api_3_0.IIsmApi.CreateModel()
        {
            // The IsmModel from the private CreateModel is returned directly as the version 3
            // model interface, without SC.
            return CreateModel();
        }

        void Api_3_0.IIsmApi.CreateRepository(string repositoryPath, Api_3_0.IIsmModel model, string historyLogMessage)
        {
            CreateRepository(repositoryPath, SC.Cast(model), historyLogMessage);
        }

        bool Api_3_0.IIsmApi.CreateRepositoryWithUi(string repositoryPath, Api_3_0.IIsmModel model, string applicationModelId)
        {
            return CreateRepositoryWithUi(repositoryPath, SC.Cast(model), applicationModelId);
        }

        void Api_3_0.IIsmApi.CreateRepositoryWithoutUi(string repositoryPath, Api_3_0.IIsmModel model, string historyLogMessage)
        {
            CreateRepositoryWithoutUi(repositoryPath, SC.Cast(model), historyLogMessage);
        }

        void Api_3_0.IIsmApi.DisplayFsr(string fsrPath, string caption)
        {
            DisplayFsr(fsrPath, caption);
        }

        void Api_3_0.IIsmApi.DisplayModel(Api_3_0.IIsmModel model, string caption)
        {
            DisplayModel(SC.Cast(model), caption);
        }

        void Api_3_0.IIsmApi.DisplayRepository(string ismRepositoryPath, string caption)
        {
            DisplayRepository(ismRepositoryPath, caption);
        }

        string Api_3_0.IIsmApi.GenerateShortId(string id)
        {
            return GenerateShortId(id);
        }

        IList<Api_3_0.IsmObjectType> Api_3_0.IIsmApi.GetAllTypes()
        {
            // Type lists are version-specific: GetAllTypes3 here, with GetAllTypes4 and
            // GetAllTypes5 in the other interfaces.
            return IsmTypeUtilities.GetAllTypes3();
        }

        void Api_3_0.IIsmApi.GetApiUnits(out Api_3_0.IsmLengthUnit lengthUnit, out Api_3_0.IsmForceUnit forceUnit,
            out Api_3_0.IsmMassUnit massUnit, out Api_3_0.IsmAngleUnit angleUnit, out Api_3_0.IsmTemperatureUnit temperatureUnit)
        {
            IsmLengthUnit lengthUnit_;
            IsmForceUnit forceUnit_;
            IsmMassUnit massUnit_;
            IsmAngleUnit angleUnit_;
            IsmTemperatureUnit temperatureUnit_;
            // The out parameters cannot be passed straight through because their enum types
            // differ. So the version 5 units are read into locals, and each out parameter is then
            // assigned from SC.Cast3 of the matching local.
            GetApiUnits(out lengthUnit_, out forceUnit_, out massUnit_, out angleUnit_, out temperatureUnit_);
            lengthUnit = SC.Cast3(lengthUnit_);
            forceUnit = SC.Cast3(forceUnit_);
            massUnit = SC.Cast3(massUnit_);
            angleUnit = SC.Cast3(angleUnit_);
            temperatureUnit = SC.Cast3(temperatureUnit_);
        }

        IList<Api_3_0.IIsmDesignHistoryRevision> Api_3_0.IIsmApi.GetDesignHistory(string ismRepositoryPath)
        {
            // The list built by GetDesignHistory goes through SC.Cast3 before being returned as
            // the version 3 list type.
            return SC.Cast3(GetDesignHistory(ismRepositoryPath));
        }

        Api_3_0.IIsmCustomData Api_3_0.IIsmApi.GetCustomData(string repositoryPath, Guid applicationId, string dataId)
        {
            // The IsmCustomData result is returned without SC, including null when no entry
            // matched.
            return GetCustomData(repositoryPath, applicationId, dataId);
        }

        IList<Api_3_0.IIsmCustomData> Api_3_0.IIsmApi.GetCustomDataIds(string repositoryPath)
        {
            // The list from GetCustomDataIds goes through SC.Cast3 on the way out, with RawData
            // still unassigned on each entry.
            return SC.Cast3(GetCustomDataIds(repositoryPath));
        }

        IList<Api_3_0.IIsmPropertyInfo> Api_3_0.IIsmApi.GetPropertyInfoForType(Api_3_0.IsmObjectType ismType)
        {
            // The type argument goes through SC.Cast on the way in, and the result through
            // SC.Cast3 on the way out.
            return SC.Cast3(GetPropertyInfoForType(SC.Cast(ismType)));
        }

        string Api_3_0.IIsmApi.ImplementationVersion()
        {
            return ImplementationVersion();
        }

        void Api_3_0.IIsmApi.LiteralUpdateRepository(string repositoryPath, Api_3_0.IIsmModel appModel,
            Api_3_0.IsmChangeMagnitude magnitude, string historyLogMessage)
        {
            // magnitude goes through SC.Cast, and LiteralUpdateRepository then treats only the
            // Major value as a major change.
            LiteralUpdateRepository(repositoryPath, SC.Cast(appModel), SC.Cast(magnitude), historyLogMessage);
        }

        void Api_3_0.IIsmApi.MergeDesignHistoryRevisions(Api_3_0.IIsmDesignHistoryRevision startRevision, Api_3_0.IIsmDesignHistoryRevision endRevision, string description)
        {
            // Both revisions go through SC.Cast, and the shared method then checks their paths and
            // order.
            MergeDesignHistoryRevisions(SC.Cast(startRevision), SC.Cast(endRevision), description);
        }

        Api_3_0.IIsmAxesOrientation3D Api_3_0.IIsmApi.NewAxesOrientation3D(Api_3_0.IIsmPoint3D rAxis, Api_3_0.IIsmPoint3D sAxis)
        {
            // Geometry factories build version 5 geometry classes directly and return them as
            // version 3 interfaces. Point arguments go through SC.Cast first, and plain numbers
            // are passed unchanged.
            return new IsmAxesOrientation3D(SC.Cast(rAxis), SC.Cast(sAxis));
        }

        Api_3_0.IIsmAxesOrientation3D Api_3_0.IIsmApi.NewAxesOrientation3D(double rX, double rY, double rZ, double sX, double sY, double sZ)
        {
            return new IsmAxesOrientation3D(rX, rY, rZ, sX, sY, sZ);
        }

        Api_3_0.IIsmSurface2D Api_3_0.IIsmApi.NewCircle2D(Api_3_0.IIsmPoint2D center, double radius)
        {
            // Circles come from the static IsmPerimeterSurface2D.NewCircle2D factory rather than a
            // constructor, in both overloads.
            return IsmPerimeterSurface2D.NewCircle2D(SC.Cast(center), radius);
        }

        Api_3_0.IIsmSurface2D Api_3_0.IIsmApi.NewCircle2D(double centerX, double centerY, double radius)
        {
            return IsmPerimeterSurface2D.NewCircle2D(centerX, centerY, radius);
        }

        Api_3_0.IIsmCircularArc2D Api_3_0.IIsmApi.NewCircularArc2D(double centerX, double centerY, double radius, double startAngle, double sweepAngle)
        {
            return new IsmCircularArc2D(centerX, centerY, radius, startAngle, sweepAngle);
        }

        Api_3_0.IIsmCircularArc2D Api_3_0.IIsmApi.NewCircularArc2D(Api_3_0.IIsmPoint2D center, double radius, double startAngle, double sweepAngle)
        {
            return new IsmCircularArc2D(SC.Cast(center), radius, startAngle, sweepAngle);
        }

        Api_3_0.IIsmCircularArc3D Api_3_0.IIsmApi.NewCircularArc3D(Api_3_0.IIsmPoint3D center, double radius, Api_3_0.IIsmPoint3D rAxis, Api_3_0.IIsmPoint3D tAxis, double startAngle, double sweepAngle)
        {
            return new IsmCircularArc3D(SC.Cast(center), radius, SC.Cast(rAxis), SC.Cast(tAxis), startAngle, sweepAngle);
        }

        Api_3_0.IIsmPolyline2D Api_3_0.IIsmApi.NewClosedPolyline2D(Api_3_0.IIsmPoint2D[] points)
        {
            // Closed polylines pass IsmPolylineCreationFlags.AddPointToClose, while the
            // NewPolyline2D and NewPolyline3D implementations below pass None with otherwise
            // identical arguments.
            return new IsmPolyline2D(SC.Cast(points), IsmPolylineCreationFlags.AddPointToClose);
        }

        Api_3_0.IIsmPolyline2D Api_3_0.IIsmApi.NewClosedPolyline2D(double[] x, double[] y)
        {
            return new IsmPolyline2D(x, y, IsmPolylineCreationFlags.AddPointToClose);
        }

        Api_3_0.IIsmPolyline3D Api_3_0.IIsmApi.NewClosedPolyline3D(Api_3_0.IIsmPoint3D[] points)
        {
            return new IsmPolyline3D(SC.Cast(points), IsmPolylineCreationFlags.AddPointToClose);
        }

        Api_3_0.IIsmPolyline3D Api_3_0.IIsmApi.NewClosedPolyline3D(double[] x, double[] y, double[] z)
        {
            return new IsmPolyline3D(x, y, z, IsmPolylineCreationFlags.AddPointToClose);
        }

        Api_3_0.IIsmCoordinateSystem3D Api_3_0.IIsmApi.NewCoordinateSystem3D(Api_3_0.IIsmPoint3D origin, Api_3_0.IIsmAxesOrientation3D axes)
        {
            return new IsmCoordinateSystem3D(SC.Cast(origin), SC.Cast(axes));
        }

        Api_3_0.IIsmCurveChain2D Api_3_0.IIsmApi.NewCurveChain2D(Api_3_0.IIsmCurve2D[] curves)
        {
            return new IsmCurveChain2D(SC.Cast(curves));
        }

        Api_3_0.IIsmCurveChain3D Api_3_0.IIsmApi.NewCurveChain3D(Api_3_0.IIsmCurve3D[] curves)
        {
            return new IsmCurveChain3D(SC.Cast(curves));
        }

        Api_3_0.IIsmCustomData Api_3_0.IIsmApi.NewCustomData(Guid applicationId, string dataId)
        {
            return NewCustomData(applicationId, dataId);
        }

        Api_3_0.IIsmHalfPlaneSpace3D Api_3_0.IIsmApi.NewHalfPlaneSpace3D(Api_3_0.IIsmPoint3D referencePoint, Api_3_0.IIsmPoint3D normalVector)
        {
            return new IsmHalfPlaneSpace3D(SC.Cast(referencePoint), SC.Cast(normalVector));
        }

        Api_3_0.IIsmLineSegment2D Api_3_0.IIsmApi.NewLineSegment2D(Api_3_0.IIsmPoint2D point0, Api_3_0.IIsmPoint2D point1)
        {
            return new IsmLineSegment2D(SC.Cast(point0), SC.Cast(point1));
        }

        Api_3_0.IIsmLineSegment2D Api_3_0.IIsmApi.NewLineSegment2D(double x0, double y0, double x1, double y1)
        {
            return new IsmLineSegment2D(x0, y0, x1, y1);
        }

        Api_3_0.IIsmLineSegment3D Api_3_0.IIsmApi.NewLineSegment3D(Api_3_0.IIsmPoint3D point0, Api_3_0.IIsmPoint3D point1)
        {
            return new IsmLineSegment3D(SC.Cast(point0), SC.Cast(point1));
        }

        Api_3_0.IIsmLineSegment3D Api_3_0.IIsmApi.NewLineSegment3D(double x0, double y0, double z0, double x1, double y1, double z1)
        {
            return new IsmLineSegment3D(x0, y0, z0, x1, y1, z1);
        }

        Api_3_0.IIsmMultiSurface2D Api_3_0.IIsmApi.NewMultiSurface2D(Api_3_0.IIsmSurface2D[] surfaces)
        {
            return new IsmMultiSurface2D(SC.Cast(surfaces));
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmApi.NewPoint2D(double x, double y)
        {
            return new IsmPoint2D(x, y);
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmApi.NewPoint3D(double x, double y, double z)
        {
            return new IsmPoint3D(x, y, z);
        }

        Api_3_0.IIsmSurface2D Api_3_0.IIsmApi.NewPolygon2D(Api_3_0.IIsmPoint2D[] points)
        {
            // Polygons, like circles, are built by a static IsmPerimeterSurface2D factory.
            return IsmPerimeterSurface2D.NewPolygon2D(SC.Cast(points));
        }

        Api_3_0.IIsmSurface2D Api_3_0.IIsmApi.NewPolygon2D(double[] x, double[] y)
        {
            return IsmPerimeterSurface2D.NewPolygon2D(x, y);
        }

        Api_3_0.IIsmPolyline2D Api_3_0.IIsmApi.NewPolyline2D(Api_3_0.IIsmPoint2D[] points)
        {
            return new IsmPolyline2D(SC.Cast(points), IsmPolylineCreationFlags.None);
        }

        Api_3_0.IIsmPolyline2D Api_3_0.IIsmApi.NewPolyline2D(double[] x, double[] y)
        {
            return new IsmPolyline2D(x, y, IsmPolylineCreationFlags.None);
        }

        Api_3_0.IIsmPolyline3D Api_3_0.IIsmApi.NewPolyline3D(Api_3_0.IIsmPoint3D[] points)
        {
            return new IsmPolyline3D(SC.Cast(points), IsmPolylineCreationFlags.None);
        }

        Api_3_0.IIsmPolyline3D Api_3_0.IIsmApi.NewPolyline3D(double[] x, double[] y, double[] z)
        {
            return new IsmPolyline3D(x, y, z, IsmPolylineCreationFlags.None);
        }

        Api_3_0.IIsmSolidExtrusion3D Api_3_0.IIsmApi.NewSolidExtrusion3D(Api_3_0.IIsmCoordinateSystem3D coordinateSystem, Api_3_0.IIsmSurface2D baseSurface, double thickness, Api_3_0.IsmExtrusionPlacement placement)
        {
            // Extrusions pass the coordinate system, base geometry and placement through SC.Cast,
            // while thickness is passed unchanged.
            return new IsmSolidExtrusion3D(SC.Cast(coordinateSystem), SC.Cast(baseSurface), thickness, SC.Cast(placement));
        }

        Api_3_0.IIsmSurface2D Api_3_0.IIsmApi.NewSurface2D(Api_3_0.IIsmCurve2D outerPerimeter, Api_3_0.IIsmCurve2D[] holes)
        {
            // A surface is an outer perimeter plus an array of hole curves, each passed through
            // SC.Cast.
            return new IsmPerimeterSurface2D(SC.Cast(outerPerimeter), SC.Cast(holes));
        }

        Api_3_0.IIsmSurface2D Api_3_0.IIsmApi.NewSurface2D(Api_3_0.IIsmCurve2D outerPerimeter)
        {
            // The explicit (IsmCurve2D[])null gives the holes argument a type, so overload
            // resolution picks the same perimeter-plus-holes constructor used by the overload with
            // holes.
            return new IsmPerimeterSurface2D(SC.Cast(outerPerimeter), (IsmCurve2D[])null);
        }

        Api_3_0.IIsmVolumeExtrusion3D Api_3_0.IIsmApi.NewVolumeExtrusion3D(Api_3_0.IIsmCoordinateSystem3D coordinateSystem, Api_3_0.IIsmShape2D baseShape, double thickness, Api_3_0.IsmExtrusionPlacement placement)
        {
            return new IsmVolumeExtrusion3D(SC.Cast(coordinateSystem), SC.Cast(baseShape), thickness, SC.Cast(placement));
        }

        Api_3_0.IIsmModel Api_3_0.IIsmApi.ReadFsr(string fsrPath)
        {
            return ReadFsr(fsrPath);
        }

        Api_3_0.IIsmModel Api_3_0.IIsmApi.ReadRepository(Api_3_0.IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer)
        {
            // Revision overloads of the read methods pass the revision through SC.Cast, and path
            // overloads pass their strings unchanged.
            return ReadRepository(SC.Cast(revision), filterDllPath, filterClassName, filterInitializer);
        }

        Api_3_0.IIsmModel Api_3_0.IIsmApi.ReadRepository(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepository(repositoryPath, filterDllPath, filterClassName, filterInitializer);
        }

        Api_3_0.IIsmModel Api_3_0.IIsmApi.ReadRepositoryWithUi(Api_3_0.IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepositoryWithUi(SC.Cast(revision), filterDllPath, filterClassName, filterInitializer);
        }

        Api_3_0.IIsmModel Api_3_0.IIsmApi.ReadRepositoryWithUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return ReadRepositoryWithUi(repositoryPath, filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        Api_3_0.IIsmModel Api_3_0.IIsmApi.ReadRepositoryWithoutUi(Api_3_0.IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepositoryWithoutUi(SC.Cast(revision), filterDllPath, filterClassName, filterInitializer);
        }

        Api_3_0.IIsmModel Api_3_0.IIsmApi.ReadRepositoryWithoutUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepositoryWithoutUi(repositoryPath, filterDllPath, filterClassName, filterInitializer);
        }

        void Api_3_0.IIsmApi.RecoverDesignHistoryRevision(Api_3_0.IIsmDesignHistoryRevision revision, string description)
        {
            RecoverDesignHistoryRevision(SC.Cast(revision), description);
        }

        void Api_3_0.IIsmApi.SetApiUnits(Api_3_0.IsmLengthUnit lengthUnit, Api_3_0.IsmForceUnit forceUnit,
            Api_3_0.IsmMassUnit massUnit, Api_3_0.IsmAngleUnit angleUnit, Api_3_0.IsmTemperatureUnit temperatureUnit)
        {
            // Each unit goes through SC.Cast before the shared SetApiUnits stores it.
            SetApiUnits(SC.Cast(lengthUnit), SC.Cast(forceUnit), SC.Cast(massUnit), SC.Cast(angleUnit), SC.Cast(temperatureUnit));
        }

        void Api_3_0.IIsmApi.SetApplicationName(string applicationName)
        {
            SetApplicationName(applicationName);
        }

        void Api_3_0.IIsmApi.SetUserUnits(Api_3_0.IsmUserUnits userUnits)
        {
            // The user units go through SC.Cast, and the shared method then applies them both
            // locally and over IPC.
            SetUserUnits(SC.Cast(userUnits));
        }

        void Api_3_0.IIsmApi.SetCustomData(string repositoryPath, Api_3_0.IIsmCustomData customData)
        {
            SetCustomData(repositoryPath, SC.Cast(customData));
        }

        bool Api_3_0.IIsmApi.SupportsCommand(string command)
        {
            // The version is fixed to V3, so SupportsCommand returns false for the Api4.* commands
            // here.
            return SupportsCommand(command, Api.V3);
        }

        void Api_3_0.IIsmApi.Test_FilterModel(Api_3_0.IIsmModel model, string dllPath, string filterClassName, string filterInitializer)
        {
            Test_FilterModel(SC.Cast(model), dllPath, filterClassName, filterInitializer);
        }

        Api_3_0.IIsmTestResult Api_3_0.IIsmApi.Test_CompareModels(string testName, Api_3_0.IIsmModel expectedModel, Api_3_0.IIsmModel actualModel)
        {
            return Test_CompareModels(testName, SC.Cast(expectedModel), SC.Cast(actualModel));
        }

        void Api_3_0.IIsmApi.UndoDesignHistoryRevisionsBackTo(Api_3_0.IIsmDesignHistoryRevision revision)
        {
            UndoDesignHistoryRevisionsBackTo(SC.Cast(revision));
        }

        Api_3_0.IIsmUpdateApplicationInfo Api_3_0.IIsmApi.UpdateApplication(string repositoryPath, Api_3_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return UpdateApplication(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        Api_3_0.IIsmUpdateApplicationInfo Api_3_0.IIsmApi.UpdateApplicationWithUi(string repositoryPath, Api_3_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return UpdateApplicationWithUi(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        Api_3_0.IIsmUpdateApplicationInfo Api_3_0.IIsmApi.UpdateApplicationWithoutUi(string repositoryPath, Api_3_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return UpdateApplicationWithoutUi(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer);
        }

        bool Api_3_0.IIsmApi.UpdateRepository(string repositoryPath, Api_3_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return UpdateRepository(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        bool Api_3_0.IIsmApi.UpdateRepositoryWithUi(string repositoryPath, Api_3_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return UpdateRepositoryWithUi(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        void Api_3_0.IIsmApi.UpdateRepositoryWithoutUi(string repositoryPath, Api_3_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, Api_3_0.IsmChangeMagnitude magnitude, string historyLogMessage)
        {
            // The magnitude goes through SC.Cast. The shared method requires a non-null
            // historyLogMessage.
            UpdateRepositoryWithoutUi(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, SC.Cast(magnitude), historyLogMessage);
        }

        void Api_3_0.IIsmApi.WriteFsr(Api_3_0.IIsmModel model, string fsrPath)
        {
            WriteFsr(SC.Cast(model), fsrPath);
        }

        void Api_3_0.IIsmApi.WriteIfc(Api_3_0.IIsmModel model, string ifcPath)
        {
            WriteIfc(SC.Cast(model), ifcPath);
        }

        /// <summary>
        /// Version 4 block: same forwarding as version 3, with SC.Cast4 and Api.V4, plus the
        /// GeometryApi and ProjectWiseApi properties, the IFC import and the i-model writers.
        /// </summary>
        void Api_4_0.IIsmApi.BuildCaches()
        {
            BuildCaches();
        }

        void Api_4_0.IIsmApi.ClearCaches()
        {
            ClearCaches();
        }

        object Api_4_0.IIsmApi.Command(string command, object[] parameters)
        {
            // With Api.V4, the Api4.* node commands pass SupportsCommand.
            return Command(command, SC.UniversalCastIn4(parameters), Api.V4);
        }

        void Api_4_0.IIsmApi.CompareFsrs(string baseFsrPath, string revisedFsrPath, string caption)
        {
            CompareFsrs(baseFsrPath, revisedFsrPath, caption);
        }

        void Api_4_0.IIsmApi.CompareModels(Api_4_0.IIsmModel baseModel, Api_4_0.IIsmModel revisedModel, string caption)
        {
            CompareModels(SC.Cast(baseModel), SC.Cast(revisedModel), caption);
        }

        void Api_4_0.IIsmApi.CompareRepositories(string baseRepositoryPath, string revisedRepositoryPath, string caption)
        {
            CompareRepositories(baseRepositoryPath, revisedRepositoryPath, caption);
        }

        Api_4_0.IIsmModel Api_4_0.IIsmApi.CreateModel()
        {
            return CreateModel();
        }

        void Api_4_0.IIsmApi.CreateRepository(string repositoryPath, Api_4_0.IIsmModel model, string historyLogMessage)
        {
            CreateRepository(repositoryPath, SC.Cast(model), historyLogMessage);
        }

        bool Api_4_0.IIsmApi.CreateRepositoryWithUi(string repositoryPath, Api_4_0.IIsmModel model, string applicationModelId)
        {
            return CreateRepositoryWithUi(repositoryPath, SC.Cast(model), applicationModelId);
        }

        void Api_4_0.IIsmApi.CreateRepositoryWithoutUi(string repositoryPath, Api_4_0.IIsmModel model, string historyLogMessage)
        {
            CreateRepositoryWithoutUi(repositoryPath, SC.Cast(model), historyLogMessage);
        }

        void Api_4_0.IIsmApi.DisplayFsr(string fsrPath, string caption)
        {
            DisplayFsr(fsrPath, caption);
        }

        void Api_4_0.IIsmApi.DisplayModel(Api_4_0.IIsmModel model, string caption)
        {
            DisplayModel(SC.Cast(model), caption);
        }

        void Api_4_0.IIsmApi.DisplayRepository(string ismRepositoryPath, string caption)
        {
            DisplayRepository(ismRepositoryPath, caption);
        }

        string Api_4_0.IIsmApi.GenerateShortId(string id)
        {
            return GenerateShortId(id);
        }

        Api_4_0.IIsmGeometryApi Api_4_0.IIsmApi.GeometryApi
        {
            // Returns the shared static helper, not one created for this instance.
            get { return GeometryApi; }
        }

        Api_4_0.IIsmProjectWiseApi Api_4_0.IIsmApi.ProjectWiseApi
        {
            get { return PwApi; }
        }

        IList<Api_4_0.IsmObjectType> Api_4_0.IIsmApi.GetAllTypes()
        {
            return IsmTypeUtilities.GetAllTypes4();
        }

        void Api_4_0.IIsmApi.GetApiUnits(out Api_4_0.IsmLengthUnit lengthUnit, out Api_4_0.IsmForceUnit forceUnit,
            out Api_4_0.IsmMassUnit massUnit, out Api_4_0.IsmAngleUnit angleUnit, out Api_4_0.IsmTemperatureUnit temperatureUnit)
        {
            IsmLengthUnit lengthUnit_;
            IsmForceUnit forceUnit_;
            IsmMassUnit massUnit_;
            IsmAngleUnit angleUnit_;
            IsmTemperatureUnit temperatureUnit_;
            GetApiUnits(out lengthUnit_, out forceUnit_, out massUnit_, out angleUnit_, out temperatureUnit_);
            // Same conversion pattern as the version 3 GetApiUnits, using SC.Cast4.
            lengthUnit = SC.Cast4(lengthUnit_);
            forceUnit = SC.Cast4(forceUnit_);
            massUnit = SC.Cast4(massUnit_);
            angleUnit = SC.Cast4(angleUnit_);
            temperatureUnit = SC.Cast4(temperatureUnit_);
        }

        IList<Api_4_0.IIsmDesignHistoryRevision> Api_4_0.IIsmApi.GetDesignHistory(string ismRepositoryPath)
        {
            return SC.Cast4(GetDesignHistory(ismRepositoryPath));
        }

        Api_4_0.IIsmCustomData Api_4_0.IIsmApi.GetCustomData(string repositoryPath, Guid applicationId, string dataId)
        {
            return GetCustomData(repositoryPath, applicationId, dataId);
        }

        IList<Api_4_0.IIsmCustomData> Api_4_0.IIsmApi.GetCustomDataIds(string repositoryPath)
        {
            return SC.Cast4(GetCustomDataIds(repositoryPath));
        }

        IList<Api_4_0.IIsmPropertyInfo> Api_4_0.IIsmApi.GetPropertyInfoForType(Api_4_0.IsmObjectType ismType)
        {
            return SC.Cast4(GetPropertyInfoForType(SC.Cast(ismType)));
        }

        string Api_4_0.IIsmApi.ImplementationVersion()
        {
            return ImplementationVersion();
        }

        Api_4_0.IIsmModel Api_4_0.IIsmApi.ImportIfc(string ifcPath, IList<string> tableSectionStandards)
        {
            // ImportIfc can return null when no model file was produced, and that null reaches the
            // caller unchanged.
            return ImportIfc(ifcPath, tableSectionStandards);
        }

        Api_4_0.IIsmModel Api_4_0.IIsmApi.ImportIfcWithUI(string ifcPath)
        {
            return ImportIfcWithUI(ifcPath);
        }

        void Api_4_0.IIsmApi.LiteralUpdateRepository(string repositoryPath, Api_4_0.IIsmModel appModel, Api_4_0.IsmChangeMagnitude magnitude, string historyLogMessage)
        {
            LiteralUpdateRepository(repositoryPath, SC.Cast(appModel), SC.Cast(magnitude), historyLogMessage);
        }

        void Api_4_0.IIsmApi.MergeDesignHistoryRevisions(Api_4_0.IIsmDesignHistoryRevision startRevision, Api_4_0.IIsmDesignHistoryRevision endRevision, string description)
        {
            MergeDesignHistoryRevisions(SC.Cast(startRevision), SC.Cast(endRevision), description);
        }

        Api_4_0.IIsmCustomData Api_4_0.IIsmApi.NewCustomData(Guid applicationId, string dataId)
        {
            return NewCustomData(applicationId, dataId);
        }

        Api_4_0.IIsmModel Api_4_0.IIsmApi.ReadFsr(string fsrPath)
        {
            return ReadFsr(fsrPath);
        }

        Api_4_0.IIsmModel Api_4_0.IIsmApi.ReadRepository(Api_4_0.IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepository(SC.Cast(revision), filterDllPath, filterClassName, filterInitializer);
        }

        Api_4_0.IIsmModel Api_4_0.IIsmApi.ReadRepository(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepository(repositoryPath, filterDllPath, filterClassName, filterInitializer);
        }

        Api_4_0.IIsmModel Api_4_0.IIsmApi.ReadRepositoryWithUi(Api_4_0.IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepositoryWithUi(SC.Cast(revision), filterDllPath, filterClassName, filterInitializer);
        }

        Api_4_0.IIsmModel Api_4_0.IIsmApi.ReadRepositoryWithUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return ReadRepositoryWithUi(repositoryPath, filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        Api_4_0.IIsmModel Api_4_0.IIsmApi.ReadRepositoryWithoutUi(Api_4_0.IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepositoryWithoutUi(SC.Cast(revision), filterDllPath, filterClassName, filterInitializer);
        }

        Api_4_0.IIsmModel Api_4_0.IIsmApi.ReadRepositoryWithoutUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepositoryWithoutUi(repositoryPath, filterDllPath, filterClassName, filterInitializer);
        }

        void Api_4_0.IIsmApi.RecoverDesignHistoryRevision(Api_4_0.IIsmDesignHistoryRevision revision, string description)
        {
            RecoverDesignHistoryRevision(SC.Cast(revision), description);
        }

        void Api_4_0.IIsmApi.SetApiUnits(Api_4_0.IsmLengthUnit lengthUnit, Api_4_0.IsmForceUnit forceUnit,
            Api_4_0.IsmMassUnit massUnit, Api_4_0.IsmAngleUnit angleUnit, Api_4_0.IsmTemperatureUnit temperatureUnit)
        {
            SetApiUnits(SC.Cast(lengthUnit), SC.Cast(forceUnit), SC.Cast(massUnit), SC.Cast(angleUnit), SC.Cast(temperatureUnit));
        }

        void Api_4_0.IIsmApi.SetApplicationName(string applicationName)
        {
            SetApplicationName(applicationName);
        }

        void Api_4_0.IIsmApi.SetUserUnits(Api_4_0.IsmUserUnits userUnits)
        {
            SetUserUnits(SC.Cast(userUnits));
        }

        void Api_4_0.IIsmApi.SetCustomData(string repositoryPath, Api_4_0.IIsmCustomData customData)
        {
            SetCustomData(repositoryPath, SC.Cast(customData));
        }

        bool Api_4_0.IIsmApi.SupportsCommand(string command)
        {
            return SupportsCommand(command, Api.V4);
        }

        void Api_4_0.IIsmApi.Test_FilterModel(Api_4_0.IIsmModel model, string dllPath, string filterClassName, string filterInitializer)
        {
            Test_FilterModel(SC.Cast(model), dllPath, filterClassName, filterInitializer);
        }

        Api_4_0.IIsmTestResult Api_4_0.IIsmApi.Test_CompareModels(string testName, Api_4_0.IIsmModel expectedModel, Api_4_0.IIsmModel actualModel)
        {
            return Test_CompareModels(testName, SC.Cast(expectedModel), SC.Cast(actualModel));
        }

        void Api_4_0.IIsmApi.UndoDesignHistoryRevisionsBackTo(Api_4_0.IIsmDesignHistoryRevision revision)
        {
            UndoDesignHistoryRevisionsBackTo(SC.Cast(revision));
        }

        Api_4_0.IIsmUpdateApplicationInfo Api_4_0.IIsmApi.UpdateApplication(string repositoryPath, Api_4_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return UpdateApplication(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        Api_4_0.IIsmUpdateApplicationInfo Api_4_0.IIsmApi.UpdateApplicationWithUi(string repositoryPath, Api_4_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return UpdateApplicationWithUi(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        Api_4_0.IIsmUpdateApplicationInfo Api_4_0.IIsmApi.UpdateApplicationWithoutUi(string repositoryPath, Api_4_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return UpdateApplicationWithoutUi(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer);
        }

        bool Api_4_0.IIsmApi.UpdateRepository(string repositoryPath, Api_4_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return UpdateRepository(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        bool Api_4_0.IIsmApi.UpdateRepositoryWithUi(string repositoryPath, Api_4_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return UpdateRepositoryWithUi(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        void Api_4_0.IIsmApi.UpdateRepositoryWithoutUi(string repositoryPath, Api_4_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, Api_4_0.IsmChangeMagnitude magnitude, string historyLogMessage)
        {
            UpdateRepositoryWithoutUi(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, SC.Cast(magnitude), historyLogMessage);
        }

        void Api_4_0.IIsmApi.WriteFsr(Api_4_0.IIsmModel model, string fsrPath)
        {
            WriteFsr(SC.Cast(model), fsrPath);
        }

        void Api_4_0.IIsmApi.WriteIfc(Api_4_0.IIsmModel model, string ifcPath)
        {
            WriteIfc(SC.Cast(model), ifcPath);
        }

        void Api_4_0.IIsmApi.WriteIModelWithUI(string ismRepositoryPath)
        {
            WriteIModelWithUI(ismRepositoryPath);
        }

        void Api_4_0.IIsmApi.WriteIModel(string ismRepositoryPath, string iModelPath, bool allowPrint, bool allowExport, string password)
        {
            // The version 4 interface has no expiry parameter, so null is passed for it.
            WriteIModel(ismRepositoryPath, iModelPath, allowPrint, allowExport, password, null);
        }

        /// <summary>
        /// Version 5 block: same forwarding, with SC.Cast5 for results and Api.V5 where a version
        /// is needed.
        /// </summary>
        void Api_5_0.IIsmApi.BuildCaches()
        {
            BuildCaches();
        }

        void Api_5_0.IIsmApi.ClearCaches()
        {
            ClearCaches();
        }

        object Api_5_0.IIsmApi.Command(string command, object[] parameters)
        {
            // Parameters go through SC.UniversalCastIn4, the same call the version 4 interface
            // uses, but the version is V5. SupportsCommand therefore rejects the Api4.* node
            // commands from this interface.
            return Command(command, SC.UniversalCastIn4(parameters), Api.V5);
        }

        void Api_5_0.IIsmApi.CompareFsrs(string baseFsrPath, string revisedFsrPath, string caption)
        {
            CompareFsrs(baseFsrPath, revisedFsrPath, caption);
        }

        void Api_5_0.IIsmApi.CompareModels(Api_5_0.IIsmModel baseModel, Api_5_0.IIsmModel revisedModel, string caption)
        {
            CompareModels(SC.Cast(baseModel), SC.Cast(revisedModel), caption);
        }

        void Api_5_0.IIsmApi.CompareRepositories(string baseRepositoryPath, string revisedRepositoryPath, string caption)
        {
            CompareRepositories(baseRepositoryPath, revisedRepositoryPath, caption);
        }

        Api_5_0.IIsmModel Api_5_0.IIsmApi.CreateModel()
        {
            return CreateModel();
        }

        void Api_5_0.IIsmApi.CreateRepository(string repositoryPath, Api_5_0.IIsmModel model, string historyLogMessage)
        {
            CreateRepository(repositoryPath, SC.Cast(model), historyLogMessage);
        }

        bool Api_5_0.IIsmApi.CreateRepositoryWithUi(string repositoryPath, Api_5_0.IIsmModel model, string applicationModelId)
        {
            return CreateRepositoryWithUi(repositoryPath, SC.Cast(model), applicationModelId);
        }

        void Api_5_0.IIsmApi.CreateRepositoryWithoutUi(string repositoryPath, Api_5_0.IIsmModel model, string historyLogMessage)
        {
            CreateRepositoryWithoutUi(repositoryPath, SC.Cast(model), historyLogMessage);
        }

        void Api_5_0.IIsmApi.DisplayFsr(string fsrPath, string caption)
        {
            DisplayFsr(fsrPath, caption);
        }

        void Api_5_0.IIsmApi.DisplayModel(Api_5_0.IIsmModel model, string caption)
        {
            DisplayModel(SC.Cast(model), caption);
        }

        void Api_5_0.IIsmApi.DisplayRepository(string ismRepositoryPath, string caption)
        {
            DisplayRepository(ismRepositoryPath, caption);
        }

        string Api_5_0.IIsmApi.GenerateShortId(string id)
        {
            return GenerateShortId(id);
        }

        Api_5_0.IIsmGeometryApi Api_5_0.IIsmApi.GeometryApi
        {
            // The same static helper the version 4 property returns.
            get { return GeometryApi; }
        }

        Api_5_0.IIsmProjectWiseApi Api_5_0.IIsmApi.ProjectWiseApi
        {
            get { return PwApi; }
        }

        IList<Api_5_0.IsmObjectType> Api_5_0.IIsmApi.GetAllTypes()
        {
            // Returns the version 5 type list.
            return IsmTypeUtilities.GetAllTypes5();
        }

        void Api_5_0.IIsmApi.GetApiUnits(out Api_5_0.IsmLengthUnit lengthUnit, out Api_5_0.IsmForceUnit forceUnit,
            out Api_5_0.IsmMassUnit massUnit, out Api_5_0.IsmAngleUnit angleUnit, out Api_5_0.IsmTemperatureUnit temperatureUnit)
        {
            IsmLengthUnit lengthUnit_;
            IsmForceUnit forceUnit_;
            IsmMassUnit massUnit_;
            IsmAngleUnit angleUnit_;
            IsmTemperatureUnit temperatureUnit_;
            GetApiUnits(out lengthUnit_, out forceUnit_, out massUnit_, out angleUnit_, out temperatureUnit_);
            // Same conversion pattern as the other GetApiUnits implementations, using SC.Cast5.
            lengthUnit = SC.Cast5(lengthUnit_);
            forceUnit = SC.Cast5(forceUnit_);
            massUnit = SC.Cast5(massUnit_);
            angleUnit = SC.Cast5(angleUnit_);
            temperatureUnit = SC.Cast5(temperatureUnit_);
        }

        IList<Api_5_0.IIsmDesignHistoryRevision> Api_5_0.IIsmApi.GetDesignHistory(string ismRepositoryPath)
        {
            return SC.Cast5(GetDesignHistory(ismRepositoryPath));
        }

        Api_5_0.IIsmCustomData Api_5_0.IIsmApi.GetCustomData(string repositoryPath, Guid applicationId, string dataId)
        {
            return GetCustomData(repositoryPath, applicationId, dataId);
        }

        IList<Api_5_0.IIsmCustomData> Api_5_0.IIsmApi.GetCustomDataIds(string repositoryPath)
        {
            return SC.Cast5(GetCustomDataIds(repositoryPath));
        }

        IList<Api_5_0.IIsmPropertyInfo> Api_5_0.IIsmApi.GetPropertyInfoForType(Api_5_0.IsmObjectType ismType)
        {
            return SC.Cast5(GetPropertyInfoForType(SC.Cast(ismType)));
        }

        string Api_5_0.IIsmApi.ImplementationVersion()
        {
            return ImplementationVersion();
        }

        Api_5_0.IIsmModel Api_5_0.IIsmApi.ImportIfc(string ifcPath, IList<string> tableSectionStandards)
        {
            return ImportIfc(ifcPath, tableSectionStandards);
        }

        Api_5_0.IIsmModel Api_5_0.IIsmApi.ImportIfcWithUI(string ifcPath)
        {
            return ImportIfcWithUI(ifcPath);
        }

        void Api_5_0.IIsmApi.LiteralUpdateRepository(string repositoryPath, Api_5_0.IIsmModel appModel, Api_5_0.IsmChangeMagnitude magnitude, string historyLogMessage)
        {
            LiteralUpdateRepository(repositoryPath, SC.Cast(appModel), SC.Cast(magnitude), historyLogMessage);
        }

        void Api_5_0.IIsmApi.MergeDesignHistoryRevisions(Api_5_0.IIsmDesignHistoryRevision startRevision, Api_5_0.IIsmDesignHistoryRevision endRevision, string description)
        {
            MergeDesignHistoryRevisions(SC.Cast(startRevision), SC.Cast(endRevision), description);
        }

        Api_5_0.IIsmCustomData Api_5_0.IIsmApi.NewCustomData(Guid applicationId, string dataId)
        {
            return NewCustomData(applicationId, dataId);
        }

        Api_5_0.IIsmModel Api_5_0.IIsmApi.ReadFsr(string fsrPath)
        {
            return ReadFsr(fsrPath);
        }

        Api_5_0.IIsmModel Api_5_0.IIsmApi.ReadRepository(Api_5_0.IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepository(SC.Cast(revision), filterDllPath, filterClassName, filterInitializer);
        }

        Api_5_0.IIsmModel Api_5_0.IIsmApi.ReadRepository(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepository(repositoryPath, filterDllPath, filterClassName, filterInitializer);
        }

        Api_5_0.IIsmModel Api_5_0.IIsmApi.ReadRepositoryWithUi(Api_5_0.IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepositoryWithUi(SC.Cast(revision), filterDllPath, filterClassName, filterInitializer);
        }

        Api_5_0.IIsmModel Api_5_0.IIsmApi.ReadRepositoryWithUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return ReadRepositoryWithUi(repositoryPath, filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        Api_5_0.IIsmModel Api_5_0.IIsmApi.ReadRepositoryWithoutUi(Api_5_0.IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepositoryWithoutUi(SC.Cast(revision), filterDllPath, filterClassName, filterInitializer);
        }

        Api_5_0.IIsmModel Api_5_0.IIsmApi.ReadRepositoryWithoutUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return ReadRepositoryWithoutUi(repositoryPath, filterDllPath, filterClassName, filterInitializer);
        }

        void Api_5_0.IIsmApi.RecoverDesignHistoryRevision(Api_5_0.IIsmDesignHistoryRevision revision, string description)
        {
            RecoverDesignHistoryRevision(SC.Cast(revision), description);
        }

        void Api_5_0.IIsmApi.SetApiUnits(Api_5_0.IsmLengthUnit lengthUnit, Api_5_0.IsmForceUnit forceUnit,
            Api_5_0.IsmMassUnit massUnit, Api_5_0.IsmAngleUnit angleUnit, Api_5_0.IsmTemperatureUnit temperatureUnit)
        {
            SetApiUnits(SC.Cast(lengthUnit), SC.Cast(forceUnit), SC.Cast(massUnit), SC.Cast(angleUnit), SC.Cast(temperatureUnit));
        }

        void Api_5_0.IIsmApi.SetApplicationName(string applicationName)
        {
            SetApplicationName(applicationName);
        }

        void Api_5_0.IIsmApi.SetUserUnits(Api_5_0.IsmUserUnits userUnits)
        {
            SetUserUnits(SC.Cast(userUnits));
        }

        void Api_5_0.IIsmApi.SetCustomData(string repositoryPath, Api_5_0.IIsmCustomData customData)
        {
            SetCustomData(repositoryPath, SC.Cast(customData));
        }

        bool Api_5_0.IIsmApi.SupportsCommand(string command)
        {
            return SupportsCommand(command, Api.V5);
        }

        void Api_5_0.IIsmApi.Test_FilterModel(Api_5_0.IIsmModel model, string dllPath, string filterClassName, string filterInitializer)
        {
            Test_FilterModel(SC.Cast(model), dllPath, filterClassName, filterInitializer);
        }

        Api_5_0.IIsmTestResult Api_5_0.IIsmApi.Test_CompareModels(string testName, Api_5_0.IIsmModel expectedModel, Api_5_0.IIsmModel actualModel)
        {
            return Test_CompareModels(testName, SC.Cast(expectedModel), SC.Cast(actualModel));
        }

        void Api_5_0.IIsmApi.UndoDesignHistoryRevisionsBackTo(Api_5_0.IIsmDesignHistoryRevision revision)
        {
            UndoDesignHistoryRevisionsBackTo(SC.Cast(revision));
        }

        Api_5_0.IIsmUpdateApplicationInfo Api_5_0.IIsmApi.UpdateApplication(string repositoryPath, Api_5_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return UpdateApplication(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        Api_5_0.IIsmUpdateApplicationInfo Api_5_0.IIsmApi.UpdateApplicationWithUi(string repositoryPath, Api_5_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return UpdateApplicationWithUi(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        Api_5_0.IIsmUpdateApplicationInfo Api_5_0.IIsmApi.UpdateApplicationWithoutUi(string repositoryPath, Api_5_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer)
        {
            return UpdateApplicationWithoutUi(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer);
        }

        bool Api_5_0.IIsmApi.UpdateRepository(string repositoryPath, Api_5_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return UpdateRepository(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        bool Api_5_0.IIsmApi.UpdateRepositoryWithUi(string repositoryPath, Api_5_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId)
        {
            return UpdateRepositoryWithUi(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        void Api_5_0.IIsmApi.UpdateRepositoryWithoutUi(string repositoryPath, Api_5_0.IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, Api_5_0.IsmChangeMagnitude magnitude, string historyLogMessage)
        {
            UpdateRepositoryWithoutUi(repositoryPath, SC.Cast(appModel), filterDllPath, filterClassName, filterInitializer, SC.Cast(magnitude), historyLogMessage);
        }

        void Api_5_0.IIsmApi.WriteFsr(Api_5_0.IIsmModel model, string fsrPath)
        {
            WriteFsr(SC.Cast(model), fsrPath);
        }

        void Api_5_0.IIsmApi.WriteIfc(Api_5_0.IIsmModel model, string ifcPath)
        {
            WriteIfc(SC.Cast(model), ifcPath);
        }

        void Api_5_0.IIsmApi.WriteIModelWithUI(string ismRepositoryPath)
        {
            WriteIModelWithUI(ismRepositoryPath);
        }

        void Api_5_0.IIsmApi.WriteIModel(string ismRepositoryPath, string iModelPath, bool allowPrint, bool allowExport, string password, DateTime? expiry)
        {
            // Passes expiry through, unlike the version 4 WriteIModel, which always passes null.
            WriteIModel(ismRepositoryPath, iModelPath, allowPrint, allowExport, password, expiry);
        }

        void Api_5_0.IIsmApi.WriteDgnDbIModel(string ismRepositoryPath, string iModelPath, IList<string> documentsToEmbed)
        {
            // Of the three interfaces, only version 5 declares WriteDgnDbIModel. documentsToEmbed
            // is forwarded unchanged.
            WriteDgnDbIModel(ismRepositoryPath, iModelPath, documentsToEmbed);
        }

        #endregion

    }
}
