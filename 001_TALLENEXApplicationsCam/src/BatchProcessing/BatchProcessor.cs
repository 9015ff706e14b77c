/*
 * Runs a batch over piece files: each input is loaded, every configured BatchOperation is applied
 * to it in list order, and the result is saved in a resolved output format and location.
 * ResolveOutputFiles runs once, before any file is loaded, and builds output names and types from
 * OutputFileType, OutputPath and OutputFilenamePrefix in two lists. ProcessFiles then reads those
 * lists by the same index as the inputs. Messages from the processor and from each operation pass
 * through LogMessage, which writes them to the log stream when one is open and raises
 * MessageLogged. The static GetValue and SetValue read or write one parameter of a hole, scribe,
 * piece or cut, chosen by a FeatureType and a parameter enum.
 */
using System;
using System.IO;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using System.Collections.Generic;
using TALLENEX.Applications.Cam.BatchProcessing;
using System.Linq;
using System.Globalization;
using System.Windows.Forms;
using TALLENEX.Shared.StruCad;

namespace TALLENEX.Applications.Cam.BatchProcessing
{
    public class BatchProcessor
    {
        /// <summary>
        /// Raised once for every logged message, with its level. This includes each message that an
        /// operation returns, so a subscriber sees the whole run as it happens.
        /// </summary>
        public event EventHandler<MessageLoggedEventArgs> MessageLogged;

        /// <summary>
        /// When non-null, every logged message is also written here as one line of plain text,
        /// without its level.
        /// </summary>
        private StreamWriter mLogStream;

        /// <summary>
        /// Applied in list order to every successfully loaded piece. The getter hands out this same
        /// list instance, so changes a caller makes to it affect the next run.
        /// </summary>
        private List<BatchOperation> mBatchOperations = new List<BatchOperation>();

        /// <summary>
        /// Stays at Invalid (0) until it is set, and ResolveOutputFiles throws in that state.
        /// </summary>
        private FileOutputType mOutputFileType;

        /// <summary>
        /// A null or empty value means output file names get no prefix.
        /// </summary>
        private String mOutputFilenamePrefix;

        /// <summary>
        /// A null or empty value means each output stays in its input file's directory.
        /// </summary>
        private String mOutputPath;

        public BatchProcessor()
        {
        }

        public FileOutputType OutputFileType
        {
            get { return mOutputFileType; }
            set { mOutputFileType = value; }
        }

        public String OutputFilenamePrefix
        {
            get { return mOutputFilenamePrefix; }
            set { mOutputFilenamePrefix = value; }
        }

        public String OutputPath
        {
            get { return mOutputPath; }
            set { mOutputPath = value; }
        }

        public List<BatchOperation> BatchOperations
        {
            get { return mBatchOperations; }
            set { mBatchOperations = value; }
        }

        /// <summary>
        /// Writes to the stream before raising the event. Only the event receives the level.
        /// </summary>
        internal void LogMessage(LogLevel logLevel, string message)
        {
            if (mLogStream != null)
            {
                mLogStream.WriteLine(message);
            }

            if (MessageLogged != null)
                MessageLogged(this, new MessageLoggedEventArgs(logLevel, message));
        }

        /// <summary>
        /// The message is a composite format string such as "{0} files". String.Format throws a
        /// FormatException when a placeholder index has no matching argument.
        /// </summary>
        internal void LogMessage(LogLevel logLevel, string message, params object[] args)
        {
            LogMessage(logLevel, String.Format(message, args));
        }

