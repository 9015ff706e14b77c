/*
 * Holds one detected interference between two elements and keeps its data in an EC instance of the
 * Interference class, whose schema CreateECClass builds. A result is built from two display paths
 * that share a root model. The paths are stored as strings and turned back into DisplayPath
 * pointers whenever ranges, location, relationships or path wrappers are needed. The status sets
 * the image moniker. CopyExtendedData takes over an earlier result's instance but keeps the new
 * type and clearance, and it settles the status by comparing severity. CompareTo orders results by
 * their path strings and then by their clashing-index labels.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Bentley.Interop.MicroStationDGN;

using Bentley.Ustn;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;


namespace Bentley.ClashDetection
{
    [DebuggerDisplay("Name={GetName()}, A={PersistentPathA}, B={PersistentPathB}")]
    public sealed unsafe partial class InterferenceResult : InterferenceResultBase, IComparable<InterferenceResult>, INamedClash, IDumpableClash
    {
        /// <summary>
        /// Root model shared by both display paths. It is set in InitializeFromPaths only after the
        /// two roots have been checked to be the same pointer.
        /// </summary>
        DgnModelRef* m_rootModel = null;
        /// <summary>
        /// In-memory clashing indexes, exposed through ClashIndexesA and ClashIndexesB. They are
        /// kept apart from the ClashingIndexesA string property, and ClashingIndexesLabel and
        /// ClashingIndexesFromPropertyValue convert between the two forms.
        /// </summary>
        uint[] m_clashingIndexesA = null;
        uint[] m_clashingIndexesB = null;

        public const string ECClassName = "Interference";

        // Parameter properties
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal const string TypePropertyName = "Type";
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal const string ElementRangeAPropertyName = "ElementRangeA";
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal const string ElementRangeBPropertyName = "ElementRangeB";
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal const string ElementIdAPropertyName = "ElementIdA";
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal const string ElementIdBPropertyName = "ElementIdB";
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal const string ElementLabelAPropertyName = "ElementLabelA";
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal const string ElementLabelBPropertyName = "ElementLabelB";
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal const string ClearancePropertyName = "Clearance";
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal const string FoundOnPropertyName = "FoundOn";
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal const string FoundByPropertyName = "FoundBy";
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal const string ElementPathAPropertyName = "ElementA";
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal const string ElementPathBPropertyName = "ElementB";

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public const string LocationPropertyName = "Location";

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public const string ElementARelationshipClassName = "ClashHasElementA";
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public const string ElementBRelationshipClassName = "ClashHasElementB";

        /// <summary>
        /// The sync id properties are added to the schema only when ConfigHelper.UseSyncIdMapping
        /// is set. Readers must therefore allow for the property being absent, as TryGetSyncIdA
        /// does.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public const string SyncIdAPropertyName = "SyncIdA";
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public const string SyncIdBPropertyName = "SyncIdB";

        // ClashLevels
        public const string ClashLevelsPropertyName = "ClashLevels";

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public const string ClashReferencesPropertyName = "ClashReferences";

        /// <summary>
        /// Holds the indexes as a semicolon-terminated string such as "3;7;", in the format
        /// ClashingIndexesLabel produces.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public const string ClashingIndexesAPropertyName = "ClashingIndexesA";

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        public const string ClashingIndexesBPropertyName = "ClashingIndexesB";

        /// <summary>
        /// The order matters here. The EC instance must be created and attached before the path
        /// strings are written into it, and the paths are stored before the relationships and the
        /// derived element data are filled in from the same pointers.
        /// </summary>
        void InitializeFromPaths(DisplayPath* a, DisplayPath* b)
        {
            // Both roots are compared as pointers, so the two paths count as one result only if
            // SS() on each path root yields the very same model reference.
            DgnModelRef* rootA = a->GetPathRoot()->SS();
            DgnModelRef* rootB = b->GetPathRoot()->SS();

            if (rootA != rootB)
                throw new ArgumentException("displayPathA and displayPathB must have the same root to be a valid InterferenceResult");

            m_rootModel = rootA;

            IECInstance ecInstance = this.CreateECInstance();
            this.SetECInstance(ecInstance);
            ecInstance[ElementPathAPropertyName].StringValue = StringFromDisplayPath(a);
            ecInstance[ElementPathBPropertyName].StringValue = StringFromDisplayPath(b);
            this.SetupElementRelationships(a, b);

            // Works from the live pointers passed in rather than reparsing the strings that were
            // just stored.
            Update(a, b);
        }

        /// <summary>
        /// Reads the instance afresh on every access, so it reflects any instance later swapped in
        /// by SetECInstance, for example in CopyExtendedData.
        /// </summary>
        internal string PersistentPathA { get { return this.GetECInstance()[ElementPathAPropertyName].StringValue; } }

        internal string PersistentPathB { get { return this.GetECInstance()[ElementPathBPropertyName].StringValue; } }

        internal UInt32[] ClashIndexesA { get { return m_clashingIndexesA; } set { m_clashingIndexesA = value; } }

        internal UInt32[] ClashIndexesB { get { return m_clashingIndexesB; } set { m_clashingIndexesB = value; } }

        /// <summary>
        /// The moniker is recomputed before the base handler runs, so the instance already carries
        /// the icon for the new status when base.OnStatusChanged is called.
        /// </summary>
        protected sealed override void OnStatusChanged()
        {
            SetupImageMoniker();

            base.OnStatusChanged();
        }

        protected sealed override void SetupImageMoniker()
        {
            string icon_name = ECClassName;
            string icon_idx;

            switch (GetStatus())
            {
                case InterferenceStatus.Accepted:
                icon_idx = "ClashYellow";
                break;

                case InterferenceStatus.FollowUp:
                icon_idx = "ClashOrange";
                break;

                case InterferenceStatus.New:
                icon_idx = "ClashRed";
                break;

                case InterferenceStatus.Approved:
                icon_idx = "ClashGreen";
                break;

                default:
                icon_idx = "ClashGrey";
                break;
            }

            string imageMonikerValue = icon_name + "://" + icon_idx;
            this.GetECInstance()[ImageMonikerPropertyName].StringValue = imageMonikerValue;
        }

        /// <summary>
        /// Each call parses the stored path string again and replaces the caller's wrapper with a
        /// new DisplayPathPtr. Nothing is cached between calls.
        /// </summary>
        public void GetDisplayPathA(ref DisplayPathPtr a)
        {
            a = new DisplayPathPtr(DisplayPathFromString(PersistentPathA), false);
        }

        public void GetDisplayPathB(ref DisplayPathPtr b)
        {
            b = new DisplayPathPtr(DisplayPathFromString(PersistentPathB), false);
        }

        /// <summary>
        /// Same result as GetDisplayPathA, but returned rather than assigned through a ref
        /// parameter.
        /// </summary>
        public DisplayPathPtr GetDisposablePathA() { return new DisplayPathPtr(DisplayPathFromString(PersistentPathA), false); }

        public DisplayPathPtr GetDisposablePathB() { return new DisplayPathPtr(DisplayPathFromString(PersistentPathB), false); }

        // Parameter Properties
        public InterferenceType Type
        {
            // Stored as an integer and cast back without a range check, so an integer with no
            // named member comes back as an unnamed InterferenceType value.
            get { return (InterferenceType)((GetECInstance())[TypePropertyName].IntValue); }
            set { ((GetECInstance())[TypePropertyName].IntValue) = (int)value; }
        }

        public double Clearance
        {
            get
            {
                return ((GetECInstance())[ClearancePropertyName].DoubleValue);
            }
            set
            {
                ((GetECInstance())[ClearancePropertyName].DoubleValue) = value;
            }
        }

        /// <summary>
        /// Replaces this result's instance with a clone of the previous one, so paths, labels,
        /// relationships and other data come from the earlier run. Only the freshly measured
        /// clearance and type are put back. The status this result held before the swap decides how
        /// the final status is set.
        /// </summary>
        internal void CopyExtendedData(InterferenceResult previous)
        {
            if (null != previous.GetECInstance())
            {
                // Copy all of the previous properties.
                // Some need to be repaired.

                // Save old stuff
                double clearance = this.Clearance;
                InterferenceType type = this.Type;
                InterferenceStatus status = this.GetStatus();

                // After this line, GetECInstance returns the clone. The values saved above are the
                // only record of this run's measurements.
                SetECInstance((previous.GetECInstance().Clone()) as IECInstance);

                this.Clearance = clearance;
                this.Type = type;

                InterferenceStatus previousStatus = previous.GetStatus();

                // For a New result, the outcome depends on the previous status. If it was Unknown,
                // Approved, Old or New, the status ends as Old, or as New when IsMoreSevereThan
                // reports the new type and clearance as worse. If it was Accepted, the status
                // stays as after the clone unless the result is more severe, in which case it
                // becomes New.
                switch (status)
                {
                    case InterferenceStatus.New:
                    switch (previousStatus)
                    {
                        case InterferenceStatus.Unknown:
                        case InterferenceStatus.Approved:
                            // The goto chain passes through Old and Accepted, so this New is
                            // overwritten by Old right away. It only stands again if the severity
                            // check sets New.
                            this.SetStatus(InterferenceStatus.New);
                        goto case InterferenceStatus.Old;
                        
                        case InterferenceStatus.Old:
                        case InterferenceStatus.New:

                        SetStatus(InterferenceStatus.Old);
                            
                        goto case InterferenceStatus.Accepted;

                        case InterferenceStatus.Accepted:
                            // Severity is judged with the type and clearance just restored, so the
                            // current run is compared with the previous result. For example, a
                            // Clearance of 0.2 against a previous Clearance of 0.5 counts as
                            // worse.
                            if (this.IsMoreSevereThan(previous))
                            {
                                SetStatus(InterferenceStatus.New);
                            }
                        break;
                        
                        default:
                           
                        break;
                    }
                    break;

                    // For these statuses the result keeps the status it had before the clone,
                    // overriding the status carried over from the previous instance.
                    case InterferenceStatus.Unknown:
                    case InterferenceStatus.Accepted:
                    case InterferenceStatus.Approved:
                        SetStatus(status);
                    break;

                    default:
                    break;
                }               
            }
        }

        public InterferenceResult Clone()
        {
            return new InterferenceResult(this);
        }

        /// <summary>
        /// A null other always counts as less severe. A Hard result outranks anything that is not
        /// Hard. A Clearance result outranks only a Clearance result with a larger clearance. An
        /// Error result outranks only a Clearance result. Any other type returns false.
        /// </summary>
        public bool IsMoreSevereThan(InterferenceResult other)
        {
            if (null == other)
                return true;
            InterferenceType otherType = other.Type;
            switch (this.Type)
            {
                case InterferenceType.Hard:
                return InterferenceType.Hard != other.Type;

                case InterferenceType.Clearance:
                return ((InterferenceType.Clearance == other.Type) && (this.Clearance < other.Clearance));

                case InterferenceType.Error:
                return ((InterferenceType.Clearance == other.Type));
            }
            return false;
        }

        /// <summary>
        /// Gives total ordering by the two path strings. Each side's pair goes through
        /// orderForComparison first, then the first keys are compared, then the second keys, then
        /// the clashing-index labels. A null other throws ArgumentException rather than sorting
        /// first.
        /// </summary>
        public int CompareTo(InterferenceResult other)
        {
            int res;

            string thisFirst = null;
            string thisSecond = null;
            string otherFirst = null;
            string otherSecond = null;

            if (null == other)
                throw new ArgumentException();

            orderForComparison(ref thisFirst, ref thisSecond, PersistentPathA, PersistentPathB);
            orderForComparison(ref otherFirst, ref otherSecond, other.PersistentPathA, other.PersistentPathB);

            res = string.Compare(thisFirst, otherFirst);

            if (0 == res)
            {
                res = string.Compare(thisSecond, otherSecond);

                if (0 == res)
                {
                    var ecThis = this.GetECInstance();
                    var ecOther = other.GetECInstance();

                    var clashingIndexesA = ecThis[ClashingIndexesAPropertyName];
                    var clashingIndexesB = ecThis[ClashingIndexesBPropertyName];

                    var clashingIndexesAOther = ecOther[ClashingIndexesAPropertyName];
                    var clashingIndexesBOther = ecOther[ClashingIndexesBPropertyName];

                    // The index labels are compared only when both results have the property and
                    // both values are non-null. Otherwise the earlier result of 0 stands, so
                    // results that differ only in missing index data compare as equal.
                    if (null != clashingIndexesA &&
                        null != clashingIndexesAOther &&
                        !(clashingIndexesA.IsNull ||
                          clashingIndexesAOther.IsNull))
                          {
                            // The operands run other first, then this. On these labels the order
                            // is therefore reversed: "7;" sorts before "3;" where the paths alone
                            // would tie.
                            res = string.Compare(clashingIndexesAOther.StringValue, clashingIndexesA.StringValue);
                          }

                    if (0 == res &&
                        null != clashingIndexesB &&
                        null != clashingIndexesBOther &&
                        !(clashingIndexesB.IsNull ||
                          clashingIndexesBOther.IsNull))
                          {
                            res = string.Compare(clashingIndexesBOther.StringValue, clashingIndexesB.StringValue);
                          }
                }
            }
            return res;
        }

        /// <summary>
        /// Refreshes the element info, then the ranges, then the location. Location comes last in
        /// this sequence.
        /// </summary>
        void Update(DisplayPath* pathA, DisplayPath* pathB)
        {
            UpdateElementInfo(pathA, pathB);
            UpdateElementRanges(pathA, pathB);
            UpdateLocation(pathA, pathB);
        }

        /// <summary>
        /// Rebuilds both DisplayPath pointers from the stored strings, so the derived data can be
        /// refreshed without holding pointers between calls.
        /// </summary>
        internal void Update()
        {
            DisplayPath* pathA = DisplayPathFromString(PersistentPathA);
            DisplayPath* pathB = DisplayPathFromString(PersistentPathB);
            Update(pathA, pathB);
        }

        /// <summary>
        /// Joins the indexes with a trailing semicolon after each one, so {3, 7} becomes "3;7;". A
        /// null or empty array yields null rather than an empty string, which leaves the property
        /// unset.
        /// </summary>
        string ClashingIndexesLabel(uint[] indexes)
        {
            if (null != indexes)
            {
                int numIndexes = indexes.Length;

                if (0 == numIndexes)
                {
                    return null;
                }

                string indexesLabel = "";
                for (int i = 0; i < indexes.Length; i++)
                {
                    UInt32 index = indexes[i];
                    indexesLabel += index.ToString() + ";";
                }
                return indexesLabel;
            }
            return null;
        }

        uint[] ClashingIndexesFromPropertyValue(IECPropertyValue ecPropertyValue)
        {
            if (null != ecPropertyValue && !ecPropertyValue.IsNull)
            {
                // RemoveEmptyEntries drops the empty piece after the trailing semicolon, so "3;7;"
                // splits into "3" and "7".
                string[] strings = ecPropertyValue.StringValue.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                List<UInt32> dest = new List<uint>();

                for (int i = 0; i < strings.Length; i++)
                {
                    UInt32 x;
                    // The TryParse result is ignored. An entry that fails to parse, such as "x" or
                    // a value above UInt32.MaxValue, leaves x at 0, and 0 is added to the list.
                    UInt32.TryParse(strings[i], out x);
                    dest.Add(x);
                }

                return dest.ToArray();
            }
            // Null is returned both when the property is missing and when its value is null,
            // matching what ClashingIndexesLabel writes for an empty array.
            return null;
        }

        ulong ElementIdFromDisplayPath(DisplayPath* path)
        {
            return path->GetElem(-1)->GetElemID();
        }

        /// <summary>
        /// The caller supplies the point storage. Whether it is filled and the returned flag both
        /// come from EvaluateLocation, using paths rebuilt from the stored strings.
        /// </summary>
        internal bool TryGetLocation(_dPoint3d* location)
        {
            DisplayPath* pathA = DisplayPathFromString(PersistentPathA);
            DisplayPath* pathB = DisplayPathFromString(PersistentPathB);
            return EvaluateLocation(location, pathA, pathB);
        }

        /// <summary>Fetch elements' associated synchronization id.</summary>
        internal bool TryGetSyncIdA(out string syncIdA)
        {
            // The out value is reset first, so it is null on every false return.
            syncIdA = null;
            IECInstance ecInstance = this.GetECInstance();

            // The sync id property exists only when the schema was built with sync id mapping, so
            // a missing property and a null value both give false.
            if (null == ecInstance)
            {
                return false;
            }

            IECPropertyValue ecSyncIdA = ecInstance[SyncIdAPropertyName];

            if (null != ecSyncIdA && !ecSyncIdA.IsNull)
            {
                syncIdA = ecSyncIdA.StringValue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirrors TryGetSyncIdA for the B side, with the same rules for the null out value and the
        /// false results.
        /// </summary>
        internal bool TryGetSyncIdB(out string syncIdB)
        {
            syncIdB = null;
            IECInstance ecInstance = this.GetECInstance();

            if (null == ecInstance)
            {
                return false;
            }

            IECPropertyValue ecSyncIdB = ecInstance[SyncIdBPropertyName];

            if (null != ecSyncIdB && !ecSyncIdB.IsNull)
            {
                syncIdB = ecSyncIdB.StringValue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// If SK() returns zero for both ranges, each axis is placed by GetMidPointOfMiddlePoints.
        /// If it is nonzero for both, the result is false and location is left untouched. Otherwise
        /// the midpoint of whichever range had zero is used.
        /// </summary>
        bool EvaluateLocationFromRanges(_dPoint3d* location, _dRange3d* rangeA, _dRange3d* rangeB)
        {
            bool res = true;

            if (0 == rangeA->SK() && 0 == rangeB->SK())
            {
                location->x = GetMidPointOfMiddlePoints(rangeA->low.x, rangeA->high.x, rangeB->low.x, rangeB->high.x);
                location->y = GetMidPointOfMiddlePoints(rangeA->low.y, rangeA->high.y, rangeB->low.y, rangeB->high.y);
                location->z = GetMidPointOfMiddlePoints(rangeA->low.z, rangeA->high.z, rangeB->low.z, rangeB->high.z);
            }
            else if (0 != rangeA->SK() && 0 != rangeB->SK())
            {
                res = false;
            }
            else if (0 != rangeA->SK())
            {
                location->Interpolate(ref rangeB->low, .5, ref rangeB->high);
            }
            else
            {
                location->Interpolate(ref rangeA->low, .5, ref rangeA->high);
            }
            return res;
        }

        /// <summary>
        /// Returns the midpoint of the two inner endpoints on one axis. For overlapping A=[5,12],
        /// B=[0,8] it gives (5+8)/2=6.5. For disjoint A=[9,12], B=[0,3] it gives the gap middle
        /// (9+3)/2=6. When one range lies inside the other, such as A=[0,10], B=[4,6], it gives the
        /// inner range's centre, 5.
        /// </summary>
        double GetMidPointOfMiddlePoints(double a_low, double a_high, double b_low, double b_high)
        {
            if (a_high > b_high)
            {
                // This and the next branch return the same expression. A lying wholly above B
                // gives the gap midpoint, and a partial overlap gives the overlap midpoint.
                if (a_low > b_high)
                {
                    return ((a_low + b_high) * .5);
                }
                else if (a_low > b_low)
                {
                    return ((a_low + b_high) * .5);
                }
                else
                {
                    return ((b_low + b_high) * .5);
                }
            }
            else if (b_low > a_high)
            {
                return ((a_high + b_low) * .5);
            }
            else if (b_low > a_low)
            {
                return ((a_high + b_low) * .5);
            }
            else
            {
                return ((a_low + a_high) * .5);
            }
        }

        /// <summary>
        /// The two localized labels are paired in order with the stored integers 2 and 3, so the
        /// property pane shows names instead of raw values for those two types.
        /// </summary>
        private static void AddTypeProperty(IECClass resultClass)
        {
            var typeProperty = InterferenceSchemaHelper.AddProperty(resultClass, TypePropertyName, "TypePropertyDisplayLabel", Bentley.ECObjects.ECObjects.IntegerType);
            Bentley.ECObjects.UI.ECPropertyPane.SetStandardIntValues(typeProperty, true, new string[] { Utility.GetLocalizedString("InterferenceType_Hard"), Utility.GetLocalizedString("InterferenceType_Clearance") }, new int[] { 2, 3 });
        }

        /// <summary>
        /// Attaches ClearanceTypeConverter through an extended type, so the property pane formats
        /// the stored double with that converter.
        /// </summary>
        private static void AddClearanceProperty(IECClass resultClass)
        {
            IECProperty clearanceProperty = InterferenceSchemaHelper.AddProperty(resultClass, ClearancePropertyName, "ClearancePropertyDisplayLabel", Bentley.ECObjects.ECObjects.DoubleType);
            var extendedTypeInstance = Bentley.ECObjects.UI.ECPropertyPane.CreateExtendedType("ShowInterferenceClearanceAsString");
            Bentley.ECObjects.UI.ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(ClearanceTypeConverter));
            Bentley.ECObjects.UI.ECPropertyPane.SetExtendedType(clearanceProperty, extendedTypeInstance);
        }

        /// <summary>
        /// Stored as a point, with ClashLocationTypeConverter attached through an extended type so
        /// the property pane shows it as a string.
        /// </summary>
        private static void AddLocationProperty(IECClass resultClass)
        {
            IECProperty locationProperty = InterferenceSchemaHelper.AddProperty(resultClass, LocationPropertyName, "LocationPropertyDisplayLabel", Bentley.ECObjects.ECObjects.PointType);
            var extendedTypeInstance = Bentley.ECObjects.UI.ECPropertyPane.CreateExtendedType("ShowClashLocationAsString");
            Bentley.ECObjects.UI.ECPropertyPane.SetExtendedTypeTypeConverter(extendedTypeInstance, typeof(ClashLocationTypeConverter));
            Bentley.ECObjects.UI.ECPropertyPane.SetExtendedType(locationProperty, extendedTypeInstance);
        }

        /// <summary>
        /// A null path skips its side, so a relationship can be set up for one element alone.
        /// </summary>
        void SetupElementRelationships(DisplayPath* displayPathA, DisplayPath* displayPathB)
        {
            if (displayPathA != null)
                this.SetupElementRelationships(displayPathA, GetElementARelationshipClass());
            if (displayPathB != null)
                this.SetupElementRelationships(displayPathB, GetElementBRelationshipClass());
        }

        /// <summary>
        /// Uses the stored path strings, so relationships can be rebuilt for a result whose
        /// pointers are no longer held.
        /// </summary>
        void SetupElementRelationships()
        {
            DisplayPath* displayPathA = DisplayPathFromString(PersistentPathA);
            DisplayPath* displayPathB = DisplayPathFromString(PersistentPathB);
            SetupElementRelationships(displayPathA, displayPathB);
        }

        /// <summary>
        /// Defines the Interference class under the given base class and adds all of its properties
        /// before adding it to the schema. It then adds the two relationship classes, whose source
        /// is this class and whose target may be any class.
        /// </summary>
        internal static void CreateECClass(IECSchema ecSchema, IECClass resultBaseClass)
        {
            IECClass resultClass = new ECClass(ECClassName, resultBaseClass);

            AddTypeProperty(resultClass);
            AddClearanceProperty(resultClass);

            InterferenceSchemaHelper.AddProperty(resultClass, FoundByPropertyName, "FoundByPropertyDisplayLabel", Bentley.ECObjects.ECObjects.StringType);
            InterferenceSchemaHelper.AddProperty(resultClass, FoundOnPropertyName, "FoundOnPropertyDisplayLabel", Bentley.ECObjects.ECObjects.DateTimeType);

            // Path - We cant save the displayPath* So Im storing a string.
            InterferenceSchemaHelper.AddProperty(resultClass, ElementPathAPropertyName, "ElementPathAPropertyDisplayLabel", Bentley.ECObjects.ECObjects.StringType);
            InterferenceSchemaHelper.AddProperty(resultClass, ElementPathBPropertyName, "ElementPathBPropertyDisplayLabel", Bentley.ECObjects.ECObjects.StringType);

            InterferenceSchemaHelper.AddProperty(resultClass, ElementIdAPropertyName, "ElementIdAPropertyDisplayLabel", Bentley.ECObjects.ECObjects.StringType);
            InterferenceSchemaHelper.AddProperty(resultClass, ElementIdBPropertyName, "ElementIdBPropertyDisplayLabel", Bentley.ECObjects.ECObjects.StringType);

            InterferenceSchemaHelper.AddProperty(resultClass, ElementLabelAPropertyName, "ElementLabelAPropertyDisplayLabel", Bentley.ECObjects.ECObjects.StringType);
            InterferenceSchemaHelper.AddProperty(resultClass, ElementLabelBPropertyName, "ElementLabelBPropertyDisplayLabel", Bentley.ECObjects.ECObjects.StringType);

            var rangeType = InterferenceSchemaHelper.GetRangeType();

            InterferenceSchemaHelper.AddProperty(resultClass, ElementRangeAPropertyName, "ElementRangeAPropertyDisplayLabel", rangeType);
            InterferenceSchemaHelper.AddProperty(resultClass, ElementRangeBPropertyName, "ElementRangeBPropertyDisplayLabel", rangeType);

            AddLocationProperty(resultClass);

            // Whether sync ids exist is fixed when the schema is built, so instances created
            // afterwards have these properties only if the flag was set at that time.
            if (ConfigHelper.UseSyncIdMapping)
            {
                InterferenceSchemaHelper.AddProperty(resultClass, SyncIdAPropertyName, "SyncIdAPropertyDisplayLabel", Bentley.ECObjects.ECObjects.StringType);
                InterferenceSchemaHelper.AddProperty(resultClass, SyncIdBPropertyName, "SyncIdBPropertyDisplayLabel", Bentley.ECObjects.ECObjects.StringType);
            }

            InterferenceSchemaHelper.AddProperty(resultClass, ClashLevelsPropertyName, "ClashLevelsPropertyDisplayLabel", Bentley.ECObjects.ECObjects.StringType);
            InterferenceSchemaHelper.AddProperty(resultClass, ClashReferencesPropertyName, "ClashReferencesPropertyDisplayLabel", Bentley.ECObjects.ECObjects.StringType);
            InterferenceSchemaHelper.AddProperty(resultClass, ClashingIndexesAPropertyName, "ClashingIndexesAPropertyLabel", Bentley.ECObjects.ECObjects.StringType);
            InterferenceSchemaHelper.AddProperty(resultClass, ClashingIndexesBPropertyName, "ClashingIndexesBPropertyLabel", Bentley.ECObjects.ECObjects.StringType);

            // Added before the relationship classes, which name this class as their source.
            ecSchema.AddClass(resultClass);

            IECRelationshipClass elementARelationshipClass, elementBRelationshipClass;

            elementARelationshipClass = new ECRelationshipClass(ElementARelationshipClassName);
            {
                elementARelationshipClass.Source.AddClass(resultClass);
                elementARelationshipClass.Target.AddClass(Bentley.ECObjects.Standards.StandardClassesHelper.AnyClass);
            }
            ecSchema.AddClass(elementARelationshipClass);

            elementBRelationshipClass = new ECRelationshipClass(ElementBRelationshipClassName);
            {
                elementBRelationshipClass.Source.AddClass(resultClass);
                elementBRelationshipClass.Target.AddClass(Bentley.ECObjects.Standards.StandardClassesHelper.AnyClass);
            }
            ecSchema.AddClass(elementBRelationshipClass);
        }

        /// <summary>
        /// Looks the class up by name on every call, so it finds the class that CreateECClass
        /// registered under ECClassName.
        /// </summary>
        public static IECClass GetECClass()
        {
            IECSchema ecSchema = InterferenceSchemaHelper.GetECSchema();
            return ecSchema[ECClassName];
        }

        /// <summary>
        /// Cast with "as", so anything stored under this name that is not a relationship class
        /// comes back as null.
        /// </summary>
        public static IECRelationshipClass GetElementARelationshipClass()
        {
            IECSchema ecSchema = InterferenceSchemaHelper.GetECSchema();
            return ecSchema[ElementARelationshipClassName] as IECRelationshipClass;
        }

        public static IECRelationshipClass GetElementBRelationshipClass()
        {
            IECSchema ecSchema = InterferenceSchemaHelper.GetECSchema();
            return ecSchema[ElementBRelationshipClassName] as IECRelationshipClass;
        }

        /// <summary>
        /// Every call makes a fresh instance with defaults: type Hard, FoundOn the current UTC
        /// time, FoundBy the current user name from Environment.UserName, and status New. The paths
        /// are left for InitializeFromPaths to fill in.
        /// </summary>
        internal IECInstance CreateECInstance()
        {
            IECClass ecClass = InterferenceResult.GetECClass();
            IECInstance ecInstance = ecClass.CreateInstance();
            ecInstance[TypePropertyName].IntValue = (int)InterferenceType.Hard;
            DateTime dt = DateTime.UtcNow;
            ecInstance[FoundOnPropertyName].NativeValue = dt;
            ecInstance[FoundByPropertyName].StringValue = System.Environment.UserName;
            ecInstance[StatusPropertyName].IntValue = (int)InterferenceStatus.New;
            return ecInstance;
        }
    }
}
