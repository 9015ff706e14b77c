using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Bentley.QueryWindowsInstaller
    {
    /// <summary>
    /// Wraps one database handle. Dispose, Close and the finalizer all release it, and once the
    /// handle is null further calls do nothing.
    /// </summary>
    public class MsiDatabase : IDisposable
        {
        private MsiHandle _msiHandle;

        /*-----------------------------------------------------------------------------**//**
        * Get Whether this is a valid msi database
        * @bsimethod
        +---------------+---------------+---------------+---------------+---------------+------*/
        public bool IsValidDatabase
            {
            get { return null != _msiHandle; }
            }

        /// <summary>
        /// Opne the msi file. Should call IsValidDatabase to check if the object is valid
        /// </summary>
        /// <param name="filePath">Path to .msi file</param>
        /// <param name="openMode">Open with Read Only as default</param>
        public MsiDatabase (string filePath, MsiDatbaseMode openMode = MsiDatbaseMode.MSIDBOPENREADONLY)
            {
            // A missing file or a failed open leaves the handle null instead of throwing. Every
            // query method then returns null or an empty value.
            if ( !File.Exists (filePath))
                return;

            uint msiHandle = 0;
            // The mode is passed as a pointer because the native persist argument also accepts
            // these predefined mode constants in place of a path.
            int status = MsiInterop.MsiOpenDatabase (filePath, (IntPtr)(int)openMode, out msiHandle);

            if ( status == 0 )
                {
                MsiHandle hdb = new MsiHandle (msiHandle);

                if (hdb.IsValidHandle)
                    {
                    this._msiHandle = hdb;
                    }
                }
            }

        public void Close()
            {
            if (null != _msiHandle)
                {
                _msiHandle.Close();
                _msiHandle = null;
                }
            }

        ~MsiDatabase()
            {
            Close();
            }

        /// <summary>
        /// Open and Execute the given query. Returns null if an error occurred during opening or execution.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public MsiHandle OpenExecuteView (string query)
            {
            MsiHandle view = OpenView (query);

            if (Execute (view))
                return view;

            return null;
            }

        public MsiHandle OpenView (string query)
            {
            if (!IsValidDatabase)
                return null;

            uint viewHandle = 0;

            int status = MsiInterop.MsiDatabaseOpenView (_msiHandle.Handle, query, out viewHandle);

            if (status == 0)
                {
                MsiHandle hview = new MsiHandle (viewHandle);

                if (hview.IsValidHandle)
                    {
                    return hview;
                    }
                }

            return null;
            }

        /// <summary>
        /// Execute the view with no parameters and null record handle. Returns true if execution was successful, false otherwise.
        /// </summary>
        /// <param name="viewHandle"></param>
        /// <returns></returns>
        public bool Execute (MsiHandle viewHandle)
            {
            // A null view, for example one from a failed OpenView, is reported as a failed
            // execution.
            if (viewHandle == null)
                return false;

            // 0 means no error
            int status = MsiInterop.MsiViewExecute (viewHandle.Handle, 0);

            return status == 0;
            }

        public string GetProperty (string propertyName)
            {
            if (!IsValidDatabase)
                return string.Empty;

            // Property names never contain quotes; refuse anything that would alter the query
            if (null != propertyName && propertyName.IndexOf ('\'') >= 0)
                return string.Empty;

            // Only the first matching row is read. A property stored with an empty value comes
            // back as null from GetString.
            MsiHandle view = OpenExecuteView (string.Format ("SELECT `Value` From `Property` WHERE `Property`='{0}'", propertyName));

            if (null != view)
                {
                MsiRecord record = Fetch (view);

                if (null != record)
                    {
                    string value = record.GetString (1);
                    record.Close ();
                    view.Close ();
                    return value;
                    }

                view.Close ();
                }

            return string.Empty;
            }

        /// <summary>
        /// Retrieve the ProductCode of the .msi file
        /// e.g. {B974CC2F-DD7F-4E6D-BAA5-F6C2CF51335F}
        /// </summary>
        /// <returns></returns>
        public string GetProductCode()
            {
            return GetProperty ("ProductCode");
            }

        /// <summary>
        /// Retrieve the UpgradeCode of the .msi file
        /// e.g {F25282C6-C7F6-3BC3-8FA9-0BF41969BCF9}
        /// </summary>
        /// <returns></returns>
        public string GetUpgradeCode ()
            {
            return GetProperty ("UpgradeCode");
            }

        /// <summary>
        /// Retrieve the ProductVersion of the .msi file
        /// e.g. 8.11.8.14
        /// </summary>
        /// <returns></returns>
        public string ProductVersion()
            {
            return GetProperty ("ProductVersion");
            }

        /// <summary>
        /// Retrieve the Language of the .msi file
        /// e.g. 1033
        /// </summary>
        /// <returns></returns>
        public uint GetLanguage()
            {
            // For example, "1033" gives 1033; an unset, empty or non-numeric property gives 0.
            string language = GetProperty ("ProductLanguage");
            try
                {
                uint result =  Convert.ToUInt32 (language);
                return result;
                }
            catch
                {
                return 0;
                }
            }

        /*-----------------------------------------------------------------------------**//**
        * Fetch a record from a view. Returns NULL if there are no more records in the view.
        * @bsimethod
        +---------------+---------------+---------------+---------------+---------------+------*/
        public MsiRecord Fetch (MsiHandle viewHandle)
            {
            if (null == viewHandle)
                return null;

            if (!viewHandle.IsValidHandle)
                return null;

            uint recordHandle = 0;

            // A nonzero status covers both the end of the rows and real errors, so a null result
            // cannot tell them apart.
            int status = MsiInterop.MsiViewFetch (viewHandle.Handle, out recordHandle);

            if (status == 0)
                {
                MsiRecord record = new MsiRecord (recordHandle);

                if (record.IsValidHandle)
                    return record;
                }

            return null;
            }

        public void Dispose()
            {
            Close();
            }
        }
    }
