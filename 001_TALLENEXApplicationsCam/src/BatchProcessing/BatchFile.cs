using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TALLENEX.Shared.Geometry;
using StruCad = TALLENEX.Shared.StruCad;

namespace TALLENEX.Applications.Cam.BatchProcessing
{
    /// <summary>
    /// Serializable class representing an action that will be performed as part of a BatchOperation.
    /// </summary>
    [Serializable()]
    public class BatchAction
    {
        private ActionType mActionType;
        private Enum mParameter;
        private ActionOperation mOperation;
        private Object mValue;

        /// <summary>
        /// This defines the general action to take on the features.
        /// </summary>
        public ActionType ActionType
        {
            get { return mActionType; }
            set { mActionType = value; }
        }

        /// <summary>
        /// Parameter is the specific feature attribute that should be modified by this action.
        /// </summary>
        public Enum Parameter
        {
            get { return mParameter; }
            set { mParameter = value; }
        }

        /// <summary>
        /// The operation to perform on the specific Parameter.
        /// </summary>
        public ActionOperation Operation
        {
            get { return mOperation; }
            set { mOperation = value; }
        }

        /// <summary>
        /// The value for the Operation argument. Eg: If the operation is an Add, this should be
        /// the value to perform the addition operation with.
        /// </summary>
        public Object Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public static List<ActionType> ActionsWithRequiredParameters = new List<ActionType>() {
                                                                ActionType.ChangeParameter,
                                                                ActionType.ExtendLeft,
                                                                ActionType.ExtendRight,
                                                                ActionType.ExtendCentre
                                                            };

        public static List<ActionType> ActionsWithOptionalParameters = new List<ActionType>() {
                                                                ActionType.CutsToScribes
                                                            };

        public static List<ActionType> ActionsToApplyOnceAfterFetchingParameters = new List<ActionType>() {
                                                                ActionType.CutsToScribes,
                                                                ActionType.VShapeEndToMitreCutAndMitreScribe
                                                            };

        /// <summary>
        /// String representation of this class.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The Value is printed raw if it parses as a double and as a localised enum otherwise.
            // A null Value throws an exception here.
            if (ActionsWithRequiredParameters.Contains(mActionType))
            {
                double _result;
                bool _success = Double.TryParse(mValue.ToString(), out _result);
                string _valueString = string.Empty;
                if (_success) { _valueString = mValue.ToString(); }
                else { _valueString = StruCad.SystemStringHandler.GetLocalisedEnumValue(mValue); }
                return string.Format("{0} {1} {2}", StruCad.SystemStringHandler.GetLocalisedEnumValue(mParameter),
                                                    StruCad.SystemStringHandler.GetLocalisedEnumValue(mOperation),
                                                    _valueString);
            }
            else if (ActionsWithOptionalParameters.Contains(mActionType) && mValue != null && mParameter != null)
            {
                double _result;
                bool _success = Double.TryParse(mValue.ToString(), out _result);
                string _valueString = string.Empty;
                if (_success) { _valueString = mValue.ToString(); }
                else { _valueString = StruCad.SystemStringHandler.GetLocalisedEnumValue(mValue); }
                return string.Format("{0}: {1} = {2}", StruCad.SystemStringHandler.GetLocalisedEnumValue(mActionType),
                                                        StruCad.SystemStringHandler.GetLocalisedEnumValue(mParameter),
                                                        _valueString);
            }
            else
            {
                return StruCad.SystemStringHandler.GetLocalisedEnumValue(mActionType);
            }
        }

