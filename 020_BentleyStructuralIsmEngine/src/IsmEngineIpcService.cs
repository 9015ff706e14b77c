using System;
using System.Linq;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Engine.Tasks;
using Bentley.Structural.Ism.IpcServiceContract;

namespace Bentley.Structural.Ism.Engine
    {
    /// <summary>
    /// Provides invokable IPC methods for the ISM API.
    /// </summary>
    [ServiceBehavior (InstanceContextMode=InstanceContextMode.Single, UseSynchronizationContext=false)]
    internal class IsmEngineIpcService : IIsmIpcServiceContract
        {
        /// <summary>
        /// Exits the server.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        public void Exit (int serviceRequestId)
            {
            // The logger's scope covers the whole call, so it is disposed even when the task
            // throws. Every method here follows the same pattern, with the logger built first and
            // disposed last.
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                ExitServer task = new ExitServer();

                // The return value is discarded, so a failure to exit gives the caller no error
                // string.
                task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Pings the service, if it recieves the ping before the specified timeout then it responds.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        public void StillAliveAndKicking (int serviceRequestId)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // This task is a no-op. The round trip into the server main thread is the whole
                // point, so a reply shows that the thread can still take work, not just that the
                // channel is open.
                NoOp task = new NoOp();

                task.ExecuteInServerMainThread();
                }
            }

        #region DesignHistory

        /// <summary>
        /// Gets the design history elements of an ISM Repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="ismRepositoryPath">The DGN path to the ISM Repository</param>
        /// <param name="majorRevisions">Major version numbers of the design history.</param>
        /// <param name="minorRevisions">Minor version numbers of the design history.</param>
        /// <param name="authors">Author IDs of the design history.</param>
        /// <param name="descriptions">Descriptions of the design history.</param>
        /// <returns>Error message if error occured.</returns>
        public string GetDesignHistory (int serviceRequestId, string ismRepositoryPath, out int[] majorRevisions, out int[] minorRevisions, out string[] authors, out string[] descriptions)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                GetDesignHistory task = new GetDesignHistory
                    {
                    DgnRepositoryPath = ismRepositoryPath
                    };
                // The out arrays are read from the task only after it has run. They are assigned
                // whether or not an error string comes back, so callers must check the result
                // before trusting them.
                string result = task.ExecuteInServerMainThread();
                // The four arrays come from separate task properties. This method neither checks
                // that they have equal lengths nor handles null.
                majorRevisions = task.MajorRevisions;
                minorRevisions = task.MinorRevisions;
                authors = task.Authors;
                descriptions = task.Descriptions;
                return result;
                }
            }

        /// <summary>
        /// Merges a range of Design History revisions of an ISM Repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="ismRepositoryPath">The DGN path to the ISM Repository.</param>
        /// <param name="startMajorVersion">First revision major version number (inclusive of the range).</param>
        /// <param name="startMinorVersion">First revision minor version number (inclusive of the range).</param>
        /// <param name="endMajorVersion">Last revision major version number (inclusive of the range).</param>
        /// <param name="endMinorVersion">Last revision minor version number (inclusive of the range).</param>
        /// <param name="description">Description of the new merged revision.</param>
        /// <returns>Error message if error occured.</returns>
        public string MergeDesignHistoryRevisions (int serviceRequestId, string ismRepositoryPath, int startMajorVersion, int startMinorVersion, int endMajorVersion, int endMinorVersion, string description)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // The range is passed through unchecked. Ordering start before end, and deciding
                // what an inverted or unknown range means, is left to the task.
                MergeDesignHistoryRevisions task = new MergeDesignHistoryRevisions
                    {
                    DgnRepositoryPath = ismRepositoryPath,
                    StartMajorVersion = startMajorVersion,
                    StartMinorVersion = startMinorVersion,
                    EndMajorVersion = endMajorVersion,
                    EndMinorVersion = endMinorVersion,
                    Description = description
                    };
                // The merge outcome is reported only through the returned error string.
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Recovers the native state of an ISM Repository as of the specified Design History revision.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="ismRepositoryPath">The DGN path to the ISM Repository.</param>
        /// <param name="majorVersion">revision major version number.</param>
        /// <param name="minorVersion">revision minor version number.</param>
        /// <param name="description">Description of the new recovered revision.</param>
        /// <returns>Error message if error occured.</returns>
        public string RecoverDesignHistoryRevision (int serviceRequestId, string ismRepositoryPath, int majorVersion, int minorVersion, string description)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // The version pair is forwarded as given; a revision that does not exist is the
                // task's concern.
                RecoverDesignHistoryRevision task = new RecoverDesignHistoryRevision
                    {
                    DgnRepositoryPath = ismRepositoryPath,
                    MajorVersion = majorVersion,
                    MinorVersion = minorVersion,
                    Description = description
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Undos the Design History revisions of an ISM repository, starting from the latest revision down to the specified revision.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="ismRepositoryPath">The DGN path to the ISM repository.</param>
        /// <param name="majorVersion">Revision major version number.</param>
        /// <param name="minorVersion">Revision minor version number.</param>
        /// <returns>Error message if error occured.</returns>
        public string UndoDesignHistoryRevisionsBackTo (int serviceRequestId, string ismRepositoryPath, int majorVersion, int minorVersion)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // Undo goes from the latest revision back to this one. This method adds no
                // confirmation and no bounds check before forwarding.
                UndoDesignHistoryRevisionsBackTo task = new UndoDesignHistoryRevisionsBackTo
                    {
                    DgnRepositoryPath = ismRepositoryPath,
                    MajorVersion = majorVersion,
                    MinorVersion = minorVersion
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        #endregion DesignHistory

        #region CustomData

        /// <summary>
        /// Sets custom data for an ISM repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="repositoryPath">The ISM repository path.</param>
        /// <param name="applicationId">The ID that uniquely identifies the application.</param>
        /// <param name="applicationName">An end-user visible name that identifies the application.</param>
        /// <param name="dataId">The ID that uniquely identifies the custom data measures.</param>
        /// <param name="dataName">An end-user visible name that identifies dataId.</param>
        /// <param name="data">A name-value collection of data measures.</param>
        /// <returns>Error message if error occured.</returns>
        public string SetCustomData (int serviceRequestId, string repositoryPath, Guid applicationId, string applicationName, string dataId, string dataName, Dictionary<string, string> data)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // The dictionary reference goes to the task as it is, and null or empty data is
                // not checked here.
                SetCustomData task = new SetCustomData
                    {
                    RepositoryPath = repositoryPath,
                    ApplicationId = applicationId,
                    ApplicationName = applicationName,
                    DataId = dataId,
                    DataName = dataName,
                    Data = data
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Gets custom data for an ISM repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="repositoryPath">The ISM repository path.</param>
        /// <param name="applicationId">The ID that uniquely identifies the application.</param>
        /// <param name="applicationName">An end-user visible name that identifies the application.</param>
        /// <param name="dataId">The ID that uniquely identifies the custom data measures.</param>
        /// <param name="dataName">An end-user visible name that identifies dataId.</param>
        /// <param name="data">A name-value collection of data measures.</param>
        /// <returns>Error message if error occured.</returns>
        public string GetCustomData (int serviceRequestId, string repositoryPath, Guid applicationId, out string applicationName, string dataId, out string dataName, out Dictionary<string, string> data)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // Only the repository path, application ID and data ID are inputs. The names and
                // data come back as outputs, so any applicationName or dataName the caller holds
                // is ignored.
                GetCustomData task = new GetCustomData
                    {
                    RepositoryPath = repositoryPath,
                    ApplicationId = applicationId,
                    DataId = dataId
                    };

                // The outputs are copied from the task after it runs and may be null when the
                // lookup fails.
                string result = task.ExecuteInServerMainThread();
                applicationName = task.ApplicationName;
                dataName = task.DataName;
                data = task.Data;
                return result;
                }
            }

        /// <summary>
        /// Gets all custom data IDs for an ISM repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="repositoryPath">The ISM repository path.</param>
        /// <param name="applicationId">The output array of applicationIDs associated with custom data.</param>
        /// <param name="applicationName">The output array of application names associated with custom data.</param>
        /// <param name="dataId">The output array of data IDs associated with custom data.</param>
        /// <param name="dataName">The output array of data names associated with custom data.</param>
        /// <returns>Error message if error occured.</returns>
        public string GetCustomDataIds (int serviceRequestId, string repositoryPath, out Guid[] applicationId, out string[] applicationName, out string[] dataId,
                                        out string[] dataName)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                GetCustomDataIds task = new GetCustomDataIds
                    {
                    RepositoryPath = repositoryPath
                    };

                // The four out arrays describe the same entries by index, as filled in by the
                // task.
                string result = task.ExecuteInServerMainThread();
                applicationId = task.ApplicationId;
                applicationName = task.ApplicationName;
                dataId = task.DataId;
                dataName = task.DataName;
                return result;
                }
            }

        #endregion

        #region ComparingTxrs

        /// <summary>
        /// Opens the Native application or software model difference viewer(s).
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="baseTxrPath">Base TXR path.  This can be an empty string.</param>
        /// <param name="revisedTxrPath">Revised TXR path.</param>
        /// <param name="caption">Short description of the revision examined by the diff viewer.</param>
        /// <returns>Error message if error occured.</returns>
        public string CompareTxrs (int serviceRequestId, string baseTxrPath, string revisedTxrPath, string caption)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // BaseTxrPath may be an empty string, as the parameter docs allow. It is passed
                // through without being changed to null.
                CompareTxrsWithUi task = new CompareTxrsWithUi
                    {
                    BaseTxrPath = baseTxrPath,
                    RevisedTxrPath = revisedTxrPath,
                    Caption = caption
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        #endregion

        #region RepositoryManagement

        /// <summary>
        /// Creates a new ISM Repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="dgnRepositoryPath">The output ISM Repository path.</param>
        /// <param name="sourceTxrPath">The path to the input TXR file.</param>
        /// <param name="applicationModelId">The unique ID that identifies the application.</param>
        /// <param name="operationCompleted">\c True if the operation was completed and \c false otherwise.</param>
        /// <returns>Error message if error occured.</returns>
        public string CreateRepositoryWithUi (int serviceRequestId, string dgnRepositoryPath, string sourceTxrPath, string applicationModelId, out bool operationCompleted)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // The parameter order in the signature (DGN path, then TXR path) differs from the
                // order of the properties set here. Keep the mapping by name when editing.
                CreateRepositoryWithUi task = new CreateRepositoryWithUi
                    {
                    TxrPath = sourceTxrPath,
                    DgnPath = dgnRepositoryPath,
                    ApplicationModelId = applicationModelId
                    };
                string result = task.ExecuteInServerMainThread();
                // Completion and the error string are separate. The call can return no error and
                // still have OperationCompleted false, for example when the user cancels.
                operationCompleted = task.OperationCompleted;
                return result;
                }
            }

        /// <summary>
        /// Creates a new ISM Repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="dgnRepositoryPath">The output ISM Repository path.</param>
        /// <param name="sourceTxrPath">The path to the input TXR file.</param>
        /// <param name="historyLogMessage">The string to be added to the history log as the creation message.</param>
        /// <returns>Error message if error occured.</returns>
        public string CreateRepositoryWithoutUi (int serviceRequestId, string dgnRepositoryPath, string sourceTxrPath, string historyLogMessage)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // The history log text is stored with the new repository as its creation message.
                CreateRepository task = new CreateRepository
                    {
                    TxrPath = sourceTxrPath,
                    DgnPath = dgnRepositoryPath,
                    HistoryLog = historyLogMessage
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Reads a filtered version of an ISM repository as a TXR file.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="dgnRepositoryPath">The input ISM Repository's DGN path.</param>
        /// <param name="majorVersion">Major version of the Repository to read.  Use int.MinValue to read latest version.</param>
        /// <param name="minorVersion">Minor version of the Repository to read.</param>
        /// <param name="filterDllPath">The path to the .Net assembly that contains the filter class to use to filter the data.</param>
        /// <param name="filterClassName">The name of the class in the filterDll that will be called to filter the data.</param>
        /// <param name="filterInitializer">The string passed to the filter to control the filtering.</param>
        /// <param name="targetFilteredTxrPath">The full path to the output temporary filtered TXR file.</param>
        /// <returns>Error message if error occured.</returns>
        public string ReadFilteredRepositoryWithoutUi (int serviceRequestId, string dgnRepositoryPath, int majorVersion, int minorVersion, string filterDllPath, string filterClassName,
                                                       string filterInitializer, out string targetFilteredTxrPath)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // MajorVersion may be int.MinValue to ask for the latest version, as the parameter
                // docs say. That sentinel is forwarded unchanged.
                ReadFilteredRepository task = new ReadFilteredRepository
                    {
                    DgnRepositoryPath = dgnRepositoryPath,
                    MajorVersion = majorVersion,
                    MinorVersion = minorVersion,
                    FilterDllPath = filterDllPath,
                    FilterClassName = filterClassName,
                    FilterInitializer = filterInitializer
                    };

                string result = task.ExecuteInServerMainThread();
                // The output path is decided by the task, not the caller, and is only meaningful
                // when the result has no error.
                targetFilteredTxrPath = task.TargetFilteredTxrPath;
                return result;
                }
            }

        /// <summary>
        /// Prompts the user to read a filtered version of an ISM repository as a TXR file.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="dgnRepositoryPath">The input ISM Repository's DGN path.</param>
        /// <param name="majorVersion">Major version of the Repository </param>
        /// <param name="minorVersion">Minor version of the Repository to read.</param>
        /// <param name="filterDllPath">The path to the .Net assembly that contains the filter class to use to filter the data.</param>
        /// <param name="filterClassName">The name of the class in the filterDll that will be called to filter the data.</param>
        /// <param name="filterInitializer">The string passed to the filter to control the filtering.</param>
        /// <param name="applicationModelId">The unique ID that identifies the application.</param>
        /// <param name="targetFilteredTxrPath">The full path to the output temporary filtered TXR file.</param>
        /// <returns>Error message if error occured.</returns>
        public string ReadFilteredRepositoryWithUi (int serviceRequestId, string dgnRepositoryPath, int majorVersion, int minorVersion, string filterDllPath, string filterClassName,
                                                    string filterInitializer, string applicationModelId, out string targetFilteredTxrPath)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                ReadFilteredRepositoryWithUi task = new ReadFilteredRepositoryWithUi
                    {
                    DgnRepositoryPath = dgnRepositoryPath,
                    MajorVersion = majorVersion,
                    MinorVersion = minorVersion,
                    FilterDllPath = filterDllPath,
                    FilterClassName = filterClassName,
                    FilterInitializer = filterInitializer,
                    ApplicationModelId = applicationModelId
                    };
                string result = task.ExecuteInServerMainThread();
                // This is the same output handoff as the version without UI. The path may be unset
                // if the user cancels.
                targetFilteredTxrPath = task.TargetFilteredTxrPath;
                return result;
                }
            }

        /// <summary>
        /// Sets the units to display when showing TXRs in the Native Interface.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="userUnits">The units ISM should use when showing an XML document.</param>
        /// <returns>Error message if error occured.</returns>
        public string SetUiUnits (int serviceRequestId, IsmUserUnits userUnits)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // This sets state that later display calls use, so it must come before them to
                // take effect.
                SetUiUnits task = new SetUiUnits
                    {
                    UserUnits = userUnits
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Updates the latest version of an ISM Repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="dgnRepositoryPath">The output ISM Repository path.</param>
        /// <param name="filterDllPath">The filter dll path.</param>
        /// <param name="filterClassName">The filter class name.</param>
        /// <param name="filterInitializer">The filter initializer.</param>
        /// <param name="appTxrPath">An application TXR file path.</param>
        /// <param name="applicationModelId">The unique ID that identifies the application.</param>
        /// <param name="operationCompleted">\c true if the method completes the operation; \c false if the user cancels the operation.</param>
        /// <returns>Error message if error occured.</returns>
        public string UpdateRepositoryWithUi (int serviceRequestId, string dgnRepositoryPath, string filterDllPath, string filterClassName, string filterInitializer,
                                              string appTxrPath, string applicationModelId, out bool operationCompleted)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                UpdateRepositoryWithUi task = new UpdateRepositoryWithUi
                    {
                    DgnRepositoryPath = dgnRepositoryPath,
                    FilterDllPath = filterDllPath,
                    FilterClassName = filterClassName,
                    FilterInitializer = filterInitializer,
                    AppTxrPath = appTxrPath,
                    ApplicationModelId = applicationModelId
                    };
                string result = task.ExecuteInServerMainThread();
                // The operation can finish without error yet be cancelled by the user, which is
                // why this flag is returned separately.
                operationCompleted = task.OperationCompleted;
                return result;
                }
            }

        /// <summary>
        /// Updates the latest version of an ISM Repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="dgnRepositoryPath">The output ISM Repository path.</param>
        /// <param name="filterDllPath">The filter dll path.</param>
        /// <param name="filterClassName">The filter class name.</param>
        /// <param name="filterInitializer">The filter initializer.</param>
        /// <param name="appTxrPath">An application TXR file path.</param>
        /// <param name="majorChange">True if the update is a major change; False otherwise.</param>
        /// <param name="historyLogMessage">The string to be added to the history log.</param>
        /// <returns>Error message if error occured.</returns>
        public string UpdateRepositoryWithoutUi (int serviceRequestId, string dgnRepositoryPath, string filterDllPath, string filterClassName, string filterInitializer,
                                                 string appTxrPath, bool majorChange, string historyLogMessage)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // The major-change flag and the log message go to the task together, and the task
                // decides how the new revision is numbered.
                UpdateRepository task = new UpdateRepository
                    {
                    DgnRepositoryPath = dgnRepositoryPath,
                    FilterDllPath = filterDllPath,
                    FilterClassName = filterClassName,
                    FilterInitializer = filterInitializer,
                    AppTxrPath = appTxrPath,
                    IsMajorChange = majorChange,
                    HistoryLogMessage = historyLogMessage
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Literally updates the latest version of an ISM Repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="dgnRepositoryPath">The output ISM Repository path.</param>
        /// <param name="appTxrPath">An application TXR file path.</param>
        /// <param name="majorChange">\c true for a major change, \c false otherwise.</param>
        /// <param name="historyLogMessage">The string to be added to the history log.</param>
        /// <returns>Error message if error occured.</returns>
        public string LiteralUpdateRepository (int serviceRequestId, string dgnRepositoryPath, string appTxrPath, bool majorChange, string historyLogMessage)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // Unlike UpdateRepository, no filter settings are passed, so the TXR content is
                // applied as it stands.
                LiteralUpdateRepository task = new LiteralUpdateRepository
                    {
                    DgnRepositoryPath = dgnRepositoryPath,
                    AppTxrPath = appTxrPath,
                    IsMajorChange = majorChange,
                    HistoryLogMessage = historyLogMessage
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Updates the application information of an ISM Repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="dgnRepositoryPath">The ISM Repository path.</param>
        /// <param name="filterDllPath">An assembly which contains a read filter.</param>
        /// <param name="filterClassName">Read filter class name.</param>
        /// <param name="filterInitializer">The string to be passed to the filter, to control the filter.</param>
        /// <param name="appTxrPath">An application TXR file path.</param>
        /// <param name="applicationModelId">The unique ID that identifies the application.</param>
        /// <param name="updatedAppTxrPath">An application TXR file path containing the updated ISM Repository elements.</param>
        /// <param name="addedObjectsTxrPath">A TXR containing only ISM Repository instances being added.</param>
        /// <param name="deletedObjectsTxrPath">A TXR containing only ISM Repository instances that were deleted during the update.</param>
        /// <param name="modifiedObjectsTxrPath">A TXR containing only ISM Repository instances that were modified during the update.</param>
        /// <returns>Error message if error occured.</returns>
        public string UpdateApplicationWithUi (int serviceRequestId, string dgnRepositoryPath, string filterDllPath, string filterClassName, string filterInitializer,
                                               string appTxrPath, string applicationModelId, out string updatedAppTxrPath, out string addedObjectsTxrPath, out string deletedObjectsTxrPath, out string modifiedObjectsTxrPath)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                UpdateApplicationWithUi task = new UpdateApplicationWithUi
                    {
                    DgnRepositoryPath = dgnRepositoryPath,
                    FilterDllPath = filterDllPath,
                    FilterClassName = filterClassName,
                    FilterInitializer = filterInitializer,
                    AppTxrPath = appTxrPath,
                    ApplicationModelId = applicationModelId
                    };
                // All four output paths are read after execution. Each one is set by the task and
                // is only meaningful when the result has no error.
                string result = task.ExecuteInServerMainThread();
                updatedAppTxrPath = task.UpdatedAppTxrPath;
                addedObjectsTxrPath = task.AddedObjectsTxrPath;
                deletedObjectsTxrPath = task.DeletedObjectsTxrPath;
                modifiedObjectsTxrPath = task.ModifiedObjectsTxrPath;
                return result;
                }
            }

        /// <summary>
        /// Updates the application information of an ISM Repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="dgnRepositoryPath">The ISM Repository path.</param>
        /// <param name="filterDllPath">An assembly which contains a read filter.</param>
        /// <param name="filterClassName">Read filter class name.</param>
        /// <param name="filterInitializer">The string to be passed to the filter, to control the filter.</param>
        /// <param name="appTxrPath">An application TXR file path.</param>
        /// <param name="updatedAppTxrPath">An application TXR file path containing the updated ISM Repository elements.</param>
        /// <param name="addedObjectsTxrPath">A TXR containing only ISM Repository instances being added.</param>
        /// <param name="deletedObjectsTxrPath">A TXR containing only ISM Repository instances that were deleted during the update.</param>
        /// <param name="modifiedObjectsTxrPath">A TXR containing only ISM Repository instances that were modified during the update.</param>
        /// <returns>Error message if error occured.</returns>
        public string UpdateApplicationWithoutUi (int serviceRequestId, string dgnRepositoryPath, string filterDllPath, string filterClassName, string filterInitializer, string appTxrPath,
                                                  out string updatedAppTxrPath, out string addedObjectsTxrPath, out string deletedObjectsTxrPath, out string modifiedObjectsTxrPath)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                UpdateApplication task = new UpdateApplication
                    {
                    DgnRepositoryPath = dgnRepositoryPath,
                    FilterDllPath = filterDllPath,
                    FilterClassName = filterClassName,
                    FilterInitializer = filterInitializer,
                    AppTxrPath = appTxrPath
                    };
                // This matches the UI variant, except that no application model ID is passed.
                string result = task.ExecuteInServerMainThread();
                updatedAppTxrPath = task.UpdatedAppTxrPath;
                addedObjectsTxrPath = task.AddedObjectsTxrPath;
                deletedObjectsTxrPath = task.DeletedObjectsTxrPath;
                modifiedObjectsTxrPath = task.ModifiedObjectsTxrPath;
                return result;
                }
            }

        #endregion RepositoryManagement

        #region Format Conversion

        /// <summary>
        /// Converts a native FSR file to an ECXML TXR file.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="fsrPath">The source FSR path.</param>
        /// <param name="txrPath">The target TXR path.</param>
        /// <returns>Error message if error occured.</returns>
        public string FsrToTxr (int serviceRequestId, string fsrPath, string txrPath)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                FsrToTxr task = new FsrToTxr
                    {
                    FsrPath = fsrPath,
                    TxrPath = txrPath
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Converts a TXR instance document to a native FSR file.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="txrPath">The source TXR path.</param>
        /// <param name="fsrPath">The target FSR path.</param>
        /// <returns>Error message if error occured.</returns>
        public string TxrToFsr (int serviceRequestId, string txrPath, string fsrPath)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                TxrToFsr task = new TxrToFsr
                    {
                    TxrPath = txrPath,
                    FsrPath = fsrPath
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Converts an ISM Repository to a TXR instance document.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="dgnPath">The source DGN path.</param>
        /// <param name="txrPath">The target TXR path.</param>
        /// <returns>Error message if error occured.</returns>
        public string DgnToTxr (int serviceRequestId, string dgnPath, string txrPath)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                DgnToTxr task = new DgnToTxr
                    {
                    DgnPath = dgnPath,
                    TxrPath = txrPath
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Converts a TXR instance document to an ISM Repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="txrPath">The source TXR path.</param>
        /// <param name="dgnPath">The target DGN path.</param>
        /// <param name="historyLog">The string to be added to the history log.</param>
        /// <returns>Error message if error occured.</returns>
        public string TxrToDgn (int serviceRequestId, string txrPath, string dgnPath, string historyLog)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                TxrToDgn task = new TxrToDgn
                    {
                    TxrPath = txrPath,
                    DgnPath = dgnPath,
                    HistoryLogMessage = historyLog
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Converts an ISM Repository to a native FSR file.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="dgnPath">The source DGN path.</param>
        /// <param name="fsrPath">The target FSR path.</param>
        /// <returns>Error message if error occured.</returns>
        public string DgnToFsr (int serviceRequestId, string dgnPath, string fsrPath)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                DgnToFsr task = new DgnToFsr
                    {
                    DgnPath = dgnPath,
                    FsrPath = fsrPath
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Converts a native FSR to an ISM Repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="fsrPath">The source FSR path.</param>
        /// <param name="dgnPath">The target DGN path.</param>
        /// <param name="historyLog">The string to be added to the history log.</param>
        /// <returns>Error message if error occured.</returns>
        public string FsrToDgn (int serviceRequestId, string fsrPath, string dgnPath, string historyLog)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                FsrToDgn task = new FsrToDgn
                    {
                    FsrPath = fsrPath,
                    DgnPath = dgnPath,
                    HistoryLogMessage = historyLog
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        #endregion Format Conversion

        #region Viewing

        /// <summary>
        /// Displays a TXR instance document in the Native Interface.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="txrPath">The TXR path.</param>
        /// <param name="caption">Short description of the revision examined by the viewer.</param>
        /// <returns>Error message if error occured.</returns>
        public string DisplayTxr (int serviceRequestId, string txrPath, string caption)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                DisplayTxr task = new DisplayTxr
                    {
                    TxrPath = txrPath,
                    Caption = caption
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Displays an ISM Repository in the Native Interface.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="dgnPath">The DGN path.</param>
        /// <param name="caption">Short description of the revision examined by the viewer.</param>
        /// <returns>Error message if error occured.</returns>
        public string DisplayDgn (int serviceRequestId, string dgnPath, string caption)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                DisplayDgn task = new DisplayDgn
                    {
                    DgnPath = dgnPath,
                    Caption = caption
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        #endregion Viewing

        #region Utility

        /// <summary>
        /// Launches the Design History GUI for an ISM Repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="dgnPath">The output ISM Repository path.</param>
        /// <param name="latestVersionChanged">True iff the Design History latest version was changed.</param>
        /// <returns>Error message if error occured.</returns>
        public string ShowRevisionHistory (int serviceRequestId, string dgnPath, out bool latestVersionChanged)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                ShowRevisionHistory task = new ShowRevisionHistory
                    {
                    DgnPath = dgnPath
                    };
                string result = task.ExecuteInServerMainThread();
                latestVersionChanged = task.LatestVersionChanged;
                return result;
                }
            }

        #endregion Utility

        #region ECXML IFC Writing/Reading

        /// <summary>
        /// Writes the passed TXR to the specified IFC path.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="txrOrDgnPath">The TXR instance document.</param>
        /// <param name="isDgn">True if txrOrDgnPath is a DGN file, false otherwise.</param>
        /// <param name="ifcPath">The full path to the output IFC file.</param>
        /// <returns>Error message if error occured.</returns>
        public string WriteIfc (int serviceRequestId, string txrOrDgnPath, bool isDgn, string ifcPath)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                WriteIfc task = new WriteIfc
                    {
                    IsDgn = isDgn,
                    TxrOrDgnPath = txrOrDgnPath,
                    IfcPath = ifcPath
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        #endregion ECXML IFC Writing/Reading

        #region iModel Writing

        /// <summary>
        /// Writes the passed TXR or DGN file to the specified iModel file.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="iModelPath">The iModel path.</param>
        /// <param name="txrOrDgnPath">The TXR instance document or .dgn file.</param>
        /// <param name="isDgn">True if txrOrDgnPath is a DGN file, false otherwise.</param>
        /// <param name="allowPrinting">True if the iModel can be printed, false otherwise.</param>
        /// <param name="allowExport">True if the iModel can be exported, false otherwise.</param>
        /// <param name="password">An optional password.  The password must be non-empty to print or export.</param>
        /// <param name="expiry">An optional expiry date.  Set to null for no expiry date.</param>
        /// <returns>Error message if error occured.</returns>
        public string WriteIModel (int serviceRequestId, string iModelPath, string txrOrDgnPath, bool isDgn, bool allowPrinting, bool allowExport,
                                   string password, DateTime? expiry)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                WriteIModel task = new WriteIModel
                    {
                    IModelPath = iModelPath,
                    TxrOrDgnPath = txrOrDgnPath,
                    IsDgn = isDgn,
                    AllowPrinting = allowPrinting,
                    AllowExport = allowExport,
                    Password = password,
                    ExpiryDate = expiry
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Writes the passed TXR or DGN file to the DgnDb iModel file.
        /// </summary>
        /// <param name="serviceRequestId">The service request.</param>
        /// <param name="iModelPath">The iModel path</param>
        /// <param name="txrOrDgnPath">The TXR instance document or .dgn file.</param>
        /// <param name="isDgn">True if txrOrDgnPath is a DGN file, false otherwise.</param>
        /// <param name="documentsToEmbed">An optional list of documents that are referenced by the Repository, to be
        /// embedded in the iModel.</param>
        /// <returns>Error message if error occured.</returns>
        public string WriteDgnDbIModel (int serviceRequestId, string iModelPath, string txrOrDgnPath, bool isDgn, IList<string> documentsToEmbed)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                WriteDgnDbIModel task = new WriteDgnDbIModel
                    {
                    IModelPath = iModelPath,
                    TxrOrDgnPath = txrOrDgnPath,
                    IsDgn = isDgn,
                    DocumentsToEmbed = documentsToEmbed
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Writes the IModel using a GUI.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="txrOrDgnPath">The TXR file.</param>
        /// <param name="isDgn">True if txrOrDgnPath is a DGN file, false otherwise.</param>
        /// <returns>Error message if error occured.</returns>
        public string WriteIModelWithUI (int serviceRequestId, string txrOrDgnPath, bool isDgn)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                WriteIModelWithUi task = new WriteIModelWithUi
                    {
                    TxrOrDgnPath = txrOrDgnPath,
                    IsDgn = isDgn
                    };
                return task.ExecuteInServerMainThread();
                }
            }

        #endregion iModel Writing

        #region Ported IFC Reader

        /// <summary>
        /// Reads an IFC file into a TXR instance document.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="ifcPath">The full path to the input IFC file.</param>
        /// <param name="tableSectionStandards">A collection of .table files that contain extra steel Standards.</param>
        /// <param name="txrPath">The full path to the output temporary TXR file.</param>
        /// <returns>Error message if error occured.</returns>
        public string ImportIfc (int serviceRequestId, string ifcPath, IList<string> tableSectionStandards, out string txrPath)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // The temporary path is made here, before the task runs, so the caller always gets
                // a path back, even when the returned error string reports a failed import and no
                // file was written.
                txrPath = IsmUtilities.GenerateRandomTempPath(null, ".txr");
                
                ImportIfc task = new ImportIfc
                    {
                    IfcPath = ifcPath,
                    TableSectionStandards = tableSectionStandards,
                    TargetTxrPath = txrPath
                    };

                // Only the error string says whether the file at txrPath exists.
                return task.ExecuteInServerMainThread();
                }
            }

        /// <summary>
        /// Allows user to select an IFC to be converted to a TXR and displayed in the Native Interface.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="ifcPath">The full path to the input IFC file.</param>
        /// <param name="txrPath">The full path to the output temporary TXR file.</param>
        /// <returns>Error message if error occured.</returns>
        public string ImportIfcWithUI (int serviceRequestId, string ifcPath, out string txrPath)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // As in ImportIfc, the output path is fixed before the dialog runs and is returned
                // even if the user cancels.
                txrPath = IsmUtilities.GenerateRandomTempPath(null, ".txr");
                
                ImportIfcWithUI task = new ImportIfcWithUI
                    {
                    IfcPath = ifcPath,
                    TxrFilePath = txrPath
                    };

                return task.ExecuteInServerMainThread();
                }
            }


        #endregion Ported IFC Reader

        #region ProjectWiseIntegration

        /// <summary>
        /// Determines whether the PW is available.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <returns>\c True if the integration is available \c false otherwise.</returns>
        public bool PwIsIntegrationAvailable (int serviceRequestId)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                PwIntegrationTask task = new PwIntegrationTask();
                // The task's return value is ignored. Availability is read only from
                // IsIntegrationAvailable.
                task.ExecuteInServerMainThread();
                return task.IsIntegrationAvailable;
                }
            }

        /// <summary>
        /// Displays the ProjectWise Open Dialog.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="localFilePath">The local file path.</param>
        /// <param name="documentTitle">The document title.</param>
        /// <param name="readOnly">if set to \c true [read only].</param>
        /// <returns>\c true if the the operation is successfull; \c false otherwise.</returns>
        public bool PwOpenRepositoryDialog (int serviceRequestId, out string localFilePath, out string documentTitle, ref bool readOnly)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // readOnly is both input and output. The caller's value starts the dialog, and the
                // user's final choice is written back afterwards.
                PwOpenRepositoryDialog task = new PwOpenRepositoryDialog
                    {
                    ReadOnly = readOnly
                    };

                task.ExecuteInServerMainThread();
                localFilePath = task.LocalFilePath;
                documentTitle = task.DocumentTitle;
                // The write-back happens whether or not the dialog succeeded. On failure the
                // caller's flag may still change.
                readOnly = task.ReadOnly;

                return task.OperationSuccessful;
                }
            }

        /// <summary>
        /// Prompts the user with the PW save dialog.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="fileName">The file name.</param>
        /// <param name="localFilePath">The local file path.</param>
        /// <returns>\c true if the the operation is successfull; \c false otherwise.</returns>
        public bool PwSaveRepositoryDialog (int serviceRequestId, string fileName, ref string localFilePath)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                // localFilePath is passed in as a starting value, and the task's value replaces it
                // after the dialog.
                PwSaveRepositoryDialog task = new PwSaveRepositoryDialog
                    {
                    FileName = fileName,
                    LocalFilePath = localFilePath
                    };

                task.ExecuteInServerMainThread();
                // This is overwritten even when OperationSuccessful is false.
                localFilePath = task.LocalFilePath;

                return task.OperationSuccessful;
                }
            }

        /// <summary>
        /// Determines if the specified local file has been opened by PW.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="localFilePath">The local file path.</param>
        /// <param name="isOpen">if set to <c>true</c> the file has been opened by PW; <c>false</c> otherwise.</param>
        /// <param name="isOutToMe">if set to <c>true</c> the file has been checked out from PW; <c>false</c> otherwise.</param>
        /// <returns><c>true</c> if the file is a PW document; <c>false</c> otherwise.</returns>
        public bool PwIsProjectWiseDocument (int serviceRequestId, string localFilePath, out bool isOpen, out bool isOutToMe)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                PwIsProjectWiseDocument task = new PwIsProjectWiseDocument
                    {
                    LocalFilePath = localFilePath
                    };

                // The task's return value is ignored. The three flags are read from task
                // properties.
                task.ExecuteInServerMainThread();
                isOpen = task.IsOpen;
                isOutToMe = task.IsOutToMe;

                // isOpen and isOutToMe are set even when the file is not a ProjectWise document,
                // so check this result first.
                return task.IsProjectWiseDocument;
                }
            }

        /// <summary>
        /// Gets the specified local file properties.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="localFilePath">The local file path.</param>
        /// <param name="documentTitle">The document title.</param>
        /// <param name="documentMoniker">The document moniker.</param>
        /// <returns><c>true</c> if the operation is a success; <c>false</c> otherwise.</returns>
        public bool PwGetDocumentProperties (int serviceRequestId, string localFilePath, out string documentTitle, out string documentMoniker)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                PwGetDocumentProperties task = new PwGetDocumentProperties
                    {
                    LocalFilePath = localFilePath
                    };

                // The title and moniker are only meaningful when OperationSuccessful is true.
                task.ExecuteInServerMainThread();
                documentTitle = task.DocumentTitle;
                documentMoniker = task.DocumentMoniker;

                return task.OperationSuccessful;
                }
            }

        /// <summary>
        /// Gets all the opened ISM PW Repositories.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="localFilePaths">The local file paths.</param>
        /// <returns><c>true</c> if the operation is a success; <c>false</c> otherwise.</returns>
        public bool PwGetAllOpenDocuments (int serviceRequestId, out string[] localFilePaths)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                PwGetAllOpenDocuments task = new PwGetAllOpenDocuments();

                task.ExecuteInServerMainThread();
                // The array is returned as the task holds it and may be null on failure.
                localFilePaths = task.LocalFilePaths;

                return task.OperationSuccessful;
                }
            }

        /// <summary>
        /// Opens the specified PW repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="localFilePath">The local file path.</param>
        /// <param name="readOnly">if set to <c>true</c> [read only].</param>
        /// <returns><c>true</c> if the operation is a success; <c>false</c> otherwise.</returns>
        public bool PwOpenDocument (int serviceRequestId, ref string localFilePath, bool readOnly)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                PwOpenDocument task = new PwOpenDocument
                    {
                    LocalFilePath = localFilePath,
                    ReadOnly = readOnly
                    };

                // The path is a ref so the task can swap in a different local copy, and the
                // caller's value is replaced with it.
                task.ExecuteInServerMainThread();
                localFilePath = task.LocalFilePath;

                return task.OperationSuccessful;
                }
            }

        /// <summary>
        /// Closes the specified PW repository.
        /// </summary>
        /// <param name="serviceRequestId">The service request ID.</param>
        /// <param name="localFilePath">The local file path.</param>
        /// <param name="freeDocument">if set to <c>true</c> the repository is freed of any PW references.</param>
        /// <returns><c>true</c> if the operation is a success; <c>false</c> otherwise.</returns>
        public bool PwCloseDocument (int serviceRequestId, string localFilePath, bool freeDocument)
            {
            using (IsmIpcServiceLogger logger = new IsmIpcServiceLogger (serviceRequestId))
                {
                PwCloseDocument task = new PwCloseDocument
                    {
                    LocalFilePath = localFilePath,
                    FreeDocument = freeDocument
                    };

                // freeDocument decides whether the ProjectWise references are dropped when the
                // document closes. The outcome is reported only by OperationSuccessful.
                task.ExecuteInServerMainThread();

                return task.OperationSuccessful;
                }
            }

        #endregion ProjectWiseIntegration
        }
    }