        /// <summary>
        /// The inputs are processed in their enumeration order. The optional FENICE machine
        /// parameter file names are paired with the inputs by position, and that list may be null
        /// or shorter than the inputs. An empty input collection logs an error and returns before
        /// the output settings are checked.
        /// </summary>
        public void ProcessFiles(ICollection<string> inputFileNames, ICollection<string> feniceMachineParameterFileNames)
        {
            if (inputFileNames.Count == 0)
            {
                LogMessage(LogLevel.Error, CamViewerStrings.NoFilesToProcess);
                return;
            }

            LogMessage(LogLevel.Information, CamViewerStrings.StartedProcessing, inputFileNames.Count);

            List<string> outputFileNames = new List<string>();
            List<FileOutputType> outputFileTypes = new List<FileOutputType>();

            // This replaces both lists allocated just above. Because it can throw for an unset
            // output type or an input whose format cannot be matched, a bad configuration aborts
            // the run before any file is loaded or written.
            ResolveOutputFiles(inputFileNames, out outputFileNames, out outputFileTypes);

            int failed = 0;

            for (int i = 0; i < inputFileNames.Count; i++)
            {
                // Index i ties this input to entry i of the resolved lists, which were built by
                // enumerating the same collection.
                string inputFileName = inputFileNames.ElementAt(i);

                string outputFileName = outputFileNames.ElementAt(i);

                FileOutputType fileOutputType = outputFileTypes.ElementAt(i);

                // This throws instead of counting a failure, so it would end the whole run,
                // including the files not yet processed.
                if (fileOutputType == FileOutputType.Invalid)
                {
                    throw new Exception("BatchProcessor::ProcessFiles Output file type is invalid");
                }

                LogMessage(LogLevel.Information, "----------------------------------------------------------------------------------------");

                LogMessage(LogLevel.Information, CamViewerStrings.LoadingCamFile, inputFileName);

                // A null result counts as a failure and skips both the operations and the save for
                // this file. The remaining files are still processed.
                PieceView pieceView = PieceView.LoadCamFile(inputFileName, false, false);

                if (pieceView == null)
                {
                    LogMessage(LogLevel.Error, CamViewerStrings.ErrorLoadingCamFile, inputFileName);
                    failed++;
                    continue;
                }

                // Every operation works on the same pieceView, so each one sees the changes made
                // by the operations before it. An empty list means the file is only converted and
                // saved.
                foreach (BatchOperation batchOperation in mBatchOperations)
                {
                    List<Tuple<LogLevel, String>> log = new List<Tuple<LogLevel, string>>();

                    batchOperation.Process(out log, pieceView);

                    // The operation's messages are forwarded only after it finishes, in the order
                    // it returned them.
                    foreach (Tuple<LogLevel, String> message in log)
                    {
                        LogMessage(message.Item1, message.Item2);
                    }


                }

                // Scribes are stripped only for CAM output. DSTV and FENICE saves keep whatever
                // scribes the operations left in place.
                if (fileOutputType == FileOutputType.CAM)
                {
                    this.RemovePieceScribing(pieceView);

                    pieceView.SavePiece(outputFileName, 30);
                    LogMessage(LogLevel.Information, CamViewerStrings.SavedCamFileCaption, outputFileName);
                }
                else if (fileOutputType == FileOutputType.DSTV)
                {
                    pieceView.SavePieceAsDstv(outputFileName, CamDstv.ParDstv.NotchVersion.Cs6);
                    LogMessage(LogLevel.Information, CamViewerStrings.SavedCamFileCaption, outputFileName);
                }
                else if (fileOutputType == FileOutputType.FENICE)
                {
                    // The FENICE parameter file is paired by position. When the list is missing or
                    // has no entry at index i, null is passed to the save.
                    string feniceMachineParameterFileName = null;

                    if (feniceMachineParameterFileNames != null && feniceMachineParameterFileNames.Count > i)
                    {
                        feniceMachineParameterFileName = feniceMachineParameterFileNames.ElementAt(i);
                    }

                    // A false return only logs a warning and is not counted in failed, so the
                    // final summary can still report full success.
                    if (pieceView.SavePieceAsFenice(outputFileName, feniceMachineParameterFileName) == true)
                    {
                        LogMessage(LogLevel.Information, CamViewerStrings.SavedCamFileCaption, outputFileName);
                    }
                    else
                    {
                        LogMessage(LogLevel.Warning, CamViewerStrings.NotSavedFiniceCamFileCaption, outputFileName);
                    }
                }
            }

            // failed counts only files that could not be loaded. For example, 5 inputs with 1 load
            // failure logs FailedToProcess with 1 and 5.
            if (failed > 0)
            {

                LogMessage(LogLevel.Error, CamViewerStrings.FailedToProcess, failed, inputFileNames.Count);
            }
            else
            {
                LogMessage(LogLevel.Information, CamViewerStrings.SuccessfullyProcessed, inputFileNames.Count);
            }
        }
        