        /// <summary>
        /// Applies the action to the iterable collection of objects received. They must be of the correct
        /// FeatureType for the parent BatchOperation.
        /// 
        /// Returns a value indicating whether the pieceView was modified or not.
        /// </summary>
        /// <param name="pieceView"></param>
        /// <param name="features"></param>
        /// <param name="parentOperation"></param>
        /// <param name="logMessages"></param>
        /// <returns></returns>
        public bool ApplyAction(PieceView pieceView, IEnumerable<Object> features, BatchOperation parentOperation, bool FinalCallForDeferredActions, out List<Tuple<BatchProcessor.LogLevel, string>> logMessages)
        {
            bool _wasModified = false;

            // Cut features take a separate path that reports its own messages and handles deferred
            // actions.
            if (parentOperation.Feature == FeatureType.Cuts)
            {
                _wasModified = ApplyCutsAction(pieceView, features, parentOperation, FinalCallForDeferredActions, out logMessages);
            }
            else
            {
                logMessages = new List<Tuple<BatchProcessor.LogLevel, string>>();

                // Delete applies only to holes and scribes. For any other feature type the case
                // falls through, yet the piece is still reported as modified.
                if (ActionType.Delete == mActionType)
                {
                    _wasModified = true;
                    switch (parentOperation.Feature)
                    {
                        case FeatureType.Hole:
                            // Membership is tested by reference. This is a linear search for each
                            // element.
                            pieceView.Holes.RemoveAll(x => features.Contains(x));
                            break;
                        case FeatureType.Scribe:
                            pieceView.Scribes.RemoveAll(x => features.Contains(x));
                            break;
                    }
                }
                else if (mActionType == ActionType.MirrorY)
                {
                    // The piece is mirrored, but _wasModified stays false.
                    pieceView.MirrorHorizontal();
                }
                else if (mActionType == ActionType.ChangeParameter)
                {
                    _wasModified = true;
                    foreach (var feature in features)
                    {
                        // Any operation other than Add passes null as the value.
                        Object _value = null;

                        // Only the Add operation has been defined so far.
                        if (ActionOperation.Add == mOperation)
                        {
                            _value = mValue;
                        }

                        BatchProcessor.SetValue(parentOperation.Feature, mParameter, feature, _value);
                    }
                }
                else if (mActionType == ActionType.ExtendCentre ||
                         mActionType == ActionType.ExtendLeft ||
                         mActionType == ActionType.ExtendRight)
                {
                    // The extension is applied only for the Length parameter with Add. Any other
                    // combination does nothing and logs nothing.
                    if (mParameter is ExtendLengthParameters &&
                        ExtendLengthParameters.Length == (ExtendLengthParameters)mParameter &&
                        ActionOperation.Add == mOperation)
                    {
                        // Value must be a boxed double. An int or a string throws an
                        // InvalidCastException.
                        double _lengthToAdd = (double)mValue;
                        if (_lengthToAdd < 0.0)
                        {
                            logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Error, CamViewerStrings.BatchExtendNegativeLength));
                        }
                        else
                        {
                            _wasModified = true;
                            ChopExtendDirection _choseDirection = ChopExtendDirection.X;
                            double _extendLengthLeft = 0.0, _extendLengthRight = 0.0;
                            bool _havePrecedenceLeft = false, _usePrecedenceLeft = false;

                            // With no cope on a side, that side's limit defaults to half the piece
                            // length.
                            double _geometryLimitLeft = pieceView.PieceLength / 2;
                            double _geometryLimitRight = _geometryLimitLeft;

                            if (ActionType.ExtendLeft == mActionType)
                            {
                                _extendLengthLeft = _lengthToAdd;
                            }
                            if (ActionType.ExtendRight == mActionType)
                            {
                                _extendLengthRight = _lengthToAdd;
                            }
                            if (ActionType.ExtendCentre == mActionType)
                            {
                                // The Centre extension splits the length equally. For example, 100
                                // becomes 50 on the left and 50 on the right.
                                _extendLengthLeft = _lengthToAdd / 2.0;
                                _extendLengthRight = _lengthToAdd / 2.0;
                            }

                            // calculate new geometry limits left and right
                            {
                                _geometryLimitLeft = _geometryLimitRight = pieceView.PieceLength / 2.0;

                                Vector2 _min, _max;
                                if (pieceView.GetCopeBounds(CopeSide.Left, Cope.AllFaces, out _min, out _max))
                                {
                                    // The left limit is the right edge of the left cope's bounds,
                                    // nudged one step upward. The right limit is the left edge of
                                    // the right cope, nudged downward. Geometry exactly on a bound
                                    // therefore falls inside the cope.
                                    _geometryLimitLeft = _max.X;
                                    // dealing with floating point rounding errors
                                    _geometryLimitLeft = NextToward(_geometryLimitLeft, double.PositiveInfinity);
                                }
                                if (pieceView.GetCopeBounds(CopeSide.Right, Cope.AllFaces, out _min, out _max))
                                {
                                    _geometryLimitRight = _min.X;
                                    // dealing with floating point rounding errors
                                    _geometryLimitRight = NextToward(_geometryLimitRight, double.NegativeInfinity);
                                }
                            }

                            pieceView.ChopExtendPiece(_geometryLimitLeft, _extendLengthLeft, _usePrecedenceLeft,
                                                        _geometryLimitRight, _extendLengthRight, _havePrecedenceLeft,
                                                        _choseDirection);
                        }
                    }
                }
            }

            return _wasModified;
        }

        /// <summary>
        /// Applies the action to the iterable collection of objects received. They must be of the correct
        /// FeatureType for the parent BatchOperation.
        /// 
        /// Returns a value indicating whether the pieceView was modified or not.
        /// </summary>
        /// <param name="pieceView"></param>
        /// <param name="features"></param>
        /// <param name="parentOperation"></param>
        /// <param name="logMessages"></param>
        /// <returns></returns>
        public bool ApplyCutsAction(PieceView pieceView, IEnumerable<Object> features, BatchOperation parentOperation, bool FinalCallForDeferredActions, out List<Tuple<BatchProcessor.LogLevel, string>> logMessages)
        {
            logMessages = new List<Tuple<BatchProcessor.LogLevel, string>>();

            bool _wasModified = false;

            List<CopeParameters> _allCopes = new List<CopeParameters>();
            _allCopes.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Left).CopeParameters);
            _allCopes.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Right).CopeParameters);
            _allCopes.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Top).CopeParameters);
            _allCopes.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Bot).CopeParameters);

            // When the filter kept as many items as the piece has copes, the whole-piece path is
            // taken. If fewer were kept, each cope is reselected individually using the identity
            // captured below. The check compares counts only.
            bool _everythingWillMatchFilter = (features.Count() >= _allCopes.Count);


            // For capturing information about the features for which the action will be performed.
            List<Tuple<FaceType, CopeSide, CopeSpan, int>> _itemInfoFromOriginalFilteredList = new List<Tuple<FaceType, CopeSide, CopeSpan, int>>();
            // The side, face, span and UID are recorded before any change is made. Changing
            // patterns can replace the CopeParameters objects, so the filtered references may no
            // longer match afterwards.
            if (_everythingWillMatchFilter == false && pieceView.Cope != null && pieceView.Cope.Editable)
            {
                // Get the selection information while it is available.
                foreach (Object obj in features)
                {
                    var _targetCR = obj as CopeParameters;
                    // None-pattern copes are skipped because they do not count as cuts. Only the
                    // first profile's face type and span are recorded for each cope.
                    if (_targetCR != null && !_targetCR.Pattern.IsNoneCutPattern())
                    {
                        var topKeyValuePair = _targetCR.ProfileParameters.First();
                        var _targetPR = topKeyValuePair.Value;

                        _itemInfoFromOriginalFilteredList.Add(new Tuple<FaceType, CopeSide, CopeSpan, int>(_targetPR.FaceType, _targetCR.CopeSide, _targetPR.Pattern.Span, _targetCR.UID));
                    }
                }
            }

            // Count currently cut items, removes "None" cut types since we don't consider any of those as cuts
            int _numCuts = _allCopes.Count;
            // The cast assumes every feature is a CopeParameters. Any other object would throw a
            // NullReferenceException here.
            var _noneCuts = features.Where(x => ((x as CopeParameters).Pattern.IsNoneCutPattern() == true)).ToList();
            // The count excludes none-pattern copes that appear among the filtered features. For
            // example, 6 copes with 2 none-pattern copes in the selection gives 4 cuts.
            _numCuts -= _noneCuts.Count;




            if (ActionType.Delete == mActionType)
            {                
                int _numDeleted = 0;

                // On the whole-piece path the reported count is _numCuts, not the number of items
                // selected.
                if (_everythingWillMatchFilter)
                {
                    _numDeleted = _numCuts;
                    pieceView.RemoveAllCuts(false);
                    _wasModified = true;
                }
                else
                { 
                    // We need to do a partial operation by individual selection based on the original filter
                    if (pieceView.Cope != null && pieceView.Cope.Editable)
                    {
                        // Set Individually
                        foreach (var item in _itemInfoFromOriginalFilteredList)
	                    {
                        var _faceType = item.Item1;
                        var _side = item.Item2;
                        var _span = item.Item3;
                        int _uid = item.Item4;

                        // A Full span is reselected as Top. The Top selection is also used to look
                        // up the matching none pattern.
                        if (_span == CopeSpan.Full)
                        {
                            _span = CopeSpan.Top;
                        }

                        // A cut is deleted by applying the none pattern for its face and span
                        // rather than removing the cope. The cope entry therefore remains.
                        var _nonePatt = CopeLibrary.Impl.GetNoneCutPatternFor(_faceType, _span);

                        // If the recorded cope can no longer be selected, it is skipped and not
                        // counted as deleted.
                        if (pieceView.Cope.SetSelection(_side, _faceType, _span, _uid))
                        {
                            pieceView.ApplyNewPatternToSelectedCope(_nonePatt.ID, false);
                                _numDeleted++;
                            }
                        }
                    }
                    _wasModified = true;
                }

                var _deletionResultMessage = String.Format(CamViewerStrings.DeletedMatchingCriteria, _numDeleted, StruCad.SystemStringHandler.GetLocalisedEnumValue(parentOperation.Feature));
                logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Information, _deletionResultMessage));
            }
            else if (mActionType == ActionType.CutsToScribes)
            {
                // A single CutsToScribes instance is shared across calls on this BatchOperation.
                // Non-final calls only set its options, and the final call runs it and clears it.
                if (parentOperation.CutsToScribesOperation == null)
                {
                    parentOperation.CutsToScribesOperation = new CutsToScribes(pieceView);
                }

                // On the deferred final call Parameter is null, so this block is skipped and the
                // options set by earlier calls are kept.
                if (mParameter != null)
                {
                    if (mParameter is CutsToScribesParameters &&
                        CutsToScribesParameters.DrillHolesForRadiusGreaterThanZero == (CutsToScribesParameters)mParameter &&
                        ActionOperation.Add == mOperation)
                    {
                        // Value must be a boxed bool here and a boxed double for the radius
                        // option. Any other type throws an InvalidCastException.
                        bool _value = (bool)mValue;
                        parentOperation.CutsToScribesOperation.DrillHolesForNotchRoundingRadius = _value;
                    }
                    if (mParameter is CutsToScribesParameters &&
                        CutsToScribesParameters.DefaultNotchRoundingRadius == (CutsToScribesParameters)mParameter &&
                        ActionOperation.Add == mOperation)
                    {
                        double _value = (double)mValue;
                        parentOperation.CutsToScribesOperation.DefaultNotchRoundingRadiusWhereZero = _value;
                    }
                    if (mParameter is CutsToScribesParameters &&
                        CutsToScribesParameters.UseDashedScribeLines == (CutsToScribesParameters)mParameter &&
                        ActionOperation.Add == mOperation)
                    {
                        bool _value = (bool)mValue;
                        // True maps to one dash per edge and false to 0.
                        parentOperation.CutsToScribesOperation.PreferredNumberOfLineDashesPerEdge = (_value ? 1 : 0);
                    }
                }

                if (FinalCallForDeferredActions)
                {
                    int _cutsActioned = 0;
                    int _warningClashes = 0;
                    // The current piece is reassigned because the instance may have been created
                    // for an earlier piece.
                    parentOperation.CutsToScribesOperation.PieceView = pieceView;

                    if (_everythingWillMatchFilter)
                    {
                        _cutsActioned = _numCuts;

                        parentOperation.CutsToScribesOperation.PerformOperation(false, out _warningClashes);
                    }
                    else
                    {
                        // We need to do a partial operation by individual selection based on the original filter
                        if (pieceView.Cope != null && pieceView.Cope.Editable)
                        {
                            // Set Individually
                            foreach (var item in _itemInfoFromOriginalFilteredList)
                            {
                                var _faceType = item.Item1;
                                var _side = item.Item2;
                                var _span = item.Item3;
                                int _uid = item.Item4;

                                if (_span == CopeSpan.Full)
                                {
                                    _span = CopeSpan.Top;
                                }

                                if (pieceView.Cope.SetSelection(_side, _faceType, _span, _uid))
                                {
                                    _cutsActioned++;
                                    int _individualClashes;
                                    // Passing true limits the operation to the current selection,
                                    // which is set one cope at a time. Clash counts are summed
                                    // across all copes.
                                    parentOperation.CutsToScribesOperation.PerformOperation(true, out _individualClashes);
                                    _warningClashes += _individualClashes;
                                }
                            }
                        }

                    }

                    var _resultMessage = String.Format(CamViewerStrings.CutsToScribesResultsCaption, _cutsActioned, StruCad.SystemStringHandler.GetLocalisedEnumValue(parentOperation.Feature));
                    logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Information, _resultMessage));
                    if (_warningClashes != 0)
                    {
                        var _resultMessage2 = String.Format(CamViewerStrings.CutsToScribesClashScribesCaption, _warningClashes);
                        logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Warning, _resultMessage2));
                    }

                    // Clearing the operation means the next piece or run starts with a fresh
                    // instance and default options.
                    parentOperation.CutsToScribesOperation = null;
                    _wasModified = true;
                }
            }
            else if (mActionType == ActionType.VShapeEndToMitreCutAndMitreScribe)
            {
                // The instance is created on the first call and run only on the final call, then
                // cleared.
                if (parentOperation.VShapeEndToMitreCutAndMitreScribeOperation == null)
                {
                    parentOperation.VShapeEndToMitreCutAndMitreScribeOperation = new VShapeEndToMitreCutAndMitreScribe(pieceView);
                }

                if (FinalCallForDeferredActions)
                {
                    parentOperation.VShapeEndToMitreCutAndMitreScribeOperation.PieceView = pieceView;

                    int _NumVShapesActioned, _ClashScribes;
                    bool _VShapeChangedToMitreTop, _VShapeChangedToMitreBot, _ChoseTopOverBotMitre;
                    double _MinimumMitreAngle, _MaximumMitreAngle, _TopExtendedBy, _BotExtendedBy;
                    double? _MitreAngleTopOriginal, _MitreAngleTopUsed, _MitreAngleBotOriginal, _MitreAngleBotUsed;

                    parentOperation.VShapeEndToMitreCutAndMitreScribeOperation.PerformOperation(out _NumVShapesActioned, out _ClashScribes, out _MinimumMitreAngle, out _MaximumMitreAngle, out _MitreAngleTopOriginal, out _MitreAngleTopUsed, out _MitreAngleBotOriginal, out _MitreAngleBotUsed, out _VShapeChangedToMitreTop, out _VShapeChangedToMitreBot, out _ChoseTopOverBotMitre, out _TopExtendedBy, out _BotExtendedBy);

                    string _anglesMesssage = "";
                    // The angle block is added only if at least one angle was reported. For each
                    // side it shows the original angle, then the used angle, separated by " , ".
                    if (_MitreAngleTopOriginal != null || _MitreAngleBotOriginal != null || _MitreAngleTopUsed != null || _MitreAngleBotUsed != null)
                    {
                        _anglesMesssage = Environment.NewLine + CamViewerStrings.VShapeToMitreAngleLimitsCaption;
                        _anglesMesssage += " ";
                        _anglesMesssage += CamViewerStrings.MinimumCaption + "=" + _MinimumMitreAngle.ToString("#,0.0") + "  " + CamViewerStrings.MaximumCaption + "=" + _MaximumMitreAngle.ToString("#,0.0");
                        _anglesMesssage += Environment.NewLine;
                        _anglesMesssage += CamViewerStrings.VShapeToMitreAnglesPieceCaption;
                        _anglesMesssage += " ";
                        if (_MitreAngleTopOriginal != null || _MitreAngleTopUsed != null)
                        {
                            _anglesMesssage += CamViewerStrings.TopCaption + "=";
                            if (_MitreAngleTopOriginal != null)
                            {
                                _anglesMesssage += (_MitreAngleTopOriginal.Value).ToString("#,0.0");
                                if (_MitreAngleTopUsed != null)
                                {
                                    _anglesMesssage += " , ";
                                }
                            }
                            if (_MitreAngleTopUsed != null)
                            {
                                _anglesMesssage += (_MitreAngleTopUsed.Value).ToString("#,0.0");
                            }
                            if (_MitreAngleBotOriginal != null || _MitreAngleBotUsed != null)
                            {
                                _anglesMesssage += "  ";
                            }
                        }
                        if (_MitreAngleBotOriginal != null || _MitreAngleBotUsed != null)
                        {
                            _anglesMesssage += CamViewerStrings.BottomCaption + "=";
                            if (_MitreAngleBotOriginal != null)
                            {
                                _anglesMesssage += (_MitreAngleBotOriginal.Value).ToString("#,0.0");
                                if (_MitreAngleBotUsed != null)
                                {
                                    _anglesMesssage += " , ";
                                }
                            }
                            if (_MitreAngleBotUsed != null)
                            {
                                _anglesMesssage += (_MitreAngleBotUsed.Value).ToString("#,0.0");
                            }
                        }
                        _anglesMesssage += Environment.NewLine;
                    }

                    // When no V shapes were actioned, the top flag selects between the angle-limit
                    // failure message and the shape failure message.
                    if (_NumVShapesActioned == 0)
                    {
                        if (_VShapeChangedToMitreTop)
                        {
                            var topOrBotFailMessage = _anglesMesssage;
                            topOrBotFailMessage += CamViewerStrings.VShapeToMitreTopBotAnglesFailCaption;
                            logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Error, topOrBotFailMessage));
                        }
                        else
                        {
                            var failMessage = CamViewerStrings.VShapeToMitreFailShapeCaption;
                            logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Error, failMessage));
                        }
                    }
                    else
                    {
                        var successMessage = _anglesMesssage;
                        successMessage += CamViewerStrings.VShapeToMitreTopExtendCaption + "=" + _TopExtendedBy.ToString("#,0.0");
                        successMessage += Environment.NewLine;
                        successMessage += CamViewerStrings.VShapeToMitreBotExtendCaption + "=" + _BotExtendedBy.ToString("#,0.0");
                        successMessage += Environment.NewLine;
                        // The "not preferred" note is added only when the preferred side was not
                        // used. The bottom flag decides which side's wording is shown.
                        if (!_ChoseTopOverBotMitre)
                        {
                            if (_VShapeChangedToMitreBot)
                            {
                                successMessage += CamViewerStrings.VShapeToMitreChoseTopNotPreferredCaption + Environment.NewLine;
                            }
                            else
                            {
                                successMessage += CamViewerStrings.VShapeToMitreChoseBotNotPreferredCaption + Environment.NewLine;
                            }
                        }
                        if (_VShapeChangedToMitreBot)
                        {
                            successMessage += CamViewerStrings.VShapeToMitreChoseTopCaption + Environment.NewLine;
                        }
                        else
                        {
                            successMessage += CamViewerStrings.VShapeToMitreChoseBotCaption + Environment.NewLine;
                        }
                        logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Information, successMessage));
                        if (_ClashScribes != 0)
                        {
                            var _resultMessage2 = string.Format(CamViewerStrings.CutsToScribesClashScribesCaption, _ClashScribes);
                            logMessages.Add(new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Warning, _resultMessage2));
                        }
                    }

                    parentOperation.VShapeEndToMitreCutAndMitreScribeOperation = null;
                    _wasModified = true;
                }
            }

            return _wasModified;
        }

        /// <summary>
        /// Simple double routine to create two pieceLength geometry left and right.  Hack to deal with floating point rounding errors
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private double NextToward(double x, double y)
        {
            // Shortcut for if either x or y is a special value, ie NaN, +Inf, -Inf.
            // Infinity never stepped toward or away from, a NaN never steps
            if (Double.IsPositiveInfinity(x) || Double.IsNegativeInfinity(x))
                return x;
            if (Double.IsNaN(x))
                return x;

            double nextToward;
            // When y lies below x, the result is x minus the step, otherwise x plus the step. For
            // x equal to 0 the loop halves down to 0 and returns x unchanged.
            if (x > y)
            {
                nextToward = x;
                while (true)
                {
                    // NOTE: The following garbage statement is done to make the
                    // if statement compare forced to 64-bit precision (which is
                    // necessary because of the extra internal precision that is
                    // maintained when dealing with doubles while on the coprocessor
                    // stack)
                    if (x - (nextToward / 2.0) == x)
                        break;

                    nextToward /= 2.0;
                }

                return (x - nextToward);
            }
            else
            {
                // For a negative x the step is also negative. "Plus" then moves the value further
                // from zero, not toward y.
                double nextStep = x;
                while (true)
                {
                    // NOTE: The following garbage statement is done to make the
                    // if statement compare forced to 64-bit precision (which is
                    // necessary because of the extra internal precision that is
                    // maintained when dealing with doubles while on the coprocessor
                    // stack)
                    if (x + (nextStep / 2.0) == x)
                        break;

                    nextStep /= 2.0;
                }

                return (x + nextStep);
            }
        }
    }

    /// <summary>
    /// Serializable class representing a filter that is applied as part of a BatchOperation.
    /// </summary>
    [Serializable()]
    public class BatchFilter
    {
        private Enum mFilterBy;
        private FilterOperation mOperation;
        private Object mValue;

        /// <summary>
        /// The feature attribute that will be used in the operation.
        /// 
        /// Eg, for comparing hole diameters, the feature attribute would be HoleParameters::HoleDiameter
        /// </summary>
        public Enum FilterBy
        {
            get { return mFilterBy; }
            set { mFilterBy = value; }
        }

        /// <summary>
        /// The operation that is to be used with the FilterBy attribute and the Value.
        /// 
        /// Eg, for comparing hole diameters, the operation might be FilterOperation::GreaterThan;
        /// </summary>
        public FilterOperation Operation
        {
            get { return mOperation; }
            set { mOperation = value; }
        }

        /// <summary>
        /// The value to be used with the FilterOperation.
        /// 
        /// Eg, for comparing hole diameters, the value could be 20.0, indicating that we want to
        /// select all holes with diameters that are greater than 20.0
        /// </summary>
        public Object Value
        {
            get { return mValue; }
            set { mValue = value; }
        }


        /// <summary>
        /// String representation of this instance.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            double _result;
            bool _success = Double.TryParse(mValue.ToString(), out _result);
            string _valueString = string.Empty;
            if (_success) { _valueString = mValue.ToString(); }
            else { _valueString = StruCad.SystemStringHandler.GetLocalisedEnumValue(mValue); }
            return string.Format("{0} {1} {2}", StruCad.SystemStringHandler.GetLocalisedEnumValue(mFilterBy),
                                                StruCad.SystemStringHandler.GetLocalisedEnumValue(mOperation),
                                                _valueString);
        }

        /// <summary>
        /// Accepts an iterable collection of objects (of the appropriate FeatureType - specified
        /// by the feature argument), and returns a new list w/ the subset of the objects received
        /// that match the filter criteria associated w/ this instance.
        /// </summary>
        /// <param name="features"></param>
        /// <param name="featureType"></param>
        /// <returns></returns>
        public IEnumerable<Object> ApplyFilter(IEnumerable<Object> features, FeatureType featureType)
        {
            List<Object> _union = new List<object>();

            foreach (var feature in features)
            {
                object _filterByValue = BatchProcessor.GetValue(featureType, FilterBy, feature);

                // A feature whose attribute is null is never selected, even by NotEqualTo.
                if (_filterByValue != null)
                {
                    bool thisObjectInResultingUnion = false;
                    // An operation value with no case here selects nothing.
                    switch (mOperation)
                    {
                        case FilterOperation.EqualTo:
                            // Equality uses Object.Equals, so the boxed types must match. For
                            // example, a boxed int 20 does not equal a boxed double 20.0.
                            thisObjectInResultingUnion = (_filterByValue).Equals(mValue);
                            break;
                        case FilterOperation.NotEqualTo:
                            thisObjectInResultingUnion = !(_filterByValue).Equals(mValue);
                            break;
                        case FilterOperation.GreaterThan:
                            thisObjectInResultingUnion = Convert.ToDouble(_filterByValue) > Convert.ToDouble(mValue);
                            break;
                        case FilterOperation.GreaterThanOrEqualTo:
                            thisObjectInResultingUnion = Convert.ToDouble(_filterByValue) >= Convert.ToDouble(mValue);
                            break;
                        case FilterOperation.LessThan:
                            thisObjectInResultingUnion = Convert.ToDouble(_filterByValue) < Convert.ToDouble(mValue);
                            break;
                        case FilterOperation.LessThanOrEqualTo:
                            thisObjectInResultingUnion = Convert.ToDouble(_filterByValue) <= Convert.ToDouble(mValue);
                            break;
                    }

                    if (thisObjectInResultingUnion)
                    {
                        _union.Add(feature);
                    }
                }
            }

            return _union;
        }
    }

    /// <summary>
    /// Serializable class that represents an operation that is to be applied to a PieceView
    /// as part of the BatchProcessing framework.
    /// </summary>
    [Serializable()]
    public class BatchOperation
    {
        /// <summary>
        /// Representation of a general class of feature in PieceView.
        /// </summary>
        private FeatureType mFeature;

        /// <summary>
        /// The logical operator to use when combining multiple filters within one operation.
        /// </summary>
        private LogicalOperation mLogicalOperation;

        /// <summary>
        /// The list of filters which, when they are combined using the logical operation parameter,
        /// define the subset of features for the operation to apply to. Each filter has parameters
        /// for the attribute and value to use for the filter, as well as the filter operation to use.
        /// </summary>
        private List<BatchFilter> mFilters = new List<BatchFilter>();

        /// <summary>
        /// This is the set of actions to apply on the result of the BatchFilter combination operation.
        /// </summary>
        private List<BatchAction> mActions = new List<BatchAction>();

        private CutsToScribes mCutsToScribes;

        private VShapeEndToMitreCutAndMitreScribe mVShapeEndToMitreCutAndMitreScribe;

        /// <summary>
        /// The set of filters for this operation.
        /// </summary>
        public List<BatchFilter> Filters
        {
            get { return mFilters; }
            set { mFilters = value; }
        }


        /// <summary>
        /// The set of actions where each will be applied to the set of features determined by the filters.
        /// </summary>
        public List<BatchAction> Actions
        {
            get { return mActions; }
            set { mActions = value; }
        }

        /// <summary>
        /// The feature type against which this operation is performed against. All filters and actions
        /// within this operation are defined against parameters that are specific to this feature type.
        /// </summary>
        public FeatureType Feature
        {
            get { return mFeature; }
            set { mFeature = value; }
        }

        /// <summary>
        /// The logical operation to use for combining the multiple filters for this operation.
        /// </summary>
        public LogicalOperation LogicalOperation
        {
            get { return mLogicalOperation; }
            set { mLogicalOperation = value; }
        }


        public CutsToScribes CutsToScribesOperation
        {
            get { return mCutsToScribes; }
            set { mCutsToScribes = value; }
        }

        public VShapeEndToMitreCutAndMitreScribe VShapeEndToMitreCutAndMitreScribeOperation
        {
            get { return mVShapeEndToMitreCutAndMitreScribe; }
            set { mVShapeEndToMitreCutAndMitreScribe = value; }
        }

        /// <summary>
        /// String representation of this class.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}: {1} ", CamViewerStrings.FilterStatement, CamStringHandler.GetLocalisedEnumValue(mFeature));

            // Filters are joined by the single logical operator, with no grouping.
            if (mFilters.Count > 0)
            {
                sb.AppendFormat("{0} ", CamViewerStrings.WhereStatement);
                for (int i = 0; i < mFilters.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.AppendFormat(" {0} ", CamStringHandler.GetLocalisedEnumValue(mLogicalOperation));
                    }
                    sb.Append(mFilters[i].ToString());
                }
            }

            sb.AppendFormat(" - {0}: ", CamViewerStrings.ActionStatement);
            if (mActions.Count > 0)
            {
                for (int i = 0; i < mActions.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(mActions[i].ToString());
                }
            }
            else
            {
                sb.AppendFormat(CamViewerStrings.NoneStatement);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Performs the batch operation on the set of PieceViews received. Uses the Feature property and the 
        /// set of filters and actions applied to those attributes of that feature to perform the operation.
        /// 
        /// Any messages that need to be returned to the parent BatchProcessor are modifed via the logMessages
        /// reference arguments.
        /// </summary>
        /// <param name="logMessages"></param>
        public void Process(out List<Tuple<BatchProcessor.LogLevel, string>> logMessages, PieceView pieceView)
        {
            logMessages = new List<Tuple<BatchProcessor.LogLevel, string>>();

            List<Object> _allFeatures = new List<object>();

            switch (mFeature)
            {
                case FeatureType.Hole:
                    {
                        _allFeatures.AddRange(pieceView.Holes.Cast<Object>());
                        break;
                    }
                case FeatureType.Scribe:
                    {
                        _allFeatures.AddRange(pieceView.Scribes.Cast<Object>());
                        break;
                    }
                // PieceDimensions and Piece both select the single PieceView itself. A filter on
                // either one then keeps or drops the whole piece.
                case FeatureType.PieceDimensions:
                    {
                        _allFeatures.Add(pieceView);
                        break;
                    }
                case FeatureType.Cuts:
                    {
                        // Cuts are gathered from all four sides in the order Left, Right, Top,
                        // Bot. ApplyCutsAction rebuilds the same list to compare counts.
                        List<CopeParameters> _allCopes = new List<CopeParameters>();
                        _allCopes.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Left).CopeParameters);
                        _allCopes.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Right).CopeParameters);
                        _allCopes.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Top).CopeParameters);
                        _allCopes.AddRange(pieceView.Cope.GetSideParameters(CopeSide.Bot).CopeParameters);

                        _allFeatures.AddRange(_allCopes);
                        break;
                    }

                case FeatureType.Piece:
                    {
                        _allFeatures.Add(pieceView);
                        break;
                    }
            }

            // Stays null until the first filter runs, so the first filter seeds the set and later
            // ones combine with it. With no filters at all it is still null below, and every
            // feature is selected.
            HashSet<Object> _results = null;

            foreach (var filter in mFilters)
            {
                var _filteredIt = filter.ApplyFilter(_allFeatures, mFeature);

                if (_results == null)
                {
                    // The first filter's result is taken as-is whatever mLogicalOperation is. For
                    // example, filters A, B, C under OR give A ∪ B ∪ C, and under AND give A ∩ B ∩
                    // C.
                    _results = new HashSet<Object>(_filteredIt);
                }
                else if (mLogicalOperation == LogicalOperation.AND)
                {
                    _results.IntersectWith(_filteredIt);
                }
                else
                {
                    // Any value other than AND is treated as OR.
                    _results.UnionWith(_filteredIt);
                }
            }

            if (_results == null)
            {
                _results = new HashSet<object>(_allFeatures);
            }

            // An empty selection skips every action, including MirrorY and the extend actions,
            // which do not depend on individual features.
            if (_results.Count > 0)
            {
                int _itemsToBeModified = _results.Count;
                List<Tuple<BatchProcessor.LogLevel, string>> _tempLogMessages;

                bool _inDeleteMode = false;

                // gather unique deferred actions
                List<BatchAction> _uniqueDeferredActions = new List<BatchAction>();

                foreach (var action in mActions)
                {
                    // This is overwritten for every action, so it ends up reflecting only the last
                    // action in mActions. The summary message below says "deleted" only when the
                    // last action is Delete.
                    _inDeleteMode = (action.ActionType == ActionType.Delete);

                    // Deferred action types are collected once per type and run after all the
                    // immediate actions. The copy made here carries only the ActionType, so each
                    // original action is first applied with a non-final call to set its options
                    // on the shared tool.
                    if (BatchAction.ActionsToApplyOnceAfterFetchingParameters.Contains(action.ActionType))
                    {
                        action.ApplyAction(pieceView, _results, this, false, out _tempLogMessages);
                        if (_tempLogMessages != null && _tempLogMessages.Count > 0)
                        {
                            logMessages.AddRange(_tempLogMessages);
                        }

                        bool _actionIsDeferred = false;
                        foreach (var action2 in _uniqueDeferredActions)
                        {
                            if (action2.ActionType == action.ActionType)
                            {
                                _actionIsDeferred = true;
                                break;
                            }
                        }

                        if (_actionIsDeferred == false)
                        {
                            BatchAction ba = new BatchAction();
                            ba.ActionType = action.ActionType;
                            _uniqueDeferredActions.Add(ba);
                        }
                    }
                    else
                    {
                        // Immediate actions run in list order against the same result set. An
                        // earlier action can therefore change the piece before a later one runs.
                        action.ApplyAction(pieceView, _results, this, false, out _tempLogMessages);
                        if (_tempLogMessages != null && _tempLogMessages.Count > 0)
                        {
                            logMessages.AddRange(_tempLogMessages);
                        }
                    }
                }

                foreach (var action in _uniqueDeferredActions)
                {
                    // Passing true makes the action execute its accumulated operation and then
                    // clear the operation instance on this BatchOperation.
                    action.ApplyAction(pieceView, _results, this, true, out _tempLogMessages);
                    if (_tempLogMessages != null && _tempLogMessages.Count > 0)
                    {
                        logMessages.AddRange(_tempLogMessages);
                    }
                }

                // The generic summary is written only when no action produced its own message. Its
                // count is the number of filtered items, not the number actually changed.
                if (logMessages.Count == 0)
                {
                    if (_inDeleteMode)
                    {
                        var deletionMessage = String.Format(CamViewerStrings.DeletedMatchingCriteria, _itemsToBeModified, StruCad.SystemStringHandler.GetLocalisedEnumValue(mFeature));
                        var tuple = new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Information, deletionMessage);
                        logMessages.Add(tuple);
                    }
                    else
                    {
                        var updatedMessage = String.Format(CamViewerStrings.ModifiedMatchingCriteria, _itemsToBeModified, StruCad.SystemStringHandler.GetLocalisedEnumValue(mFeature));
                        var tuple = new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Information, updatedMessage);
                        logMessages.Add(tuple);
                    }
                }

            }
            else
            {
                var noneFoundMessage = new Tuple<BatchProcessor.LogLevel, string>(BatchProcessor.LogLevel.Information, CamViewerStrings.NoFeaturesMatchingCriteriaCaption);
                logMessages.Add(noneFoundMessage);
            }
        }
    }
}
