/*
 * Backs a ribbon backstage page that starts new design files from seed files in the active work
 * set. Choosing a seed through SelectedFile creates a file at once. FileNewCommand instead passes
 * the first existing seed folder to FileDialogFilter.OpenFile and uses the returned path. Both
 * routes end in CreateFile, which builds a DgnDocumentMoniker, closes the backstage through the
 * action provider and asks the start screen core to open a file from that seed. WorkSet is built
 * lazily from the active work set.
 */
using System;
using System.Linq;
using Bentley.Internal.MstnPlatformNET;
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

using System.IO;
using System.Windows.Input;
using Bentley.UI.Mvvm;
using WorkSpaceManager = Bentley.MstnPlatformNET.Internal.WorkSpaceManager;

namespace Bentley.RibbonView.ViewModels
    {
    internal class NewFileViewModel : ViewModelBase
        {
        private IRibbonActionProvider m_actionProvider;
        private ICommand m_fileNewBrowseCommand;
        private WorkSetViewModel _workset;
        private FileViewModel _selectedFile;

        public NewFileViewModel (IRibbonActionProvider actionProvider)
            {
            m_actionProvider = actionProvider;
            }

        public WorkSetViewModel WorkSet
            {
            get
                {
                // Once Update sets the field to null, the next read rebuilds it from whatever work
                // set is active at that moment.
                if (_workset == null)
                    _workset = new WorkSetViewModel (WorkSpaceManager.ActiveWorkSet);
                return _workset;
                }
            set
                {
                _workset = value;
                OnPropertyChanged(() => WorkSet);
                }
            }

        public FileViewModel SelectedFile
            {
            get
                {
                return _selectedFile;
                }
            set
                {
                if (_selectedFile != value)
                    {
                    _selectedFile = value;
                    OnPropertyChanged(() => SelectedFile);
                    }

                // This runs on every assignment, even when the value is unchanged, so picking the
                // same seed again still starts another new file; a null value does nothing.
                ExecuteFileNewCommand (_selectedFile);
                }
            }

        public void Update()
            {
            WorkSet = null;
            }

        public ICommand FileNewCommand
            {
            get
                {
                if (m_fileNewBrowseCommand == null)
                    m_fileNewBrowseCommand = new RelayCommand(() => ExecuteFileNewBrowseCommand());
                return m_fileNewBrowseCommand;
                }
            }

        private void ExecuteFileNewBrowseCommand()
            {
            if (WorkSet == null)
                return;

            string fileName = FileDialogFilter.OpenFile (GetFirstSeedPath (WorkSet.SeedPath));

            if (fileName == null)
                return;

            CreateFile (fileName);
            }

        private void ExecuteFileNewCommand(FileViewModel seedFile)
            {
            if (seedFile == null)
                return;

            CreateFile (seedFile.FileInfo.Moniker);
            }

        /// <summary>
        /// Create a new design file from seed file.
        /// </summary>
        /// <param name="fullname">The full path of the seed file.</param>
        public void CreateFile (string fullname)
            {
            string filename = Path.GetFileName (fullname);
            string folder = Path.GetDirectoryName (fullname);
            // The folder is made to end with a separator before the moniker is built, so
            // "C:\Seeds" becomes "C:\Seeds\" and "C:\Seeds\" stays as it is.
            string path = AppendSeparator (folder);

            DgnDocumentMoniker moniker = DgnDocumentMoniker.CreateFromFileName (filename, path);

            CreateFile (moniker);
            }

        /// <summary>
        /// Create a new design file from seed file.
        /// </summary>
        /// <param name="moniker">The moniker of the seed file.</param>
        public void CreateFile (DgnDocumentMoniker moniker)
            {
            // The backstage is closed first, even when the moniker is null and no file is opened.
            m_actionProvider.CloseBackstage();

            if (moniker != null)
                StartScreenCore.GetCore().OpenFileFromSeed (moniker);
            }

        /// <summary>
        /// Only a single trailing separator character is checked, so a path ending in the other
        /// slash style still gets one appended.
        /// </summary>
        private static string AppendSeparator (string path)
            {
            string separator = new string (Path.DirectorySeparatorChar, 1);
            return path.EndsWith (separator) ? path : path + separator;
            }

        /// <summary>
        /// Gets the first seed path.
        /// </summary>
        /// <param name="seedPath">The use seed path.</param>
        /// <returns>The first seedPath</returns>
        private string GetFirstSeedPath (string seedPath)
            {
            string firstSeedPath = seedPath;
            if (!string.IsNullOrWhiteSpace(firstSeedPath))
                {
                // The seed path may list several folders separated by semicolons, so "C:\A;C:\B"
                // yields "C:\A", while a single entry is kept whole.
                string[] paths = firstSeedPath.Split (';');
                if (paths.Length > 1)
                    firstSeedPath = paths[0];
                }

            // A missing folder, or a null or blank seed path, becomes an empty string because
            // Directory.Exists returns false for these.
            if (!System.IO.Directory.Exists (firstSeedPath))
                firstSeedPath = string.Empty;

            return firstSeedPath;
            }        
        }
    }
