/*
 * Adapts a Bentley ISM API object to this namespace's own IIsmApi interface by holding one inner
 * instance and forwarding each explicit interface member to it. Wrapper arguments are turned back
 * into their inner objects with GetInterface() before the call. Single-object results come back in
 * the matching C-prefixed wrapper class, and a null result is returned as plain null. Strings,
 * Guids, enums, bools and out parameters pass through unchanged. The only state is the inner
 * reference set in the constructor, so the wrapper adds no call ordering of its own.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;
using ZensaTia;
namespace ZensaTia{
    /// <summary>
    /// Keeps this class out of the COM type library. Because every IIsmApi member is implemented
    /// explicitly, callers must hold an IIsmApi reference rather than a CIIsmApi one to reach them.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmApi : ITypeCast, IIsmApi
    {
        /// <summary>
        /// The single delegate target for every member below. GetInterface and GetOriginalObject
        /// hand this same reference back out.
        /// </summary>
        Bentley.Structural.Ism.Api_5_0.IIsmApi _IIsmApi;

        /// <summary>
        /// The argument is stored without a null check. A null here does not fail at construction;
        /// it surfaces as a NullReferenceException on the first member call.
        /// </summary>
        public CIIsmApi(Bentley.Structural.Ism.Api_5_0.IIsmApi IIsmApi)
        {
            _IIsmApi = IIsmApi;
        }

        /// <summary>
        /// Each read builds a fresh CIIsmGeometryApi, so two reads of this property give two
        /// distinct wrapper objects around whatever the inner property returns.
        /// </summary>
        IIsmGeometryApi IIsmApi.GeometryApi
        {
            get
            {
                // The inner getter is evaluated twice: once for this test and once more for the
                // value that gets wrapped.
                if (_IIsmApi.GeometryApi == null)
                {
                    return null;
                }

                return new CIIsmGeometryApi(_IIsmApi.GeometryApi);
            }
        }

        /// <summary>
        /// Same wrap-or-null shape as GeometryApi, again producing a new CIIsmProjectWiseApi on
        /// every access.
        /// </summary>
        IIsmProjectWiseApi IIsmApi.ProjectWiseApi
        {
            get
            {
                if (_IIsmApi.ProjectWiseApi == null)
                {
                    return null;
                }

                return new CIIsmProjectWiseApi(_IIsmApi.ProjectWiseApi);
            }
        }

        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmApi GetInterface()
        {
            return _IIsmApi;
        }

        void IIsmApi.SetApiUnits
        (
            IsmLengthUnit lengthUnit,
            IsmForceUnit forceUnit,
            IsmMassUnit massUnit,
            IsmAngleUnit angleUnit,
            IsmTemperatureUnit temperatureUnit
        )
        {
            // The five unit enums are forwarded as they are, with no conversion.
            _IIsmApi.SetApiUnits(lengthUnit, forceUnit, massUnit, angleUnit, temperatureUnit);
        }

        void IIsmApi.GetApiUnits
        (
            out IsmLengthUnit lengthUnit,
            out IsmForceUnit forceUnit,
            out IsmMassUnit massUnit,
            out IsmAngleUnit angleUnit,
            out IsmTemperatureUnit temperatureUnit
        )
        {
            Bentley.Structural.Ism.Api_5_0.IsmLengthUnit _lengthUnit;
            Bentley.Structural.Ism.Api_5_0.IsmForceUnit _forceUnit;
            Bentley.Structural.Ism.Api_5_0.IsmMassUnit _massUnit;
            Bentley.Structural.Ism.Api_5_0.IsmAngleUnit _angleUnit;
            Bentley.Structural.Ism.Api_5_0.IsmTemperatureUnit _temperatureUnit;
            // The inner call writes into locals typed with the Bentley enums, and these are then
            // assigned to the caller's out parameters. If the inner call throws, the exception
            // propagates and the caller's variables receive nothing.
            _IIsmApi.GetApiUnits(out _lengthUnit, out _forceUnit, out _massUnit, out _angleUnit, out _temperatureUnit);
            lengthUnit = _lengthUnit;
            forceUnit = _forceUnit;
            massUnit = _massUnit;
            angleUnit = _angleUnit;
            temperatureUnit = _temperatureUnit;
        }

        /// <summary>
        /// userUnits is already the inner Bentley type, so it is forwarded directly instead of
        /// being unwrapped like the customData argument of SetCustomData.
        /// </summary>
        void IIsmApi.SetUserUnits(Bentley.Structural.Ism.Api_5_0.IsmUserUnits userUnits)
        {
            _IIsmApi.SetUserUnits(userUnits);
        }

        void IIsmApi.SetApplicationName(string applicationName)
        {
            _IIsmApi.SetApplicationName(applicationName);
        }

        IIsmCustomData IIsmApi.NewCustomData
        (
            System.Guid applicationId,
            string dataId
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCustomData _RetVal;
            // Shows the result pattern used throughout the file. A non-null inner custom-data
            // object becomes a new CIIsmCustomData, and a null inner result yields null rather
            // than a wrapper around null.
            _RetVal = _IIsmApi.NewCustomData(applicationId, dataId);
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmCustomData(_RetVal);
            }
        }

        void IIsmApi.SetCustomData
        (
            string repositoryPath,
            IIsmCustomData customData
        )
        {
            // customData is dereferenced to unwrap it, so a null argument throws a
            // NullReferenceException here, before the inner API is reached.
            _IIsmApi.SetCustomData(repositoryPath, customData.GetInterface());
        }

        IIsmCustomData IIsmApi.GetCustomData
        (
            string repositoryPath,
            System.Guid applicationId,
            string dataId
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCustomData _RetVal;
            // Takes the repository path along with the same applicationId and dataId arguments
            // that NewCustomData uses, and applies the same wrap-or-null rule to the result.
            _RetVal = _IIsmApi.GetCustomData(repositoryPath, applicationId, dataId);
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmCustomData(_RetVal);
            }
        }

        IList_IIsmCustomData_ IIsmApi.GetCustomDataIds
        (
            string repositoryPath
        )
        {
            // List results are wrapped without a null test, unlike single objects. If the inner
            // call returns null, the caller still gets a CIList_IIsmCustomData_ object holding
            // that null.
            return new CIList_IIsmCustomData_(_IIsmApi.GetCustomDataIds(repositoryPath));
        }

        IList_IIsmDesignHistoryRevision_ IIsmApi.GetDesignHistory
        (
            string ismRepositoryPath
        )
        {
            // Same unconditional list wrapping as GetCustomDataIds, here for the design-history
            // revisions of the given path.
            return new CIList_IIsmDesignHistoryRevision_(_IIsmApi.GetDesignHistory(ismRepositoryPath));
        }

        void IIsmApi.MergeDesignHistoryRevisions
        (
            IIsmDesignHistoryRevision startRevision,
            IIsmDesignHistoryRevision endRevision,
            string description
        )
        {
            // Both revisions are unwrapped in start-then-end order. A null for either one throws
            // before the inner merge runs.
            _IIsmApi.MergeDesignHistoryRevisions(startRevision.GetInterface(), endRevision.GetInterface(), description);
        }

        void IIsmApi.RecoverDesignHistoryRevision
        (
            IIsmDesignHistoryRevision revision,
            string description
        )
        {
            // The revision wrapper is unwrapped and the description is passed along unchanged.
            _IIsmApi.RecoverDesignHistoryRevision(revision.GetInterface(), description);
        }

        void IIsmApi.UndoDesignHistoryRevisionsBackTo
        (
            IIsmDesignHistoryRevision revision
        )
        {
            // Forwards the unwrapped revision with no return value, so any outcome is reported
            // only through exceptions from the inner call.
            _IIsmApi.UndoDesignHistoryRevisionsBackTo(revision.GetInterface());
        }

        IIsmModel IIsmApi.CreateModel()
        {
            Bentley.Structural.Ism.Api_5_0.IIsmModel _RetVal;
            // Result is wrapped in CIIsmModel, with null passed through as null, matching the
            // other methods that return a model.
            _RetVal = _IIsmApi.CreateModel();
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmModel(_RetVal);
            }
        }

        IIsmModel IIsmApi.ReadRepository
        (
            string repositoryPath,
            string filterDllPath,
            string filterClassName,
            string filterInitializer
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmModel _RetVal;
            // This overload picks the repository by path. The overload further down, with the same
            // name, picks it by a design-history revision instead, and the compiler chooses
            // between them by the type of the first argument.
            _RetVal = _IIsmApi.ReadRepository(repositoryPath, filterDllPath, filterClassName, filterInitializer);
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmModel(_RetVal);
            }
        }

        IIsmModel IIsmApi.ReadRepositoryWithoutUi
        (
            string repositoryPath,
            string filterDllPath,
            string filterClassName,
            string filterInitializer
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmModel _RetVal;
            // Same four filter arguments as ReadRepository, forwarded unchanged to the WithoutUi
            // variant.
            _RetVal = _IIsmApi.ReadRepositoryWithoutUi(repositoryPath, filterDllPath, filterClassName, filterInitializer);
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmModel(_RetVal);
            }
        }

        IIsmModel IIsmApi.ReadRepositoryWithUi
        (
            string repositoryPath,
            string filterDllPath,
            string filterClassName,
            string filterInitializer,
            string applicationModelId
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmModel _RetVal;
            // Only the path-based WithUi read takes an applicationModelId; the revision-based
            // overload below has no such parameter.
            _RetVal = _IIsmApi.ReadRepositoryWithUi(repositoryPath, filterDllPath, filterClassName, filterInitializer, applicationModelId);
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmModel(_RetVal);
            }
        }

        IIsmModel IIsmApi.ReadRepository
        (
            IIsmDesignHistoryRevision revision,
            string filterDllPath,
            string filterClassName,
            string filterInitializer
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmModel _RetVal;
            // revision is unwrapped with GetInterface(), so a null revision throws here rather
            // than inside the inner API.
            _RetVal = _IIsmApi.ReadRepository(revision.GetInterface(), filterDllPath, filterClassName, filterInitializer);
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmModel(_RetVal);
            }
        }

        IIsmModel IIsmApi.ReadRepositoryWithoutUi
        (
            IIsmDesignHistoryRevision revision,
            string filterDllPath,
            string filterClassName,
            string filterInitializer
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmModel _RetVal;
            // Revision-based counterpart of the path-based ReadRepositoryWithoutUi above, with the
            // same unwrap and wrap steps.
            _RetVal = _IIsmApi.ReadRepositoryWithoutUi(revision.GetInterface(), filterDllPath, filterClassName, filterInitializer);
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmModel(_RetVal);
            }
        }

        IIsmModel IIsmApi.ReadRepositoryWithUi
        (
            IIsmDesignHistoryRevision revision,
            string filterDllPath,
            string filterClassName,
            string filterInitializer
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmModel _RetVal;
            // Revision-based WithUi read. It returns null when the inner read returns null, which
            // the caller must test for.
            _RetVal = _IIsmApi.ReadRepositoryWithUi(revision.GetInterface(), filterDllPath, filterClassName, filterInitializer);
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmModel(_RetVal);
            }
        }

        void IIsmApi.CreateRepository
        (
            string repositoryPath,
            IIsmModel model,
            string historyLogMessage
        )
        {
            // The model wrapper is unwrapped to its inner IIsmModel. This method returns nothing,
            // so any failure can only appear as an exception.
            _IIsmApi.CreateRepository(repositoryPath, model.GetInterface(), historyLogMessage);
        }

        void IIsmApi.CreateRepositoryWithoutUi
        (
            string repositoryPath,
            IIsmModel model,
            string historyLogMessage
        )
        {
            // Same forwarding as CreateRepository, calling the WithoutUi variant.
            _IIsmApi.CreateRepositoryWithoutUi(repositoryPath, model.GetInterface(), historyLogMessage);
        }

        bool IIsmApi.CreateRepositoryWithUi
        (
            string repositoryPath,
            IIsmModel model,
            string applicationModelId
        )
        {
            // Unlike the two CreateRepository variants above, this one returns the inner bool
            // result directly to the caller.
            return _IIsmApi.CreateRepositoryWithUi(repositoryPath, model.GetInterface(), applicationModelId);
        }

        bool IIsmApi.UpdateRepository
        (
            string repositoryPath,
            IIsmModel appModel,
            string filterDllPath,
            string filterClassName,
            string filterInitializer,
            string applicationModelId
        )
        {
            // appModel is unwrapped; the path, filter strings and applicationModelId are passed
            // straight through, and the bool result is returned as is.
            return _IIsmApi.UpdateRepository(repositoryPath, appModel.GetInterface(), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        bool IIsmApi.UpdateRepositoryWithUi
        (
            string repositoryPath,
            IIsmModel appModel,
            string filterDllPath,
            string filterClassName,
            string filterInitializer,
            string applicationModelId
        )
        {
            // Same argument list as UpdateRepository, sent to the WithUi variant, with its bool
            // result returned unchanged.
            return _IIsmApi.UpdateRepositoryWithUi(repositoryPath, appModel.GetInterface(), filterDllPath, filterClassName, filterInitializer, applicationModelId);
        }

        void IIsmApi.UpdateRepositoryWithoutUi
        (
            string repositoryPath,
            IIsmModel appModel,
            string filterDllPath,
            string filterClassName,
            string filterInitializer,
            IsmChangeMagnitude magnitude,
            string historyLogMessage
        )
        {
            // Together with LiteralUpdateRepository, this is the only update that takes an
            // IsmChangeMagnitude and a history log message, and both are forwarded unchanged.
            _IIsmApi.UpdateRepositoryWithoutUi(repositoryPath, appModel.GetInterface(), filterDllPath, filterClassName, filterInitializer, magnitude, historyLogMessage);
        }

        void IIsmApi.LiteralUpdateRepository
        (
            string repositoryPath,
            IIsmModel appModel,
            IsmChangeMagnitude magnitude,
            string historyLogMessage
        )
        {
            // Takes no filter arguments, only the path, the unwrapped model, the magnitude and the
            // log message.
            _IIsmApi.LiteralUpdateRepository(repositoryPath, appModel.GetInterface(), magnitude, historyLogMessage);
        }

        IIsmUpdateApplicationInfo IIsmApi.UpdateApplication
        (
            string repositoryPath,
            IIsmModel appModel,
            string filterDllPath,
            string filterClassName,
            string filterInitializer,
            string applicationModelId
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmUpdateApplicationInfo _RetVal;
            // A non-null result is wrapped in CIIsmUpdateApplicationInfo; null is returned as
            // null.
            _RetVal = _IIsmApi.UpdateApplication(repositoryPath, appModel.GetInterface(), filterDllPath, filterClassName, filterInitializer, applicationModelId);
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmUpdateApplicationInfo(_RetVal);
            }
        }

        IIsmUpdateApplicationInfo IIsmApi.UpdateApplicationWithUi
        (
            string repositoryPath,
            IIsmModel appModel,
            string filterDllPath,
            string filterClassName,
            string filterInitializer,
            string applicationModelId
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmUpdateApplicationInfo _RetVal;
            // Same wrap-or-null handling as UpdateApplication, for the WithUi variant.
            _RetVal = _IIsmApi.UpdateApplicationWithUi(repositoryPath, appModel.GetInterface(), filterDllPath, filterClassName, filterInitializer, applicationModelId);
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmUpdateApplicationInfo(_RetVal);
            }
        }

        IIsmUpdateApplicationInfo IIsmApi.UpdateApplicationWithoutUi
        (
            string repositoryPath,
            IIsmModel appModel,
            string filterDllPath,
            string filterClassName,
            string filterInitializer
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmUpdateApplicationInfo _RetVal;
            // Of the three UpdateApplication variants, this is the only one without an
            // applicationModelId argument.
            _RetVal = _IIsmApi.UpdateApplicationWithoutUi(repositoryPath, appModel.GetInterface(), filterDllPath, filterClassName, filterInitializer);
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmUpdateApplicationInfo(_RetVal);
            }
        }

        void IIsmApi.CompareModels
        (
            IIsmModel baseModel,
            IIsmModel revisedModel,
            string caption
        )
        {
            // Both models are unwrapped in base-then-revised order, which is kept when they are
            // passed to the inner comparison.
            _IIsmApi.CompareModels(baseModel.GetInterface(), revisedModel.GetInterface(), caption);
        }

        void IIsmApi.DisplayModel
        (
            IIsmModel model,
            string caption
        )
        {
            // model is unwrapped and the caption is forwarded as given.
            _IIsmApi.DisplayModel(model.GetInterface(), caption);
        }

        void IIsmApi.DisplayRepository
        (
            string ismRepositoryPath,
            string caption
        )
        {
            _IIsmApi.DisplayRepository(ismRepositoryPath, caption);
        }

        void IIsmApi.ShowRevisionHistory
        (
            string ismRepositoryPath,
            out bool latestVersionChanged
        )
        {
            // The out bool is the same type on both sides, so it is handed straight through with
            // no intermediate local, unlike in GetApiUnits.
            _IIsmApi.ShowRevisionHistory(ismRepositoryPath, out latestVersionChanged);
        }

        void IIsmApi.CompareRepositories
        (
            string baseRepositoryPath,
            string revisedRepositoryPath,
            string caption
        )
        {
            // Both repository paths and the caption are plain strings, so nothing here needs
            // unwrapping.
            _IIsmApi.CompareRepositories(baseRepositoryPath, revisedRepositoryPath, caption);
        }

        IIsmModel IIsmApi.ReadFsr
        (
            string fsrPath
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmModel _RetVal;
            // Reads a model from the given path and wraps it in CIIsmModel, or returns null when
            // the inner read gives null.
            _RetVal = _IIsmApi.ReadFsr(fsrPath);
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmModel(_RetVal);
            }
        }

        void IIsmApi.WriteFsr
        (
            IIsmModel model,
            string fsrPath
        )
        {
            // model is unwrapped before being written to fsrPath.
            _IIsmApi.WriteFsr(model.GetInterface(), fsrPath);
        }

        void IIsmApi.DisplayFsr
        (
            string fsrPath,
            string caption
        )
        {
            // Both arguments are strings and are forwarded unchanged.
            _IIsmApi.DisplayFsr(fsrPath, caption);
        }

        void IIsmApi.CompareFsrs
        (
            string baseFsrPath,
            string revisedFsrPath,
            string caption
        )
        {
            // Base and revised paths are forwarded in the order they were received.
            _IIsmApi.CompareFsrs(baseFsrPath, revisedFsrPath, caption);
        }

        void IIsmApi.WriteIModelWithUI
        (
            string ismRepositoryPath
        )
        {
            // Only the repository path is forwarded here, and nothing is returned.
            _IIsmApi.WriteIModelWithUI(ismRepositoryPath);
        }

        void IIsmApi.WriteIModel
        (
            string ismRepositoryPath,
            string iModelPath,
            bool allowPrint,
            bool allowExport,
            string password,
            WellaNor.INullableDateTime expiry
        )
        {
            // expiry itself must be non-null, because its Value is read here. That Value is
            // explicitly cast to a nullable DateTime, so a missing date can still be expressed
            // through a null Value.
            _IIsmApi.WriteIModel(ismRepositoryPath, iModelPath, allowPrint, allowExport, password, (System.Nullable<System.DateTime>)expiry.Value);
        }

        void IIsmApi.WriteDgnDbIModel
        (
            string ismRepositoryPath,
            string iModelPath,
            WellaNor.IList_string_ documentsToEmbed
        )
        {
            // The string-list wrapper is unwrapped with GetInterface(), so a null list throws
            // here.
            _IIsmApi.WriteDgnDbIModel(ismRepositoryPath, iModelPath, documentsToEmbed.GetInterface());
        }

        void IIsmApi.WriteIfc
        (
            IIsmModel model,
            string ifcPath
        )
        {
            // model is unwrapped before being written to ifcPath.
            _IIsmApi.WriteIfc(model.GetInterface(), ifcPath);
        }

        IIsmModel IIsmApi.ImportIfc
        (
            string ifcPath,
            WellaNor.IList_string_ tableSectionStandards
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmModel _RetVal;
            // The list of section standards is unwrapped, and the imported model is returned in a
            // wrapper, or as null when the inner import gives null.
            _RetVal = _IIsmApi.ImportIfc(ifcPath, tableSectionStandards.GetInterface());
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmModel(_RetVal);
            }
        }

        IIsmModel IIsmApi.ImportIfcWithUI
        (
            string ifcPath
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmModel _RetVal;
            // Takes only the path and uses the same wrap-or-null rule as ImportIfc.
            _RetVal = _IIsmApi.ImportIfcWithUI(ifcPath);
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmModel(_RetVal);
            }
        }

        IList_IsmObjectType_ IIsmApi.GetAllTypes()
        {
            // The type list is wrapped in CIList_IsmObjectType_ unconditionally, with no null
            // test.
            return new CIList_IsmObjectType_(_IIsmApi.GetAllTypes());
        }

        IList_IIsmPropertyInfo_ IIsmApi.GetPropertyInfoForType
        (
            Bentley.Structural.Ism.Api_5_0.IsmObjectType ismType
        )
        {
            // ismType is the inner Bentley enum and is passed as is, while the resulting list is
            // wrapped unconditionally.
            return new CIList_IIsmPropertyInfo_(_IIsmApi.GetPropertyInfoForType(ismType));
        }

        string IIsmApi.GenerateShortId
        (
            string id
        )
        {
            // The string result is returned without any change.
            return _IIsmApi.GenerateShortId(id);
        }

        void IIsmApi.BuildCaches()
        {
            // Forwards directly; this class holds no cache of its own, so ClearCaches below
            // likewise affects only the inner object.
            _IIsmApi.BuildCaches();
        }

        void IIsmApi.ClearCaches()
        {
            _IIsmApi.ClearCaches();
        }

        string IIsmApi.ImplementationVersion()
        {
            // Returns the inner API's string without change.
            return _IIsmApi.ImplementationVersion();
        }

        object IIsmApi.Command
        (
            string command,
            WellaNor.Object_Array parameters
        )
        {
            // parameters is unwrapped to its inner array. The object result is returned raw, so
            // any ISM object inside it reaches the caller unwrapped, unlike the typed results
            // elsewhere in this class.
            return _IIsmApi.Command(command, parameters.GetInterface());
        }

        bool IIsmApi.SupportsCommand
        (
            string command
        )
        {
            // A plain bool passthrough, which involves no wrapping in either direction.
            return _IIsmApi.SupportsCommand(command);
        }

        void IIsmApi.Test_FilterModel
        (
            IIsmModel model,
            string dllPath,
            string filterClassName,
            string filterInitializer
        )
        {
            // model is unwrapped; the DLL path, class name and initializer are passed straight
            // through.
            _IIsmApi.Test_FilterModel(model.GetInterface(), dllPath, filterClassName, filterInitializer);
        }

        IIsmTestResult IIsmApi.Test_CompareModels
        (
            string testName,
            IIsmModel expectedModel,
            IIsmModel actualModel
        )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmTestResult _RetVal;
            // The expected and actual models are unwrapped in that order. A non-null result is
            // wrapped in CIIsmTestResult, and null stays null.
            _RetVal = _IIsmApi.Test_CompareModels(testName, expectedModel.GetInterface(), actualModel.GetInterface());
            if (_RetVal == null)
            {
                return null;
            }
            else
            {
                return new CIIsmTestResult(_RetVal);
            }
        }

        [ComVisible(false)]
        public object GetOriginalObject()
        {
            // Returns the same reference as GetInterface, typed as object rather than as the inner
            // interface.
            return _IIsmApi;
        }
    }
}