        /// <summary>
        /// Builds two parallel lists with one entry per input, in enumeration order. Each output
        /// name is built in three steps: the directory is swapped for OutputPath, the prefix is
        /// added, and the extension is changed to suit the target format. Example with OutputPath
        /// "D:\out", prefix "x_" and type CAM: "C:\in\beam.nc1" becomes "D:\out\beam.nc1", then
        /// "D:\out\x_beam.nc1", then "D:\out\x_beam.cam", with type CAM.
        /// </summary>
        public void ResolveOutputFiles(ICollection<string> inputFileNames, out List<string> outputFileNames, out List<FileOutputType> outputFileTypes)
        {
            outputFileNames = new List<string>();
            outputFileTypes = new List<FileOutputType>();

            // This check happens before the loop, so an unset type throws even for an empty input
            // collection.
            if (mOutputFileType == FileOutputType.Invalid)
            {
                throw new Exception("BatchProcessor::ResolveOutputFiles Output file type has not been set");
            }

            foreach (string inputFileName in inputFileNames)
            {
                string outputFileName = string.Copy(inputFileName);

                if (mOutputPath != null && mOutputPath.Length > 0)
                {
                    outputFileName = ReplacePath(outputFileName, mOutputPath);
                }
                if (mOutputFilenamePrefix != null && mOutputFilenamePrefix.Length > 0)
                {
                    outputFileName = AddPrefix(outputFileName, mOutputFilenamePrefix);
                }

                // Work out which FileOutputType this input file should be
                FileOutputType outputFileType = FileOutputType.DSTV;

                bool isCam, isNc, isNc1, isFnc;
                // The endings are tested case-insensitively on the original input name, not on the
                // renamed output. ".nc" and ".nc1" cannot both match, so at most one of the four
                // flags is true.
                isCam = inputFileName.EndsWith(".cam", true, CultureInfo.InvariantCulture);
                isNc = inputFileName.EndsWith(".nc", true, CultureInfo.InvariantCulture);
                isNc1 = inputFileName.EndsWith(".nc1", true, CultureInfo.InvariantCulture);
                isFnc = inputFileName.EndsWith(".fnc", true, CultureInfo.InvariantCulture);

                // MatchInputFile keeps the input's extension and picks the format from it. A
                // single file with an unrecognised extension aborts resolution for the whole
                // batch.
                if (mOutputFileType == FileOutputType.MatchInputFile)
                {
                    // Match input files to output files (e.g. DSTV to DSTV, CAM to CAM, or FENICE to FENICE)
                    if (isCam)
                    {
                        outputFileType = FileOutputType.CAM;
                    }
                    else if (isNc || isNc1)
                    {
                        outputFileType = FileOutputType.DSTV;
                    }
                    else if (isFnc)
                    {
                        outputFileType = FileOutputType.FENICE;
                    }
                    else
                    {
                        throw new Exception("batchProcessor::ProcessFiles - Cannot match file format for " + inputFileName);
                    }
                }
                else
                {
                    // Convert input to specified output type
                    outputFileType = mOutputFileType;

                    // DSTV output turns ".cam" and ".fnc" inputs into ".nc1". A ".nc" input keeps
                    // its ".nc" extension.
                    if (mOutputFileType == FileOutputType.DSTV)
                    {
                        // Update output filename
                        if (isCam)
                        {
                            outputFileName = Path.ChangeExtension(outputFileName, ".nc1");
                        }
                        else if (isFnc)
                        {
                            outputFileName = Path.ChangeExtension(outputFileName, ".nc1");
                        }
                    }
                    else if (mOutputFileType == FileOutputType.CAM)
                    {
                        // Update output filename
                        if (isNc)
                        {
                            outputFileName = Path.ChangeExtension(outputFileName, ".cam");
                        }
                        else if (isNc1)
                        {
                            outputFileName = Path.ChangeExtension(outputFileName, ".cam");
                        }
                        else if (isFnc)
                        {
                            outputFileName = Path.ChangeExtension(outputFileName, ".cam");
                        }
                    }
                    else if (mOutputFileType == FileOutputType.FENICE)
                    {
                        // Update output filename
                        if (isCam)
                        {
                            outputFileName = Path.ChangeExtension(outputFileName, ".fnc");
                        }
                        else if (isNc)
                        {
                            outputFileName = Path.ChangeExtension(outputFileName, ".fnc");
                        }
                        else if (isNc1)
                        {
                            outputFileName = Path.ChangeExtension(outputFileName, ".fnc");
                        }
                    }
                    else
                    {
                        // Invalid was rejected earlier and MatchInputFile is handled above, so
                        // this is reached only for a value outside the three concrete formats.
                        throw new Exception("batchProcessor::ProcessFiles - Unhandled file output type: " + mOutputFileType.ToString());
                    }
                }

                outputFileNames.Add(outputFileName);
                outputFileTypes.Add(outputFileType);
            }
        }

