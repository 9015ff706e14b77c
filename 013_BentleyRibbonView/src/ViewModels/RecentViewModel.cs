/*
 * Backs a recent-files start screen by exposing the active work set, a display mode and three
 * commands, and sends each open request down one path. Selecting a file, the open and read-only
 * commands, and the browse dialog all end in InternalOpenFile, which closes the backstage through
 * the injected action provider and then asks the start screen core to open the moniker. The work
 * set view model is built lazily from the workspace manager's active work set and cached until
 * Update clears it. Each command is also created once, on first access, and reused.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Bentley.DgnPlatformNET;
using Bentley.Internal.MstnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.RibbonView.Properties;
using Bentley.UI.Mvvm;
using MstnInternal = Bentley.Internal.MstnPlatformNET;
using StartScreenCore = Bentley.Internal.MstnPlatformNET.StartScreenCore;

namespace Bentley.RibbonView.ViewModels
{
    public class RecentViewModel : ViewModelBase
    {
        #region fields
        /// <summary>
        /// Used only to close the backstage before a document is opened.
        /// </summary>
        private readonly IRibbonActionProvider m_actionProvider;

        private ICommand m_fileBrowseCommand;
        private RelayCommand<FileViewModel> _openReadonlyCommand;
        private RelayCommand<FileViewModel> _openCommand;
        private FileDisplayMode _displayMode;
        private WorkSetViewModel _WorkSet;

        private FileViewModel _selectedFile;

        #endregion

        #region constructor
        internal RecentViewModel(IRibbonActionProvider actionProvider)
        {
            m_actionProvider = actionProvider;
        }
        #endregion

        #region properties
        public FileDisplayMode FileDisplayMode
        {
            get { return _displayMode; }
            set
            {
                _displayMode = value;
                OnPropertyChanged(() => FileDisplayMode);
            }
        }

        /// <summary>
        /// Clearing the cache raises a WorkSet change, so bindings re-read the getter and receive a
        /// view model built from whichever work set is active at that moment.
        /// </summary>
        public void Update()
        {
            WorkSet = null;
        }

        public WorkSetViewModel WorkSet
        {
            get
            {
                // Lazily rebuilt whenever the cached value is null, so the getter hands out a new
                // instance after Update or after WorkSet is set to null.
                if (_WorkSet == null)
                {
                    _WorkSet = new MstnPlatformNET.Ribbon.ViewModels.WorkSetViewModel(Bentley.MstnPlatformNET.Internal.WorkSpaceManager.ActiveWorkSet);
                }
                return _WorkSet;
            }
            set
            {
                _WorkSet = value;
                OnPropertyChanged(() => WorkSet);
            }
        }

        public FileViewModel SelectedFile
        {
            get { return _selectedFile; }
            set
            {
                // Reassigning the same file does nothing; any other assignment raises the change
                // and opens the file read-write at once, while a null assignment reaches OpenFile
                // and returns there.
                if (_selectedFile != value)
                {
                    _selectedFile = value;
                    OnPropertyChanged(() => SelectedFile);
                    OpenFile(_selectedFile, false);
                }
            }
        }
        #endregion

        #region commands
        public ICommand FileBrowseCommand
        {
            get
            {
                if (m_fileBrowseCommand == null)
                {
                    m_fileBrowseCommand = new RelayCommand(() => ExecuteFileBrowseCommand());

                }
                return m_fileBrowseCommand;
            }
        }

        public ICommand OpenCommand
        {
            get
            {
                if (_openCommand == null)
                {
                    _openCommand = new RelayCommand<FileViewModel>(param => OpenFile(param, false));
                }

                return _openCommand;
            }
        }

        public ICommand OpenReadonlyCommand
        {
            get
            {
                if (_openReadonlyCommand == null)
                {
                    _openReadonlyCommand = new RelayCommand<FileViewModel>(param => OpenFile(param, true));
                }

                return _openReadonlyCommand;
            }
        }

        private void ExecuteFileBrowseCommand()
        {
            if (WorkSet == null)
            {
                return;
            }

            // Passed by ref so the dialog can report the read-only choice the user made.
            bool openReadOnly = false;
            DgnDocumentMoniker moniker = FileDialogFilter.OpenDgnFileDialog(WorkSet.DefaultPath, ref openReadOnly, WorkSet.Name,
                true, WorkSet.WorkSpaceName);
            // A null moniker ends the browse without opening anything; a chosen file opens with a
            // null model name.
            if (moniker == null)
                return;

            InternalOpenFile(moniker, null, openReadOnly);
        }


        private void OpenFile(FileViewModel file, bool openAsReadOnly)
        {
            if (file == null)
                return;

            // If the file is local
            if (!file.FileInfo.IsRemote && !File.Exists(file.FileInfo.FullName))
            {
                // A missing local file shows the not-found message, titled with the product name,
                // and nothing is opened; remote files skip this disk check.
                string msg = String.Format(Resources.StartScreen_FileNotFound, file.FileInfo.FullName);
                MessageBox.Show(msg, Bentley.PowerPlatform.Resx.ProductNames_TitleBarName);
                return;
            }

            string modelName = null;
            // A model name is passed only when the last active model exists and its Id differs
            // from the stored LastActiveModelId; otherwise null is passed.
            if (file.LastActiveModel != null && file.LastActiveModel.Id != file.LastActiveModelId)
            {
                modelName = file.LastActiveModel.Name;
            }

            InternalOpenFile(file.FileInfo.Moniker, modelName, openAsReadOnly);
        }

        private void InternalOpenFile(DgnDocumentMoniker moniker, string modelName, bool openAsReadOnly)
        {
            // The backstage is closed first, then the core opens the moniker with the optional
            // model name and read-only flag.
            m_actionProvider.CloseBackstage();
            StartScreenCore.GetCore().OpenMonikerAndModel(moniker, modelName, openAsReadOnly);
        }

        #endregion

        #region private helper

        /// <summary>
        /// Adds one directory separator only when it is missing, so "C:\Data" becomes "C:\Data\" on
        /// Windows and "C:\Data\" is returned unchanged.
        /// </summary>
        private static string AppendSeparator(string path)
        {
            string sep = new String(Path.DirectorySeparatorChar, 1);
            if (!path.EndsWith(sep))
            {
                return path + sep;
            }
            return path;
        }

        #endregion
    }
}
