using Bentley.Update.Client;

namespace Bentley.Update.Data.DatabaseSchema
{
    /// <summary>
    /// The stored state of one update package (table PackageSetting). Every change is reported
    /// through the entity's PropertyChanged, on which the database writes the row.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName = "Bentley.Upate.DB", Name = "PackageSetting")]
    [global::System.Serializable()]
    public class PackageSetting : global::System.Data.Objects.DataClasses.EntityObject, IPackageSetting
    {
        public static PackageSetting CreatePackageSetting(string packageId)
        {
            return new PackageSetting { _PackageId = packageId, _IsNew = true };
        }

        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        public string PackageId
        {
            get { return _PackageId; }
        }
        private string _PackageId;

        public bool IsNew
        {
            get { return _IsNew; }
            set { Set(ref _IsNew, value, "IsNew"); }
        }
        private bool _IsNew;

        public int State
        {
            get { return _State; }
            set { Set(ref _State, value, "State"); }
        }
        private int _State;

        public int RequestedState
        {
            get { return _RequestedState; }
            set { Set(ref _RequestedState, value, "RequestedState"); }
        }
        private int _RequestedState;

        public int ErrorCode
        {
            get { return _ErrorCode; }
            set { Set(ref _ErrorCode, value, "ErrorCode"); }
        }
        private int _ErrorCode;

        public string LogFilePath
        {
            get { return _LogFilePath; }
            set { Set(ref _LogFilePath, value, "LogFilePath"); }
        }
        private string _LogFilePath;

        public string LocalPath
        {
            get { return _LocalPath; }
            set { Set(ref _LocalPath, value, "LocalPath"); }
        }
        private string _LocalPath;

        public string DownloadJobName
        {
            get { return _DownloadJobName; }
            set { Set(ref _DownloadJobName, value, "DownloadJobName"); }
        }
        private string _DownloadJobName;

        private void Set<T>(ref T field, T value, string property)
        {
            ReportPropertyChanging(property);
            field = value;
            ReportPropertyChanged(property);
        }

        /// <summary>Fills the entity from a row, reporting no change.</summary>
        internal void Load(bool isNew, int state, int requestedState, int errorCode, string logFilePath, string localPath, string downloadJobName)
        {
            _IsNew = isNew;
            _State = state;
            _RequestedState = requestedState;
            _ErrorCode = errorCode;
            _LogFilePath = logFilePath;
            _LocalPath = localPath;
            _DownloadJobName = downloadJobName;
        }
    }
}