        /// <summary>
        /// Keeps the file name and extension and drops the source directory. For example,
        /// "C:\in\beam.cam" with "D:\out" gives "D:\out\beam.cam".
        /// </summary>
        private String ReplacePath(String pathFile, String path)
        {
            return Path.Combine(path, Path.GetFileName(pathFile));
        }

        /// <summary>
        /// Puts the prefix in front of the bare file name only. For example, "D:\out\beam.cam" with
        /// "x_" gives "D:\out\x_beam.cam". For a name with no directory, GetDirectoryName returns
        /// an empty string and the result is just the prefixed name.
        /// </summary>
        private String AddPrefix(String path, String prefix)
        {
            String pathWithoutName = Path.GetDirectoryName(path);

            String filenameWithoutExtension = Path.GetFileNameWithoutExtension(path);

            String extension = Path.GetExtension(path);

            String filenameWithPrefix = prefix + filenameWithoutExtension + extension;

            return Path.Combine(pathWithoutName, filenameWithPrefix);
        }

        /// <summary>
        /// Logs how many scribes are removed before clearing them. When there are none, it neither
        /// logs nor changes anything.
        /// </summary>
        private void RemovePieceScribing(PieceView pieceView)
        {
            // Remove piece scribing
            if (pieceView.Scribes.Count > 0)
            {                        
                LogMessage(LogLevel.Information, CamViewerStrings.RemovingScribes, pieceView.Scribes.Count);

               pieceView.Scribes.Clear();
            }
        }

        /// <summary>
        /// Invalid is 0, so it is the value an unset field holds. MatchInputFile chooses the format
        /// per file from its extension, and the other values force every file into that format.
        /// </summary>
        public enum FileOutputType
        {
            Invalid = 0,
            MatchInputFile,
            DSTV,
            CAM,
            FENICE,
        }

        /// <summary>
        /// The level reaches only MessageLogged subscribers. The log stream receives the text
        /// alone.
        /// </summary>
        public enum LogLevel
        {
            Information,
            Warning,
            Error,
        }

        // Static functions
        public static object GetValue(FeatureType featureType, Enum parameterType, object feature)
        {
            object value = null;

