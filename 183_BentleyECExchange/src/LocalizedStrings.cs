/*
 * Gives typed, read-only access to the localized text entries embedded in this assembly. One
 * ResourceManager for the base name Bentley.ECExchange.LocalizedStrings is built on first use and
 * cached. Each string property asks it for the entry whose key equals the property name, passing
 * the shared Culture value. Setting Culture changes the language of every later lookup. A null
 * Culture lets the ResourceManager use the current thread's UI culture. A property returns null
 * when the resources hold no entry for its key.
 */
namespace Bentley.ECExchange
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class LocalizedStrings
    {
        /// <summary>
        /// Filled once by the ResourceManager getter and reused by every string property.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Shared by every lookup; null until Culture is assigned.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// The constructor does nothing; all members are static, so no instance is needed.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizedStrings()
        {
        }

        /// <summary>
        /// Builds the manager on first read, filling a local before storing it in the field, and
        /// returns the cached one afterwards.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the embedded resource name in this assembly, or
                    // GetString throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Bentley.ECExchange.LocalizedStrings", typeof(LocalizedStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Set this before reading strings to force a language; lookups fall back to neutral
        /// resources when a satellite lacks an entry.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// The leading underscore is part of the key, so the resource entry must carry it too.
        /// </summary>
        internal static string _0completed
        {
            get
            {
                return ResourceManager.GetString("_0completed", resourceCulture);
            }
        }

        /// <summary>
        /// The key must match the resource entry exactly as spelled; changing it here alone makes
        /// this return null.
        /// </summary>
        internal static string _0documentsRecieved
        {
            get
            {
                return ResourceManager.GetString("_0documentsRecieved", resourceCulture);
            }
        }

        /// <summary>
        /// Each call goes back to the ResourceManager, so a Culture change between reads gives text
        /// in the new culture.
        /// </summary>
        internal static string _0DoesntSupportFileResources
        {
            get
            {
                return ResourceManager.GetString("_0DoesntSupportFileResources", resourceCulture);
            }
        }

        /// <summary>
        /// Same pattern as the file-resource variant above but with its own key, so each is
        /// translated on its own.
        /// </summary>
        internal static string _0DoesntSupportFolderResources
        {
            get
            {
                return ResourceManager.GetString("_0DoesntSupportFolderResources", resourceCulture);
            }
        }

        /// <summary>
        /// Returns null rather than throwing when no resource set has this key.
        /// </summary>
        internal static string _0DoesntSupportQueryResources
        {
            get
            {
                return ResourceManager.GetString("_0DoesntSupportQueryResources", resourceCulture);
            }
        }

        /// <summary>
        /// Key and property name are identical; renaming one without the other breaks the link to
        /// the entry.
        /// </summary>
        internal static string _0ECRepository1DoesNotSupportCreation
        {
            get
            {
                return ResourceManager.GetString("_0ECRepository1DoesNotSupportCreation", resourceCulture);
            }
        }

        /// <summary>
        /// resourceCulture stays null unless Culture is assigned, and then the current UI culture
        /// applies.
        /// </summary>
        internal static string _0IsNotDefined
        {
            get
            {
                return ResourceManager.GetString("_0IsNotDefined", resourceCulture);
            }
        }

        /// <summary>
        /// Reads its own entry; it is separate from the "_0Repository1IsNotRegistered" key that
        /// follows.
        /// </summary>
        internal static string _0Repository1IsNotAvailable
        {
            get
            {
                return ResourceManager.GetString("_0Repository1IsNotAvailable", resourceCulture);
            }
        }

        /// <summary>
        /// Falls back to the neutral resources if the chosen culture has no entry for this key.
        /// </summary>
        internal static string _0Repository1IsNotRegistered
        {
            get
            {
                return ResourceManager.GetString("_0Repository1IsNotRegistered", resourceCulture);
            }
        }

        /// <summary>
        /// Distinct key from "_0IsNotDefined" above, so its text is stored and translated
        /// separately.
        /// </summary>
        internal static string _0RepositoryIsNotDefined
        {
            get
            {
                return ResourceManager.GetString("_0RepositoryIsNotDefined", resourceCulture);
            }
        }

        /// <summary>
        /// ExchangeAborted and ExchangeProcessAborted are separate entries from this one.
        /// </summary>
        internal static string Aborted
        {
            get
            {
                return ResourceManager.GetString("Aborted", resourceCulture);
            }
        }

        /// <summary>
        /// The long key is the resource name as is; shortening the property also requires renaming
        /// the entry.
        /// </summary>
        internal static string AnExistingCursorExistsAndMustBeClosedBeforeOpeningANewOne
        {
            get
            {
                return ResourceManager.GetString("AnExistingCursorExistsAndMustBeClosedBeforeOpeningANewOne", resourceCulture);
            }
        }

        /// <summary>
        /// Does no formatting; callers receive the raw resource text.
        /// </summary>
        internal static string AtLeastOneFlagShouldBeSetToTrue
        {
            get
            {
                return ResourceManager.GetString("AtLeastOneFlagShouldBeSetToTrue", resourceCulture);
            }
        }

        /// <summary>
        /// Returns the stored text unchanged and leaves any filling-in to the caller.
        /// </summary>
        internal static string AtLeastOneOfValuesShouldBeNotNull
        {
            get
            {
                return ResourceManager.GetString("AtLeastOneOfValuesShouldBeNotNull", resourceCulture);
            }
        }

        /// <summary>
        /// Paired with the Open counterpart below; each has its own key and translation.
        /// </summary>
        internal static string AttemptingToCloseRepositoryConnectionsManagedByTheCaller
        {
            get
            {
                return ResourceManager.GetString("AttemptingToCloseRepositoryConnectionsManagedByTheCaller", resourceCulture);
            }
        }

        /// <summary>
        /// Read fresh from the ResourceManager on each access; the string is never kept in a field.
        /// </summary>
        internal static string AttemptingToOpenRepositoryConnectionsManagedByTheCaller
        {
            get
            {
                return ResourceManager.GetString("AttemptingToOpenRepositoryConnectionsManagedByTheCaller", resourceCulture);
            }
        }

        /// <summary>
        /// The key equals the property name, so the resource file is the one place to change the
        /// wording.
        /// </summary>
        internal static string BothObjectSetsShouldEitherApplySyncIDOrNotApplyIt
        {
            get
            {
                return ResourceManager.GetString("BothObjectSetsShouldEitherApplySyncIDOrNotApplyIt", resourceCulture);
            }
        }

        /// <summary>
        /// Null when neither the selected culture nor the neutral resources contain this key.
        /// </summary>
        internal static string CannotAllowDeletionIfCommitOnlyDifferencesIsNotSet
        {
            get
            {
                return ResourceManager.GetString("CannotAllowDeletionIfCommitOnlyDifferencesIsNotSet", resourceCulture);
            }
        }

        /// <summary>
        /// Passes resourceCulture explicitly on every call, like all accessors here.
        /// </summary>
        internal static string CannotApplyDifferencingIfTransferOwnershipOptionIsOn
        {
            get
            {
                return ResourceManager.GetString("CannotApplyDifferencingIfTransferOwnershipOptionIsOn", resourceCulture);
            }
        }

        /// <summary>
        /// Text comes only from the embedded resources; nothing in this class builds or alters it.
        /// </summary>
        internal static string CannotApplyTransformationsWhenTheSourceOrTargetRepositoryIsNotSet
        {
            get
            {
                return ResourceManager.GetString("CannotApplyTransformationsWhenTheSourceOrTargetRepositoryIsNotSet", resourceCulture);
            }
        }

        /// <summary>
        /// Separate from the target-repository key further down, whose key starts with "CanT".
        /// </summary>
        internal static string CannotConnectToTheSourceRepositoryDueToTheFollowingReason
        {
            get
            {
                return ResourceManager.GetString("CannotConnectToTheSourceRepositoryDueToTheFollowingReason", resourceCulture);
            }
        }

        /// <summary>
        /// One of three parallel deserialization keys (Definition, ECQuery, Mapping), each looked
        /// up on its own.
        /// </summary>
        internal static string CannotDeserializeDefinition0
        {
            get
            {
                return ResourceManager.GetString("CannotDeserializeDefinition0", resourceCulture);
            }
        }

        /// <summary>
        /// Shares only the ResourceManager instance and culture with its neighbours.
        /// </summary>
        internal static string CannotDeserializeECQuery0
        {
            get
            {
                return ResourceManager.GetString("CannotDeserializeECQuery0", resourceCulture);
            }
        }

        /// <summary>
        /// A missing entry yields null, not an exception.
        /// </summary>
        internal static string CannotDeserializeMapping0
        {
            get
            {
                return ResourceManager.GetString("CannotDeserializeMapping0", resourceCulture);
            }
        }

        /// <summary>
        /// Paired with the next key; both are read from the same resource set with the same
        /// culture.
        /// </summary>
        internal static string CannotSaveErrorReportExchangeCompletedWithoutErrors
        {
            get
            {
                return ResourceManager.GetString("CannotSaveErrorReportExchangeCompletedWithoutErrors", resourceCulture);
            }
        }

        /// <summary>
        /// Culture-specific satellite resources take priority over the neutral text when they
        /// exist.
        /// </summary>
        internal static string CannotSaveErrorReportExchangeNotStartedOrIncomplete
        {
            get
            {
                return ResourceManager.GetString("CannotSaveErrorReportExchangeNotStartedOrIncomplete", resourceCulture);
            }
        }

        /// <summary>
        /// If no other string was read yet, this call creates the cached ResourceManager.
        /// </summary>
        internal static string CannotSaveMappingFile0
        {
            get
            {
                return ResourceManager.GetString("CannotSaveMappingFile0", resourceCulture);
            }
        }

        /// <summary>
        /// Mirrors CannotApplyDifferencingIfTransferOwnershipOptionIsOn; the two keys are distinct
        /// entries.
        /// </summary>
        internal static string CannotTransferOwnershipIfCommitOnlyDifferencesOptionIsOn
        {
            get
            {
                return ResourceManager.GetString("CannotTransferOwnershipIfCommitOnlyDifferencesOptionIsOn", resourceCulture);
            }
        }

        /// <summary>
        /// The capital T after "Can" is part of the key and must match the resource entry.
        /// </summary>
        internal static string CanTConnectToTheTargetRepositoryDueToTheFollowingReason
        {
            get
            {
                return ResourceManager.GetString("CanTConnectToTheTargetRepositoryDueToTheFollowingReason", resourceCulture);
            }
        }

        /// <summary>
        /// Digits inside the key are part of the name and must appear in the resource entry as
        /// well.
        /// </summary>
        internal static string ChildQueries0ofQuery1UseSameEntryPoint23
        {
            get
            {
                return ResourceManager.GetString("ChildQueries0ofQuery1UseSameEntryPoint23", resourceCulture);
            }
        }

        /// <summary>
        /// Fetches its text by key through ResourceManager.GetString with the shared culture.
        /// </summary>
        internal static string ChildQuery0HasInvalidRelationship12WithQuery3
        {
            get
            {
                return ResourceManager.GetString("ChildQuery0HasInvalidRelationship12WithQuery3", resourceCulture);
            }
        }

        /// <summary>
        /// A distinct entry from Class0HasNotDefinedSyncIDProperty below, though the keys read
        /// alike.
        /// </summary>
        internal static string Class01HasNoSyncIDProperty
        {
            get
            {
                return ResourceManager.GetString("Class01HasNoSyncIDProperty", resourceCulture);
            }
        }

        /// <summary>
        /// Returns whatever text the resources hold for this key, or null if none.
        /// </summary>
        internal static string Class0HasNotDefinedSyncIDProperty
        {
            get
            {
                return ResourceManager.GetString("Class0HasNotDefinedSyncIDProperty", resourceCulture);
            }
        }

        /// <summary>
        /// General session-closing key; the Source and Target variants below are separate entries.
        /// </summary>
        internal static string Closing0Session
        {
            get
            {
                return ResourceManager.GetString("Closing0Session", resourceCulture);
            }
        }

        /// <summary>
        /// Looked up apart from Closing0Session, so changing one entry leaves the other untouched.
        /// </summary>
        internal static string ClosingSourceSession
        {
            get
            {
                return ResourceManager.GetString("ClosingSourceSession", resourceCulture);
            }
        }

        /// <summary>
        /// Counterpart of ClosingSourceSession with its own resource entry.
        /// </summary>
        internal static string ClosingTargetSession
        {
            get
            {
                return ResourceManager.GetString("ClosingTargetSession", resourceCulture);
            }
        }

        /// <summary>
        /// The key is used exactly as spelled here and must match the resource file.
        /// </summary>
        internal static string ComittedDocument0
        {
            get
            {
                return ResourceManager.GetString("ComittedDocument0", resourceCulture);
            }
        }

        /// <summary>
        /// Starts with "Comitting" like the next property's key; both must match their entries
        /// exactly.
        /// </summary>
        internal static string ComittingDeletedItems
        {
            get
            {
                return ResourceManager.GetString("ComittingDeletedItems", resourceCulture);
            }
        }

        /// <summary>
        /// Read through the shared ResourceManager; no string is cached per property.
        /// </summary>
        internal static string ComittingNewOrUpdatedItems
        {
            get
            {
                return ResourceManager.GetString("ComittingNewOrUpdatedItems", resourceCulture);
            }
        }

        /// <summary>
        /// Paired with the deletion variant below; each key is looked up separately.
        /// </summary>
        internal static string CommitOnlyDiffOptionRequiresTargetToBeSelectableButItIsNot
        {
            get
            {
                return ResourceManager.GetString("CommitOnlyDiffOptionRequiresTargetToBeSelectableButItIsNot", resourceCulture);
            }
        }

        /// <summary>
        /// Same culture rule as the other accessors: a null Culture means the current UI culture.
        /// </summary>
        internal static string CommitOnlyDiffWithDeletionOptionRequiresTargetToBeDeleteableButItIsNot
        {
            get
            {
                return ResourceManager.GetString("CommitOnlyDiffWithDeletionOptionRequiresTargetToBeDeleteableButItIsNot", resourceCulture);
            }
        }

        /// <summary>
        /// Null only when no resource set in the fallback chain has this key.
        /// </summary>
        internal static string CommittingData
        {
            get
            {
                return ResourceManager.GetString("CommittingData", resourceCulture);
            }
        }

        /// <summary>
        /// Each read calls GetString, so a culture switch takes effect at once.
        /// </summary>
        internal static string ComparingData
        {
            get
            {
                return ResourceManager.GetString("ComparingData", resourceCulture);
            }
        }

        /// <summary>
        /// Distinct from "_0completed" and "CompletedWithErrors"; all three are separate entries.
        /// </summary>
        internal static string Completed
        {
            get
            {
                return ResourceManager.GetString("Completed", resourceCulture);
            }
        }

        /// <summary>
        /// Looked up under resourceCulture like every other string in the class.
        /// </summary>
        internal static string CompletedWithErrors
        {
            get
            {
                return ResourceManager.GetString("CompletedWithErrors", resourceCulture);
            }
        }

        /// <summary>
        /// The key is used as is, digit included, as the resource entry name.
        /// </summary>
        internal static string CredentialsFor0RepositoryAreNotDefined
        {
            get
            {
                return ResourceManager.GetString("CredentialsFor0RepositoryAreNotDefined", resourceCulture);
            }
        }

        /// <summary>
        /// Only retrieves text; no cursor state is checked here.
        /// </summary>
        internal static string CursorMustBeOpenedBeforeExecuting
        {
            get
            {
                return ResourceManager.GetString("CursorMustBeOpenedBeforeExecuting", resourceCulture);
            }
        }

        /// <summary>
        /// Reads a fresh copy each time from the cached ResourceManager.
        /// </summary>
        internal static string DataTransformationFinished
        {
            get
            {
                return ResourceManager.GetString("DataTransformationFinished", resourceCulture);
            }
        }

        /// <summary>
        /// Separate key from ECExchangeDefinition0ValidationFailed further down.
        /// </summary>
        internal static string Definition0QueriesValidationFailed
        {
            get
            {
                return ResourceManager.GetString("Definition0QueriesValidationFailed", resourceCulture);
            }
        }

        /// <summary>
        /// A missing entry gives null, and callers that format the result should expect that.
        /// </summary>
        internal static string DeserializedSchemaMappingIsNull
        {
            get
            {
                return ResourceManager.GetString("DeserializedSchemaMappingIsNull", resourceCulture);
            }
        }

        /// <summary>
        /// Key equals property name, keeping the mapping one-to-one.
        /// </summary>
        internal static string DiscoveringDeleted
        {
            get
            {
                return ResourceManager.GetString("DiscoveringDeleted", resourceCulture);
            }
        }

        /// <summary>
        /// The key is only a name; this accessor checks no number itself.
        /// </summary>
        internal static string DoubleToleranceCannotBeLessThan0
        {
            get
            {
                return ResourceManager.GetString("DoubleToleranceCannotBeLessThan0", resourceCulture);
            }
        }

        /// <summary>
        /// Falls back to the neutral resources if the culture lacks a translation.
        /// </summary>
        internal static string ECExchangeDefinition0ValidationFailed
        {
            get
            {
                return ResourceManager.GetString("ECExchangeDefinition0ValidationFailed", resourceCulture);
            }
        }

        /// <summary>
        /// Even short texts like this come from the resources, so a culture can supply its own
        /// form.
        /// </summary>
        internal static string Ellipsis
        {
            get
            {
                return ResourceManager.GetString("Ellipsis", resourceCulture);
            }
        }

        /// <summary>
        /// Retrieved with the same culture as every other accessor.
        /// </summary>
        internal static string EmptyListOfECInstanceIds
        {
            get
            {
                return ResourceManager.GetString("EmptyListOfECInstanceIds", resourceCulture);
            }
        }

        /// <summary>
        /// A culture-specific entry overrides the neutral one for this key.
        /// </summary>
        internal static string EmptyStorageWillBeCreated
        {
            get
            {
                return ResourceManager.GetString("EmptyStorageWillBeCreated", resourceCulture);
            }
        }

        /// <summary>
        /// Separate from "EmptyListOfECInstanceIds"; each has its own entry.
        /// </summary>
        internal static string EmptyValue
        {
            get
            {
                return ResourceManager.GetString("EmptyValue", resourceCulture);
            }
        }

        /// <summary>
        /// Source variant; the Target variant below differs only in the last word of its key.
        /// </summary>
        internal static string EngineCursorMustBeClosedBeforeCallingTheQuerySourceRepositoryMethod
        {
            get
            {
                return ResourceManager.GetString("EngineCursorMustBeClosedBeforeCallingTheQuerySourceRepositoryMethod", resourceCulture);
            }
        }

        /// <summary>
        /// Needs its full key; the prefix it shares with the Source variant does not make them
        /// share text.
        /// </summary>
        internal static string EngineCursorMustBeClosedBeforeCallingTheQueryTargetRepositoryMethod
        {
            get
            {
                return ResourceManager.GetString("EngineCursorMustBeClosedBeforeCallingTheQueryTargetRepositoryMethod", resourceCulture);
            }
        }

        /// <summary>
        /// Keeps the "Comitting" spelling used by other keys in this class.
        /// </summary>
        internal static string ErrorComittingDocument0Reason1
        {
            get
            {
                return ResourceManager.GetString("ErrorComittingDocument0Reason1", resourceCulture);
            }
        }

        /// <summary>
        /// Looked up through GetString with resourceCulture.
        /// </summary>
        internal static string ErrorExecutingOperationsOnInstance0
        {
            get
            {
                return ResourceManager.GetString("ErrorExecutingOperationsOnInstance0", resourceCulture);
            }
        }

        /// <summary>
        /// Returns the raw entry and leaves any values to insert to the caller.
        /// </summary>
        internal static string ErrorReading0RepositoryFromFile
        {
            get
            {
                return ResourceManager.GetString("ErrorReading0RepositoryFromFile", resourceCulture);
            }
        }

        /// <summary>
        /// Independent of ErrorReadingQueryFromFile, the next entry.
        /// </summary>
        internal static string ErrorReadingExchangeDefinitionOptions
        {
            get
            {
                return ResourceManager.GetString("ErrorReadingExchangeDefinitionOptions", resourceCulture);
            }
        }

        /// <summary>
        /// Uses the Culture setting in force at the moment of the call.
        /// </summary>
        internal static string ErrorReadingQueryFromFile
        {
            get
            {
                return ResourceManager.GetString("ErrorReadingQueryFromFile", resourceCulture);
            }
        }

        /// <summary>
        /// Parallel to ErrorComittingDocument0Reason1; the two are distinct resource entries.
        /// </summary>
        internal static string ErrorRetrievingDocument0Reason1
        {
            get
            {
                return ResourceManager.GetString("ErrorRetrievingDocument0Reason1", resourceCulture);
            }
        }

        /// <summary>
        /// Key and property name match, as everywhere in this class.
        /// </summary>
        internal static string ErrorRetrievingECQueryFromQuery0
        {
            get
            {
                return ResourceManager.GetString("ErrorRetrievingECQueryFromQuery0", resourceCulture);
            }
        }

        /// <summary>
        /// Only retrieves text; nothing here counts or limits depth.
        /// </summary>
        internal static string ExceededMaximumSubQueryDepth
        {
            get
            {
                return ResourceManager.GetString("ExceededMaximumSubQueryDepth", resourceCulture);
            }
        }

        /// <summary>
        /// One of three separate abort keys, with "Aborted" and "ExchangeProcessAborted".
        /// </summary>
        internal static string ExchangeAborted
        {
            get
            {
                return ResourceManager.GetString("ExchangeAborted", resourceCulture);
            }
        }

        /// <summary>
        /// The storage-related keys that follow are each separate entries.
        /// </summary>
        internal static string ExchangeDefinitionStorageDoesNotExist
        {
            get
            {
                return ResourceManager.GetString("ExchangeDefinitionStorageDoesNotExist", resourceCulture);
            }
        }

        /// <summary>
        /// The long key, including "DoesnT", must match the resource name exactly.
        /// </summary>
        internal static string ExchangeDefinitionStorageFile0DoesnTExistsAndCannotBeCreatedError1
        {
            get
            {
                return ResourceManager.GetString("ExchangeDefinitionStorageFile0DoesnTExistsAndCannotBeCreatedError1", resourceCulture);
            }
        }

        /// <summary>
        /// Null if the entry is missing from every resource set consulted.
        /// </summary>
        internal static string ExchangeDefinitionStorageFileNotSpecified
        {
            get
            {
                return ResourceManager.GetString("ExchangeDefinitionStorageFileNotSpecified", resourceCulture);
            }
        }

        /// <summary>
        /// Distinct from ExchangeAborted, though both are read the same way.
        /// </summary>
        internal static string ExchangeProcessAborted
        {
            get
            {
                return ResourceManager.GetString("ExchangeProcessAborted", resourceCulture);
            }
        }

        /// <summary>
        /// A single-word key resolved through the shared manager.
        /// </summary>
        internal static string Failed
        {
            get
            {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }

        /// <summary>
        /// The key is used as is, digit included.
        /// </summary>
        internal static string FailedAuthenticateAgainst0Provider
        {
            get
            {
                return ResourceManager.GetString("FailedAuthenticateAgainst0Provider", resourceCulture);
            }
        }

        /// <summary>
        /// Read under resourceCulture; a null Culture means the current UI culture.
        /// </summary>
        internal static string FailedDuringUnitsConversion
        {
            get
            {
                return ResourceManager.GetString("FailedDuringUnitsConversion", resourceCulture);
            }
        }

        /// <summary>
        /// Paired with Found0NewOrUpdatedItems; each key is separate.
        /// </summary>
        internal static string Found0DeletedItems
        {
            get
            {
                return ResourceManager.GetString("Found0DeletedItems", resourceCulture);
            }
        }

        /// <summary>
        /// Same lookup path as the deleted-items counterpart above.
        /// </summary>
        internal static string Found0NewOrUpdatedItems
        {
            get
            {
                return ResourceManager.GetString("Found0NewOrUpdatedItems", resourceCulture);
            }
        }

        /// <summary>
        /// Only looks up text; no file system access happens here.
        /// </summary>
        internal static string FoundExchangeDefinitionStorageFile
        {
            get
            {
                return ResourceManager.GetString("FoundExchangeDefinitionStorageFile", resourceCulture);
            }
        }

        /// <summary>
        /// The key is used exactly as spelled here and must match the resource entry.
        /// </summary>
        internal static string Incorect0Status
        {
            get
            {
                return ResourceManager.GetString("Incorect0Status", resourceCulture);
            }
        }

        /// <summary>
        /// Each access repeats the lookup inside the ResourceManager.
        /// </summary>
        internal static string IncorrectExchangeResult
        {
            get
            {
                return ResourceManager.GetString("IncorrectExchangeResult", resourceCulture);
            }
        }

        /// <summary>
        /// Returns the stored text with nothing filled in.
        /// </summary>
        internal static string IncorrectNodeExpected0Found1
        {
            get
            {
                return ResourceManager.GetString("IncorrectNodeExpected0Found1", resourceCulture);
            }
        }

        /// <summary>
        /// Paired with UninitializingECExchangeEngine near the end of the class.
        /// </summary>
        internal static string InitializingECExchangeEngine
        {
            get
            {
                return ResourceManager.GetString("InitializingECExchangeEngine", resourceCulture);
            }
        }

        /// <summary>
        /// Only reads the entry; no key is validated here.
        /// </summary>
        internal static string KeyIsInvalid
        {
            get
            {
                return ResourceManager.GetString("KeyIsInvalid", resourceCulture);
            }
        }

        /// <summary>
        /// Single-word key, like Source and Target.
        /// </summary>
        internal static string Location
        {
            get
            {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }

        /// <summary>
        /// Only reads text; no file is searched for here.
        /// </summary>
        internal static string LookingForDefaultExchangeDefinitionStorageFile0
        {
            get
            {
                return ResourceManager.GetString("LookingForDefaultExchangeDefinitionStorageFile0", resourceCulture);
            }
        }

        /// <summary>
        /// The long key is the resource entry name as written.
        /// </summary>
        internal static string MakeSureThatTheTargetRepositoryLocationIsSpecifiedCorrectly
        {
            get
            {
                return ResourceManager.GetString("MakeSureThatTheTargetRepositoryLocationIsSpecifiedCorrectly", resourceCulture);
            }
        }

        /// <summary>
        /// A missing entry gives null, not an exception.
        /// </summary>
        internal static string MappingFileNotFound
        {
            get
            {
                return ResourceManager.GetString("MappingFileNotFound", resourceCulture);
            }
        }

        /// <summary>
        /// Separate from Missing0Element, the next key.
        /// </summary>
        internal static string Missing0Attribute
        {
            get
            {
                return ResourceManager.GetString("Missing0Attribute", resourceCulture);
            }
        }

        /// <summary>
        /// Resolved with the same culture as Missing0Attribute.
        /// </summary>
        internal static string Missing0Element
        {
            get
            {
                return ResourceManager.GetString("Missing0Element", resourceCulture);
            }
        }

        /// <summary>
        /// Looked up fresh on every read.
        /// </summary>
        internal static string NameOfParentQueryShouldBeProvided
        {
            get
            {
                return ResourceManager.GetString("NameOfParentQueryShouldBeProvided", resourceCulture);
            }
        }

        /// <summary>
        /// Key case matters, since ResourceManager lookups are case-sensitive unless IgnoreCase is
        /// set.
        /// </summary>
        internal static string NeglectedToCallDisposeOnCommitSequences
        {
            get
            {
                return ResourceManager.GetString("NeglectedToCallDisposeOnCommitSequences", resourceCulture);
            }
        }

        /// <summary>
        /// Reads the entry through the shared ResourceManager.
        /// </summary>
        internal static string NoComponentRetrieved
        {
            get
            {
                return ResourceManager.GetString("NoComponentRetrieved", resourceCulture);
            }
        }

        /// <summary>
        /// The digit in the key is part of the entry name.
        /// </summary>
        internal static string NoConnectionInformationDefinedFor0
        {
            get
            {
                return ResourceManager.GetString("NoConnectionInformationDefinedFor0", resourceCulture);
            }
        }

        /// <summary>
        /// Separate from CursorMustBeOpenedBeforeExecuting and the other cursor keys.
        /// </summary>
        internal static string NoDataInCursor
        {
            get
            {
                return ResourceManager.GetString("NoDataInCursor", resourceCulture);
            }
        }

        /// <summary>
        /// Culture fallback applies here as for every accessor.
        /// </summary>
        internal static string NoDifferencesFound
        {
            get
            {
                return ResourceManager.GetString("NoDifferencesFound", resourceCulture);
            }
        }

        /// <summary>
        /// Independent of NoDocumentWasRetrieved below.
        /// </summary>
        internal static string NoDocumentLocation
        {
            get
            {
                return ResourceManager.GetString("NoDocumentLocation", resourceCulture);
            }
        }

        /// <summary>
        /// Retrieves the text for its own key only.
        /// </summary>
        internal static string NoDocumentWasRetrieved
        {
            get
            {
                return ResourceManager.GetString("NoDocumentWasRetrieved", resourceCulture);
            }
        }

        /// <summary>
        /// The key is used as written; renaming it needs a matching resource entry.
        /// </summary>
        internal static string NoOneCreationPropertyDefinedForTarget
        {
            get
            {
                return ResourceManager.GetString("NoOneCreationPropertyDefinedForTarget", resourceCulture);
            }
        }

        /// <summary>
        /// Read under resourceCulture like the rest.
        /// </summary>
        internal static string NoOneQueryDefined
        {
            get
            {
                return ResourceManager.GetString("NoOneQueryDefined", resourceCulture);
            }
        }

        /// <summary>
        /// General opening key; the Source and Target variants follow as separate entries.
        /// </summary>
        internal static string Opening0Session
        {
            get
            {
                return ResourceManager.GetString("Opening0Session", resourceCulture);
            }
        }

        /// <summary>
        /// Looked up by its own key; no cursor is touched here.
        /// </summary>
        internal static string OpeningCursor
        {
            get
            {
                return ResourceManager.GetString("OpeningCursor", resourceCulture);
            }
        }

        /// <summary>
        /// The opening counterpart of ClosingSourceSession, with its own entry.
        /// </summary>
        internal static string OpeningSourceSession
        {
            get
            {
                return ResourceManager.GetString("OpeningSourceSession", resourceCulture);
            }
        }

        /// <summary>
        /// Mirrors OpeningSourceSession with a separate key.
        /// </summary>
        internal static string OpeningTargetSession
        {
            get
            {
                return ResourceManager.GetString("OpeningTargetSession", resourceCulture);
            }
        }

        /// <summary>
        /// The key is taken exactly as written here, spelling included.
        /// </summary>
        internal static string PageSizeIsSetTo0WhichIsIneffecientSelectAValueGreaterThan0
        {
            get
            {
                return ResourceManager.GetString("PageSizeIsSetTo0WhichIsIneffecientSelectAValueGreaterThan0", resourceCulture);
            }
        }

        /// <summary>
        /// The digits in the key are part of the resource name.
        /// </summary>
        internal static string ParentQuery0ofQuery1NotFound
        {
            get
            {
                return ResourceManager.GetString("ParentQuery0ofQuery1NotFound", resourceCulture);
            }
        }

        /// <summary>
        /// Returns the raw resource text.
        /// </summary>
        internal static string PerformingDataTransformationBeforeCommit
        {
            get
            {
                return ResourceManager.GetString("PerformingDataTransformationBeforeCommit", resourceCulture);
            }
        }

        /// <summary>
        /// Distinct from Processing0QueryOn1, which follows.
        /// </summary>
        internal static string Processing0QueryAndSubQueriesOn1
        {
            get
            {
                return ResourceManager.GetString("Processing0QueryAndSubQueriesOn1", resourceCulture);
            }
        }

        /// <summary>
        /// Reads its own entry, separate at runtime from the previous one.
        /// </summary>
        internal static string Processing0QueryOn1
        {
            get
            {
                return ResourceManager.GetString("Processing0QueryOn1", resourceCulture);
            }
        }

        /// <summary>
        /// The "CanT" form in the key must match the resource entry.
        /// </summary>
        internal static string Query0IsASubQueryAndCanTBeUsed
        {
            get
            {
                return ResourceManager.GetString("Query0IsASubQueryAndCanTBeUsed", resourceCulture);
            }
        }

        /// <summary>
        /// Looked up by exact key with the shared culture.
        /// </summary>
        internal static string Query0IsNotChildQueryOf1
        {
            get
            {
                return ResourceManager.GetString("Query0IsNotChildQueryOf1", resourceCulture);
            }
        }

        /// <summary>
        /// Null when absent from all consulted resource sets.
        /// </summary>
        internal static string Query0IsNotContainedInCollection
        {
            get
            {
                return ResourceManager.GetString("Query0IsNotContainedInCollection", resourceCulture);
            }
        }

        /// <summary>
        /// Separate from SpecifiedQueryDoesnTExist further down.
        /// </summary>
        internal static string Query0NotFound
        {
            get
            {
                return ResourceManager.GetString("Query0NotFound", resourceCulture);
            }
        }

        /// <summary>
        /// The key keeps its "DoesnT" form and is matched exactly.
        /// </summary>
        internal static string QueryDoesnTBelongToAnyCollection
        {
            get
            {
                return ResourceManager.GetString("QueryDoesnTBelongToAnyCollection", resourceCulture);
            }
        }

        /// <summary>
        /// Reads the entry under resourceCulture.
        /// </summary>
        internal static string QueryIsAlreadyContainedInAnotherCollection
        {
            get
            {
                return ResourceManager.GetString("QueryIsAlreadyContainedInAnotherCollection", resourceCulture);
            }
        }

        /// <summary>
        /// The four Query* accessors here share one pattern, but each has its own key.
        /// </summary>
        internal static string QuerySourceComponents
        {
            get
            {
                return ResourceManager.GetString("QuerySourceComponents", resourceCulture);
            }
        }

        /// <summary>
        /// Resolved apart from QuerySourceComponents.
        /// </summary>
        internal static string QuerySourceDocuments
        {
            get
            {
                return ResourceManager.GetString("QuerySourceDocuments", resourceCulture);
            }
        }

        /// <summary>
        /// Target counterpart of QuerySourceComponents.
        /// </summary>
        internal static string QueryTargetComponents
        {
            get
            {
                return ResourceManager.GetString("QueryTargetComponents", resourceCulture);
            }
        }

        /// <summary>
        /// Target counterpart of QuerySourceDocuments.
        /// </summary>
        internal static string QueryTargetDocuments
        {
            get
            {
                return ResourceManager.GetString("QueryTargetDocuments", resourceCulture);
            }
        }

        /// <summary>
        /// Only reads text; no name is checked for uniqueness here.
        /// </summary>
        internal static string QueryWithName0AlreadyExists
        {
            get
            {
                return ResourceManager.GetString("QueryWithName0AlreadyExists", resourceCulture);
            }
        }

        /// <summary>
        /// The key, digits included, is used as written.
        /// </summary>
        internal static string RecursiveRelationship01IsInvalidInQuery2
        {
            get
            {
                return ResourceManager.GetString("RecursiveRelationship01IsInvalidInQuery2", resourceCulture);
            }
        }

        /// <summary>
        /// A fresh lookup each time from the cached manager.
        /// </summary>
        internal static string RecursiveTargetClassNotFound
        {
            get
            {
                return ResourceManager.GetString("RecursiveTargetClassNotFound", resourceCulture);
            }
        }

        /// <summary>
        /// Null if the resource set lacks this key.
        /// </summary>
        internal static string RelationshipClass0NotFound
        {
            get
            {
                return ResourceManager.GetString("RelationshipClass0NotFound", resourceCulture);
            }
        }

        /// <summary>
        /// The key is used exactly as spelled here.
        /// </summary>
        internal static string RemovingBackedFiles
        {
            get
            {
                return ResourceManager.GetString("RemovingBackedFiles", resourceCulture);
            }
        }

        /// <summary>
        /// Distinct from the "_0Repository1IsNotAvailable" and "The0ECRepository1IsNotAvailable"
        /// entries.
        /// </summary>
        internal static string Repository0IsNotAvailable
        {
            get
            {
                return ResourceManager.GetString("Repository0IsNotAvailable", resourceCulture);
            }
        }

        /// <summary>
        /// Read under the shared Culture.
        /// </summary>
        internal static string RepositoryConnectionsAreAlreadyDefined
        {
            get
            {
                return ResourceManager.GetString("RepositoryConnectionsAreAlreadyDefined", resourceCulture);
            }
        }

        /// <summary>
        /// Independent of SourceDoesntContainAnySchemas below.
        /// </summary>
        internal static string RepositoryContainsNoSchema
        {
            get
            {
                return ResourceManager.GetString("RepositoryContainsNoSchema", resourceCulture);
            }
        }

        /// <summary>
        /// Culture fallback applies.
        /// </summary>
        internal static string RepositorySchemaMismatch
        {
            get
            {
                return ResourceManager.GetString("RepositorySchemaMismatch", resourceCulture);
            }
        }

        /// <summary>
        /// Paired with ComittedDocument0; each has its own key.
        /// </summary>
        internal static string RetrievedDocument0
        {
            get
            {
                return ResourceManager.GetString("RetrievedDocument0", resourceCulture);
            }
        }

        /// <summary>
        /// The digits in the key must match the resource name.
        /// </summary>
        internal static string Schema0UsedInQuery1IsNotSupportedBy2
        {
            get
            {
                return ResourceManager.GetString("Schema0UsedInQuery1IsNotSupportedBy2", resourceCulture);
            }
        }

        /// <summary>
        /// Separate from TargetDoesntSupportSchemaImport below.
        /// </summary>
        internal static string SchemaImportIsTurnedOnButTargetDoesnTSupportIt
        {
            get
            {
                return ResourceManager.GetString("SchemaImportIsTurnedOnButTargetDoesnTSupportIt", resourceCulture);
            }
        }

        /// <summary>
        /// Paired with SessionOpenedSuccessfully.
        /// </summary>
        internal static string SessionClosed
        {
            get
            {
                return ResourceManager.GetString("SessionClosed", resourceCulture);
            }
        }

        /// <summary>
        /// Read with the current resourceCulture.
        /// </summary>
        internal static string SessionOpenedSuccessfully
        {
            get
            {
                return ResourceManager.GetString("SessionOpenedSuccessfully", resourceCulture);
            }
        }

        /// <summary>
        /// Separate from SessionWithName0AlreadyExists.
        /// </summary>
        internal static string SessionWithID0AlreadyExists
        {
            get
            {
                return ResourceManager.GetString("SessionWithID0AlreadyExists", resourceCulture);
            }
        }

        /// <summary>
        /// Its own entry, looked up fresh each time.
        /// </summary>
        internal static string SessionWithID0DoesntExist
        {
            get
            {
                return ResourceManager.GetString("SessionWithID0DoesntExist", resourceCulture);
            }
        }

        /// <summary>
        /// A distinct key from the ID-based variant above.
        /// </summary>
        internal static string SessionWithName0AlreadyExists
        {
            get
            {
                return ResourceManager.GetString("SessionWithName0AlreadyExists", resourceCulture);
            }
        }

        /// <summary>
        /// Short key, looked up like every other.
        /// </summary>
        internal static string Source
        {
            get
            {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }

        /// <summary>
        /// Returns null when the entry is missing.
        /// </summary>
        internal static string SourceDoesntContainAnySchemas
        {
            get
            {
                return ResourceManager.GetString("SourceDoesntContainAnySchemas", resourceCulture);
            }
        }

        /// <summary>
        /// An independent entry.
        /// </summary>
        internal static string SourceDoesntSupportReading
        {
            get
            {
                return ResourceManager.GetString("SourceDoesntSupportReading", resourceCulture);
            }
        }

        /// <summary>
        /// Paired with TargetRepositoryConnectionIsNull.
        /// </summary>
        internal static string SourceRepositoryConnectionIsNull
        {
            get
            {
                return ResourceManager.GetString("SourceRepositoryConnectionIsNull", resourceCulture);
            }
        }

        /// <summary>
        /// The "DoesnT" form in the key must match exactly.
        /// </summary>
        internal static string SpecifiedQueryDoesnTExist
        {
            get
            {
                return ResourceManager.GetString("SpecifiedQueryDoesnTExist", resourceCulture);
            }
        }

        /// <summary>
        /// The key is used exactly as spelled.
        /// </summary>
        internal static string SyncIDIsMissedForInstance0
        {
            get
            {
                return ResourceManager.GetString("SyncIDIsMissedForInstance0", resourceCulture);
            }
        }

        /// <summary>
        /// Counterpart of Source with its own entry.
        /// </summary>
        internal static string Target
        {
            get
            {
                return ResourceManager.GetString("Target", resourceCulture);
            }
        }

        /// <summary>
        /// The key, digits included, is used as written.
        /// </summary>
        internal static string TargetContainsSchema0WhichIsNotCompatibleWithSourceSchema1
        {
            get
            {
                return ResourceManager.GetString("TargetContainsSchema0WhichIsNotCompatibleWithSourceSchema1", resourceCulture);
            }
        }

        /// <summary>
        /// Separate from TargetDoesntSupportInsertAndUpdate, which follows.
        /// </summary>
        internal static string TargetDoesntSupportInsert
        {
            get
            {
                return ResourceManager.GetString("TargetDoesntSupportInsert", resourceCulture);
            }
        }

        /// <summary>
        /// Its own entry, read under resourceCulture.
        /// </summary>
        internal static string TargetDoesntSupportInsertAndUpdate
        {
            get
            {
                return ResourceManager.GetString("TargetDoesntSupportInsertAndUpdate", resourceCulture);
            }
        }

        /// <summary>
        /// Distinct from SchemaImportIsTurnedOnButTargetDoesnTSupportIt above.
        /// </summary>
        internal static string TargetDoesntSupportSchemaImport
        {
            get
            {
                return ResourceManager.GetString("TargetDoesntSupportSchemaImport", resourceCulture);
            }
        }

        /// <summary>
        /// Paired with the Sync variant; each key is separate.
        /// </summary>
        internal static string TargetDoesntSupportUpdateForDifferencing
        {
            get
            {
                return ResourceManager.GetString("TargetDoesntSupportUpdateForDifferencing", resourceCulture);
            }
        }

        /// <summary>
        /// Counterpart of the differencing variant above.
        /// </summary>
        internal static string TargetDoesntSupportUpdateForSync
        {
            get
            {
                return ResourceManager.GetString("TargetDoesntSupportUpdateForSync", resourceCulture);
            }
        }

        /// <summary>
        /// Only looks up text; no unit conversion happens in this class.
        /// </summary>
        internal static string TargetPerValueUnitsConvertedToSchemaLevelUnits
        {
            get
            {
                return ResourceManager.GetString("TargetPerValueUnitsConvertedToSchemaLevelUnits", resourceCulture);
            }
        }

        /// <summary>
        /// Distinct from TargetRepositoryConnectionIsNull below.
        /// </summary>
        internal static string TargetRepositoryConnectionIsNotProvided
        {
            get
            {
                return ResourceManager.GetString("TargetRepositoryConnectionIsNotProvided", resourceCulture);
            }
        }

        /// <summary>
        /// Looked up fresh on each read.
        /// </summary>
        internal static string TargetRepositoryConnectionIsNull
        {
            get
            {
                return ResourceManager.GetString("TargetRepositoryConnectionIsNull", resourceCulture);
            }
        }

        /// <summary>
        /// The digits in the key are part of its name.
        /// </summary>
        internal static string The0ECRepository1IsNotAvailable
        {
            get
            {
                return ResourceManager.GetString("The0ECRepository1IsNotAvailable", resourceCulture);
            }
        }

        /// <summary>
        /// Returns text only; no engine state is checked here.
        /// </summary>
        internal static string TheEngineHasNotBeenInitialized
        {
            get
            {
                return ResourceManager.GetString("TheEngineHasNotBeenInitialized", resourceCulture);
            }
        }

        /// <summary>
        /// Returns resource text and does not itself throw NotImplementedException.
        /// </summary>
        internal static string TheMethodOrOperationIsNotImplemented
        {
            get
            {
                return ResourceManager.GetString("TheMethodOrOperationIsNotImplemented", resourceCulture);
            }
        }

        /// <summary>
        /// Reads its own entry.
        /// </summary>
        internal static string TheQueryIsNotRecursiveAndNotRelated
        {
            get
            {
                return ResourceManager.GetString("TheQueryIsNotRecursiveAndNotRelated", resourceCulture);
            }
        }

        /// <summary>
        /// Paired with the Name variant below.
        /// </summary>
        internal static string ThereIsNoStoredDefinitionWithId0
        {
            get
            {
                return ResourceManager.GetString("ThereIsNoStoredDefinitionWithId0", resourceCulture);
            }
        }

        /// <summary>
        /// Counterpart of the Id variant.
        /// </summary>
        internal static string ThereIsNoStoredDefinitionWithName0
        {
            get
            {
                return ResourceManager.GetString("ThereIsNoStoredDefinitionWithName0", resourceCulture);
            }
        }

        /// <summary>
        /// The long key is used as written.
        /// </summary>
        internal static string TryingToDetermineCommonClassesPriorToCreatingSchemaInfo
        {
            get
            {
                return ResourceManager.GetString("TryingToDetermineCommonClassesPriorToCreatingSchemaInfo", resourceCulture);
            }
        }

        /// <summary>
        /// Read under the shared culture.
        /// </summary>
        internal static string TryToProvideSchemaContextOrRepositoryConnection
        {
            get
            {
                return ResourceManager.GetString("TryToProvideSchemaContextOrRepositoryConnection", resourceCulture);
            }
        }

        /// <summary>
        /// Paired with InitializingECExchangeEngine.
        /// </summary>
        internal static string UninitializingECExchangeEngine
        {
            get
            {
                return ResourceManager.GetString("UninitializingECExchangeEngine", resourceCulture);
            }
        }

        /// <summary>
        /// Each units-related key is a separate entry.
        /// </summary>
        internal static string UnitConversionOfUnsupportedTypes
        {
            get
            {
                return ResourceManager.GetString("UnitConversionOfUnsupportedTypes", resourceCulture);
            }
        }

        /// <summary>
        /// Null if the entry is missing.
        /// </summary>
        internal static string UnitDoesNotExistExceptionError
        {
            get
            {
                return ResourceManager.GetString("UnitDoesNotExistExceptionError", resourceCulture);
            }
        }

        /// <summary>
        /// Its own entry.
        /// </summary>
        internal static string UnitsAreNotCompatibleBetweenSourceAndTarget
        {
            get
            {
                return ResourceManager.GetString("UnitsAreNotCompatibleBetweenSourceAndTarget", resourceCulture);
            }
        }

        /// <summary>
        /// Read fresh on each access.
        /// </summary>
        internal static string UnitsConversionOfIntTypeProperties
        {
            get
            {
                return ResourceManager.GetString("UnitsConversionOfIntTypeProperties", resourceCulture);
            }
        }

        /// <summary>
        /// Distinct from TargetPerValueUnitsConvertedToSchemaLevelUnits.
        /// </summary>
        internal static string UnitsConvertedToTargetRepository
        {
            get
            {
                return ResourceManager.GetString("UnitsConvertedToTargetRepository", resourceCulture);
            }
        }

        /// <summary>
        /// The digit is part of the key.
        /// </summary>
        internal static string UnknownType0
        {
            get
            {
                return ResourceManager.GetString("UnknownType0", resourceCulture);
            }
        }

        /// <summary>
        /// Read under resourceCulture.
        /// </summary>
        internal static string UnsupportedExchangeOption
        {
            get
            {
                return ResourceManager.GetString("UnsupportedExchangeOption", resourceCulture);
            }
        }

        /// <summary>
        /// Like the rest, the key equals the property name, and a null Culture means the current UI
        /// culture.
        /// </summary>
        internal static string WorkingDirectoryForRepository0Is1
        {
            get
            {
                return ResourceManager.GetString("WorkingDirectoryForRepository0Is1", resourceCulture);
            }
        }
    }

}
