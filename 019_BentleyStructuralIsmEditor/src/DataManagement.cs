/*
 * Holds the single ISM model being edited, the repository path linked to it and a count of changes
 * made through this class. Open, ReadFsr and New refuse to replace a model that has counted
 * changes, then call Close before loading. Update and SaveAs write the model and reset the count,
 * while AddObject and DeleteObject raise it. The user unit system is static: it is loaded from the
 * registry when the type is first used and written back each time it changes.
 */
using System.IO;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.Editor {
    public class DataManagement {
        /// <summary>
        /// Fetched from IsmEntryPoint on every access rather than cached in a field.
        /// </summary>
        public static IIsmApi IsmApi {
            get { return IsmEntryPoint.GetIsmApi();  }
        }
        // Singleton to allow the Controller to find the DataManagement
        private static DataManagement s_instance;

        // members
        private string m_repositoryPath;
        /// <summary>
        /// Null until Open, ReadFsr or New succeeds; Close sets it back to null.
        /// </summary>
        private IIsmModel m_model;
        private static IsmUserUnits s_userUnits = default(IsmUserUnits);

        public static IsmUserUnits UserUnits => s_userUnits;

        /// <summary>
        /// Only AddObject and DeleteObject raise this. Close, Update and SaveAs reset it to zero,
        /// while LiteralUpdateRepository and WriteFsr leave it as it is.
        /// </summary>
        private    int      m_changeCount;
        public bool HasChanges => m_changeCount != 0 ;
        public bool HasModel => m_model != null ;
        public bool HasRepository =>  m_repositoryPath != null ;
        public bool NeedsUpdate => HasChanges && HasRepository; // Must have at least 1 change, plus a repository
        public string RepositoryPath => m_repositoryPath;
        
        /// <summary>
        /// Runs before the type is first used, so UserUnits already holds the registry value before
        /// any Set*UiUnits call.
        /// </summary>
        static DataManagement() {
            RecoverRegistryUserUnits();
        }
        /// <summary>
        /// Each new instance replaces the one returned by Instance, so the last instance built is
        /// the one reported.
        /// </summary>
        public DataManagement () {
            s_instance = this;
        }
        public static DataManagement Instance => s_instance;

        public IIsmModel Model => m_model;

        /// <summary>
        /// Each Set*UiUnits method does the same three steps in order: it sets the units on the
        /// API, copies them into s_userUnits, then saves them to the registry.
        /// </summary>
        public void SetSiUiUnits() {
            IsmApi.SetUserUnits(IsmUserUnits.ISM_SI_UNITS);
            s_userUnits = IsmUserUnits.ISM_SI_UNITS;
            UpdateRegistryUserUnits();
        }

        public void SetMetricUiUnits() {
            IsmApi.SetUserUnits(IsmUserUnits.ISM_SI_SKS_UNITS);
            s_userUnits = IsmUserUnits.ISM_SI_SKS_UNITS;
            UpdateRegistryUserUnits();
        }

        public void SetImperialUiUnits() {
            IsmApi.SetUserUnits(IsmUserUnits.ISM_UCS_UNITS);
            s_userUnits = IsmUserUnits.ISM_UCS_UNITS;
            UpdateRegistryUserUnits();
        }

        private static void UpdateRegistryUserUnits() {
            RegistrySettings.UpdateUserUnits(s_userUnits);
        }

        private static void RecoverRegistryUserUnits() {
            s_userUnits = RegistrySettings.RecoverUserUnits();
        }
        
        /// <summary>
        /// Clears the model, the path and the count without writing anything, so any unsaved work
        /// is dropped.
        /// </summary>
        public void Close() {
            m_repositoryPath = null;
            m_model = null;
            m_changeCount = 0;
        }

        public void Open(string filePath) {
            // A model with zero counted changes is replaced without any warning.
            if ( HasModel && HasChanges ) {
                throw new ErrorMessageException("The current model must be saved or closed before opening a new one.");
            }
            Close();
            
            m_model           = IsmApi.ReadRepository(filePath, null, null, null);
            // The path is set only after ReadRepository returns, so if the read fails the state
            // stays closed.
            m_repositoryPath  = filePath;
        }

        public void ReadFsr(string fsrPath) {
            if (HasModel && HasChanges) {
                throw new ErrorMessageException("The current model must be saved or closed before opening a new one.");
            }

            Close();

            // No repository path is set here. Update then needs an explicit path, and
            // LiteralUpdateRepository throws until SaveAs sets a path.
            m_model = IsmApi.ReadFsr(fsrPath);
        }

        public void New() {

            if ( HasModel && HasChanges ) {
                throw new ErrorMessageException("The current model must be saved or closed before creating a new one.");
            }
            Close();
            m_model = IsmApi.CreateModel();
        }

        public void Update(string filePath) {
            if (!HasModel) {
                throw new ErrorMessageException("There is no model to update a repository with.");
            }

            // An explicit filePath takes priority. Update(null) after Open("a.ism") writes to
            // a.ism, while Update("b.ism") writes to b.ism.
            if (!HasRepository && filePath == null) {
                throw new ErrorMessageException("The model is not associated with a repository.");
            }

            string path = filePath ?? m_repositoryPath;
            // m_repositoryPath is not changed to filePath; SaveAs is the method that relinks the
            // path.
            IsmApi.UpdateRepository(path, m_model, null, null, null, "IsmEditor");
            m_changeCount = 0;
        }

        public void LiteralUpdateRepository(IsmChangeMagnitude changeMagnitude, string logMessage) {
            if (!HasModel) {
                throw new ErrorMessageException("There is no model to save.");
            }

            if (!HasRepository) {
                throw new ErrorMessageException("The model is not associated with a repository.");
            }
            // m_changeCount is not reset here, so HasChanges keeps reporting any earlier changes.
            IsmApi.LiteralUpdateRepository(m_repositoryPath, m_model, changeMagnitude, logMessage);
        }

        // We can even move or rename the file as well as saving changes to it.
        public void SaveAs(string filePath) {
            if (!HasModel) {
                throw new ErrorMessageException("There is no model to save.");
            }

            // File.Delete does nothing when the file is absent, so only an existing repository at
            // filePath is removed.
            File.Delete(filePath);      // Make sure there is not an existing repository
            IsmApi.CreateRepository(filePath, m_model, "Initial Creation");
            m_repositoryPath = filePath;
            m_changeCount = 0;
        }

        public void WriteFsr(string fsrPath) {
            if (!HasModel) {
                throw new ErrorMessageException("There is no model to save.");
            }

            // Any file or directory already at fsrPath is removed before writing.
            Utilities.RemoveFileIfExists(fsrPath);
            Utilities.RemoveDirectoryIfExists(fsrPath);
            IsmApi.WriteFsr(m_model, fsrPath);
        }

        public void ExportIfc(string ifcPath) {
            if (!HasModel) {
                throw new ErrorMessageException("There is no model to save.");
            }

            Utilities.RemoveFileIfExists(ifcPath);
            Utilities.RemoveDirectoryIfExists(ifcPath);
            IsmApi.WriteIfc(m_model, ifcPath);
        }

        /// <summary>
        /// Counts objects for each IsmType name. For example, three objects of type A and one of
        /// type B give {A: 3, B: 1}. With no model it returns an empty map instead of throwing.
        /// </summary>
        public Dictionary<string, int> ClassesInModel() {
            var map = new Dictionary<string, int>();
            if ( !HasModel )
                return map;

            var objects = m_model.GetObjects();
            foreach (var ismObject in objects) {
                var name = ismObject.IsmType.ToString();
                if (map.ContainsKey(name)) {
                    var count = map[name];
                    map[name] = count + 1; 
                } else {
                    map[name] = 1;
                }
            }

            return map;
        }

        /// <summary>
        /// Unlike ClassesInModel and CustomPropertiesOfType, this throws when no model is loaded.
        /// </summary>
        public IList<IIsmObject> ObjectsOfType(IsmObjectType ismType) {
            if (!HasModel) {
                throw new System.Exception("No model to get objects from.");
            }
            return m_model.GetObjects(ismType);
        }

        /// <summary>
        /// Regular properties are listed first, then custom ones. The custom part is empty when no
        /// model is loaded.
        /// </summary>
        public IList<IIsmPropertyInfo> PropertiesOfType(IsmObjectType ismType) {
            var regular = RegularPropertiesOfType(ismType);
            var custom = CustomPropertiesOfType(ismType);
            var combined = new List<IIsmPropertyInfo>();
            combined.AddRange(regular);
            combined.AddRange(custom);
            return combined;
        }

        public IList<IIsmPropertyInfo> RegularPropertiesOfType(IsmObjectType ismType) {
            return IsmApi.GetPropertyInfoForType(ismType);
        }

        public IList<IIsmPropertyInfo> CustomPropertiesOfType(IsmObjectType ismType) {
            if (!HasModel) {
                return new  List<IIsmPropertyInfo>();
            }
            var ismObjects = ObjectsOfType(ismType);
            var map = new Dictionary<string, IIsmPropertyInfo>();
            foreach (var ismObject in ismObjects) {
                var customProps = ismObject.DefinedCustomProperties();
                foreach (var customProp in customProps) {
                    // The property key is the custom name with a "*" prefix. Only the first object
                    // that defines a name supplies its property info, so a name shared by several
                    // objects appears once.
                    string name = "*" + customProp;
                    if ( ! map.ContainsKey(name) ) {
                        var propInfo = ismObject.GetPropertyInfo(name);
                        map[name] = propInfo;
                    }
                }
            }

            return new List<IIsmPropertyInfo>(map.Values);
        }
        
        public IList<string> SupportedProperties(IIsmObject ismObject) {
            return ismObject.SupportedProperties();
        }

        /// <summary>
        /// Requires a loaded model. Each call counts as one change.
        /// </summary>
        public void DeleteObject(IIsmObject ismObject) {
            m_model.RemoveObject(ismObject);
            m_changeCount++;
        }

        /// <summary>
        /// The new object is created with a null second argument. It counts as one change, and the
        /// object is returned to the caller.
        /// </summary>
        public IIsmObject AddObject(IsmObjectType ismType) {
            var ismObject = m_model.AddObject(ismType, null);
            m_changeCount++;
            return ismObject;
        }

    }
}