            switch(featureType)
            {
                case FeatureType.Hole:
                    {
                        HoleView holeView = feature as HoleView;

                        if(holeView != null)
                        {
                            switch((Cam.BatchProcessing.HoleParameters)parameterType)
                            {
                                case BatchProcessing.HoleParameters.HoleType:
                                    {
                                        value = holeView.HoleType;
                                        break;
                                    }

                                case BatchProcessing.HoleParameters.Diameter:
                                    {
                                        // The diameter is returned as its Millimeters value rather
                                        // than as a Length.
                                        value = holeView.Diameter.Millimeters;
                                        break;
                                    }

                                case BatchProcessing.HoleParameters.PositionX:
                                    {
                                        value = holeView.Position.X;
                                        break;
                                    }

                                case BatchProcessing.HoleParameters.PositionY:
                                    {
                                        value = holeView.Position.Y;
                                        break;
                                    }

                                case BatchProcessing.HoleParameters.SlotLength:
                                    {
                                        value = holeView.SlotLength;
                                        break;
                                    }

                                case BatchProcessing.HoleParameters.SlotAngle:
                                    {
                                        value = holeView.SlotAngleDegrees;
                                        break;
                                    }

                                case BatchProcessing.HoleParameters.Face:
                                    {
                                        value = holeView.Face;
                                        break;
                                    }

                                default:
                                    {
                                        // Ignore
                                        break;
                                    }
                            }
                        }
                        break;
                    }

                case FeatureType.Scribe:
                    {
                        Scribe scribe = feature as Scribe;

                        if(scribe != null)
                        {
                            switch((Cam.BatchProcessing.ScribeParameters)parameterType)
                            {
                                case Cam.BatchProcessing.ScribeParameters.TextSizeBatch:
                                    {
                                        value = scribe.Text.Height;
                                        break;
                                    }

                                case Cam.BatchProcessing.ScribeParameters.TextRotationBatch:
                                    {
                                        value = scribe.Text.Angle;
                                        break;
                                    }

                                case Cam.BatchProcessing.ScribeParameters.TextContentBatch:
                                    {
                                        value = scribe.Text.Name;
                                        break;
                                    }

                                default:
                                    {
                                        // Ignore
                                        break;
                                    }
                            }
                        }

                        break;
                    }

                // For a piece, parameterType is ignored and the piece length is always returned.
                case FeatureType.PieceDimensions:
                {
                    PieceView piece = feature as PieceView;

                    if(piece != null)
                    {
                        value = piece.PieceLength;
                    }

                    break;
                }

                case FeatureType.Cuts:
                    {
                        CopeParameters copeParameters = feature as CopeParameters;

                        if (copeParameters != null)
                        {
                            switch((CutsFilters)parameterType)
                            {
                                case CutsFilters.CutType:
                                    {
                                        value = copeParameters.Pattern.CutType;
                                        break;
                                    }

                                // This is the first coping axis, or FaceType.Unknown when the
                                // pattern has no coping axes.
                                case CutsFilters.PrimaryCutFace:
                                    {
                                        value = FaceType.Unknown;

                                        if(copeParameters.Pattern.CopingAxes.Count > 0)
                                            value = copeParameters.Pattern.CopingAxes[0];
                                        break;
                                    }

                                case CutsFilters.PrimaryCutFaceSide:
                                    {
                                        value = copeParameters.CopeSide;
                                        break;
                                    }

                                // This stays CopeSide.Unknown unless there is a first coping axis
                                // and the profile patterns have an entry for that face. In that
                                // case it is that entry's Span.
                                case CutsFilters.PrimaryCutFaceSpan:
                                    {
                                        value = CopeSide.Unknown;
                                        if(copeParameters.Pattern.CopingAxes.Count > 0)
                                        {
                                            FaceType face = copeParameters.Pattern.CopingAxes[0];

                                            if(copeParameters.Pattern.ProfilePatterns.ContainsKey(face))
                                                value = copeParameters.Pattern.ProfilePatterns[face].Span;
                                        }

                                        break;
                                    }


                                default:
                                    {
                                        // Ignore
                                        break;
                                    }
                            }
                        }

                        break;
                    }
            }

            return value;
        }

