/*
 * Runs the ribbon window of a CAM piece viewer and editor. Ribbon clicks are dispatched by tool
 * key to the embedded container and its CamControl. Ribbon states are kept in step with the loaded
 * PieceView in both directions, and mUpdatingRibbonFromPiece and mToolChanging stop the two
 * directions from feeding each other. The constructor checks a time-limited license key; on
 * failure only LimitedVersionTools stay usable. Batch argument sets are parsed into BatchProcessor
 * objects at construction and run when the form is first shown. Saving picks a CAM, DSTV or .fnc
 * writer from the piece mode and the save dialog's filter index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using TALLENEX.Shared.Controls;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Controls.Forms;
using System.Reflection;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Shared.Graphics3D;
using TALLENEX.Shared.Utility;
using TALLENEX.CamDstv;
using TALLENEX.Applications.Cam.BatchProcessing;

namespace TALLENEX.Applications.Cam.Forms
{
    /// <summary>
    /// mToolbarsManager, mStatusBar and the dock areas are not declared in this non-partial class,
    /// so they come from BaseRibbonForm; this class fills them in. The private constructor is
    /// reached only through the public one, so the ribbon, event wiring and Initialize are all in
    /// place before the license check runs.
    /// </summary>
    public class CamForm : BaseRibbonForm, ICamViewerInterface
    {
        #region Private Members

        /// <summary>
        /// Chooses which tool the AddHole button installs: true selects HoleEditTool, false selects
        /// AddHoleTool. CamControl_UserToolChanged maps both back to the AddHole button, so the
        /// ribbon behaves the same either way.
        /// </summary>
        public static readonly bool UseNewHoleEditTool = true;

        /// <summary>
        /// Tool keys that Initialize disables until a piece is loaded. CamControl_CamFileChanged
        /// re-enables them, but in the limited version only those also listed in
        /// LimitedVersionTools. SaveFile and SaveFileAs are not in that list, so they stay off
        /// there.
        /// </summary>
        private static readonly List<string> StartUpDisabledTools = new List<string>()
        {
            CamForm.CommandStrings.Print,
            CamForm.CommandStrings.QuickPrint,
            CamForm.CommandStrings.PrintPreview,
            CamForm.CommandStrings.SaveFile,
            CamForm.CommandStrings.SaveFileAs,
            CamForm.CommandStrings.Undo,
            CamForm.CommandStrings.Redo,
        };

        /// <summary>
        /// Whitelist of tool keys that remain usable when the license check fails. CheckLicense
        /// disables every other tool, and ToolValidForVersion and CamControl_CamFileChanged consult
        /// this list before enabling anything. Loading, printing, view navigation, snapping,
        /// measuring, display and options tools are listed; editing, saving, undo and
        /// piece-transform tools are not.
        /// </summary>
        private static readonly List<string> LimitedVersionTools = new List<string>()
        {
            CamForm.CommandStrings.Print,
            CamForm.CommandStrings.QuickPrint,
            CamForm.CommandStrings.PrintPreview,
            CamForm.CommandStrings.FitView,
            CamForm.CommandStrings.Pan,
            CamForm.CommandStrings.Zoom,
            CamForm.CommandStrings.WindowZoom,
            CamForm.CommandStrings.Imperial,
            CamForm.CommandStrings.DisplayLimits,
            CamForm.CommandStrings.DisplaySectionLines,
            CamForm.CommandStrings.DisplayAllFaces,
            CamForm.CommandStrings.FirstAngleProjection,
            CamForm.CommandStrings.LoadFile,
            CamForm.CommandStrings.Denominator,
            CamForm.CommandStrings.DesiredLengthContainer,
            CamForm.CommandStrings.MeasureTool,
            CamForm.CommandStrings.SnapVertex,
            CamForm.CommandStrings.SnapEdgeIntersection,
            CamForm.CommandStrings.SnapEdgePerpendicular,
            CamForm.CommandStrings.SnapEdge,
            CamForm.CommandStrings.SnapMidPoint,
            CamForm.CommandStrings.SnapAlongAxes,
            CamForm.CommandStrings.SnapReference,
            CamForm.CommandStrings.SnapEnd,
            CamForm.CommandStrings.SnapHole,
            CamForm.CommandStrings.Rotate,
            CamForm.CommandStrings.Options,
            CamForm.CommandStrings.Baseline,
        };

        /// <summary>
        /// True while UpdatedRibbonStatesFromControl writes piece values into the ribbon. The
        /// trackbar, Length and EdgeLimit change handlers return early while it is set, so those
        /// writes are not fed back into the PieceView.
        /// </summary>
        private bool mUpdatingRibbonFromPiece = false;

        // Flag to register whether the ribbon checked state has been toggled programatically.
        private bool mToolChanging = false;

        /// <summary>
        /// Set by CheckLicense when the key is rejected and never reset afterwards. Every path that
        /// re-enables tools checks it, and UpdateRotationEnableStates skips its work entirely while
        /// it is true.
        /// </summary>
        private bool mLimitedVersion;

        /// <summary>
        /// Becomes true if any batch set asked for showresults=true. It is applied once, after all
        /// processors have run, so one set asking is enough to show the combined log of every set.
        /// </summary>
        private bool mShowResultsOfBatch = false;

        /// <summary>
        /// Becomes true if any accepted batch set asked for exitapp=true. The application then
        /// exits after all sets run and after the results dialog, if shown, is closed.
        /// </summary>
        private bool mExitApplicationAfterBatch = false;

        /// <summary>
        /// HTML log filled by BatchProcessor_MessageLogged from every processor's messages, with
        /// each line ended by "&lt;br/&gt;". It is shown in BatchResultsForm when
        /// mShowResultsOfBatch is set.
        /// </summary>
        private string mBatchResults = string.Empty;

        /// <summary>
        /// Parallel lists indexed by batch set: entry i of this list, mBatchProcessorSourceFiles
        /// and mBatchProcessorFeniceMachineParameterFiles belong together.
        /// RunCommandLineBatchProcessors reads all three by the same index, so they must only ever
        /// be appended together.
        /// </summary>
        private List<BatchProcessor> mCommandLineBatchProcessors = new List<BatchProcessor>();
        private List<List<string>> mBatchProcessorSourceFiles = new List<List<string>>();
        /// <summary>
        /// For each set, one machine-parameter file path per source file. The same path is repeated
        /// for every file in the set; it is an empty string when the set had no fncparams argument.
        /// </summary>
        private List<List<string>> mBatchProcessorFeniceMachineParameterFiles = new List<List<string>>();

        private IContainer components;

        /// <summary>
        /// Holds the 2D CamControl, the 3D view, the holes grid and the properties panel that the
        /// ribbon commands drive. Nearly every method here reaches the loaded piece through
        /// mCamContainerControl.CamControl.PieceView.
        /// </summary>
        private CamContainerControl mCamContainerControl;

        #endregion // Private Members

        #region Main Form Controls

        /// <summary>
        /// Slider shown in the DesiredLengthContainer popup; InitializeComponent links it by
        /// ControlName and sets MaxValue to 100. Its position divided by MaxValue is the fraction
        /// of the piece length to display.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraTrackBar mDesiredLengthTrackBar;

        #region CamForm()

        /// <summary>
        /// InitializeComponent must run first because everything after it looks tools up by key.
        /// The CamControl events are subscribed before the first SelectUserTool, so any
        /// UserToolChanged that call raises already reaches CamControl_UserToolChanged. Initialize
        /// then disables the tools that need a loaded file.
        /// </summary>
        private CamForm()
        {
            InitializeComponent();

            mToolbarsManager.DrawFilter = new ApplicationMenuButtonFilter(StruCadImages.STRUCNCROUND48);
            this.Text = CamViewerStrings.StruCNCApplicationCaption;

            mCamContainerControl.CamControl.CamFileChanged += this.CamControl_CamFileChanged;
            mCamContainerControl.CamControl.UserToolChanged += this.CamControl_UserToolChanged;
            mCamContainerControl.CamControl.UndoStateChanged += this.CamControl_UndoStateChanged;
            mCamContainerControl.CamControl.FeatureDeleted += this.CamControl_FeatureDeleted;
            mCamContainerControl.CamControl.SelectUserTool(new SelectionTool());

            Initialize();
        }

        #endregion // CamForm()

        #region CamForm(string licenseKey)

        /// <summary>
        /// licenseKey can be overridden by a -license switch on the process command line (see
        /// CheckLicense). batchArguments holds one list of key=value strings per batch set; null
        /// skips batch setup. The processors built here only run later, in CamForm_Shown.
        /// </summary>
        public CamForm(String licenseKey, List<List<String>> batchArguments)
            : this()
        {
            // The license is checked after Initialize has disabled the start-up tools.
            // CheckLicense can then disable the rest, and the per-file re-enabling still respects
            // mLimitedVersion.
            CheckLicense(licenseKey);

            if (batchArguments != null)
            {
                CreateBatchProcessorsFromCommandLineArgs(batchArguments);
            }
        }

        #endregion // CamForm(string licenseKey)

        #region Public properties

        public bool ViewOnlyMode
        {
            get
            {
                return mCamContainerControl.ViewOnlyMode;
            }
            set
            {
                mCamContainerControl.ViewOnlyMode = value;
            }
        }

        public bool LimitedVersion
        {
            get
            {
                return mLimitedVersion;
            }
        }

        public bool HasCamFileLoaded
        {
            get
            {
                return mCamContainerControl.CamControl.PieceView != null;
            }
        }

        internal bool Is3DViewActive
        {
            get
            {
                return mCamContainerControl.Is3DViewActive;
            }
        }

        #endregion // Public properties

        #region Public events

        public event EventHandler OptionsRequested;

        #endregion // Public events

        #region Initialize()

        /// <summary>
        /// Fills the denominator list before attaching the value-change handlers. Because of that
        /// order, the initial value of 16 does not run DenominatorCombo_ToolValueChanged. The
        /// Length, EdgeLimit and ScribeShape gallery handlers are attached here as well.
        /// </summary>
        private void Initialize()
        {
            PopulateImperialPrecision();

            mContextTabCaption = CamViewerStrings.CamViewerApplicationCaption;

            ((ComboBoxTool)mToolbarsManager.Tools[CommandStrings.Denominator]).ToolValueChanged += new ToolEventHandler(DenominatorCombo_ToolValueChanged);
            ((TextBoxTool)mToolbarsManager.Tools[CommandStrings.Length]).ToolValueChanged += new ToolEventHandler(LengthTextBox_ToolValueChanged);
            ((TextBoxTool)mToolbarsManager.Tools[CommandStrings.EdgeLimit]).ToolValueChanged += new ToolEventHandler(EdgeLimit_ToolValueChanged);

            ((PopupGalleryTool)mToolbarsManager.Tools[CommandStrings.ScribeShape]).GalleryToolItemClick += CamForm_GalleryToolItemClick;

            // Disabled until the first file loads; CamControl_CamFileChanged turns these back on
            // for each loaded file.
            foreach (string toolKey in StartUpDisabledTools)
            {
                mToolbarsManager.Tools[toolKey].SharedProps.Enabled = false;
            }
        }

        #endregion // Initialize()

        #region CreateBatchProcessorsFromCommandLineArgs()

        /// <summary>
        /// Turns each argument set into at most one BatchProcessor. Example: the set in=jobs\*.nc1,
        /// outtype=.cam, select=dimensions, action=extendleft, length=50 yields one PieceDimensions
        /// operation. That operation carries an ExtendLeft action adding 50 to Length, with CAM
        /// output. Unknown keys are ignored.
        /// </summary>
        private void CreateBatchProcessorsFromCommandLineArgs(List<List<String>> batchArguments)
        {
            foreach (List<String> commandLineArgumentSet in batchArguments)
            {
                List<String> sourceFiles = new List<string>();
                // Only the last fncparams value in a set counts. The same path is later copied
                // once per source file.
                String feniceParigMachineParameterFile = "";

                // The default writes each output in its input file's format. An outtype value
                // other than .nc, .nc1, .cam or .fnc leaves this default in place.
                BatchProcessor.FileOutputType outputType = BatchProcessor.FileOutputType.MatchInputFile;

                var operations = new List<BatchOperation>();
                string outputFilenamePrefix = string.Empty;
                string pathPrefix = string.Empty;
                bool showResultsOfBatch = false;
                bool exitApplicationAfterBatch = false;

                BatchOperation currentOperation = null;
                BatchAction currentAction = null;

                foreach (string argument in commandLineArgumentSet)
                {
                    char[] splitChar = { '=' };
                    // Splits on every '=', so a=b=c gives three parts and is skipped by the Count
                    // check. An argument with no '=' is skipped the same way.
                    List<String> command = new List<String>(argument.Split(splitChar));

                    if (command.Count == 2)
                    {
                        String parameter = command[0];
                        String value = command[1];

                        // Runs for every key=value pair but only reacts to select, action and
                        // length. The if/else chain below handles the remaining keys
                        // independently.
                        HandleBatchOperationParameters(parameter, value, ref operations, ref currentOperation, ref currentAction);

                        if (parameter == BatchParameter_FileIn)
                        {
                            // Handle input files

                            String path = System.IO.Path.GetDirectoryName(value);
                            // The value is a directory plus a wildcard file name: the directory is
                            // searched with the file-name part as the pattern. Several in=
                            // arguments accumulate into one list. The extension test below is an
                            // exact, case-sensitive string comparison, so only lowercase .nc1, .nc
                            // and .cam files are kept.
                            String searchPattern = System.IO.Path.GetFileName(value);

                            // A bare pattern with no directory part gives an empty path, which
                            // Directory.Exists rejects, so such an in= argument adds nothing.
                            if (System.IO.Directory.Exists(path))
                            {
                                foreach (String file in System.IO.Directory.GetFiles(path, searchPattern))
                                {
                                    String extension = System.IO.Path.GetExtension(file);
                                    if (extension == ".nc1" || extension == ".nc" || extension == ".cam")
                                    {
                                        sourceFiles.Add(file);
                                    }
                                }
                            }
                        }
                        else if (parameter == BatchParameter_FileOutType)
                        {
                            // Handle output type

                            if (value == ".nc" || value == ".nc1")
                            {
                                outputType = BatchProcessor.FileOutputType.DSTV;
                            }
                            else if (value == ".cam")
                            {
                                outputType = BatchProcessor.FileOutputType.CAM;
                            }
                            else if (value == ".fnc")
                            {
                                outputType = BatchProcessor.FileOutputType.FENICE;
                            }
                        }
                        else if (parameter == BatchParameter_FeniceMPFileIn)
                        {
                            // Handle Fenice Machine Parameter file to use during batch processing
                            feniceParigMachineParameterFile = value;
                        }
                        else if (parameter == BatchParameter_FileOutPrefix)
                        {
                            // Handle output filename prefix
                            outputFilenamePrefix = value;
                        }
                        else if (parameter == BatchParameter_PathOutPrefix)
                        {
                            // Handle output path
                            pathPrefix = value;
                        }
                        else if (parameter == BatchParameter_ShowResults)
                        {
                            // Handle whether to show results of batch operation
                            showResultsOfBatch = (value == "true");
                        }
                        else if (parameter == BatchParameter_ExitApp)
                        {
                            exitApplicationAfterBatch = (value == "true");
                        }
                    }
                }

                // Closes the last open operation the same way a following select would, so its
                // pending action is committed too.
                if (currentOperation != null)
                {
                    if (currentAction != null)
                    {
                        currentOperation.Actions.Add(currentAction);
                        currentAction = null;
                    }
                    operations.Add(currentOperation);
                }

                // A set whose in= patterns matched no file is discarded whole, including its
                // operations and its showresults and exitapp flags.
                if (sourceFiles.Count > 0)
                {
                    List<String> feniceParigMachineParameterFiles = new List<string>();
                    for (int i = 0; i < sourceFiles.Count; ++i)
                    {
                        feniceParigMachineParameterFiles.Add(feniceParigMachineParameterFile);
                    }
                    mBatchProcessorFeniceMachineParameterFiles.Add(feniceParigMachineParameterFiles);

                    BatchProcessor newProcessor = new BatchProcessor();
                    // Every processor logs into the shared mBatchResults through the same handler,
                    // so messages from all sets end up in one log, in run order.
                    newProcessor.MessageLogged += new EventHandler<MessageLoggedEventArgs>(BatchProcessor_MessageLogged);
                    newProcessor.BatchOperations = operations;
                    newProcessor.OutputFileType = outputType;
                    newProcessor.OutputFilenamePrefix = outputFilenamePrefix;
                    newProcessor.OutputPath = pathPrefix;
                    mCommandLineBatchProcessors.Add(newProcessor);

                    mBatchProcessorSourceFiles.Add(sourceFiles);

                    // These flags only ever turn on here; no set can switch them back off.
                    if (showResultsOfBatch)
                    {
                        mShowResultsOfBatch = true;
                    }

                    if (exitApplicationAfterBatch)
                    {
                        mExitApplicationAfterBatch = true;
                    }
                }
            }
        }

        /// <summary>
        /// Interprets the select/action/length arguments of a batch set. "select" closes the open
        /// operation, committing its pending action, and starts a new one. "action" commits the
        /// pending action and starts another under the open operation. "length" sets the value of a
        /// pending extend action. Returns true for "select" and "action" only. A value matching no
        /// known feature or action leaves the operation's feature or the action's type at its
        /// default.
        /// </summary>
        private bool HandleBatchOperationParameters(string parameter, string value, ref List<BatchOperation> batchOperations, ref BatchOperation currentOperation, ref BatchAction currentAction)
        {
            bool newSelection = false;
            if (parameter == BatchParameter_Select)
            {
                newSelection = true;

                if (currentOperation != null)
                {
                    if (currentAction != null)
                    {
                        currentOperation.Actions.Add(currentAction);
                        currentAction = null;
                    }

                    batchOperations.Add(currentOperation);
                }

                currentOperation = new BatchOperation();
                // Select values are matched exactly and case-sensitively against the BatchSelect
                // constants.
                if (value == BatchSelect_Dimensions)
                {
                    currentOperation.Feature = FeatureType.PieceDimensions;
                }
                else if (value == BatchSelect_Hole)
                {
                    currentOperation.Feature = FeatureType.Hole;
                }
                else if (value == BatchSelect_Scribe)
                {
                    currentOperation.Feature = FeatureType.Scribe;
                }
            }
            else if (parameter == BatchParameter_Action)
            {
                newSelection = true;

                if (currentOperation != null)
                {
                    if (currentAction != null)
                    {
                        // The previous action is committed here. currentAction is then replaced
                        // with a new instance rather than cleared, so the committed instance is
                        // never added twice.
                        currentOperation.Actions.Add(currentAction);
                    }

                    // An action under an operation that is not piece dimensions is still created,
                    // with its type left at the default.
                    currentAction = new BatchAction();
                    if (currentOperation.Feature == FeatureType.PieceDimensions)
                    {
                        // These are separate if statements, but the three constants are distinct,
                        // so at most one of them applies.
                        if (value == BatchAction_ExtendLeft)
                        {
                            currentAction.ActionType = ActionType.ExtendLeft;
                        }
                        if (value == BatchAction_ExtendRight)
                        {
                            currentAction.ActionType = ActionType.ExtendRight;
                        }
                        if (value == BatchAction_ExtendCentre)
                        {
                            currentAction.ActionType = ActionType.ExtendCentre;
                        }
                    }
                }
            }
            else if (parameter == BatchParameter_Length && currentOperation != null)
            {
                if (currentAction != null && (currentAction.ActionType == ActionType.ExtendLeft || currentAction.ActionType == ActionType.ExtendRight || currentAction.ActionType == ActionType.ExtendCentre))
                {
                    double number = 0;
                    // double.TryParse uses the current culture and sets number to 0 on failure, so
                    // an unparsable length makes the action add 0.
                    double.TryParse(value, out number);
                    // A second length for the same action overwrites Value rather than adding to
                    // it.
                    currentAction.Parameter = ExtendLengthParameters.Length;
                    currentAction.Operation = ActionOperation.Add;
                    currentAction.Value = number;
                }
            }

            return newSelection;
        }

        /// <summary>
        /// Called from CamForm_Shown, so the form is already visible while the batches run on the
        /// UI thread. The list is cleared afterwards, which makes a second call do nothing. If
        /// requested, the combined log is then shown modally, and Application.Exit runs after that
        /// dialog closes.
        /// </summary>
        private void RunCommandLineBatchProcessors()
        {
            if (mCommandLineBatchProcessors.Count > 0)
            {
                for (int processorIndex = 0; processorIndex < mCommandLineBatchProcessors.Count; ++processorIndex)
                {
                    BatchProcessor currentProcesssor = mCommandLineBatchProcessors[processorIndex];

                    List<String> currentFilelist = mBatchProcessorSourceFiles[processorIndex];

                    List<String> feniceMachineParameterFiles = mBatchProcessorFeniceMachineParameterFiles[processorIndex];

                    // Source files and parameter files are paired by position, so both lists for a
                    // set have the same length.
                    currentProcesssor.ProcessFiles(currentFilelist, feniceMachineParameterFiles);

                    // Each message already ends in "<br/>", so this extra break leaves a blank
                    // line between the output of consecutive sets.
                    mBatchResults += "<br/>";
                }

                mCommandLineBatchProcessors.Clear();

                if (mShowResultsOfBatch)
                {
                    BatchResultsForm form = new BatchResultsForm();
                    form.SetTextBoxText(mBatchResults);
                    form.Text = CamViewerStrings.CommandLineBatchResultsTitleCaption;
                    form.ShowDialog();
                }

                if (mExitApplicationAfterBatch)
                {
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Warnings are wrapped in a maroon font tag and errors in bold red; other levels are
        /// appended as plain text. Every message is followed by "&lt;br/&gt;". The message text is
        /// inserted into the HTML as it is.
        /// </summary>
        private void BatchProcessor_MessageLogged(object sender, MessageLoggedEventArgs e)
        {
            string messageToAppend = string.Empty;

            switch (e.LogLevel)
            {
                case (BatchProcessor.LogLevel.Warning):
                    {
                        messageToAppend = string.Format("<font color=\"Maroon\">{0}</font>", e.Message);
                        break;
                    }
                case (BatchProcessor.LogLevel.Error):
                    {
                        messageToAppend = string.Format("<b><font color=\"Red\">{0}</font></b>", e.Message);
                        break;
                    }
                default:
                    {
                        messageToAppend = e.Message;
                        break;
                    }
            }

            if (mBatchResults == string.Empty)
            {
                mBatchResults = messageToAppend + "<br/>";
            }
            else
            {
                mBatchResults = mBatchResults + messageToAppend + "<br/>";
            }
        }

        #endregion // CreateBatchProcessorsFromCommandLineArgs()

        #region PopulateImperialPrecision()

        /// <summary>
        /// Offers powers of two from 2 to 64 as fraction denominators for imperial display,
        /// starting at 16. Initialize calls this before attaching
        /// DenominatorCombo_ToolValueChanged, so setting the value here does not reach the
        /// container.
        /// </summary>
        private void PopulateImperialPrecision()
        {
            ComboBoxTool denominatorCombo = (ComboBoxTool)mToolbarsManager.Tools[CommandStrings.Denominator];
            denominatorCombo.ValueList.ValueListItems.Clear();
            denominatorCombo.ValueList.ValueListItems.Add(2);
            denominatorCombo.ValueList.ValueListItems.Add(4);
            denominatorCombo.ValueList.ValueListItems.Add(8);
            denominatorCombo.ValueList.ValueListItems.Add(16);
            denominatorCombo.ValueList.ValueListItems.Add(32);
            denominatorCombo.ValueList.ValueListItems.Add(64);
            denominatorCombo.Value = 16;
        }

        #endregion // PopulateImperialPrecision()

        #region PopulateValueListFromEnum()

        /// <summary>
        /// Replaces the list's items with every value of enumType, each shown with its localised
        /// text. The order is the one Enum.GetValues returns, which is by underlying value. A
        /// non-enum Type makes Enum.GetValues throw ArgumentException.
        /// </summary>
        public static void PopulateValueListFromEnum(Infragistics.Win.ValueList valueList, Type enumType)
        {
            valueList.ValueListItems.Clear();

            foreach (object enumValue in Enum.GetValues(enumType))
            {
                valueList.ValueListItems.Add(enumValue, SystemStringHandler.GetLocalisedEnumValue(enumValue));
            }
        }

        #endregion // PopulateValueListFromEnum()

        #region LoadCamFile(string filename)

        /// <summary>
        /// Loads straight into CamControl, with no unsaved-changes prompt; BatchPrintCamFiles
        /// relies on this. The ribbon refresh is left to CamControl_CamFileChanged. Only when the
        /// 3D view is active is the view refitted and redrawn here.
        /// </summary>
        public void LoadCamFile(string filename)
        {
            mCamContainerControl.CamControl.LoadCamFile(filename);

            if (mCamContainerControl.Is3DViewActive)
            {
                mCamContainerControl.FitToView();
                mCamContainerControl.Invalidate3DView();
            }
        }

        #endregion // LoadCamFile(string filename)

        #region LoadCamFile()

        /// <summary>
        /// Offers to save first when CamControl has undoable edits. Choosing Yes runs SaveFile, and
        /// loading still goes ahead even if its clash warning was cancelled. Cancelling the open
        /// dialog keeps the current piece.
        /// </summary>
        public void LoadCamFile()
        {
            if (mCamContainerControl.CamControl.CanUndo)
            {
                string messageToDisplay = CamViewerStrings.SaveChanges;
                DialogResult result = MessageBox.Show(this, messageToDisplay, CamViewerStrings.WarningCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                {
                    SaveFile();
                }
            }

            OpenFileDialog openFile = new OpenFileDialog();

            openFile.Filter = CamViewerStrings.LoadCamFilter;

            if (openFile.ShowDialog(this) == DialogResult.OK)
            {
                LoadCamFile(openFile.FileName);
            }
        }

        #endregion // LoadCamFile()

        #region Private Methods

        /// <summary>
        /// Maps the displayed length onto the slider as a share of the full piece length. Example:
        /// a DesiredDisplayLength of 2500 on a 10000 piece with MaxValue 100 gives 0.25 × 100 = 25.
        /// The int cast truncates, so 25.9 becomes 25, and values above MaxValue are clamped.
        /// Requires a loaded PieceView.
        /// </summary>
        private void UpdateDesiredLengthTrackbar()
        {
            PieceView pieceView = mCamContainerControl.CamControl.PieceView;
            int trackbarValue = (int)((pieceView.DesiredDisplayLength / (float)pieceView.PieceLength) * mDesiredLengthTrackBar.MaxValue);
            trackbarValue = MathHelper.Clamp(trackbarValue, mDesiredLengthTrackBar.MinValue, mDesiredLengthTrackBar.MaxValue);
            mDesiredLengthTrackBar.Value = trackbarValue;
        }

        /// <summary>
        /// Pushes the ribbon's current toggles and EdgeLimit text into a newly loaded PieceView,
        /// then the snap states. For flat sections, DisplayAllFaces is disabled and the piece's
        /// flag forced off; for other shapes the button is re-enabled. EdgeLimit text that does not
        /// parse as a float leaves the piece's coefficient unchanged.
        /// </summary>
        private void UpdatedControlStatesFromRibbon()
        {
            PieceView pieceView = mCamContainerControl.CamControl.PieceView;

            if (pieceView != null)
            {
                if (pieceView.ShapeType == ShapeType.FlatSection)
                {
                    mToolbarsManager.Tools[CommandStrings.DisplayAllFaces].SharedProps.Enabled = false;
                    pieceView.DisplayAllFaces = false;
                }
                else
                {
                    mToolbarsManager.Tools[CommandStrings.DisplayAllFaces].SharedProps.Enabled = true;
                    pieceView.DisplayAllFaces = ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.DisplayAllFaces]).Checked = true;
                }

                pieceView.FirstAngleProjection = ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.FirstAngleProjection]).Checked;
                pieceView.DisplaySectionLines = ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.DisplaySectionLines]).Checked;
                pieceView.DisplayLimits = ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.DisplayLimits]).Checked;
                float distanceFromEdgeCoefficient;
                if (float.TryParse(((TextBoxTool)mToolbarsManager.Tools[CommandStrings.EdgeLimit]).Text, out distanceFromEdgeCoefficient))
                {
                    pieceView.DistanceFromEdgeCoefficient = distanceFromEdgeCoefficient;
                }
            }

            UpdateSnapsFromRibbon();
        }

        /// <summary>
        /// Copies all nine snap buttons into the piece's SnapsManager, and every snap click calls
        /// it, so one click resyncs every flag. It does nothing without a PieceView; snap states
        /// set before a load take effect through the call made on file change.
        /// </summary>
        private void UpdateSnapsFromRibbon()
        {
            PieceView pieceView = mCamContainerControl.CamControl.PieceView;

            if (pieceView != null)
            {
                pieceView.SnapsManager.SetSnapsState(SnapFlags.Vertex, ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.SnapVertex]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.EdgeIntersection, ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.SnapEdgeIntersection]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.EdgePerpendicular, ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.SnapEdgePerpendicular]).Checked);

                pieceView.SnapsManager.SetSnapsState(SnapFlags.Edge, ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.SnapEdge]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.MidPoint, ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.SnapMidPoint]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.AlongAxes, ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.SnapAlongAxes]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.Reference, ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.SnapReference]).Checked);

                pieceView.SnapsManager.SetSnapsState(SnapFlags.End, ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.SnapEnd]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.Hole, ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.SnapHole]).Checked);
            }
        }

        /// <summary>
        /// The reverse direction of UpdatedControlStatesFromRibbon. It writes the piece length,
        /// formatted in the CamControl's current units, plus the edge coefficient and display flags
        /// into the ribbon. The guard flag stays set for the whole block, so change events raised
        /// by these writes return early instead of resizing the piece.
        /// </summary>
        private void UpdatedRibbonStatesFromControl()
        {
            PieceView pieceView = mCamContainerControl.CamControl.PieceView;

            if (pieceView != null)
            {
                mUpdatingRibbonFromPiece = true;

                UpdateDesiredLengthTrackbar();
                ((TextBoxTool)mToolbarsManager.Tools[CommandStrings.Length]).Text = ((Length)pieceView.PieceLength).ToString(mCamContainerControl.CamControl);
                ((TextBoxTool)mToolbarsManager.Tools[CommandStrings.EdgeLimit]).Text = pieceView.DistanceFromEdgeCoefficient.ToString();

                ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.DisplayLimits]).Checked = pieceView.DisplayLimits;
                ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.DisplaySectionLines]).Checked = pieceView.DisplaySectionLines;
                ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.DisplayAllFaces]).Checked = pieceView.DisplayAllFaces;
                ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.FirstAngleProjection]).Checked = pieceView.FirstAngleProjection;

                mUpdatingRibbonFromPiece = false;
            }
        }

        /// <summary>
        /// Called after each load, each save and each undo-state change, so the two buttons mirror
        /// CanUndo and CanRedo. The literal keys equal CommandStrings.Undo and CommandStrings.Redo.
        /// </summary>
        private void UpdateUndoEnableStates()
        {
            mToolbarsManager.Tools["Undo"].SharedProps.Enabled = mCamContainerControl.CamControl.CanUndo;
            mToolbarsManager.Tools["Redo"].SharedProps.Enabled = mCamContainerControl.CamControl.CanRedo;
        }

        #region AdjustTextBoxSizes()

        /// <summary>
        /// Gives every text box the same width: the widest caption measured in the form's font,
        /// plus DefaultComboBoxSize. Example: captions measuring 40.7 and 63.2 pixels, with an
        /// extra of 100, give (int)63.2 + 100 = 163 for both. An empty sequence makes Max throw
        /// InvalidOperationException.
        /// </summary>
        private void AdjustTextBoxSizes(IEnumerable<TextBoxTool> textBoxes)
        {
            using (System.Drawing.Graphics g = this.CreateGraphics())
            {
                var textSizes = new List<SizeF>();
                foreach (TextBoxTool textBox in textBoxes)
                {
                    textSizes.Add(g.MeasureString(textBox.SharedProps.Caption, this.Font));
                }

                int combosWidth = (int)textSizes.Select(x => x.Width).Max() + Constants.UserInterface.DefaultComboBoxSize;

                foreach (var textBox in textBoxes)
                {
                    textBox.InstanceProps.Width = combosWidth;
                }
            }
        }

        #endregion // AdjustTextBoxSizes()

        /// <summary>
        /// Re-reads piece values into the ribbon so the Length box is reformatted after the units
        /// or the imperial precision change.
        /// </summary>
        private void OnUnitsChanged()
        {
            UpdatedRibbonStatesFromControl();
        }

        /// <summary>
        /// Saves over LoadedFileName in the piece's own format, after a clash warning the user can
        /// cancel; cancelling writes nothing. CAM pieces go through SavePiece and other modes
        /// through SavePieceAsDstv with Mulitplate notches. PieceView is used without a null check,
        /// so a piece must be loaded.
        /// </summary>
        private void SaveFile()
        { 
            int numClashes = mCamContainerControl.CamControl.PieceView.GetNumClashingHoles();
            if (numClashes > 0)
            {
                string messageToDisplay = string.Empty;
                if (numClashes > 0)
                {
                    messageToDisplay += string.Format(CamViewerStrings.HolesWarning, numClashes);
                }

                DialogResult result = MessageBox.Show(this, messageToDisplay, CamViewerStrings.WarningCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
            }

            // Any loaded version below V30WebCanMiddlePoint is saved as V27. Example: a V27 piece
            // stays V27, while a V30WebCanMiddlePoint piece keeps that version.
            if (mCamContainerControl.CamControl.PieceView.Mode == DisplayMode.Cam)
            {
                short version = (short)UltimateFileHandler.FileVersion.V30WebCanMiddlePoint;
                if (mCamContainerControl.CamControl.PieceView.OriginalPiece.Version < (short)UltimateFileHandler.FileVersion.V30WebCanMiddlePoint)
                {
                    version = (short)UltimateFileHandler.FileVersion.V27;
                }
                mCamContainerControl.CamControl.PieceView.SavePiece(mCamContainerControl.CamControl.LoadedFileName, version);
            }
            else
            {
                var notchVersion = ParDstv.NotchVersion.Mulitplate;

                mCamContainerControl.CamControl.PieceView.SavePieceAsDstv(mCamContainerControl.CamControl.LoadedFileName, notchVersion);
            }

            // Both flags are reset because OnClose treats either an undoable edit or a changed
            // property as unsaved work. The fresh UndoManager also drops the undo history of the
            // saved state.
            mCamContainerControl.CamPropertiesControl.PropertiesChanged = false;

            mCamContainerControl.CamControl.UndoManager = new UndoManager(mCamContainerControl.CamControl.PieceView);
            UpdateUndoEnableStates();
        }

        /// <summary>
        /// Builds the dialog filter by slicing CamViewerStrings.SaveFilter at its '|' separators.
        /// The text before the 4th bar is the CAM pair of entries, and the text between the 4th and
        /// 8th bars is the DSTV pair. The rest after the 8th bar is the .fnc entry, added only in
        /// DeveloperMode. FilterIndex then picks the writer.
        /// </summary>
        private void SaveFileAs()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            int filterBarCount = 0;
            saveFileDialog.Filter = CamViewerStrings.SaveFilter;
            int filterBarIndex1 = 0;
            int filterBarIndex2 = 0;
            int filterBarIndex5 = 0;
            int filterBarIndex6 = 0;
            int filterBarIndex9 = 0;
            for(int characterIndex = 0; characterIndex < CamViewerStrings.SaveFilter.Length; ++characterIndex)
            {
                if (CamViewerStrings.SaveFilter[characterIndex] == '|')
                {
                    ++filterBarCount;

                    // The 4th bar ends the second entry: filterBarIndex1 is the end of the CAM
                    // slice and filterBarIndex2 the start of the DSTV slice.
                    if (filterBarCount == 4)
                    {
                        filterBarIndex1 = characterIndex;
                        filterBarIndex2 = characterIndex + 1;
                    }
                    else if (filterBarCount == 8)
                    {
                        filterBarIndex5 = characterIndex;
                        filterBarIndex6 = characterIndex + 1;
                    }
                }
            }
            filterBarIndex9 = CamViewerStrings.SaveFilter.Length;

            if (mCamContainerControl.CamControl.PieceView.Mode == DisplayMode.Dstv)
            {
                // In DSTV mode only the DSTV pair is offered, and FilterIndex keeps the dialog
                // default of 1, which is the Mulitplate notch writer below.
                saveFileDialog.Filter = CamViewerStrings.SaveFilter.Substring(filterBarIndex2, filterBarIndex5 - filterBarIndex2);
            }
            else
            {
                saveFileDialog.Filter = CamViewerStrings.SaveFilter.Substring(0, filterBarIndex1);
                // Preselects the CAM entry that matches the loaded piece: index 1 for
                // V30WebCanMiddlePoint or newer, index 2 (V27) for older pieces.
                if (mCamContainerControl.CamControl.PieceView.OriginalPiece.Version >= (short)UltimateFileHandler.FileVersion.V30WebCanMiddlePoint)
                {
                    saveFileDialog.FilterIndex = 1;
                }
                else
                {
                    saveFileDialog.FilterIndex = 2;
                }
            }

            if (View3DControl.DeveloperMode)
            {
                // Appending the .fnc entry makes it index 3 in either mode, which the FilterIndex
                // == 3 checks below rely on.
                saveFileDialog.Filter += "|" + CamViewerStrings.SaveFilter.Substring(filterBarIndex6, filterBarIndex9 - filterBarIndex6);
            }
        
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The clash check runs only after a file name is chosen; cancelling it abandons
                // the save with nothing written.
                int numClashes = mCamContainerControl.CamControl.PieceView.GetNumClashingHoles();
                if (numClashes > 0)
                {
                    string messageToDisplay = string.Empty;
                    if (numClashes > 0)
                    {
                        messageToDisplay += string.Format(CamViewerStrings.HolesWarning, numClashes);
                    }

                    DialogResult result = MessageBox.Show(this, messageToDisplay, CamViewerStrings.WarningCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                string feniceParigMachineParameterFile = null;
                // The .fnc writer needs a machine parameter file; cancelling that prompt abandons
                // the save.
                if (saveFileDialog.FilterIndex == 3)
                {
                    // Exporting to fenice needs a fenice machine parameter file.
                    {
                        DialogResult result = PromptForFeniceMachineParameterFile(out feniceParigMachineParameterFile);
                        if (result == DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                }

                // CAM
                if (mCamContainerControl.CamControl.PieceView.Mode == DisplayMode.Cam)
                {
                    switch (saveFileDialog.FilterIndex)
                    {
                        case 1:
                            {
                                // *.cam
                                short version = (short)UltimateFileHandler.FileVersion.V30WebCanMiddlePoint;
                                mCamContainerControl.CamControl.PieceView.SavePiece(saveFileDialog.FileName, version);
                                break;
                            }
                        case 2:
                            {
                                // *.cam (short)UltimateFileHandler.FileVersion.V27
                                short version = (short)UltimateFileHandler.FileVersion.V27;
                                mCamContainerControl.CamControl.PieceView.SavePiece(saveFileDialog.FileName, version);
                                break;
                            }
                        case 3:
                            {
                                // *.fnc - Fenice
                                mCamContainerControl.CamControl.PieceView.SavePieceAsFenice(saveFileDialog.FileName, feniceParigMachineParameterFile);
                                break;
                            }
                    }
                }
                else
                {
                    // For DSTV, index 1 writes Mulitplate-style notches and index 2 the Original
                    // style.
                    var notchVersion = ParDstv.NotchVersion.Original;
                    switch (saveFileDialog.FilterIndex)
                    {
                        case 1:
                            {
                                // Dstv
                                notchVersion = ParDstv.NotchVersion.Mulitplate;
                                mCamContainerControl.CamControl.PieceView.SavePieceAsDstv(saveFileDialog.FileName, notchVersion);
                                break;
                            }
                        case 2:
                            {
                                // Dstv
                                notchVersion = ParDstv.NotchVersion.Original;
                                mCamContainerControl.CamControl.PieceView.SavePieceAsDstv(saveFileDialog.FileName, notchVersion);
                                break;
                            }
                        case 3:
                            {
                                // *.fnc - Fenice
                                mCamContainerControl.CamControl.PieceView.SavePieceAsFenice(saveFileDialog.FileName, feniceParigMachineParameterFile);
                                break;
                            }
                    }
                }

                // The same reset as in SaveFile, so after Save As the piece also counts as
                // unchanged.
                mCamContainerControl.CamPropertiesControl.PropertiesChanged = false;

                mCamContainerControl.CamControl.UndoManager = new UndoManager(mCamContainerControl.CamControl.PieceView);
                UpdateUndoEnableStates();
            }
        }

        /// <summary>
        /// Returns the dialog's result and sets filename only on OK; for any other result filename
        /// stays null.
        /// </summary>
        public DialogResult PromptForFeniceMachineParameterFile(out string filename)
        {
            filename = null;
            OpenFileDialog openFile = new OpenFileDialog();

            openFile.Filter = CamViewerStrings.FeniceMachineParameterFileFilter;
            openFile.Title = CamViewerStrings.FeniceMachineParameterFilePrompt;

            DialogResult result = openFile.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                filename = openFile.FileName;
            }

            return result;
        }

        /// <summary>
        /// Sets the three piece-rotation buttons from the cross-section shape; shapes not listed
        /// keep all three enabled. Example: RolledSteelChannels allows only rotation in the web
        /// plane, TeeSection only the flange plane, and RightSquareAngle none. In the limited
        /// version, or with no PieceView, the buttons are left as they were.
        /// </summary>
        private void UpdateRotationEnableStates()
        {
            if (!mLimitedVersion)
            {
                // Only enable the rotation pages if the section is geometrically symmetric about the
                // axis we are rotating around for each tool. If the section is not symmetric then we
                // won't be able to preview correctly.
                PieceView pieceView = mCamContainerControl.CamControl.PieceView;

                if (pieceView != null)
                {
                    bool rotateAboutMemberAxis = true;
                    bool rotateInFlangePlane = true;
                    bool rotateInWebPlane = true;

                    switch (pieceView.ShapeType)
                    {
                        case (ShapeType.AsymmetricBeamSection):
                        case (ShapeType.TeeSection):
                            {
                                rotateAboutMemberAxis = false;
                                rotateInWebPlane = false;
                                break;
                            }
                        case (ShapeType.RolledSteelChannels):
                        case (ShapeType.ParallelFlangeChannels):
                            {
                                rotateAboutMemberAxis = false;
                                rotateInFlangePlane = false;
                                break;
                            }
                        case (ShapeType.FlatSection):
                            {
                                rotateInFlangePlane = false;
                                break;
                            }
                        case (ShapeType.RightSquareAngle):
                            {
                                rotateAboutMemberAxis = false;
                                rotateInFlangePlane = false;
                                rotateInWebPlane = false;
                                break;
                            }
                    }

                    mToolbarsManager.Tools[CommandStrings.RotateAboutMemberAxis].SharedProps.Enabled = rotateAboutMemberAxis;
                    mToolbarsManager.Tools[CommandStrings.RotateInFlangePlane].SharedProps.Enabled = rotateInFlangePlane;
                    mToolbarsManager.Tools[CommandStrings.RotateInWebPlane].SharedProps.Enabled = rotateInWebPlane;
                }
            }
        }

        #region Dispose(bool disposing)

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // Dispose(bool disposing)

        #region InitializeComponent()

        /// <summary>
        /// Builds the ribbon. Tools appear twice: instances placed on tabs, groups, the application
        /// menu and the quick-access toolbar, and root tools in mToolbarsManager.Tools that carry
        /// images and resources, matched by key. Buttons given the "UserTools" option set form one
        /// mutually exclusive group. ToolClick, FormClosing, Shown and the trackbar's ValueChanged
        /// are wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinToolbars.OptionSet _UserTools_OptionSet = new Infragistics.Win.UltraWinToolbars.OptionSet("UserTools");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CamForm));
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Options");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool28 = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewFile");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("LoadFile");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveFile");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveFileAs");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("QuickPrint");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PrintPreview");
            Infragistics.Win.UltraWinToolbars.RibbonTab ribbonTab1 = new Infragistics.Win.UltraWinToolbars.RibbonTab("ViewTools");
            Infragistics.Win.UltraWinToolbars.RibbonGroup ribbonGroup1 = new Infragistics.Win.UltraWinToolbars.RibbonGroup("ViewTools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Pan", "UserTools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Zoom", "UserTools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Rotate", "UserTools");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FitView");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool11 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("WindowZoom", "UserTools");
            Infragistics.Win.UltraWinToolbars.RibbonGroup ribbonGroup2 = new Infragistics.Win.UltraWinToolbars.RibbonGroup("Selection");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool15 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Select", "UserTools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool16 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("CrossSelect", "UserTools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool17 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("WindowSelect", "UserTools");
            Infragistics.Win.UltraWinToolbars.RibbonGroup ribbonGroup3 = new Infragistics.Win.UltraWinToolbars.RibbonGroup("Tools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("MoveTool", "UserTools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool21 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("MoveRelative", "UserTools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool7 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("MeasureTool", "UserTools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool25 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ChopExtend", "UserTools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool31 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ScribeLine", "UserTools");
            Infragistics.Win.UltraWinToolbars.PopupGalleryTool popupGalleryTool1 = new Infragistics.Win.UltraWinToolbars.PopupGalleryTool("ScribeShape");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool36 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AddHole", "UserTools");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool54 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("CopeEdit", "UserTools");
            Infragistics.Win.UltraWinToolbars.RibbonGroup ribbonGroup4 = new Infragistics.Win.UltraWinToolbars.RibbonGroup("Snaps");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool53 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapVertex", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool48 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapEdge", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool51 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapMidPoint", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool49 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapEdgeIntersection", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool50 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapEdgePerpendicular", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool52 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapReference", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool53a = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapEnd", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool55 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapHole", "");
            Infragistics.Win.UltraWinToolbars.RibbonTab ribbonTab2 = new Infragistics.Win.UltraWinToolbars.RibbonTab("Display");
            Infragistics.Win.UltraWinToolbars.RibbonGroup ribbonGroup5 = new Infragistics.Win.UltraWinToolbars.RibbonGroup("DrawingOptions");
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool popupControlContainerTool3 = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("DesiredLengthContainer");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool27 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("DisplayLimits", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool28 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("DisplaySectionLines", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool13 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("DisplayAllFaces", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool23 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("FirstAngleProjection", "");
            Infragistics.Win.UltraWinToolbars.TextBoxTool textBoxTool1 = new Infragistics.Win.UltraWinToolbars.TextBoxTool("EdgeLimit");
            Infragistics.Win.UltraWinToolbars.RibbonGroup ribbonGroup6 = new Infragistics.Win.UltraWinToolbars.RibbonGroup("Units");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool29 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Imperial", "");
            Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool5 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Denominator");
            Infragistics.Win.UltraWinToolbars.RibbonGroup ribbonGroup7 = new Infragistics.Win.UltraWinToolbars.RibbonGroup("Dimensions");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool30 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Baseline", "");
            Infragistics.Win.UltraWinToolbars.RibbonTab ribbonTab3 = new Infragistics.Win.UltraWinToolbars.RibbonTab("Advanced");
            Infragistics.Win.UltraWinToolbars.RibbonGroup ribbonGroup8 = new Infragistics.Win.UltraWinToolbars.RibbonGroup("BatchProcessing");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("BatchProcess");
            Infragistics.Win.UltraWinToolbars.RibbonGroup ribbonGroup9 = new Infragistics.Win.UltraWinToolbars.RibbonGroup("Transforms");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22a = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateAboutMemberAxis");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool23 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateInFlangePlane");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool27 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateInWebPlane");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool25 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MirrorHorizontal");
            Infragistics.Win.UltraWinToolbars.RibbonGroup ribbonGroup10 = new Infragistics.Win.UltraWinToolbars.RibbonGroup("About");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Version");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("QuickPrint");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PrintPreview");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Undo");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17a = new Infragistics.Win.UltraWinToolbars.ButtonTool("Redo");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3a = new Infragistics.Win.UltraWinToolbars.ButtonTool("Print");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4a = new Infragistics.Win.UltraWinToolbars.ButtonTool("QuickPrint");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6a = new Infragistics.Win.UltraWinToolbars.ButtonTool("PrintPreview");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupControlContainerTool popupControlContainerTool2 = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("DesiredLengthContainer");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("FitView");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3a = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Pan", "UserTools");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Zoom", "UserTools");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool8 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("CrossSelect", "UserTools");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool9 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("WindowSelect", "UserTools");
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool10 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Select", "UserTools");
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool12 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("WindowZoom", "UserTools");
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool14 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Imperial", "");
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool2 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Denominator");
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueList valueList1 = new Infragistics.Win.ValueList(0);
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("MoveTool", "UserTools");
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool18 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("MeasureTool", "UserTools");
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool20 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("DisplayLimits", "");
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.TextBoxTool textBoxTool2 = new Infragistics.Win.UltraWinToolbars.TextBoxTool("Length");
            Infragistics.Win.UltraWinToolbars.TextBoxTool textBoxTool5 = new Infragistics.Win.UltraWinToolbars.TextBoxTool("EdgeLimit");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool22 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("MoveRelative", "UserTools");
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool24 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("DisplaySectionLines", "");
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("BatchProcess");
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveFile");
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool26 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ChopExtend", "UserTools");
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Undo");
            Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Redo");
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("LoadFile");
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool19 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("DisplayAllFaces", "");
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool30a = new Infragistics.Win.UltraWinToolbars.StateButtonTool("FirstAngleProjection", "");
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateAboutMemberAxis");
            Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateInFlangePlane");
            Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RotateInWebPlane");
            Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool30 = new Infragistics.Win.UltraWinToolbars.ButtonTool("NewFile");
            Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance60 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool32 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("ScribeLine", "UserTools");
            Infragistics.Win.Appearance appearance61 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance62 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool40 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapVertex", "");
            Infragistics.Win.Appearance appearance63 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance64 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool41 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapEdgeIntersection", "");
            Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance66 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool42 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapEdgePerpendicular", "");
            Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance68 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool43 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapEdge", "");
            Infragistics.Win.Appearance appearance69 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance70 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool44 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapMidPoint", "");
            Infragistics.Win.Appearance appearance71 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance72 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool45 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapAlongAxes", "");
            Infragistics.Win.Appearance appearance73 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance74 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool46 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapReference", "");
            Infragistics.Win.Appearance appearance75 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance76 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupGalleryTool popupGalleryTool3 = new Infragistics.Win.UltraWinToolbars.PopupGalleryTool("ScribeShape");
            Infragistics.Win.UltraWinToolbars.GalleryToolItem galleryToolItem1 = new Infragistics.Win.UltraWinToolbars.GalleryToolItem("Rectangle");
            Infragistics.Win.Appearance appearance77 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.GalleryToolItem galleryToolItem2 = new Infragistics.Win.UltraWinToolbars.GalleryToolItem("SingleCorner");
            Infragistics.Win.Appearance appearance78 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.GalleryToolItem galleryToolItem3 = new Infragistics.Win.UltraWinToolbars.GalleryToolItem("DiagonalCorners");
            Infragistics.Win.Appearance appearance79 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.GalleryToolItem galleryToolItem4 = new Infragistics.Win.UltraWinToolbars.GalleryToolItem("FourCorners");
            Infragistics.Win.Appearance appearance80 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance81 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance82 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupGalleryTool popupGalleryTool4 = new Infragistics.Win.UltraWinToolbars.PopupGalleryTool("AddCut");
            Infragistics.Win.UltraWinToolbars.GalleryToolItem galleryToolItem5 = new Infragistics.Win.UltraWinToolbars.GalleryToolItem("Mitre");
            Infragistics.Win.UltraWinToolbars.GalleryToolItem galleryToolItem6 = new Infragistics.Win.UltraWinToolbars.GalleryToolItem("Notch");
            Infragistics.Win.Appearance appearance83 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance84 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool34 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapEnd", "");
            Infragistics.Win.Appearance appearance85 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool36a = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AddHole", "UserTools");
            Infragistics.Win.Appearance appearance86 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance87 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool38 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("SnapHole", "");
            Infragistics.Win.Appearance appearance88 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance89 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool31 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SaveFileAs");
            Infragistics.Win.Appearance appearance90 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance91 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32a = new Infragistics.Win.UltraWinToolbars.ButtonTool("Version");
            Infragistics.Win.Appearance appearance92 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance93 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool47 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Rotate", "UserTools");
            Infragistics.Win.Appearance appearance94 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance95 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool54a = new Infragistics.Win.UltraWinToolbars.StateButtonTool("CopeEdit", "UserTools");
            Infragistics.Win.Appearance appearance96 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance97 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool35 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Options");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool57 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Baseline", "");
            Infragistics.Win.Appearance appearance98 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool37 = new Infragistics.Win.UltraWinToolbars.ButtonTool("MirrorHorizontal");
            Infragistics.Win.Appearance appearance99 = new Infragistics.Win.Appearance();
            this.mCamContainerControl = new TALLENEX.Applications.Cam.Controls.CamContainerControl();
            this.mDesiredLengthTrackBar = new Infragistics.Win.UltraWinEditors.UltraTrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.mToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mStatusBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDesiredLengthTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // mToolbarsManager
            // 
            this.mToolbarsManager.AlwaysShowMenusExpanded = Infragistics.Win.DefaultableBoolean.False;
            this.mToolbarsManager.MenuSettings.ForceSerialization = true;
            this.mToolbarsManager.OptionSets.Add(_UserTools_OptionSet);
            this.mToolbarsManager.Ribbon.ApplicationMenu.FooterToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool22});
            resources.ApplyResources(buttonTool28.SharedProps, "buttonTool28.SharedProps");
            buttonTool28.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool1.SharedProps, "buttonTool1.SharedProps");
            buttonTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool5.SharedProps, "buttonTool5.SharedProps");
            buttonTool5.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool9.SharedProps, "buttonTool9.SharedProps");
            buttonTool9.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool11.SharedProps, "buttonTool11.SharedProps");
            buttonTool11.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool10.SharedProps, "buttonTool10.SharedProps");
            buttonTool10.ForceApplyResources = "SharedProps";
            this.mToolbarsManager.Ribbon.ApplicationMenu.ToolAreaLeft.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool28,
            buttonTool1,
            buttonTool5,
            buttonTool17,
            buttonTool9,
            buttonTool11,
            buttonTool10});
            this.mToolbarsManager.Ribbon.ApplicationMenuButtonImage = global::TALLENEX.Applications.Cam.Properties.Resources.CAM24;
            resources.ApplyResources(ribbonTab1, "ribbonTab1");
            resources.ApplyResources(ribbonGroup1, "ribbonGroup1");
            ribbonGroup1.LayoutAlignment = Infragistics.Win.UltraWinToolbars.RibbonGroupLayoutAlignment.Center;
            resources.ApplyResources(stateButtonTool1.SharedProps, "stateButtonTool1.SharedProps");
            stateButtonTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool2.SharedProps, "stateButtonTool2.SharedProps");
            stateButtonTool2.ForceApplyResources = "SharedProps";
            buttonTool7.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool7.SharedProps, "buttonTool7.SharedProps");
            buttonTool7.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool11.SharedProps, "stateButtonTool11.SharedProps");
            stateButtonTool11.ForceApplyResources = "SharedProps";
            ribbonGroup1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool1,
            stateButtonTool2,
            stateButtonTool3,
            buttonTool7,
            stateButtonTool11});
            resources.ApplyResources(ribbonGroup2, "ribbonGroup2");
            ribbonGroup2.LayoutAlignment = Infragistics.Win.UltraWinToolbars.RibbonGroupLayoutAlignment.Center;
            resources.ApplyResources(stateButtonTool15.SharedProps, "stateButtonTool15.SharedProps");
            stateButtonTool15.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool16.SharedProps, "stateButtonTool16.SharedProps");
            stateButtonTool16.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool17.SharedProps, "stateButtonTool17.SharedProps");
            stateButtonTool17.ForceApplyResources = "SharedProps";
            ribbonGroup2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool15,
            stateButtonTool16,
            stateButtonTool17});
            resources.ApplyResources(ribbonGroup3, "ribbonGroup3");
            ribbonGroup3.LayoutAlignment = Infragistics.Win.UltraWinToolbars.RibbonGroupLayoutAlignment.Near;
            resources.ApplyResources(stateButtonTool5.SharedProps, "stateButtonTool5.SharedProps");
            stateButtonTool5.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool21.SharedProps, "stateButtonTool21.SharedProps");
            stateButtonTool21.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool7.SharedProps, "stateButtonTool7.SharedProps");
            stateButtonTool7.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool25.SharedProps, "stateButtonTool25.SharedProps");
            stateButtonTool25.ForceApplyResources = "SharedProps";
            resources.ApplyResources(stateButtonTool31.SharedProps, "stateButtonTool31.SharedProps");
            stateButtonTool31.ForceApplyResources = "SharedProps";
            resources.ApplyResources(popupGalleryTool1.SharedProps, "popupGalleryTool1.SharedProps");
            popupGalleryTool1.ForceApplyResources = "SharedProps";
            ribbonGroup3.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool5,
            stateButtonTool21,
            stateButtonTool7,
            stateButtonTool25,
            stateButtonTool31,
            popupGalleryTool1,
            stateButtonTool36,
            stateButtonTool54});
            resources.ApplyResources(ribbonGroup4, "ribbonGroup4");
            stateButtonTool53.InstanceProps.ButtonGroup = "Snap1";
            stateButtonTool53.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.ImageOnly;
            resources.ApplyResources(stateButtonTool53.SharedProps, "stateButtonTool53.SharedProps");
            stateButtonTool53.ForceApplyResources = "SharedProps";
            stateButtonTool48.InstanceProps.ButtonGroup = "Snap1";
            stateButtonTool48.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.ImageOnly;
            resources.ApplyResources(stateButtonTool48.SharedProps, "stateButtonTool48.SharedProps");
            stateButtonTool48.ForceApplyResources = "SharedProps";
            stateButtonTool51.InstanceProps.ButtonGroup = "Snap1";
            stateButtonTool51.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.ImageOnly;
            resources.ApplyResources(stateButtonTool51.SharedProps, "stateButtonTool51.SharedProps");
            stateButtonTool51.ForceApplyResources = "SharedProps";
            stateButtonTool49.InstanceProps.ButtonGroup = "Snap1";
            resources.ApplyResources(stateButtonTool49.SharedProps, "stateButtonTool49.SharedProps");
            stateButtonTool49.ForceApplyResources = "SharedProps";
            stateButtonTool50.InstanceProps.ButtonGroup = "Snap1";
            stateButtonTool50.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.ImageOnly;
            resources.ApplyResources(stateButtonTool50.SharedProps, "stateButtonTool50.SharedProps");
            stateButtonTool50.ForceApplyResources = "SharedProps";
            stateButtonTool52.InstanceProps.ButtonGroup = "Snap1";
            stateButtonTool52.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.ImageOnly;
            resources.ApplyResources(stateButtonTool52.SharedProps, "stateButtonTool52.SharedProps");
            stateButtonTool52.ForceApplyResources = "SharedProps";
            stateButtonTool53a.InstanceProps.ButtonGroup = "Snap1";
            stateButtonTool53a.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.ImageOnly;
            stateButtonTool55.InstanceProps.ButtonGroup = "Snap1";
            stateButtonTool55.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.ImageOnly;
            ribbonGroup4.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool53,
            stateButtonTool48,
            stateButtonTool51,
            stateButtonTool49,
            stateButtonTool50,
            stateButtonTool52,
            stateButtonTool53a,
            stateButtonTool55});
            ribbonTab1.Groups.AddRange(new Infragistics.Win.UltraWinToolbars.RibbonGroup[] {
            ribbonGroup1,
            ribbonGroup2,
            ribbonGroup3,
            ribbonGroup4});
            resources.ApplyResources(ribbonTab2, "ribbonTab2");
            resources.ApplyResources(ribbonGroup5, "ribbonGroup5");
            popupControlContainerTool3.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            resources.ApplyResources(popupControlContainerTool3.SharedProps, "popupControlContainerTool3.SharedProps");
            popupControlContainerTool3.ForceApplyResources = "SharedProps";
            stateButtonTool27.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            resources.ApplyResources(stateButtonTool27.SharedProps, "stateButtonTool27.SharedProps");
            stateButtonTool27.ForceApplyResources = "SharedProps";
            stateButtonTool28.Checked = true;
            stateButtonTool28.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            resources.ApplyResources(stateButtonTool28.SharedProps, "stateButtonTool28.SharedProps");
            stateButtonTool28.ForceApplyResources = "SharedProps";
            stateButtonTool13.Checked = true;
            stateButtonTool13.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            resources.ApplyResources(stateButtonTool13.SharedProps, "stateButtonTool13.SharedProps");
            stateButtonTool13.ForceApplyResources = "SharedProps";
            stateButtonTool23.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            resources.ApplyResources(stateButtonTool23.SharedProps, "stateButtonTool23.SharedProps");
            stateButtonTool23.ForceApplyResources = "SharedProps";
            resources.ApplyResources(textBoxTool1.SharedProps, "textBoxTool1.SharedProps");
            textBoxTool1.ForceApplyResources = "SharedProps";
            ribbonGroup5.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupControlContainerTool3,
            stateButtonTool27,
            stateButtonTool28,
            stateButtonTool13,
            stateButtonTool23,
            textBoxTool1});
            resources.ApplyResources(ribbonGroup6, "ribbonGroup6");
            stateButtonTool29.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            resources.ApplyResources(stateButtonTool29.SharedProps, "stateButtonTool29.SharedProps");
            stateButtonTool29.ForceApplyResources = "SharedProps";
            resources.ApplyResources(comboBoxTool5.SharedProps, "comboBoxTool5.SharedProps");
            comboBoxTool5.ForceApplyResources = "SharedProps";
            ribbonGroup6.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool29,
            comboBoxTool5});
            resources.ApplyResources(ribbonGroup7, "ribbonGroup7");
            stateButtonTool30.Checked = true;
            stateButtonTool30.InstanceProps.MinimumSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            stateButtonTool30.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            ribbonGroup7.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool30});
            ribbonTab2.Groups.AddRange(new Infragistics.Win.UltraWinToolbars.RibbonGroup[] {
            ribbonGroup5,
            ribbonGroup6,
            ribbonGroup7});
            resources.ApplyResources(ribbonTab3, "ribbonTab3");
            resources.ApplyResources(ribbonGroup8, "ribbonGroup8");
            buttonTool20.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            resources.ApplyResources(buttonTool20.SharedProps, "buttonTool20.SharedProps");
            buttonTool20.ForceApplyResources = "SharedProps";
            ribbonGroup8.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool20});
            resources.ApplyResources(ribbonGroup9, "ribbonGroup9");
            buttonTool22a.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            resources.ApplyResources(buttonTool22a.SharedProps, "buttonTool22.SharedProps");
            buttonTool22a.ForceApplyResources = "SharedProps";
            buttonTool23.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            resources.ApplyResources(buttonTool23.SharedProps, "buttonTool23.SharedProps");
            buttonTool23.ForceApplyResources = "SharedProps";
            buttonTool27.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            resources.ApplyResources(buttonTool27.SharedProps, "buttonTool27.SharedProps");
            buttonTool27.ForceApplyResources = "SharedProps";
            buttonTool25.InstanceProps.MinimumSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            buttonTool25.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            ribbonGroup9.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool22a,
            buttonTool23,
            buttonTool27,
            buttonTool25});
            resources.ApplyResources(ribbonGroup10, "ribbonGroup10");
            buttonTool32.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            ribbonGroup10.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool32});
            ribbonTab3.Groups.AddRange(new Infragistics.Win.UltraWinToolbars.RibbonGroup[] {
            ribbonGroup8,
            ribbonGroup9,
            ribbonGroup10});
            this.mToolbarsManager.Ribbon.NonInheritedRibbonTabs.AddRange(new Infragistics.Win.UltraWinToolbars.RibbonTab[] {
            ribbonTab1,
            ribbonTab2,
            ribbonTab3});
            buttonTool3.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            buttonTool4.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            buttonTool6.InstanceProps.PreferredSizeOnRibbon = Infragistics.Win.UltraWinToolbars.RibbonToolSize.Large;
            resources.ApplyResources(buttonTool16.SharedProps, "buttonTool16.SharedProps");
            buttonTool16.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool17a.SharedProps, "buttonTool17.SharedProps");
            buttonTool17a.ForceApplyResources = "SharedProps";
            this.mToolbarsManager.Ribbon.QuickAccessToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool3,
            buttonTool4,
            buttonTool6,
            buttonTool16,
            buttonTool17a});
            this.mToolbarsManager.Ribbon.Visible = true;
            this.mToolbarsManager.ToolbarSettings.ForceSerialization = true;
            appearance1.Image = global::TALLENEX.Applications.Cam.Properties.Resources.print24;
            buttonTool3a.SharedPropsInternal.AppearancesLarge.Appearance = appearance1;
            appearance2.Image = global::TALLENEX.Applications.Cam.Properties.Resources.print16;
            buttonTool3a.SharedPropsInternal.AppearancesSmall.Appearance = appearance2;
            resources.ApplyResources(buttonTool3a.SharedPropsInternal, "buttonTool3.SharedPropsInternal");
            resources.ApplyResources(buttonTool3a.SharedProps, "buttonTool3.SharedProps");
            buttonTool3a.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance3.Image = global::TALLENEX.Applications.Cam.Properties.Resources.printerOk24;
            buttonTool4a.SharedPropsInternal.AppearancesLarge.Appearance = appearance3;
            appearance4.Image = global::TALLENEX.Applications.Cam.Properties.Resources.printerOk16;
            buttonTool4a.SharedPropsInternal.AppearancesSmall.Appearance = appearance4;
            resources.ApplyResources(buttonTool4a.SharedPropsInternal, "buttonTool4.SharedPropsInternal");
            resources.ApplyResources(buttonTool4a.SharedProps, "buttonTool4.SharedProps");
            buttonTool4a.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance5.Image = global::TALLENEX.Applications.Cam.Properties.Resources.printerView24;
            buttonTool6a.SharedPropsInternal.AppearancesLarge.Appearance = appearance5;
            appearance6.Image = global::TALLENEX.Applications.Cam.Properties.Resources.printerView16;
            buttonTool6a.SharedPropsInternal.AppearancesSmall.Appearance = appearance6;
            resources.ApplyResources(buttonTool6a.SharedPropsInternal, "buttonTool6.SharedPropsInternal");
            resources.ApplyResources(buttonTool6a.SharedProps, "buttonTool6.SharedProps");
            buttonTool6a.ForceApplyResources = "SharedProps|SharedPropsInternal";
            popupControlContainerTool2.ControlName = "mDesiredLengthTrackBar";
            popupControlContainerTool2.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Standard;
            appearance7.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Dextend24;
            popupControlContainerTool2.SharedPropsInternal.AppearancesLarge.Appearance = appearance7;
            appearance8.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Dextend16;
            popupControlContainerTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance8;
            resources.ApplyResources(popupControlContainerTool2.SharedPropsInternal, "popupControlContainerTool2.SharedPropsInternal");
            resources.ApplyResources(popupControlContainerTool2.SharedProps, "popupControlContainerTool2.SharedProps");
            popupControlContainerTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance9.Image = global::TALLENEX.Applications.Cam.Properties.Resources.fit24;
            buttonTool8.SharedPropsInternal.AppearancesLarge.Appearance = appearance9;
            appearance10.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Fit16;
            buttonTool8.SharedPropsInternal.AppearancesSmall.Appearance = appearance10;
            resources.ApplyResources(buttonTool8.SharedPropsInternal, "buttonTool8.SharedPropsInternal");
            resources.ApplyResources(buttonTool8.SharedProps, "buttonTool8.SharedProps");
            buttonTool8.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool3a.OptionSetKey = "UserTools";
            appearance11.Image = global::TALLENEX.Applications.Cam.Properties.Resources.pan24;
            stateButtonTool3a.SharedPropsInternal.AppearancesLarge.Appearance = appearance11;
            appearance12.Image = global::TALLENEX.Applications.Cam.Properties.Resources.pan16;
            stateButtonTool3a.SharedPropsInternal.AppearancesSmall.Appearance = appearance12;
            resources.ApplyResources(stateButtonTool3a.SharedPropsInternal, "stateButtonTool3.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool3a.SharedProps, "stateButtonTool3.SharedProps");
            stateButtonTool3a.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool4.OptionSetKey = "UserTools";
            appearance13.Image = global::TALLENEX.Applications.Cam.Properties.Resources.zi24;
            stateButtonTool4.SharedPropsInternal.AppearancesLarge.Appearance = appearance13;
            appearance14.Image = global::TALLENEX.Applications.Cam.Properties.Resources.zi16;
            stateButtonTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance14;
            resources.ApplyResources(stateButtonTool4.SharedPropsInternal, "stateButtonTool4.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool4.SharedProps, "stateButtonTool4.SharedProps");
            stateButtonTool4.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool8.OptionSetKey = "UserTools";
            appearance15.Image = global::TALLENEX.Applications.Cam.Properties.Resources.cross24;
            stateButtonTool8.SharedPropsInternal.AppearancesLarge.Appearance = appearance15;
            appearance16.Image = global::TALLENEX.Applications.Cam.Properties.Resources.cross16;
            stateButtonTool8.SharedPropsInternal.AppearancesSmall.Appearance = appearance16;
            resources.ApplyResources(stateButtonTool8.SharedPropsInternal, "stateButtonTool8.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool8.SharedProps, "stateButtonTool8.SharedProps");
            stateButtonTool8.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool9.OptionSetKey = "UserTools";
            appearance17.Image = global::TALLENEX.Applications.Cam.Properties.Resources.windowselection24;
            stateButtonTool9.SharedPropsInternal.AppearancesLarge.Appearance = appearance17;
            appearance18.Image = global::TALLENEX.Applications.Cam.Properties.Resources.window16;
            stateButtonTool9.SharedPropsInternal.AppearancesSmall.Appearance = appearance18;
            resources.ApplyResources(stateButtonTool9.SharedPropsInternal, "stateButtonTool9.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool9.SharedProps, "stateButtonTool9.SharedProps");
            stateButtonTool9.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool10.OptionSetKey = "UserTools";
            appearance19.Image = global::TALLENEX.Applications.Cam.Properties.Resources.singleselection24;
            stateButtonTool10.SharedPropsInternal.AppearancesLarge.Appearance = appearance19;
            appearance20.Image = global::TALLENEX.Applications.Cam.Properties.Resources.singleselection;
            stateButtonTool10.SharedPropsInternal.AppearancesSmall.Appearance = appearance20;
            resources.ApplyResources(stateButtonTool10.SharedPropsInternal, "stateButtonTool10.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool10.SharedProps, "stateButtonTool10.SharedProps");
            stateButtonTool10.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool12.OptionSetKey = "UserTools";
            appearance21.Image = global::TALLENEX.Applications.Cam.Properties.Resources.windowIn24;
            stateButtonTool12.SharedPropsInternal.AppearancesLarge.Appearance = appearance21;
            appearance22.Image = global::TALLENEX.Applications.Cam.Properties.Resources.windowInSmall;
            stateButtonTool12.SharedPropsInternal.AppearancesSmall.Appearance = appearance22;
            resources.ApplyResources(stateButtonTool12.SharedPropsInternal, "stateButtonTool12.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool12.SharedProps, "stateButtonTool12.SharedProps");
            stateButtonTool12.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance23.Image = global::TALLENEX.Applications.Cam.Properties.Resources.TAPEMEASURE124;
            stateButtonTool14.SharedPropsInternal.AppearancesLarge.Appearance = appearance23;
            appearance24.Image = global::TALLENEX.Applications.Cam.Properties.Resources.TAPEMEASURE116;
            stateButtonTool14.SharedPropsInternal.AppearancesSmall.Appearance = appearance24;
            resources.ApplyResources(stateButtonTool14.SharedPropsInternal, "stateButtonTool14.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool14.SharedProps, "stateButtonTool14.SharedProps");
            stateButtonTool14.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance25.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DENOMINATOR24;
            comboBoxTool2.SharedPropsInternal.AppearancesLarge.Appearance = appearance25;
            appearance26.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DENOMINATOR16;
            comboBoxTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance26;
            resources.ApplyResources(comboBoxTool2.SharedPropsInternal, "comboBoxTool2.SharedPropsInternal");
            comboBoxTool2.ValueList = valueList1;
            resources.ApplyResources(comboBoxTool2.SharedProps, "comboBoxTool2.SharedProps");
            comboBoxTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool6.OptionSetKey = "UserTools";
            appearance27.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Move24;
            stateButtonTool6.SharedPropsInternal.AppearancesLarge.Appearance = appearance27;
            appearance28.Image = global::TALLENEX.Applications.Cam.Properties.Resources.move16;
            stateButtonTool6.SharedPropsInternal.AppearancesSmall.Appearance = appearance28;
            resources.ApplyResources(stateButtonTool6.SharedPropsInternal, "stateButtonTool6.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool6.SharedProps, "stateButtonTool6.SharedProps");
            stateButtonTool6.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool18.OptionSetKey = "UserTools";
            appearance29.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Distance24;
            stateButtonTool18.SharedPropsInternal.AppearancesLarge.Appearance = appearance29;
            appearance30.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Distance16;
            stateButtonTool18.SharedPropsInternal.AppearancesSmall.Appearance = appearance30;
            resources.ApplyResources(stateButtonTool18.SharedPropsInternal, "stateButtonTool18.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool18.SharedProps, "stateButtonTool18.SharedProps");
            stateButtonTool18.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance31.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Clash24;
            stateButtonTool20.SharedPropsInternal.AppearancesLarge.Appearance = appearance31;
            appearance32.Image = global::TALLENEX.Applications.Cam.Properties.Resources.CLASH16;
            stateButtonTool20.SharedPropsInternal.AppearancesSmall.Appearance = appearance32;
            resources.ApplyResources(stateButtonTool20.SharedPropsInternal, "stateButtonTool20.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool20.SharedProps, "stateButtonTool20.SharedProps");
            stateButtonTool20.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(textBoxTool2.SharedPropsInternal, "textBoxTool2.SharedPropsInternal");
            resources.ApplyResources(textBoxTool2.SharedProps, "textBoxTool2.SharedProps");
            textBoxTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(textBoxTool5.SharedPropsInternal, "textBoxTool5.SharedPropsInternal");
            resources.ApplyResources(textBoxTool5.SharedProps, "textBoxTool5.SharedProps");
            textBoxTool5.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool22.OptionSetKey = "UserTools";
            appearance33.Image = global::TALLENEX.Applications.Cam.Properties.Resources.RELATIVE24;
            stateButtonTool22.SharedPropsInternal.AppearancesLarge.Appearance = appearance33;
            appearance34.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Relative16;
            stateButtonTool22.SharedPropsInternal.AppearancesSmall.Appearance = appearance34;
            resources.ApplyResources(stateButtonTool22.SharedPropsInternal, "stateButtonTool22.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool22.SharedProps, "stateButtonTool22.SharedProps");
            stateButtonTool22.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool24.Checked = true;
            appearance35.Image = global::TALLENEX.Applications.Cam.Properties.Resources.SectionLines24;
            stateButtonTool24.SharedPropsInternal.AppearancesLarge.Appearance = appearance35;
            appearance36.Image = global::TALLENEX.Applications.Cam.Properties.Resources.SectionLines16;
            stateButtonTool24.SharedPropsInternal.AppearancesSmall.Appearance = appearance36;
            resources.ApplyResources(stateButtonTool24.SharedPropsInternal, "stateButtonTool24.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool24.SharedProps, "stateButtonTool24.SharedProps");
            stateButtonTool24.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance37.Image = global::TALLENEX.Applications.Cam.Properties.Resources.index24;
            buttonTool2.SharedPropsInternal.AppearancesLarge.Appearance = appearance37;
            appearance38.Image = global::TALLENEX.Applications.Cam.Properties.Resources.index16;
            buttonTool2.SharedPropsInternal.AppearancesSmall.Appearance = appearance38;
            resources.ApplyResources(buttonTool2.SharedPropsInternal, "buttonTool2.SharedPropsInternal");
            resources.ApplyResources(buttonTool2.SharedProps, "buttonTool2.SharedProps");
            buttonTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance39.Image = global::TALLENEX.Applications.Cam.Properties.Resources.disk24;
            buttonTool15.SharedPropsInternal.AppearancesLarge.Appearance = appearance39;
            appearance40.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DISK16;
            buttonTool15.SharedPropsInternal.AppearancesSmall.Appearance = appearance40;
            resources.ApplyResources(buttonTool15.SharedPropsInternal, "buttonTool15.SharedPropsInternal");
            resources.ApplyResources(buttonTool15.SharedProps, "buttonTool15.SharedProps");
            buttonTool15.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool26.OptionSetKey = "UserTools";
            appearance41.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Extend24;
            stateButtonTool26.SharedPropsInternal.AppearancesLarge.Appearance = appearance41;
            appearance42.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Extend16;
            stateButtonTool26.SharedPropsInternal.AppearancesSmall.Appearance = appearance42;
            resources.ApplyResources(stateButtonTool26.SharedPropsInternal, "stateButtonTool26.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool26.SharedProps, "stateButtonTool26.SharedProps");
            stateButtonTool26.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance43.Image = global::TALLENEX.Applications.Cam.Properties.Resources.undo24;
            buttonTool18.SharedPropsInternal.AppearancesLarge.Appearance = appearance43;
            appearance44.Image = global::TALLENEX.Applications.Cam.Properties.Resources.undoSmall;
            buttonTool18.SharedPropsInternal.AppearancesSmall.Appearance = appearance44;
            resources.ApplyResources(buttonTool18.SharedPropsInternal, "buttonTool18.SharedPropsInternal");
            resources.ApplyResources(buttonTool18.SharedProps, "buttonTool18.SharedProps");
            buttonTool18.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance45.Image = global::TALLENEX.Applications.Cam.Properties.Resources.redo24;
            buttonTool19.SharedPropsInternal.AppearancesLarge.Appearance = appearance45;
            appearance46.Image = global::TALLENEX.Applications.Cam.Properties.Resources.redoSmall;
            buttonTool19.SharedPropsInternal.AppearancesSmall.Appearance = appearance46;
            resources.ApplyResources(buttonTool19.SharedPropsInternal, "buttonTool19.SharedPropsInternal");
            resources.ApplyResources(buttonTool19.SharedProps, "buttonTool19.SharedProps");
            buttonTool19.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance47.Image = global::TALLENEX.Applications.Cam.Properties.Resources.folder24;
            buttonTool21.SharedPropsInternal.AppearancesLarge.Appearance = appearance47;
            appearance48.Image = global::TALLENEX.Applications.Cam.Properties.Resources.folder16;
            buttonTool21.SharedPropsInternal.AppearancesSmall.Appearance = appearance48;
            resources.ApplyResources(buttonTool21.SharedPropsInternal, "buttonTool21.SharedPropsInternal");
            resources.ApplyResources(buttonTool21.SharedProps, "buttonTool21.SharedProps");
            buttonTool21.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool19.Checked = true;
            appearance49.Image = global::TALLENEX.Applications.Cam.Properties.Resources.masks24;
            stateButtonTool19.SharedPropsInternal.AppearancesLarge.Appearance = appearance49;
            appearance50.Image = global::TALLENEX.Applications.Cam.Properties.Resources.masks16;
            stateButtonTool19.SharedPropsInternal.AppearancesSmall.Appearance = appearance50;
            resources.ApplyResources(stateButtonTool19.SharedPropsInternal, "stateButtonTool19.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool19.SharedProps, "stateButtonTool19.SharedProps");
            stateButtonTool19.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance51.Image = global::TALLENEX.Applications.Cam.Properties.Resources.sort_descending161;
            stateButtonTool30a.SharedPropsInternal.AppearancesLarge.Appearance = appearance51;
            appearance52.Image = global::TALLENEX.Applications.Cam.Properties.Resources.sort_descending16;
            stateButtonTool30a.SharedPropsInternal.AppearancesSmall.Appearance = appearance52;
            resources.ApplyResources(stateButtonTool30a.SharedPropsInternal, "stateButtonTool30.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool30a.SharedProps, "stateButtonTool30.SharedProps");
            stateButtonTool30a.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance53.Image = global::TALLENEX.Applications.Cam.Properties.Resources.REFRESH24;
            buttonTool24.SharedPropsInternal.AppearancesLarge.Appearance = appearance53;
            appearance54.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Refresh16;
            buttonTool24.SharedPropsInternal.AppearancesSmall.Appearance = appearance54;
            resources.ApplyResources(buttonTool24.SharedPropsInternal, "buttonTool24.SharedPropsInternal");
            resources.ApplyResources(buttonTool24.SharedProps, "buttonTool24.SharedProps");
            buttonTool24.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance55.Image = global::TALLENEX.Applications.Cam.Properties.Resources.REFRESH24;
            buttonTool26.SharedPropsInternal.AppearancesLarge.Appearance = appearance55;
            appearance56.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Refresh16;
            buttonTool26.SharedPropsInternal.AppearancesSmall.Appearance = appearance56;
            resources.ApplyResources(buttonTool26.SharedPropsInternal, "buttonTool25.SharedPropsInternal");
            resources.ApplyResources(buttonTool26.SharedProps, "buttonTool25.SharedProps");
            buttonTool26.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance57.Image = global::TALLENEX.Applications.Cam.Properties.Resources.REFRESH24;
            buttonTool29.SharedPropsInternal.AppearancesLarge.Appearance = appearance57;
            appearance58.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Refresh16;
            buttonTool29.SharedPropsInternal.AppearancesSmall.Appearance = appearance58;
            resources.ApplyResources(buttonTool29.SharedPropsInternal, "buttonTool26.SharedPropsInternal");
            resources.ApplyResources(buttonTool29.SharedProps, "buttonTool26.SharedProps");
            buttonTool29.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance59.Image = global::TALLENEX.Applications.Cam.Properties.Resources.NewButton24;
            buttonTool30.SharedPropsInternal.AppearancesLarge.Appearance = appearance59;
            appearance60.Image = global::TALLENEX.Applications.Cam.Properties.Resources.NewButton16;
            buttonTool30.SharedPropsInternal.AppearancesSmall.Appearance = appearance60;
            resources.ApplyResources(buttonTool30.SharedPropsInternal, "buttonTool29.SharedPropsInternal");
            buttonTool30.SharedPropsInternal.Visible = false;
            resources.ApplyResources(buttonTool30.SharedProps, "buttonTool29.SharedProps");
            buttonTool30.ForceApplyResources = "SharedProps|SharedPropsInternal";
            stateButtonTool32.OptionSetKey = "UserTools";
            appearance61.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Line24;
            stateButtonTool32.SharedPropsInternal.AppearancesLarge.Appearance = appearance61;
            appearance62.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Line16;
            stateButtonTool32.SharedPropsInternal.AppearancesSmall.Appearance = appearance62;
            resources.ApplyResources(stateButtonTool32.SharedPropsInternal, "stateButtonTool32.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool32.SharedProps, "stateButtonTool32.SharedProps");
            stateButtonTool32.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance63.Image = global::TALLENEX.Applications.Cam.Properties.Resources.VERTEX24;
            stateButtonTool40.SharedPropsInternal.AppearancesLarge.Appearance = appearance63;
            appearance64.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Vertex16;
            stateButtonTool40.SharedPropsInternal.AppearancesSmall.Appearance = appearance64;
            resources.ApplyResources(stateButtonTool40.SharedPropsInternal, "stateButtonTool40.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool40.SharedProps, "stateButtonTool40.SharedProps");
            stateButtonTool40.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance65.Image = global::TALLENEX.Applications.Cam.Properties.Resources.INTERSECTION24;
            stateButtonTool41.SharedPropsInternal.AppearancesLarge.Appearance = appearance65;
            appearance66.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Intersection16;
            stateButtonTool41.SharedPropsInternal.AppearancesSmall.Appearance = appearance66;
            resources.ApplyResources(stateButtonTool41.SharedPropsInternal, "stateButtonTool41.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool41.SharedProps, "stateButtonTool41.SharedProps");
            stateButtonTool41.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance67.Image = global::TALLENEX.Applications.Cam.Properties.Resources.PERPENDICULAR24;
            stateButtonTool42.SharedPropsInternal.AppearancesLarge.Appearance = appearance67;
            appearance68.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Perpendicular16;
            stateButtonTool42.SharedPropsInternal.AppearancesSmall.Appearance = appearance68;
            resources.ApplyResources(stateButtonTool42.SharedPropsInternal, "stateButtonTool42.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool42.SharedProps, "stateButtonTool42.SharedProps");
            stateButtonTool42.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance69.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Edge24;
            stateButtonTool43.SharedPropsInternal.AppearancesLarge.Appearance = appearance69;
            appearance70.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Edge16;
            stateButtonTool43.SharedPropsInternal.AppearancesSmall.Appearance = appearance70;
            resources.ApplyResources(stateButtonTool43.SharedPropsInternal, "stateButtonTool43.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool43.SharedProps, "stateButtonTool43.SharedProps");
            stateButtonTool43.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance71.Image = global::TALLENEX.Applications.Cam.Properties.Resources.MIDPOINT24;
            stateButtonTool44.SharedPropsInternal.AppearancesLarge.Appearance = appearance71;
            appearance72.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Midpoint16;
            stateButtonTool44.SharedPropsInternal.AppearancesSmall.Appearance = appearance72;
            resources.ApplyResources(stateButtonTool44.SharedPropsInternal, "stateButtonTool44.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool44.SharedProps, "stateButtonTool44.SharedProps");
            stateButtonTool44.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance73.Image = global::TALLENEX.Applications.Cam.Properties.Resources.ALONG24;
            stateButtonTool45.SharedPropsInternal.AppearancesLarge.Appearance = appearance73;
            appearance74.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Along16;
            stateButtonTool45.SharedPropsInternal.AppearancesSmall.Appearance = appearance74;
            resources.ApplyResources(stateButtonTool45.SharedPropsInternal, "stateButtonTool45.SharedPropsInternal");
            resources.ApplyResources(stateButtonTool45.SharedProps, "stateButtonTool45.SharedProps");
            stateButtonTool45.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance75.Image = global::TALLENEX.Applications.Cam.Properties.Resources.LINT24;
            stateButtonTool46.SharedPropsInternal.AppearancesLarge.Appearance = appearance75;
            appearance76.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Lint16;
            stateButtonTool46.SharedPropsInternal.AppearancesSmall.Appearance = appearance76;
            resources.ApplyResources(stateButtonTool46.SharedPropsInternal, "stateButtonTool46.SharedPropsInternal");
            stateButtonTool46.SharedPropsInternal.Visible = false;
            resources.ApplyResources(stateButtonTool46.SharedProps, "stateButtonTool46.SharedProps");
            stateButtonTool46.ForceApplyResources = "SharedProps|SharedPropsInternal";
            popupGalleryTool3.AllowResizeDropDown = false;
            appearance77.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Rectangle16;
            galleryToolItem1.Settings.Appearance = appearance77;
            resources.ApplyResources(galleryToolItem1, "galleryToolItem1");
            appearance78.Image = global::TALLENEX.Applications.Cam.Properties.Resources.TopLeftCorner16;
            galleryToolItem2.Settings.Appearance = appearance78;
            resources.ApplyResources(galleryToolItem2, "galleryToolItem2");
            appearance79.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DiagonalCorners16;
            galleryToolItem3.Settings.Appearance = appearance79;
            resources.ApplyResources(galleryToolItem3, "galleryToolItem3");
            appearance80.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Corners16;
            galleryToolItem4.Settings.Appearance = appearance80;
            resources.ApplyResources(galleryToolItem4, "galleryToolItem4");
            popupGalleryTool3.ItemsInternal.AddRange(new Infragistics.Win.UltraWinToolbars.GalleryToolItem[] {
            galleryToolItem1,
            galleryToolItem2,
            galleryToolItem3,
            galleryToolItem4});
            popupGalleryTool3.ItemStyle = Infragistics.Win.UltraWinToolbars.ItemStyle.CustomText;
            popupGalleryTool3.PreferredDropDownColumns = 4;
            appearance81.Image = global::TALLENEX.Applications.Cam.Properties.Resources.component24;
            popupGalleryTool3.SharedPropsInternal.AppearancesLarge.Appearance = appearance81;
            appearance82.Image = global::TALLENEX.Applications.Cam.Properties.Resources.component16;
            popupGalleryTool3.SharedPropsInternal.AppearancesSmall.Appearance = appearance82;
            resources.ApplyResources(popupGalleryTool3.SharedPropsInternal, "popupGalleryTool2.SharedPropsInternal");
            popupGalleryTool3.ShowPreviewInRibbon = false;
            resources.ApplyResources(popupGalleryTool3.SharedProps, "popupGalleryTool2.SharedProps");
            popupGalleryTool3.ForceApplyResources = "SharedProps|SharedPropsInternal";
            popupGalleryTool4.AllowResizeDropDown = false;
            resources.ApplyResources(galleryToolItem5, "galleryToolItem5");
            resources.ApplyResources(galleryToolItem6, "galleryToolItem6");
            popupGalleryTool4.ItemsInternal.AddRange(new Infragistics.Win.UltraWinToolbars.GalleryToolItem[] {
            galleryToolItem5,
            galleryToolItem6});
            popupGalleryTool4.ItemStyle = Infragistics.Win.UltraWinToolbars.ItemStyle.CustomText;
            popupGalleryTool4.PreferredDropDownColumns = 2;
            appearance83.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Cut24;
            popupGalleryTool4.SharedPropsInternal.AppearancesLarge.Appearance = appearance83;
            appearance84.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Cut16;
            popupGalleryTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance84;
            resources.ApplyResources(popupGalleryTool4.SharedPropsInternal, "popupGalleryTool4.SharedPropsInternal");
            popupGalleryTool4.ShowPreviewInRibbon = false;
            popupGalleryTool4.ForceApplyResources = "SharedPropsInternal";
            appearance85.Image = resources.GetObject("appearance85.Image");
            stateButtonTool34.SharedPropsInternal.AppearancesSmall.Appearance = appearance85;
            resources.ApplyResources(stateButtonTool34.SharedPropsInternal, "stateButtonTool34.SharedPropsInternal");
            stateButtonTool34.ForceApplyResources = "SharedPropsInternal";
            stateButtonTool36a.OptionSetKey = "UserTools";
            appearance86.Image = global::TALLENEX.Applications.Cam.Properties.Resources.HOLE_ORIGIN24;
            stateButtonTool36a.SharedPropsInternal.AppearancesLarge.Appearance = appearance86;
            appearance87.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Hole_origin16;
            stateButtonTool36a.SharedPropsInternal.AppearancesSmall.Appearance = appearance87;
            resources.ApplyResources(stateButtonTool36a.SharedPropsInternal, "stateButtonTool36.SharedPropsInternal");
            stateButtonTool36a.ForceApplyResources = "SharedPropsInternal";
            appearance88.Image = global::TALLENEX.Applications.Cam.Properties.Resources.HOLE_ORIGIN24;
            stateButtonTool38.SharedPropsInternal.AppearancesLarge.Appearance = appearance88;
            appearance89.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Hole_origin16;
            stateButtonTool38.SharedPropsInternal.AppearancesSmall.Appearance = appearance89;
            resources.ApplyResources(stateButtonTool38.SharedPropsInternal, "stateButtonTool38.SharedPropsInternal");
            stateButtonTool38.ForceApplyResources = "SharedPropsInternal";
            appearance90.Image = global::TALLENEX.Applications.Cam.Properties.Resources.disk24;
            buttonTool31.SharedPropsInternal.AppearancesLarge.Appearance = appearance90;
            appearance91.Image = global::TALLENEX.Applications.Cam.Properties.Resources.DISK16;
            buttonTool31.SharedPropsInternal.AppearancesSmall.Appearance = appearance91;
            resources.ApplyResources(buttonTool31.SharedPropsInternal, "buttonTool31.SharedPropsInternal");
            buttonTool31.ForceApplyResources = "SharedPropsInternal";
            appearance92.Image = global::TALLENEX.Applications.Cam.Properties.Resources.BoxSoftware24;
            buttonTool32a.SharedPropsInternal.AppearancesLarge.Appearance = appearance92;
            appearance93.Image = global::TALLENEX.Applications.Cam.Properties.Resources.BoxSoftware16;
            buttonTool32a.SharedPropsInternal.AppearancesSmall.Appearance = appearance93;
            resources.ApplyResources(buttonTool32a.SharedPropsInternal, "buttonTool32.SharedPropsInternal");
            buttonTool32a.ForceApplyResources = "SharedPropsInternal";
            stateButtonTool47.OptionSetKey = "UserTools";
            appearance94.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Rotateview24;
            stateButtonTool47.SharedPropsInternal.AppearancesLarge.Appearance = appearance94;
            appearance95.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Rotateview24;
            stateButtonTool47.SharedPropsInternal.AppearancesSmall.Appearance = appearance95;
            resources.ApplyResources(stateButtonTool47.SharedPropsInternal, "stateButtonTool47.SharedPropsInternal");
            stateButtonTool47.ForceApplyResources = "SharedPropsInternal";
            stateButtonTool54a.OptionSetKey = "UserTools";
            appearance96.Image = global::TALLENEX.Applications.Cam.Properties.Resources.component16;
            stateButtonTool54a.SharedPropsInternal.AppearancesLarge.Appearance = appearance96;
            appearance97.Image = global::TALLENEX.Applications.Cam.Properties.Resources.Cut24;
            stateButtonTool54a.SharedPropsInternal.AppearancesSmall.Appearance = appearance97;
            resources.ApplyResources(stateButtonTool54a.SharedPropsInternal, "stateButtonTool54.SharedPropsInternal");
            stateButtonTool54a.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool35.SharedPropsInternal, "buttonTool35.SharedPropsInternal");
            buttonTool35.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool35.SharedPropsInternal.MergeOrder = 20;
            buttonTool35.ForceApplyResources = "SharedPropsInternal";
            stateButtonTool57.Checked = true;
            appearance98.Image = resources.GetObject("appearance98.Image");
            stateButtonTool57.SharedPropsInternal.AppearancesLarge.Appearance = appearance98;
            resources.ApplyResources(stateButtonTool57.SharedPropsInternal, "stateButtonTool57.SharedPropsInternal");
            stateButtonTool57.ForceApplyResources = "SharedPropsInternal";
            appearance99.Image = resources.GetObject("appearance99.Image");
            buttonTool37.SharedPropsInternal.AppearancesLarge.Appearance = appearance99;
            resources.ApplyResources(buttonTool37.SharedPropsInternal, "buttonTool37.SharedPropsInternal");
            buttonTool37.ForceApplyResources = "SharedPropsInternal";
            this.mToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool3a,
            buttonTool4a,
            buttonTool6a,
            popupControlContainerTool2,
            buttonTool8,
            stateButtonTool3a,
            stateButtonTool4,
            stateButtonTool8,
            stateButtonTool9,
            stateButtonTool10,
            stateButtonTool12,
            stateButtonTool14,
            comboBoxTool2,
            stateButtonTool6,
            stateButtonTool18,
            stateButtonTool20,
            textBoxTool2,
            textBoxTool5,
            stateButtonTool22,
            stateButtonTool24,
            buttonTool2,
            buttonTool15,
            stateButtonTool26,
            buttonTool18,
            buttonTool19,
            buttonTool21,
            stateButtonTool19,
            stateButtonTool30a,
            buttonTool24,
            buttonTool26,
            buttonTool29,
            buttonTool30,
            stateButtonTool32,
            stateButtonTool40,
            stateButtonTool41,
            stateButtonTool42,
            stateButtonTool43,
            stateButtonTool44,
            stateButtonTool45,
            stateButtonTool46,
            popupGalleryTool3,
            popupGalleryTool4,
            stateButtonTool34,
            stateButtonTool36a,
            stateButtonTool38,
            buttonTool31,
            buttonTool32a,
            stateButtonTool47,
            stateButtonTool54a,
            buttonTool35,
            stateButtonTool57,
            buttonTool37});
            this.mToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);
            // 
            // _BaseForm_Toolbars_Dock_Area_Left
            // 
            this._BaseForm_Toolbars_Dock_Area_Left.InitialResizeAreaExtent = 4;
            resources.ApplyResources(this._BaseForm_Toolbars_Dock_Area_Left, "_BaseForm_Toolbars_Dock_Area_Left");
            // 
            // _BaseForm_Toolbars_Dock_Area_Right
            // 
            resources.ApplyResources(this._BaseForm_Toolbars_Dock_Area_Right, "_BaseForm_Toolbars_Dock_Area_Right");
            // 
            // _BaseForm_Toolbars_Dock_Area_Top
            // 
            resources.ApplyResources(this._BaseForm_Toolbars_Dock_Area_Top, "_BaseForm_Toolbars_Dock_Area_Top");
            // 
            // _BaseForm_Toolbars_Dock_Area_Bottom
            // 
            this._BaseForm_Toolbars_Dock_Area_Bottom.InitialResizeAreaExtent = 0;
            resources.ApplyResources(this._BaseForm_Toolbars_Dock_Area_Bottom, "_BaseForm_Toolbars_Dock_Area_Bottom");
            // 
            // mStatusBar
            // 
            resources.ApplyResources(this.mStatusBar, "mStatusBar");
            // 
            // mCamContainerControl
            // 
            resources.ApplyResources(this.mCamContainerControl, "mCamContainerControl");
            this.mCamContainerControl.MeasureToolEnabled = false;
            this.mCamContainerControl.Name = "mCamContainerControl";
            this.mCamContainerControl.ViewOnlyMode = false;
            // 
            // mDesiredLengthTrackBar
            // 
            this.mDesiredLengthTrackBar.LargeChange = 25;
            resources.ApplyResources(this.mDesiredLengthTrackBar, "mDesiredLengthTrackBar");
            this.mDesiredLengthTrackBar.MaxValue = 100;
            this.mDesiredLengthTrackBar.Name = "mDesiredLengthTrackBar";
            this.mDesiredLengthTrackBar.SmallChange = 10;
            this.mDesiredLengthTrackBar.ValueChanged += new System.EventHandler(this.DesiredLengthTrackBar_ValueChanged);
            // 
            // CamForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mDesiredLengthTrackBar);
            this.Controls.Add(this.mCamContainerControl);
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.Name = "CamForm";
            this.ShowInTaskbar = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClose);
            this.Shown += new System.EventHandler(this.CamForm_Shown);
            this.Controls.SetChildIndex(this._BaseForm_Toolbars_Dock_Area_Top, 0);
            this.Controls.SetChildIndex(this.mStatusBar, 0);
            this.Controls.SetChildIndex(this._BaseForm_Toolbars_Dock_Area_Bottom, 0);
            this.Controls.SetChildIndex(this._BaseForm_Toolbars_Dock_Area_Right, 0);
            this.Controls.SetChildIndex(this._BaseForm_Toolbars_Dock_Area_Left, 0);
            this.Controls.SetChildIndex(this.mCamContainerControl, 0);
            this.Controls.SetChildIndex(this.mDesiredLengthTrackBar, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mStatusBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDesiredLengthTrackBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion // InitializeComponent()

        /// <summary>
        /// Reads Environment.GetCommandLineArgs, not the constructor's batch lists. An argument
        /// starting with '-' opens a switch and later arguments collect under it; those before any
        /// switch are nameless. Example: a.nc1 -license k1 gives nameless [a.nc1] and -license →
        /// [k1]. Names keep the '-' and are case-sensitive; a repeated switch makes Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        private void GetCommandLineArguments(out List<String> namelessArguments, out Dictionary<String, List<String>> namedArguments)
        {
            String[] commandLine= System.Environment.GetCommandLineArgs();

            namelessArguments = new List<string>();
            namedArguments = new Dictionary<string, List<string>>();

            String currentParameter = null;

            // Start and 1 and ignore the executable path.
            for (int index = 1; index < commandLine.Length; ++index)
            {
                String value = commandLine[index];

                if (value.StartsWith("-"))
                {
                    // Encountered named parameter e.g. -license
                    currentParameter = value;
                    namedArguments.Add(value, new List<string>());
                }
                else if (currentParameter != null)
                {
                    // This is the value of the named parameter.
                    namedArguments[currentParameter].Add(value);
                }
                else
                {
                    // This is an nameless parameter.
                    namelessArguments.Add(value);
                }
            }
        }

        /// <summary>
        /// Accepts a key only if it decrypts, with a passphrase made of a fixed prefix plus this
        /// machine's name, to a DateTime.ToBinary value. That value must be 0 to 60 seconds before
        /// the current UTC time. Example: a stamp 20 seconds old passes, while one 90 seconds old
        /// or in the future fails. The variable named encryptedLicense holds the decrypted text.
        /// </summary>
        private bool LicenseKeyValid(String licenseKey)
        {
            if (!string.IsNullOrEmpty(licenseKey))
            {
                bool isConvertable;
                string encryptedLicense = TALLENEX.BusinessLogic.StruCad.LinkedFiles.Encryption.SymmetricDecryptString(licenseKey, "LICENSE_SECURITY_KEY_PLACEHOLDER" + System.Environment.MachineName, Constants.StruWalkerLicensing.DefaultNumberOfHashes, out isConvertable);

                if (isConvertable)
                {
                    long timeAsLong;
                    if (long.TryParse(encryptedLicense, out timeAsLong))
                    {
                        DateTime licenseCreation = DateTime.FromBinary(timeAsLong);

                        TimeSpan difference = DateTime.UtcNow.Subtract(licenseCreation);

                        // The license must have a creation time of no more than 60 seconds
                        // (one minute) ago for it to be valid.
                        if ((difference < TimeSpan.FromSeconds(60)) && (difference >= TimeSpan.Zero))
                        {
                            // The license is valid.
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Asks to save when there are undoable edits or changed properties. Cancel keeps the form
        /// open; No closes without saving. The same decision is written to PreventClose when the
        /// MDI parent implements the shell interface.
        /// </summary>
        private void OnClose(object sender, FormClosingEventArgs e)
        {
            bool cancel = false;

            // If the file has been modified, prompt the user whether to save it.
            if (mCamContainerControl.CamControl.CanUndo || mCamContainerControl.CamPropertiesControl.PropertiesChanged)
            {
                string messageToDisplay = CamViewerStrings.SaveChanges;
                DialogResult result = MessageBox.Show(this, messageToDisplay, CamViewerStrings.WarningCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.Cancel)
                {
                    cancel = true;
                }
                else if (result == DialogResult.Yes)
                {
                    SaveFile();
                    // Yes keeps the form open only if something is still unsaved after SaveFile,
                    // for example when its clash warning was cancelled.
                    cancel = mCamContainerControl.CamControl.CanUndo || mCamContainerControl.CamPropertiesControl.PropertiesChanged;
                }
            }

            e.Cancel = cancel;

            if (MdiParent is IStruCNCShellInterface)
            {
                IStruCNCShellInterface form = (IStruCNCShellInterface)MdiParent;
                if (form != null)
                {
                    form.PreventClose = cancel;
                }
            }
        }

        /// <summary>
        /// Writes to the first status-bar panel; with no panels the call does nothing.
        /// </summary>
        public void SetStatusText(String status)
        {
            if (mStatusBar.Panels.Count > 0)
            {
                mStatusBar.Panels[0].Text = status;
            }
        }
        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// A -license switch with exactly one value overrides the licenseKey argument; with no
        /// value or several values, the argument is kept. On failure it sets mLimitedVersion and
        /// disables every tool outside LimitedVersionTools. It also appends the
        /// restricted-to-viewing note to each disabled tool's tooltip and lets the container apply
        /// its own limits.
        /// </summary>
        protected void CheckLicense(String licenseKey)
        {
            List<String> namelessArguments;
            Dictionary<String, List<string>> namedArguments;

            GetCommandLineArguments(out namelessArguments, out namedArguments);

            List<String> licenseCommand;
            if (namedArguments.TryGetValue("-license", out licenseCommand))
            {
                if (licenseCommand.Count == 1)
                {
                    licenseKey = licenseCommand[0];
                }
            }

            if (!LicenseKeyValid(licenseKey))
            {
                mLimitedVersion = true;

                foreach (ToolBase tool in mToolbarsManager.Tools)
                {
                    if (!LimitedVersionTools.Contains(tool.Key))
                    {
                        tool.SharedProps.Enabled = false;
                        tool.SharedProps.ToolTipText = string.Format("{0} ({1})", tool.CaptionResolved, CamViewerStrings.RestrictedToViewingTooltipCaption);
                    }
                }

                mCamContainerControl.ApplyLimitedVersionChanges();
            }
        }

        #endregion // Protected Methods

        #region Form Events

        #region About()

        /// <summary>
        /// Lists this assembly and every referenced assembly, sorted by name, each with its version
        /// and file write time. The empty catch leaves the timestamp blank for any reference that
        /// cannot be loaded or whose file cannot be read, so the dialog still opens.
        /// </summary>
        private void About()
        {
            using (AboutForm aboutForm = new AboutForm(this))
            {
                aboutForm.TitleText = CamViewerStrings.AboutStruCNCCaption;
                aboutForm.ApplicationNameText = CamViewerStrings.StruCNCEvolutionApplicationCaption;

                Assembly currentAssembly = Assembly.GetExecutingAssembly();
                Version _version = currentAssembly.GetName().Version;
                string structureCadDateTime = File.GetLastWriteTime(currentAssembly.Location).ToString();
                aboutForm.AddDetailsData(currentAssembly.GetName().Name, _version.ToString() + "     " + structureCadDateTime);

                AssemblyName[] referencedAssemblies = Assembly.GetExecutingAssembly().GetReferencedAssemblies();
                foreach (AssemblyName references in referencedAssemblies.OrderBy(asm => asm.Name))
                {
                    string fileTimeStamp = string.Empty;
                    try
                    {
                        fileTimeStamp = File.GetLastWriteTime(Assembly.Load(references.Name).Location).ToString();
                    }
                    catch
                    {
                    }

                    aboutForm.AddDetailsData(references.Name, references.Version.ToString() + "     " + fileTimeStamp);
                }

                aboutForm.ShowDialog();
            }
        }
        #endregion // About()

        #region BatchPrintCamFiles()

        /// <summary>
        /// Asks once for printer settings, then loads each existing file and quick-prints it with
        /// those settings; missing paths are skipped. Loading goes through LoadCamFile(string), so
        /// there is no unsaved-changes prompt and the last file stays loaded. Printing is skipped
        /// whenever there is no PieceView after the load.
        /// </summary>
        public void BatchPrintCamFiles(List<string> camFiles)
        {
            PrintDialog printDialog = new PrintDialog();
            printDialog.Document = new CamPrintDocument(null);
            printDialog.UseEXDialog = true;

            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                foreach (string camFile in camFiles)
                {
                    if (File.Exists(camFile))
                    {
                        LoadCamFile(camFile);

                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.QuickPrint(printDialog.PrinterSettings);
                        }
                    }
                }
            }
        }
        #endregion // BatchPrintCamFiles()

        #region ToolbarsManager_ToolClick()

        /// <summary>
        /// Dispatches every ribbon click by tool key. It returns early while mToolChanging is set,
        /// so the re-selection made by CamControl_UserToolChanged does not reinstall a tool.
        /// Editing, transform and display commands require a loaded piece; select, pan, zoom and
        /// window zoom work without one.
        /// </summary>
        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (mToolChanging)
            {
                return;
            }

            switch (e.Tool.Key)
            {
                case (CamForm.CommandStrings.Print):
                    {
                        mCamContainerControl.CamControl.Print();
                        break;
                    }
                case (CamForm.CommandStrings.QuickPrint):
                    {
                        mCamContainerControl.CamControl.QuickPrint();
                        break;
                    }
                case (CamForm.CommandStrings.PrintPreview):
                    {
                        mCamContainerControl.CamControl.PrintPreview();
                        break;
                    }
                case CamForm.CommandStrings.FitView:
                    {
                        // Fits both the 2D view and the container's 3D view.
                        mCamContainerControl.CamControl.FitView();
                        mCamContainerControl.FitToView();
                        break;
                    }
                case (CamForm.CommandStrings.Select):
                    {
                        mCamContainerControl.CamControl.SelectUserTool(new SelectionTool());
                        break;
                    }
                case (CamForm.CommandStrings.CrossSelect):
                    {
                        mCamContainerControl.CamControl.SelectUserTool(new SelectionWindowTool(View2DControl.PickType.Cross));
                        break;
                    }
                case (CamForm.CommandStrings.WindowSelect):
                    {
                        mCamContainerControl.CamControl.SelectUserTool(new SelectionWindowTool(View2DControl.PickType.Window));
                        break;
                    }
                case (CamForm.CommandStrings.Pan):
                    {
                        mCamContainerControl.CamControl.SelectUserTool(new PanTool());
                        mCamContainerControl.MoveToolEnabled = true;
                        break;
                    }
                case (CamForm.CommandStrings.Zoom):
                    {
                        mCamContainerControl.CamControl.SelectUserTool(new ZoomTool());
                        mCamContainerControl.ZoomToolEnabled = true;
                        break;
                    }
                case (CamForm.CommandStrings.WindowZoom):
                    {
                        mCamContainerControl.CamControl.SelectUserTool(new WindowInTool());
                        mCamContainerControl.EnableZoomToWindow();
                        break;
                    }
                case (CamForm.CommandStrings.MoveTool):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.SelectUserTool(new MoveTool());
                        }
                        break;
                    }
                case (CamForm.CommandStrings.MoveRelative):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.SelectUserTool(new MoveRelativeTool());
                        }
                        break;
                    }
                case (CamForm.CommandStrings.MeasureTool):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.SelectUserTool(new MeasureTool());
                            mCamContainerControl.MeasureToolEnabled = true;
                        }
                        break;
                    }
                case (CamForm.CommandStrings.ChopExtend):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.SelectUserTool(new ChopExtendTool());
                        }
                        break;
                    }
                case (CamForm.CommandStrings.ScribeLine):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.SelectUserTool(new ScribeLineTool());
                        }
                        break;
                    }
                // Switches the units and the button caption, enables the denominator combo only
                // for imperial, then reformats the Length box through OnUnitsChanged.
                case (CamForm.CommandStrings.Imperial):
                    {
                        if (((StateButtonTool)e.Tool).Checked)
                        {
                            mCamContainerControl.Units = UnitsOfMeasurement.Imperial;
                            e.Tool.SharedProps.Caption = StruCadSystemStrings.ImperialCaption;
                        }
                        else
                        {
                            mCamContainerControl.Units = UnitsOfMeasurement.Metric;
                            e.Tool.SharedProps.Caption = StruCadSystemStrings.MetricCaption;
                        }

                        ((ComboBoxTool)mToolbarsManager.Tools[CamForm.CommandStrings.Denominator]).SharedProps.Enabled = ((StateButtonTool)e.Tool).Checked;

                        OnUnitsChanged();
                        break;
                    }
                case (CamForm.CommandStrings.Baseline):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.PieceView.Baseline = ((StateButtonTool)e.Tool).Checked;
                            mCamContainerControl.CamControl.Invalidate();
                        }
                        break;
                    }
                case (CamForm.CommandStrings.DisplayLimits):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.PieceView.DisplayLimits = ((StateButtonTool)e.Tool).Checked;
                            mCamContainerControl.CamControl.Invalidate();
                        }
                        break;
                    }
                // Section lines and all faces change the view layout, so the layout is rebuilt and
                // refitted; limits and baseline only need a redraw.
                case (CamForm.CommandStrings.DisplaySectionLines):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.PieceView.DisplaySectionLines = ((StateButtonTool)e.Tool).Checked;
                            mCamContainerControl.CamControl.PieceView.RefreshLayout();
                            mCamContainerControl.CamControl.FitView();
                            mCamContainerControl.CamControl.Invalidate();
                        }
                        break;
                    }
                case (CamForm.CommandStrings.DisplayAllFaces):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.PieceView.DisplayAllFaces = ((StateButtonTool)e.Tool).Checked;
                            mCamContainerControl.CamControl.PieceView.RefreshLayout();
                            mCamContainerControl.CamControl.FitView();
                            mCamContainerControl.CamControl.Invalidate();
                        }
                        break;
                    }
                case (CamForm.CommandStrings.FirstAngleProjection):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.PieceView.FirstAngleProjection = ((StateButtonTool)e.Tool).Checked;
                            // First-angle projection rebuilds the layout but, unlike the two
                            // toggles above, does not refit the view.
                            mCamContainerControl.CamControl.PieceView.RefreshLayout();
                            mCamContainerControl.CamControl.Invalidate();
                        }
                        break;
                    }
                case (CamForm.CommandStrings.BatchProcess):
                    {
                        BatchProcessForm form = new BatchProcessForm();
                        form.ShowDialog();
                        break;
                    }
                // NewFile has no action; its button is hidden in InitializeComponent.
                case (CamForm.CommandStrings.NewFile):
                    {
                        break;
                    }
                case (CamForm.CommandStrings.SaveFile):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            SaveFile();
                        }
                        break;
                    }
                case (CamForm.CommandStrings.SaveFileAs):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            SaveFileAs();                            
                        }
                        break;
                    }
                case (CamForm.CommandStrings.LoadFile):
                    {
                        LoadCamFile();
                        break;
                    }
                case (CamForm.CommandStrings.Undo):
                    {
                        mCamContainerControl.Undo();
                        break;
                    }
                case (CamForm.CommandStrings.Redo):
                    {
                        mCamContainerControl.Redo();
                        break;
                    }
                case (CamForm.CommandStrings.RotateAboutMemberAxis):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.RotateAboutMemberAxis();
                        }
                        break;
                    }
                case (CamForm.CommandStrings.RotateInFlangePlane):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.RotateInFlangePlane();
                        }
                        break;
                    }
                case (CamForm.CommandStrings.RotateInWebPlane):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.RotateInWebPlane();
                        }
                        break;
                    }
                case (CamForm.CommandStrings.MirrorHorizontal):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.MirrorHorizontal();
                        }
                        break;
                    }
                // Each snap button resyncs every snap flag from the ribbon rather than toggling
                // only its own.
                case (CamForm.CommandStrings.SnapVertex):
                    {
                        UpdateSnapsFromRibbon();
                        break;
                    }
                case (CamForm.CommandStrings.SnapEdgeIntersection):
                    {
                        UpdateSnapsFromRibbon();
                        break;
                    }
                case (CamForm.CommandStrings.SnapEdgePerpendicular):
                    {
                        UpdateSnapsFromRibbon();
                        break;
                    }
                case (CamForm.CommandStrings.SnapEdge):
                    {
                        UpdateSnapsFromRibbon();
                        break;
                    }
                case (CamForm.CommandStrings.SnapMidPoint):
                    {
                        UpdateSnapsFromRibbon();
                        break;
                    }
                case (CamForm.CommandStrings.SnapAlongAxes):
                    {
                        UpdateSnapsFromRibbon();
                        break;
                    }
                case (CamForm.CommandStrings.SnapReference):
                    {
                        UpdateSnapsFromRibbon();
                        break;
                    }
                case (CamForm.CommandStrings.SnapEnd):
                    {
                        UpdateSnapsFromRibbon();
                        break;
                    }
                case (CamForm.CommandStrings.SnapHole):
                    {
                        UpdateSnapsFromRibbon();
                        break;
                    }
                // UseNewHoleEditTool decides whether HoleEditTool or AddHoleTool is installed.
                case (CamForm.CommandStrings.AddHole):
                    {
                        if (UseNewHoleEditTool)
                        {
                            if (mCamContainerControl.CamControl.PieceView != null)
                            {
                                mCamContainerControl.CamControl.SelectUserTool(new HoleEditTool());
                            }
                        }
                        else
                        {
                            if (mCamContainerControl.CamControl.PieceView != null)
                            {
                                mCamContainerControl.CamControl.SelectUserTool(new AddHoleTool());
                            }
                        }
                        break;
                    }
                case (CamForm.CommandStrings.CopeEdit):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.SelectUserTool(new CopeEditTool());
                        }
                        break;
                    }
                case (CamForm.CommandStrings.Version):
                    {
                        About();
                        break;
                    }
                case (CamForm.CommandStrings.Rotate):
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.RotateToolEnabled = true;
                            mCamContainerControl.CamControl.SelectUserTool(new RotateTool());
                        }
                        break;
                    }
                case (CamForm.CommandStrings.Options):
                    {
                        TALLENEX.Applications.StruWalker.Controls.Forms.StruWalkerOptionsForm form = new TALLENEX.Applications.StruWalker.Controls.Forms.StruWalkerOptionsForm();                        
                        form.ShowDialog(this);                        
                        break;
                    }
            }
        }
        #endregion // ToolbarsManager_ToolClick()

        #region CamControl_CamFileChanged
        /// <summary>
        /// Order matters: ribbon toggles are pushed into the new piece first, then the layout is
        /// rebuilt and fitted, and only then are values such as length read back. The holes grid is
        /// editable only with a piece and the 2D view active. The title gains the file name in
        /// brackets.
        /// </summary>
        private void CamControl_CamFileChanged(object sender, EventArgs e)
        {
            mCamContainerControl.HolesViewControl.SetGridEditability(!mCamContainerControl.Is3DViewActive && mCamContainerControl.CamControl.PieceView != null);

            this.Text = string.Format("{0} [{1}]", CamViewerStrings.StruCNCApplicationCaption, System.IO.Path.GetFileName(mCamContainerControl.CamControl.LoadedFileName));

            if (mCamContainerControl.CamControl.PieceView != null)
            {
                UpdatedControlStatesFromRibbon();
                mCamContainerControl.CamControl.PieceView.RefreshLayout();
                mCamContainerControl.CamControl.FitView();
                mCamContainerControl.CamControl.Invalidate2DAndFlagSolidsForRegeneration();
            }

            UpdatedRibbonStatesFromControl();
            UpdateRotationEnableStates();

            // Re-enables the start-up tools on each load; in the limited version only those on the
            // whitelist come back.
            foreach (string toolKey in StartUpDisabledTools)
            {
                if (!mLimitedVersion || LimitedVersionTools.Contains(toolKey))
                {
                    mToolbarsManager.Tools[toolKey].SharedProps.Enabled = true;
                }
            }

            UpdateUndoEnableStates();

            SetAddCutToolsEnability();
        }
        #endregion CamControl_CamFileChanged

        /// <summary>
        /// Re-evaluates AddCut from CamControl.ShouldCutToolsBeEnabled after each feature deletion.
        /// </summary>
        private void CamControl_FeatureDeleted(object sender, FeatureEventArgs e)
        {
            SetAddCutToolsEnability();
        }

        #region CamControl_UndoStateChanged()

        /// <summary>
        /// Undo and redo refresh both the undo buttons and AddCut.
        /// </summary>
        private void CamControl_UndoStateChanged(object sender, EventArgs e)
        {
            UpdateUndoEnableStates();
            SetAddCutToolsEnability();
        }
        #endregion // CamControl_UndoStateChanged()

        /// <summary>
        /// AddCut is not on the limited-version whitelist, so in the limited version it stays
        /// disabled whatever CamControl reports.
        /// </summary>
        private void SetAddCutToolsEnability()
        {
            UpdateToolButtonEnability(mToolbarsManager.Tools[CommandStrings.AddCut], mCamContainerControl.CamControl.ShouldCutToolsBeEnabled);
        }

        /// <summary>
        /// CamControl decides from focusOn2D whether AddCut and the editing tools apply, and
        /// MeasureTool follows focusOn2D directly. Every result goes through
        /// UpdateToolButtonEnability, so in the limited version only MeasureTool can come back on.
        /// </summary>
        internal void UpdateToolButtonsEnability(bool focusOn2D)
        {
            bool shouldAddCutBeEnabled;
            bool shouldEditingToolsBeEnabled;
            mCamContainerControl.CamControl.ShouldEdittingToolsBeOn(focusOn2D, out shouldAddCutBeEnabled, out shouldEditingToolsBeEnabled);

            UpdateToolButtonEnability(mToolbarsManager.Tools[CommandStrings.AddCut], shouldAddCutBeEnabled);

            UpdateToolButtonEnability(mToolbarsManager.Tools[CommandStrings.MoveTool], shouldEditingToolsBeEnabled);
            UpdateToolButtonEnability(mToolbarsManager.Tools[CommandStrings.MoveRelative], shouldEditingToolsBeEnabled);
            UpdateToolButtonEnability(mToolbarsManager.Tools[CommandStrings.ChopExtend], shouldEditingToolsBeEnabled);
            UpdateToolButtonEnability(mToolbarsManager.Tools[CommandStrings.ScribeLine], shouldEditingToolsBeEnabled);
            UpdateToolButtonEnability(mToolbarsManager.Tools[CommandStrings.ScribeShape], shouldEditingToolsBeEnabled);
            UpdateToolButtonEnability(mToolbarsManager.Tools[CommandStrings.AddHole], shouldEditingToolsBeEnabled);
            UpdateToolButtonEnability(mToolbarsManager.Tools[CommandStrings.CopeEdit], shouldEditingToolsBeEnabled);

            UpdateToolButtonEnability(mToolbarsManager.Tools[CommandStrings.MeasureTool], focusOn2D);
        }

        /// <summary>
        /// ANDs the requested state with ToolValidForVersion, so this path can never lift a
        /// limited-version restriction.
        /// </summary>
        private void UpdateToolButtonEnability(ToolBase tool, bool shouldBeEnabled)
        {
            tool.SharedProps.Enabled = shouldBeEnabled && ToolValidForVersion(tool.Key);
        }

        /// <summary>
        /// True for every key in the full version; in the limited version true only for
        /// LimitedVersionTools keys.
        /// </summary>
        private bool ToolValidForVersion(string toolKey)
        {
            return !mLimitedVersion || LimitedVersionTools.Contains(toolKey);
        }

        #region CamControl_UserToolChanged(object sender, UserToolChangedEventArgs e)
        /// <summary>
        /// Reflects a tool change made by CamControl onto the UserTools option set, one button per
        /// tool type; HoleEditTool and AddHoleTool both map to AddHole. mToolChanging keeps
        /// ToolbarsManager_ToolClick from reacting to the button selection. An unmapped tool type
        /// throws, so each new UserTool type needs a branch here.
        /// </summary>
        private void CamControl_UserToolChanged(object sender, UserToolChangedEventArgs e)
        {
            OptionSet optionSetPageTool = mToolbarsManager.OptionSets["UserTools"];

            string newTool;

            if (e.NewUserTool is MoveTool)
            {
                newTool = CamForm.CommandStrings.MoveTool;
            }
            else if (e.NewUserTool is MoveRelativeTool)
            {
                newTool = CamForm.CommandStrings.MoveRelative;
            }
            else if (e.NewUserTool is SelectionTool)
            {
                newTool = CamForm.CommandStrings.Select;

            }
            else if (e.NewUserTool is SelectionWindowTool)
            {
                if (((SelectionWindowTool)e.NewUserTool).PickType == View2DControl.PickType.Cross)
                {
                    newTool = CamForm.CommandStrings.CrossSelect;
                }
                else
                {
                    newTool = CamForm.CommandStrings.WindowSelect;
                }
            }
            else if (e.NewUserTool is PanTool)
            {
                newTool = CamForm.CommandStrings.Pan;
            }
            else if (e.NewUserTool is ZoomTool)
            {
                newTool = CamForm.CommandStrings.Zoom;
            }
            else if (e.NewUserTool is WindowInTool)
            {
                newTool = CamForm.CommandStrings.WindowZoom;
            }
            else if (e.NewUserTool is MeasureTool)
            {
                newTool = CamForm.CommandStrings.MeasureTool;
            }
            else if (e.NewUserTool is ChopExtendTool)
            {
                newTool = CamForm.CommandStrings.ChopExtend;
            }
            else if (e.NewUserTool is ScribeLineTool)
            {
                newTool = CamForm.CommandStrings.ScribeLine;
            }
            else if (e.NewUserTool is ScribeShapeTool)
            {
                // An empty string marks the gallery-driven scribe shape tool, which has no state
                // button of its own.
                newTool = string.Empty;
            }
            else if (e.NewUserTool is AddHoleTool)
            {
                newTool = CamForm.CommandStrings.AddHole;
            }
            else if (e.NewUserTool is HoleEditTool)
            {
                newTool = CamForm.CommandStrings.AddHole;
            }
            else if (e.NewUserTool is CopeEditTool)
            {
                newTool = CamForm.CommandStrings.CopeEdit;
            }
            else if (e.NewUserTool is RotateTool)
            {
                newTool = CamForm.CommandStrings.Rotate;
            }
            else
            {
                throw new Exception("Unrecognised user tool");
            }

            mToolChanging = true;
            // For button tools, both gallery selections are cleared and the matching button
            // selected. For a scribe shape, only the current button is unchecked.
            if (newTool != string.Empty)
            {
                ((PopupGalleryTool)mToolbarsManager.Tools[CamForm.CommandStrings.ScribeShape]).SelectedItem = null;
                ((PopupGalleryTool)mToolbarsManager.Tools[CamForm.CommandStrings.AddCut]).SelectedItem = null;

                optionSetPageTool.SelectedTool = (StateButtonTool)optionSetPageTool.Tools[newTool];
            }
            else
            {
                if (optionSetPageTool.SelectedTool != null)
                {
                    optionSetPageTool.SelectedTool.Checked = false;
                }
            }
            mToolChanging = false;
        }
        #endregion // CamControl_UserToolChanged(object sender, UserToolChangedEventArgs e)

        /// <summary>
        /// Ignored while the ribbon is being filled from the piece. While ChopExtendTool is active,
        /// an error box is shown and the new slider value is not applied to the piece.
        /// </summary>
        private void DesiredLengthTrackBar_ValueChanged(object sender, EventArgs e)
        {
            if (mUpdatingRibbonFromPiece)
            {
                return;
            }

            bool chopExtendOn = false;
            if (mCamContainerControl.CamControl.ActiveUserTool != null)
            {
                chopExtendOn = mCamContainerControl.CamControl.ActiveUserTool is ChopExtendTool;
            }
            if (chopExtendOn)
            {
                MessageBox.Show(CamViewerStrings.ChopExtendDisplayLengthDisabledCaption, CamViewerStrings.ChopExtendDisplayLengthDisabledTitleCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                RefreshDesiredSectionLengthAndRefreshView();
            }
        }

        /// <summary>
        /// Converts the slider back to a length: Value / MaxValue × piece length. Example: a slider
        /// at 25 of 100 on a 10000 piece asks for a 2500 display length, then refits the view. Does
        /// nothing without a PieceView.
        /// </summary>
        public void RefreshDesiredSectionLengthAndRefreshView()
        {
            float ratio = (float)mDesiredLengthTrackBar.Value / (float)mDesiredLengthTrackBar.MaxValue;

            PieceView  pieceView = mCamContainerControl.CamControl.PieceView;
            if (pieceView == null)
            {
                return;
            }

            float pieceLength = (float)pieceView.PieceLength;
            pieceView.UpdateDesiredSectionLength(pieceLength * ratio);
            mCamContainerControl.CamControl.FitView();
        }

        /// <summary>
        /// The cast to int holds for the items PopulateImperialPrecision adds. The value becomes
        /// the container's ImperialPrecision, and the Length box is reformatted.
        /// </summary>
        private void DenominatorCombo_ToolValueChanged(object sender, Infragistics.Win.UltraWinToolbars.ToolEventArgs e)
        {
            int precision = (int)((ComboBoxTool)e.Tool).Value;
            mCamContainerControl.ImperialPrecision = precision;

            OnUnitsChanged();
        }

        /// <summary>
        /// Parses the box in the CamControl's current units and sets the piece length in
        /// millimetres, then redraws and flags solids for regeneration. Unparsable text, or no
        /// piece, changes nothing. Skipped during ribbon refreshes, so reformatting the box never
        /// resizes the piece.
        /// </summary>
        private void LengthTextBox_ToolValueChanged(object sender, ToolEventArgs e)
        {
            if (mUpdatingRibbonFromPiece)
            {
                return;
            }

            Length length;
            if (mCamContainerControl.CamControl.PieceView != null && Length.TryParse(((TextBoxTool)sender).Text, mCamContainerControl.CamControl, out length))
            {
                mCamContainerControl.CamControl.PieceView.SetPieceLength((float)length.Millimeters, true);
                mCamContainerControl.CamControl.Invalidate2DAndFlagSolidsForRegeneration();
            }
        }

        /// <summary>
        /// float.TryParse uses the current culture. On success the coefficient is applied, the
        /// holes grid refreshed and the view redrawn; bad text leaves the piece unchanged.
        /// </summary>
        private void EdgeLimit_ToolValueChanged(object sender, ToolEventArgs e)
        {
            if (mUpdatingRibbonFromPiece)
            {
                return;
            }

            float limitCoefficient;
            if (mCamContainerControl.CamControl.PieceView != null && float.TryParse(((TextBoxTool)sender).Text, out limitCoefficient))
            {
                mCamContainerControl.CamControl.PieceView.DistanceFromEdgeCoefficient = limitCoefficient;
                mCamContainerControl.HolesViewControl.UpdateGrid();
                mCamContainerControl.CamControl.Invalidate();
            }
        }

        #region CamForm_GalleryToolItemClick(object sender, GalleryToolItemEventArgs e)
        /// <summary>
        /// Maps gallery item keys to scribe shapes; an unknown key leaves newTool null and selects
        /// nothing. Initialize hooks only the ScribeShape gallery to this handler.
        /// </summary>
        void CamForm_GalleryToolItemClick(object sender, GalleryToolItemEventArgs e)
        {
            UserTool newTool = null;

            switch (e.Item.Key)
            {
                case ("Rectangle"):
                    {
                        newTool = new ScribeShapeTool(ScribeShape.Rectangle);
                        break;
                    }
                case ("FourCorners"):
                    {
                        newTool = new ScribeShapeTool(ScribeShape.FourCorners);
                        break;
                    }
                case ("SingleCorner"):
                    {
                        newTool = new ScribeShapeTool(ScribeShape.SingleCorner);
                        break;
                    }
                case ("DiagonalCorners"):
                    {
                        newTool = new ScribeShapeTool(ScribeShape.DiagonalCorners);
                        break;
                    }
            }

            if (newTool != null)
            {
                mCamContainerControl.CamControl.SelectUserTool(newTool);
            }
        }
        #endregion // CamForm_GalleryToolItemClick(object sender, GalleryToolItemEventArgs e)

        #region CamForm_Shown(object sender, EventArgs e)

        /// <summary>
        /// Runs the command-line batches first, which may end the application. When the shell is
        /// the shell interface, the LoadFile button is hidden and display toggles, units and
        /// precision are copied from it. ToolClick is detached while the four display toggles are
        /// set, so any click those writes raise is not handled.
        /// </summary>
        private void CamForm_Shown(object sender, EventArgs e)
        {
            RunCommandLineBatchProcessors();

            if (this.ShellForm is IStruCNCShellInterface)
            {
                IStruCNCShellInterface shellForm = (IStruCNCShellInterface)this.ShellForm;

                this.mToolbarsManager.Tools[CommandStrings.LoadFile].SharedProps.Visible = false;
                this.mToolbarsManager.ToolClick -= new ToolClickEventHandler(this.ToolbarsManager_ToolClick);
                ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.DisplayAllFaces]).Checked = shellForm.DisplayAllFaces;
                ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.DisplayLimits]).Checked = shellForm.DisplayLimits;
                ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.DisplaySectionLines]).Checked = shellForm.DisplaySectionLines;
                ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.FirstAngleProjection]).Checked = shellForm.FirstAngleProjection;
                this.mToolbarsManager.ToolClick += new ToolClickEventHandler(this.ToolbarsManager_ToolClick);

                ((StateButtonTool)mToolbarsManager.Tools[CommandStrings.Imperial]).Checked = shellForm.Units == UnitsOfMeasurement.Imperial;
                if (((StateButtonTool)mToolbarsManager.Tools[CommandStrings.Imperial]).Checked)
                {
                    mToolbarsManager.Tools[CommandStrings.Imperial].SharedProps.Caption = StruCadSystemStrings.ImperialCaption;
                }
                else
                {
                    mToolbarsManager.Tools[CommandStrings.Imperial].SharedProps.Caption = StruCadSystemStrings.MetricCaption;
                }
                ComboBoxTool denominatorCombo = ((ComboBoxTool)mToolbarsManager.Tools[CommandStrings.Denominator]);
                denominatorCombo.SharedProps.Enabled = (shellForm.Units == UnitsOfMeasurement.Imperial);
                denominatorCombo.Value = shellForm.ImperialPrecision;
            }
        }

        #endregion // CamForm_Shown(object sender, EventArgs e)

        #endregion // Form Events              

        #endregion // Main Form Controls

        #region Constants

        /// <summary>
        /// Batch argument keys; both batch parsers match them exactly and case-sensitively on the
        /// text before '='.
        /// </summary>
        private static string BatchParameter_FileIn = "in";
        private static string BatchParameter_FileOutType = "outtype";
        private static string BatchParameter_FileOutPrefix = "outprefix";
        private static string BatchParameter_FeniceMPFileIn = "fncparams";
        private static string BatchParameter_PathOutPrefix = "outpath";
        private static string BatchParameter_ShowResults = "showresults";
        private static string BatchParameter_ExitApp = "exitapp";
        private static string BatchParameter_Select = "select";
        private static string BatchParameter_Action = "action";
        private static string BatchParameter_Length = "length";
        /// <summary>
        /// Accepted values for select=, followed by the accepted values for action=.
        /// </summary>
        private static string BatchSelect_Dimensions = "dimensions";
        private static string BatchSelect_Hole = "hole";
        private static string BatchSelect_Scribe = "scribe";
        private static string BatchAction_ExtendLeft = "extendleft";
        private static string BatchAction_ExtendRight = "extendright";
        private static string BatchAction_ExtendCentre = "extendcentre";

        /// <summary>
        /// Ribbon tool keys. Each must equal the key given to the tool in InitializeComponent,
        /// because every mToolbarsManager.Tools lookup and the ToolClick switch go by these
        /// strings.
        /// </summary>
        private abstract class CommandStrings
        {
            public const string BatchProcess = "BatchProcess";
            public const string NewFile = "NewFile";
            public const string LoadFile = "LoadFile";
            public const string SaveFile = "SaveFile";
            public const string SaveFileAs = "SaveFileAs";
            public const string Print = "Print";
            public const string QuickPrint = "QuickPrint";
            public const string PrintPreview = "PrintPreview";
            public const string FitView = "FitView";
            public const string Pan = "Pan";
            public const string Zoom = "Zoom";
            public const string WindowZoom = "WindowZoom";
            public const string Select = "Select";
            public const string CrossSelect = "CrossSelect";
            public const string WindowSelect = "WindowSelect";
            public const string MoveTool = "MoveTool";
            public const string MoveRelative = "MoveRelative";
            public const string MeasureTool = "MeasureTool";
            public const string ChopExtend = "ChopExtend";
            public const string ScribeLine = "ScribeLine";
            public const string ScribeShape = "ScribeShape";
            public const string Imperial = "Imperial";
            public const string Baseline = "Baseline";
            public const string DisplayLimits = "DisplayLimits";
            public const string DisplaySectionLines = "DisplaySectionLines";
            public const string DisplayAllFaces = "DisplayAllFaces";
            public const string FirstAngleProjection = "FirstAngleProjection";
            public const string RotateAboutMemberAxis = "RotateAboutMemberAxis";
            public const string RotateInFlangePlane = "RotateInFlangePlane";
            public const string RotateInWebPlane = "RotateInWebPlane";
            public const string MirrorHorizontal = "MirrorHorizontal";
            public const string AddCut = "AddCut";
            public const string SnapVertex = "SnapVertex";
            public const string SnapEdgeIntersection = "SnapEdgeIntersection";
            public const string SnapEdgePerpendicular = "SnapEdgePerpendicular";
            public const string SnapEdge = "SnapEdge";
            public const string SnapMidPoint = "SnapMidPoint";
            public const string SnapAlongAxes = "SnapAlongAxes";
            public const string SnapReference = "SnapReference";
            public const string SnapEnd = "SnapEnd";
            public const string SnapHole = "SnapHole";
            public const string DesiredLengthContainer = "DesiredLengthContainer";
            public const string Length = "Length";
            public const string EdgeLimit = "EdgeLimit";
            public const string AddHole = "AddHole";
            public const string CopeEdit = "CopeEdit";
            public const string Undo = "Undo";
            public const string Redo = "Redo";
            public const string Denominator = "Denominator";
            public const string Version = "Version";
            public const string Rotate = "Rotate";
            public const string Options = "Options";
        }
        #endregion Constants        
    }
}
