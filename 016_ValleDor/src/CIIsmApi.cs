/*
 * Adapts one library API object to the ValleDor interfaces. The class holds a single reference,
 * set once by the constructor, and keeps no other state, so calls can come in any order. Each
 * member takes wrapper arguments, unwraps them with GetInterface, and makes one library call.
 * Single-object results are tested for null and, when present, wrapped in a new C-prefixed
 * wrapper. Enum, string, bool and Guid values pass through unchanged in both directions.
 */
using System;
using Bentley.Structural.Ism.Api_7_0;

namespace ValleDor
{
	/// <summary>
	/// Exposed through its interfaces rather than as a class. Every member forwards to the single
	/// wrapped instance and rewraps any library object in the matching ValleDor wrapper, so interop
	/// callers never see a raw library type.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmApi : ITypeCast, IIsmApi
	{
		//Attributes
		private Bentley.Structural.Ism.Api_7_0.IIsmApi mIIsmApi;
		//Constructors
		public CIIsmApi(Bentley.Structural.Ism.Api_7_0.IIsmApi IIsmApi) 
		{
			// The reference is stored without a null test. If a null is passed, construction still
			// succeeds, but every later member throws NullReferenceException on its first access
			// to the field.
			mIIsmApi =  IIsmApi;
		}
		//Properties
		IIsmGeometryApi IIsmApi.GeometryApi
		{
			get
			{
				// The library property is read twice, once for the test and once for the wrapper.
				// Each get builds a new wrapper, so two reads of this property return different
				// wrapper objects around the same library object, and a reference-equality test
				// between them is false.
				if (mIIsmApi.GeometryApi==null)
					return null;
				else
					return new CIIsmGeometryApi(mIIsmApi.GeometryApi);
			}
		}
		/// <summary>
		/// Same pattern as GeometryApi: a null from the library stays null, and any other value
		/// gets a fresh wrapper on every read.
		/// </summary>
		IIsmProjectWiseApi IIsmApi.ProjectWiseApi
		{
			get
			{
				if (mIIsmApi.ProjectWiseApi==null)
					return null;
				else
					return new CIIsmProjectWiseApi(mIIsmApi.ProjectWiseApi);
			}
		}
		IIsmPropertyComparisonApi IIsmApi.PropertyComparisonApi
		{
			get
			{
				if (mIIsmApi.PropertyComparisonApi==null)
					return null;
				else
					return new CIIsmPropertyComparisonApi(mIIsmApi.PropertyComparisonApi);
			}
		}
		//Other COM invisible members
		[System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_7_0.IIsmApi GetInterface() 
		{
			// Returns the exact reference given to the constructor, so code holding only this
			// wrapper can reach the library object and pass it to library calls.
			return mIIsmApi;
		}
		//Methods
		void IIsmApi.SetApiUnits(IsmLengthUnit lengthUnit, IsmForceUnit forceUnit, IsmMassUnit massUnit, IsmAngleUnit angleUnit, IsmTemperatureUnit temperatureUnit) 
		{
			// The enum arguments go to the library with no cast, so they are the library's own
			// enum types and their values reach it unchanged.
			mIIsmApi.SetApiUnits(lengthUnit, forceUnit, massUnit, angleUnit, temperatureUnit);
		}
		void IIsmApi.GetApiUnits(out IsmLengthUnit lengthUnit, out IsmForceUnit forceUnit, out IsmMassUnit massUnit, out IsmAngleUnit angleUnit, out IsmTemperatureUnit temperatureUnit) 
		{
			// Locals of the library types receive the results first and are then copied into the
			// caller's out parameters. If GetApiUnits throws, the copy lines never run.
			Bentley.Structural.Ism.Api_7_0.IsmLengthUnit a;
			Bentley.Structural.Ism.Api_7_0.IsmForceUnit b;
			Bentley.Structural.Ism.Api_7_0.IsmMassUnit c;
			Bentley.Structural.Ism.Api_7_0.IsmAngleUnit d;
			Bentley.Structural.Ism.Api_7_0.IsmTemperatureUnit e;
			mIIsmApi.GetApiUnits(out a, out b, out c, out d, out e);
			lengthUnit = a;
			forceUnit = b;
			massUnit = c;
			angleUnit = d;
			temperatureUnit = e;
		}
		void IIsmApi.SetUserUnits(IsmUserUnits userUnits) 
		{
			mIIsmApi.SetUserUnits(userUnits);
		}
		void IIsmApi.SetApplicationName(string applicationName) 
		{
			mIIsmApi.SetApplicationName(applicationName);
		}
		IIsmCustomData IIsmApi.NewCustomData(System.Guid applicationId, string dataId) 
		{
			// The library's result decides the return value: a null result gives null, and any
			// other result is wrapped in a new CIIsmCustomData.
			Bentley.Structural.Ism.Api_7_0.IIsmCustomData a = mIIsmApi.NewCustomData(applicationId, dataId);
			if (a==null)
				return null;
			else
				return new CIIsmCustomData(a);
		}
		void IIsmApi.SetCustomData(string repositoryPath, IIsmCustomData customData) 
		{
			// The null tests in this class cover results only, never arguments. A null customData
			// throws NullReferenceException here, before the library is reached.
			mIIsmApi.SetCustomData(repositoryPath, customData.GetInterface());
		}
		IIsmCustomData IIsmApi.GetCustomData(string repositoryPath, System.Guid applicationId, string dataId) 
		{
			Bentley.Structural.Ism.Api_7_0.IIsmCustomData a = mIIsmApi.GetCustomData(repositoryPath, applicationId, dataId);
			if (a==null)
				return null;
			else
				return new CIIsmCustomData(a);
		}
		IList_IIsmCustomData_ IIsmApi.GetCustomDataIds(string repositoryPath) 
		{
			// Unlike single-object results, list results get no null test. This method always
			// returns a new list wrapper, whatever the library gave back. The same holds for
			// GetDesignHistory, GetAllTypes and GetPropertyInfoForType.
			return new CIList_IIsmCustomData_(mIIsmApi.GetCustomDataIds(repositoryPath));
		}
		IList_IIsmDesignHistoryRevision_ IIsmApi.GetDesignHistory(string ismRepositoryPath) 
		{
			return new CIList_IIsmDesignHistoryRevision_(mIIsmApi.GetDesignHistory(ismRepositoryPath));
		}
		void IIsmApi.MergeDesignHistoryRevisions(IIsmDesignHistoryRevision startRevision, IIsmDesignHistoryRevision endRevision, string description) 
		{
			// Both revisions are unwrapped before the call. A null in either one throws here, and
			// the library call never starts.
			mIIsmApi.MergeDesignHistoryRevisions(startRevision.GetInterface(), endRevision.GetInterface(), description);
		}
		void IIsmApi.RecoverDesignHistoryRevision(IIsmDesignHistoryRevision revision, string description) 
		{
			mIIsmApi.RecoverDesignHistoryRevision(revision.GetInterface(), description);
		}
		void IIsmApi.UndoDesignHistoryRevisionsBackTo(IIsmDesignHistoryRevision revision) 
		{
			mIIsmApi.UndoDesignHistoryRevisionsBackTo(revision.GetInterface());
		}
		IIsmModel IIsmApi.CreateModel() 
		{
			Bentley.Structural.Ism.Api_7_0.IIsmModel a = mIIsmApi.CreateModel();
			if (a==null)
				return null;
			else
				return new CIIsmModel(a);
		}
		/// <summary>
		/// The four Read overloads that take a path and the three that take a revision differ only
		/// in their first argument. A revision argument is unwrapped first, so a null revision
		/// throws before anything is read.
		/// </summary>
		IIsmModel IIsmApi.ReadRepository(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer) 
		{
			Bentley.Structural.Ism.Api_7_0.IIsmModel a = mIIsmApi.ReadRepository(repositoryPath, filterDllPath, filterClassName, filterInitializer);
			if (a==null)
				return null;
			else
				return new CIIsmModel(a);
		}
		IIsmModel IIsmApi.ReadRepositoryWithoutUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer) 
		{
			Bentley.Structural.Ism.Api_7_0.IIsmModel a = mIIsmApi.ReadRepositoryWithoutUi(repositoryPath, filterDllPath, filterClassName, filterInitializer);
			if (a==null)
				return null;
			else
				return new CIIsmModel(a);
		}
		/// <summary>
		/// The WithUi overload that takes a path also takes applicationModelId, but the WithUi
		/// overload that takes a revision has no such parameter.
		/// </summary>
		IIsmModel IIsmApi.ReadRepositoryWithUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId) 
		{
			Bentley.Structural.Ism.Api_7_0.IIsmModel a = mIIsmApi.ReadRepositoryWithUi(repositoryPath, filterDllPath, filterClassName, filterInitializer, applicationModelId);
			if (a==null)
				return null;
			else
				return new CIIsmModel(a);
		}
		IIsmModel IIsmApi.ReadRepository(IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer) 
		{
			Bentley.Structural.Ism.Api_7_0.IIsmModel a = mIIsmApi.ReadRepository(revision.GetInterface(), filterDllPath, filterClassName, filterInitializer);
			if (a==null)
				return null;
			else
				return new CIIsmModel(a);
		}
		IIsmModel IIsmApi.ReadRepositoryWithoutUi(IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer) 
		{
			Bentley.Structural.Ism.Api_7_0.IIsmModel a = mIIsmApi.ReadRepositoryWithoutUi(revision.GetInterface(), filterDllPath, filterClassName, filterInitializer);
			if (a==null)
				return null;
			else
				return new CIIsmModel(a);
		}
		/// <summary>
		/// Unwraps the revision, reads through the library's WithUi overload, and wraps a non-null
		/// model. A null model comes back as null.
		/// </summary>
		IIsmModel IIsmApi.ReadRepositoryWithUi(IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer) 
		{
			Bentley.Structural.Ism.Api_7_0.IIsmModel a = mIIsmApi.ReadRepositoryWithUi(revision.GetInterface(), filterDllPath, filterClassName, filterInitializer);
			if (a==null)
				return null;
			else
				return new CIIsmModel(a);
		}
		void IIsmApi.CreateRepository(string repositoryPath, IIsmModel model, string historyLogMessage) 
		{
			// The model wrapper is unwrapped first, so a null model throws NullReferenceException
			// before any repository is created.
			mIIsmApi.CreateRepository(repositoryPath, model.GetInterface(), historyLogMessage);
		}
		void IIsmApi.CreateRepositoryWithoutUi(string repositoryPath, IIsmModel model, string historyLogMessage) 
		{
			mIIsmApi.CreateRepositoryWithoutUi(repositoryPath, model.GetInterface(), historyLogMessage);
		}
		/// <summary>
		/// The bool result comes straight from the library. This wrapper adds no meaning to true or
		/// false.
		/// </summary>
		bool IIsmApi.CreateRepositoryWithUi(string repositoryPath, IIsmModel model, string applicationModelId) 
		{
			return mIIsmApi.CreateRepositoryWithUi(repositoryPath, model.GetInterface(), applicationModelId);
		}
		bool IIsmApi.UpdateRepository(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId) 
		{
			// Here and in UpdateRepositoryWithUi, the library's bool result is returned as is.
			// Only the appModel argument is unwrapped; the filter strings are passed as given.
			return mIIsmApi.UpdateRepository(repositoryPath, appModel.GetInterface(), filterDllPath, filterClassName, filterInitializer, applicationModelId);
		}
		bool IIsmApi.UpdateRepositoryWithUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId) 
		{
			return mIIsmApi.UpdateRepositoryWithUi(repositoryPath, appModel.GetInterface(), filterDllPath, filterClassName, filterInitializer, applicationModelId);
		}
		void IIsmApi.UpdateRepositoryWithoutUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, IsmChangeMagnitude magnitude, string historyLogMessage) 
		{
			// The IsmChangeMagnitude value goes to the library with no cast, like the unit enums
			// above.
			mIIsmApi.UpdateRepositoryWithoutUi(repositoryPath, appModel.GetInterface(), filterDllPath, filterClassName, filterInitializer, magnitude, historyLogMessage);
		}
		void IIsmApi.LiteralUpdateRepository(string repositoryPath, IIsmModel appModel, IsmChangeMagnitude magnitude, string historyLogMessage) 
		{
			mIIsmApi.LiteralUpdateRepository(repositoryPath, appModel.GetInterface(), magnitude, historyLogMessage);
		}
		IIsmUpdateApplicationInfo IIsmApi.UpdateApplication(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId) 
		{
			// The three UpdateApplication variants differ only in whether applicationModelId is
			// passed. Each wraps a non-null info result and returns null otherwise.
			Bentley.Structural.Ism.Api_7_0.IIsmUpdateApplicationInfo a = mIIsmApi.UpdateApplication(repositoryPath, appModel.GetInterface(), filterDllPath, filterClassName, filterInitializer, applicationModelId);
			if (a==null)
				return null;
			else
				return new CIIsmUpdateApplicationInfo(a);
		}
		IIsmUpdateApplicationInfo IIsmApi.UpdateApplicationWithUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId) 
		{
			Bentley.Structural.Ism.Api_7_0.IIsmUpdateApplicationInfo a = mIIsmApi.UpdateApplicationWithUi(repositoryPath, appModel.GetInterface(), filterDllPath, filterClassName, filterInitializer, applicationModelId);
			if (a==null)
				return null;
			else
				return new CIIsmUpdateApplicationInfo(a);
		}
		IIsmUpdateApplicationInfo IIsmApi.UpdateApplicationWithoutUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer) 
		{
			Bentley.Structural.Ism.Api_7_0.IIsmUpdateApplicationInfo a = mIIsmApi.UpdateApplicationWithoutUi(repositoryPath, appModel.GetInterface(), filterDllPath, filterClassName, filterInitializer);
			if (a==null)
				return null;
			else
				return new CIIsmUpdateApplicationInfo(a);
		}
		void IIsmApi.CompareModels(IIsmModel baseModel, IIsmModel revisedModel, string caption) 
		{
			// Both models are unwrapped in argument order, baseModel first. A null baseModel
			// therefore throws before revisedModel is looked at.
			mIIsmApi.CompareModels(baseModel.GetInterface(), revisedModel.GetInterface(), caption);
		}
		void IIsmApi.DisplayModel(IIsmModel model, string caption) 
		{
			mIIsmApi.DisplayModel(model.GetInterface(), caption);
		}
		void IIsmApi.DisplayRepository(string ismRepositoryPath, string caption) 
		{
			mIIsmApi.DisplayRepository(ismRepositoryPath, caption);
		}
		void IIsmApi.ShowRevisionHistory(string ismRepositoryPath, out bool latestVersionChanged) 
		{
			// The bool out parameter is passed straight through, because bool needs no wrapping.
			// It is set only if the library call completes.
			mIIsmApi.ShowRevisionHistory(ismRepositoryPath, out latestVersionChanged);
		}
		void IIsmApi.CompareRepositories(string baseRepositoryPath, string revisedRepositoryPath, string caption) 
		{
			mIIsmApi.CompareRepositories(baseRepositoryPath, revisedRepositoryPath, caption);
		}
		IIsmModel IIsmApi.ReadFsr(string fsrPath) 
		{
			// A null model from the library becomes a null return; any other model is wrapped in a
			// new CIIsmModel.
			Bentley.Structural.Ism.Api_7_0.IIsmModel a = mIIsmApi.ReadFsr(fsrPath);
			if (a==null)
				return null;
			else
				return new CIIsmModel(a);
		}
		void IIsmApi.WriteFsr(IIsmModel model, string fsrPath) 
		{
			mIIsmApi.WriteFsr(model.GetInterface(), fsrPath);
		}
		void IIsmApi.DisplayFsr(string fsrPath, string caption) 
		{
			mIIsmApi.DisplayFsr(fsrPath, caption);
		}
		void IIsmApi.CompareFsrs(string baseFsrPath, string revisedFsrPath, string caption) 
		{
			mIIsmApi.CompareFsrs(baseFsrPath, revisedFsrPath, caption);
		}
		void IIsmApi.PublishDgnDbIModelWithUI(string ismRepositoryPath) 
		{
			mIIsmApi.PublishDgnDbIModelWithUI(ismRepositoryPath);
		}
		void IIsmApi.PublishDgnDbIModel(string ismRepositoryPath, string iModelPath, CalteRio.IList_string_ documentsToEmbed, bool publishToPersonalShare, bool publishToProjectShare) 
		{
			// The CalteRio list is unwrapped before the call. A null documentsToEmbed throws here,
			// and nothing is published.
			mIIsmApi.PublishDgnDbIModel(ismRepositoryPath, iModelPath, documentsToEmbed.GetInterface(), publishToPersonalShare, publishToProjectShare);
		}
		void IIsmApi.PublishDgnIModelWithUI(string ismRepositoryPath) 
		{
			mIIsmApi.PublishDgnIModelWithUI(ismRepositoryPath);
		}
		void IIsmApi.PublishDgnIModel(string ismRepositoryPath, string iModelPath, bool allowPrint, bool allowExport, string password, CalteRio.INullableDateTime expiry) 
		{
			// The library receives expiry.Value instead of the CalteRio object itself. A null
			// expiry throws NullReferenceException at this read, before the library is called.
			mIIsmApi.PublishDgnIModel(ismRepositoryPath, iModelPath, allowPrint, allowExport, password, expiry.Value);
		}
		void IIsmApi.WriteIfc(IIsmModel model, string ifcPath) 
		{
			mIIsmApi.WriteIfc(model.GetInterface(), ifcPath);
		}
		IIsmModel IIsmApi.ImportIfc(string ifcPath, CalteRio.IList_string_ tableSectionStandards) 
		{
			// The section-standards list is unwrapped with GetInterface first, so it must be
			// non-null. The model that comes back is null-tested and wrapped as in the other
			// readers.
			Bentley.Structural.Ism.Api_7_0.IIsmModel a = mIIsmApi.ImportIfc(ifcPath, tableSectionStandards.GetInterface());
			if (a==null)
				return null;
			else
				return new CIIsmModel(a);
		}
		IIsmModel IIsmApi.ImportIfcWithUI(string ifcPath) 
		{
			// Only the path is passed here. A null model becomes null, and any other model is
			// wrapped.
			Bentley.Structural.Ism.Api_7_0.IIsmModel a = mIIsmApi.ImportIfcWithUI(ifcPath);
			if (a==null)
				return null;
			else
				return new CIIsmModel(a);
		}
		void IIsmApi.SetCurrentProjectWiseProject(string projectId) 
		{
			mIIsmApi.SetCurrentProjectWiseProject(projectId);
		}
		string IIsmApi.GetAssociatedProjectWiseProject(string repositoryPath) 
		{
			// The project id string is returned as the library gives it, with no conversion.
			return mIIsmApi.GetAssociatedProjectWiseProject(repositoryPath);
		}
		void IIsmApi.SetAssociatedProjectWiseProject(string repositoryPath, string projectId) 
		{
			mIIsmApi.SetAssociatedProjectWiseProject(repositoryPath, projectId);
		}
		IList_IsmObjectType_ IIsmApi.GetAllTypes() 
		{
			return new CIList_IsmObjectType_(mIIsmApi.GetAllTypes());
		}
		IList_IIsmPropertyInfo_ IIsmApi.GetPropertyInfoForType(IsmObjectType ismType) 
		{
			// The type enum goes in unchanged, and the property-info list comes back wrapped
			// without a null test.
			return new CIList_IIsmPropertyInfo_(mIIsmApi.GetPropertyInfoForType(ismType));
		}
		string IIsmApi.GenerateShortId(string id) 
		{
			// The id string goes in and the generated string comes out, with no processing on
			// either side.
			return mIIsmApi.GenerateShortId(id);
		}
		void IIsmApi.BuildCaches() 
		{
			// BuildCaches and ClearCaches forward with no arguments and return nothing. This
			// wrapper keeps no cache state of its own.
			mIIsmApi.BuildCaches();
		}
		void IIsmApi.ClearCaches() 
		{
			mIIsmApi.ClearCaches();
		}
		string IIsmApi.ImplementationVersion() 
		{
			return mIIsmApi.ImplementationVersion();
		}
		object IIsmApi.Command(string command, CalteRio.Object_Array parameters) 
		{
			// The parameter array is unwrapped before the call. The object result is returned as
			// the library gave it, with no null test and no wrapping.
			return mIIsmApi.Command(command, parameters.GetInterface());
		}
		bool IIsmApi.SupportsCommand(string command) 
		{
			// The command string is passed through, and the library's bool answer is returned
			// unchanged.
			return mIIsmApi.SupportsCommand(command);
		}
		void IIsmApi.Test_FilterModel(IIsmModel model, string dllPath, string filterClassName, string filterInitializer) 
		{
			mIIsmApi.Test_FilterModel(model.GetInterface(), dllPath, filterClassName, filterInitializer);
		}
		IIsmTestResult IIsmApi.Test_CompareModels(string testName, IIsmModel expectedModel, IIsmModel actualModel) 
		{
			// Both models are unwrapped before the call. A non-null test result is wrapped in
			// CIIsmTestResult, and a null result is returned as null.
			Bentley.Structural.Ism.Api_7_0.IIsmTestResult a = mIIsmApi.Test_CompareModels(testName, expectedModel.GetInterface(), actualModel.GetInterface());
			if (a==null)
				return null;
			else
				return new CIIsmTestResult(a);
		}
		//Other COM invisible members
		[System.Runtime.InteropServices.ComVisible(false)]
		public object GetOriginalObject() 
		{
			// Returns the same reference as GetInterface, typed as object instead of the library
			// interface.
			return mIIsmApi;
		}
	}
}