        /// <summary>
        /// Writes the value into the matching member of the feature. The value is unboxed with
        /// explicit casts, so it must be boxed as exactly the expected type: for example, a boxed
        /// int passed where a double is expected throws InvalidCastException, and null throws for
        /// value-type targets. A feature of the wrong type, an unhandled parameter, and the Cuts
        /// feature type all return without changing anything.
        /// </summary>
        public static void SetValue(FeatureType featureType, Enum parameterType, object feature, object value)
        {
            switch(featureType)
            {
                case FeatureType.Hole:
                {
                    HoleView holeView = feature as HoleView;

                    if(holeView != null)
                    {
                        switch((Cam.BatchProcessing.HoleParameters)parameterType)
                        {
                            case BatchProcessing.HoleParameters.HoleType:
                                {
                                    holeView.HoleType = (HoleType)value;

                                    // The pop-mark rule is applied after the type is assigned.
                                    // Changing the type back later does not restore the old
                                    // diameter, which stays 0.
                                    if(holeView.HoleType == HoleType.PopMark)
                                    {
                                        // Disallow diameter on popmarks
                                        holeView.Diameter = new Length(0.0);
                                    }

                                    break;
                                }

                            case BatchProcessing.HoleParameters.Diameter:
                                {
                                    holeView.Diameter = new Length((double)value);
                                    break;
                                }

                            case BatchProcessing.HoleParameters.PositionX:
                                {
                                    // The position is replaced as a whole, with the untouched
                                    // coordinate copied from the current position.
                                    holeView.Position = new Vector2((double)value, holeView.Position.Y);
                                    break;
                                }

                            case BatchProcessing.HoleParameters.PositionY:
                                {
                                    holeView.Position = new Vector2(holeView.Position.X, (double)value);
                                    break;
                                }

                            case BatchProcessing.HoleParameters.SlotLength:
                                {
                                    holeView.SlotLength = (double)value;
                                    break;
                                }

                            case BatchProcessing.HoleParameters.SlotAngle:
                                {
                                    holeView.SlotAngleDegrees = (double)value;
                                    break;
                                }

                            case BatchProcessing.HoleParameters.Face:
                                {
                                    holeView.Face = (FaceType)value;
                                    break;
                                }

                            default:
                                {
                                    // Ignore
                                    break;
                                }
                        }
                    }

                    break;
                }

                case FeatureType.Scribe:
                {
                    Scribe scribeView = feature as Scribe;

                    if(scribeView != null)
                    {
                        switch((Cam.BatchProcessing.ScribeParameters)parameterType)
                        {
                            case Cam.BatchProcessing.ScribeParameters.TextSizeBatch:
                                {
                                    scribeView.Text.Height = (double)value;
                                    break;
                                }

                            case Cam.BatchProcessing.ScribeParameters.TextRotationBatch:
                                {
                                    scribeView.Text.Angle = (double)value;
                                    break;
                                }

                            case Cam.BatchProcessing.ScribeParameters.TextContentBatch:
                                {
                                    scribeView.Text.Name = (String)value;
                                    break;
                                }

                            default:
                                {
                                    break;
                                }
                        }
                    }

                    break;
                }

                case FeatureType.PieceDimensions:
                {
                    PieceView pieceView = feature as PieceView;

                    // Any PieceView throws here, whatever the parameter or value. Anything else
                    // passed as a piece is silently ignored.
                    if(pieceView != null)
                    {
                        // do not allow this for now
                        throw new Exception("BatchProcessor::SetValue - Piece length being set. Use chop extend only!");
                    }

                    break;
                }

                default:
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Carries the level and text of one logged message to MessageLogged subscribers.
    /// </summary>
    public class MessageLoggedEventArgs : EventArgs
    {
        public MessageLoggedEventArgs(BatchProcessor.LogLevel logLevel, String message)
        {
            Message = message;
            LogLevel = logLevel;
        }

        public BatchProcessor.LogLevel LogLevel
        {
            get;
            set;
        }

        public String Message
        {
            get;
            set;
        }
    }
}
