/*
 * Inserts connecting fittings such as bends, branches, transitions and flanges between plant
 * components, choosing them from rules loaded out of an XML options file, a joint library built
 * from schema custom attributes, and spec queries. Initialize must run before any insertion: it
 * fills the discipline-to-conditions table, the shared flange and HVAC class-name libraries and
 * the joint library, and later lookups find these by the current discipline string. Insertion
 * turns the components into AutoFittingInfo lists, finds a rule and a catalog instance, creates
 * the fitting and returns it after the input components in an AutoFittingResult list. Spec query
 * results can be cached per EC class until ClearCache runs, and the dynamics and validation flags
 * are raised around the result-list calls in DisplayResult, CalculateResult and ValidateResult.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ApplicationFramework.Interfaces;
using Bentley.Building.Mechanical.Components;
using Bentley.DgnPlatformNET;
using Bentley.Plant.Utilities;
using Bentley.Plant.CommonTools;
using OPMCommon;

namespace Bentley.OpenPlant.Modeler.Api
{
    /// <summary>
    /// Class for auto fitting
    /// </summary>
    public partial class AutoFittingManager : IDisposable
    {
        /// <summary>
        /// Holds per-pass filter details; CleanUp resets it to an empty string after each insertion
        /// pass.
        /// </summary>
        private string _customFilterDetails;
        /// <summary>
        /// Maps a discipline name, taken from the XML Discipline element's name attribute, to its
        /// List&lt;AutoFittingCondition&gt;. ReadConditionRules fills it, and GetRule and GetRules
        /// match keys with exact, case-sensitive string equality, so the discipline value passed in
        /// must be spelled exactly as in the XML.
        /// </summary>
        private Hashtable _conditionRules;
        /// <summary>
        /// Guards Initialize so the rules file is read and the joint library is built once per
        /// manager. It is set only after both steps finish.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Spec query cache keyed by IECClass. Each value is a List&lt;QueryCacheEntry&gt;, one
        /// entry per where-clause key and lowercased spec name that was queried with caching on.
        /// </summary>
        private Hashtable _queryCache;
        /// <summary>
        /// Discipline string used in two ways: lowercased and compared with "hvac" or "piping" in
        /// QuerySpec and InsertBend, and compared exactly with the XML discipline names in GetRule
        /// and GetRules. It must be set before any QuerySpec call, because ToLower is called on it.
        /// </summary>
        private string _currentDiscipline;
        /// <summary>
        /// HVAC cross-section name compared with "ROUND", "OVAL" and "RECTANGULAR". It selects the
        /// size properties used in queries and in size filtering, and the elbow type settings used
        /// for HVAC bends.
        /// </summary>
        private string _currentHvacShape;
        /// <summary>
        /// Built by CreateJointLibrary during Initialize. GetValidEndPreps and GetMatchingProps
        /// read it, so neither can be used before Initialize has run.
        /// </summary>
        private JointLibrary _jointLibrary;
        /// <summary>
        /// Flange entries with their allowed end preps, read from every Flanges element in the
        /// rules file. All disciplines add to this one library.
        /// </summary>
        private FlangeLibrary _flangeLibrary;
        /// <summary>
        /// HVAC class mappings read from ClassMappings elements. They are looked up by component
        /// type ("Bend" or "Branch"), shape and tool-state display value.
        /// </summary>
        private ClassNameLibrary _classNameLibrary;
        /// <summary>
        /// True while DisplayResult or CalculateResult builds a result list, and reset to false
        /// when they finish.
        /// </summary>
        private bool _dynamicsMode;
        private bool _suppressSpecGrid;
        /// <summary>
        /// True while ValidateResult builds and checks a result list.
        /// </summary>
        private bool _validationMode;
        private bool _recursive;
        private bool _referencedOutMode;
        private bool _disabled;
        /// <summary>
        /// Values of the AUTOFIT_CORNER_OPTION tool-state setting. The setting's Value is compared
        /// with these as strings, so the stored text must match exactly.
        /// </summary>
        private static string CORNR_OPT_STND_ELBOW = "0";
        private static string CORNR_OPT_PIPE_BEND = "1";
        private static string CORNR_OPT_MITERED_BEND = "2";
        private double _preferredSizeForFlange;
        private string _preferredSpecForFlange;
        /// <summary>
        /// Exposed through CachedComponent. ClearCachedSettings leaves it as it is.
        /// </summary>
        private IECInstance _cachedComponent;
        /// <summary>
        /// Reset to null by ClearCachedSettings, together with _cachedFlange and
        /// _bAutoElbowSelected.
        /// </summary>
        private IECInstance _cachedElbow;
        private IECInstance _cachedFlange;
        private bool _placeGenericCompoent;
        /// <summary>
        /// Cleared by ClearCachedSettings.
        /// </summary>
        private bool _bAutoElbowSelected;
        private bool _insertPipeBendForElbow;
        private IECInstance _instISOSheet;

        /// <summary>
        /// Builds a new PIPE_BEND instance set up from the AUTOFIT_BEND_* tool-state settings and
        /// the given angle in degrees. Each setting is applied only when it exists, is non-empty
        /// and parses as a double; otherwise the property keeps the class default.
        /// InsertPipeBend-style callers get an instance that has not been persisted yet.
        /// </summary>
        private IECInstance SetupBendInstance(double angle)
        {
            IECInstance bendInst = null;
            BMECApi api = BMECApi.Instance;
            bendInst = BMECInstanceManager.Instance.CreateECInstance("PIPE_BEND");
            IToolStateInstanceContainer toolInstance = api.ToolStateInstanceContainer;

            // Reused by each TryParse below. A failed parse leaves the matching property untouched
            // rather than writing a stale value.
            double numVal = 0;

            IToolStateInstance radiusInst = toolInstance["AUTOFIT_BEND_RADIUS_FACTOR"];
            if (null != radiusInst && "" != radiusInst.Value)
            {
                if (double.TryParse(radiusInst.Value, out numVal))
                {
                    // The radius factor is written as the raw parsed number, with no unit
                    // conversion, unlike the two lengths below.
                    bendInst["BEND_POINT_RADIUS"].NativeValue = numVal;
                }
            }

            IToolStateInstance lengthBeforeInst = toolInstance["AUTOFIT_BEND_LENGTH_TO"];
            if (null != lengthBeforeInst && "" != lengthBeforeInst.Value)
            {
                if (double.TryParse(lengthBeforeInst.Value, out numVal))
                {
                    // The length before the bend is converted from the spec's length units before
                    // it is stored. For example, a setting of "2" is read as 2 in spec units.
                    UnitUtility.SetDoubleValueFromSpecLengthUnits(ref bendInst, "LENGTH_TO_BEND", numVal);
                }
            }

            IToolStateInstance lenthAfterInst = toolInstance["AUTOFIT_BEND_LENGTH_AFTER"];
            if (null != lenthAfterInst && "" != lenthAfterInst.Value)
            {
                if (double.TryParse(lenthAfterInst.Value, out numVal))
                {
                    // The length after the bend uses the same spec-unit conversion as the length
                    // before it.
                    UnitUtility.SetDoubleValueFromSpecLengthUnits(ref bendInst, "LENGTH_AFTER_BEND", numVal);
                }
            }

            // Get angle to use
            IECInstance forAngleUnitsInst = bendInst as IECInstance;
            // The angle argument is in degrees and is converted into the ANGLE property's own
            // units. For example, passing 45 stores a 45-degree bend angle.
            UnitUtility.SetDoubleValueFromDegree(ref forAngleUnitsInst, "ANGLE", angle);

            return bendInst;
        }

        /// <summary>
        /// Writes, for each fitting info, the first end prep that the joint library lets mate with
        /// that info's end prep onto the port at the running index. The index advances only when a
        /// value is written, so portList needs one port for each info that has a match.
        /// </summary>
        private void SetEndPreps(List<AutoFittingInfo> autoFittingInfoList, List<Port> portList)
        {
            if (null != autoFittingInfoList)
            {
                int index = 0;

                foreach (AutoFittingInfo afInfo in autoFittingInfoList)
                {
                    string otherEndPrep = afInfo.EndPrep;
                    // The single-argument overload passes an empty target end prep and returns the
                    // SecondEndPreps of every matching joint.
                    List<string> endPreps = GetValidEndPreps(otherEndPrep);
                    if (null != endPreps)
                    {
                        if (0 != endPreps.Count)
                        {
                            // The first entry wins, so the order of joints in the library decides
                            // which end prep is chosen when several are valid.
                            portList[index++].Instance.GetPropertyValue("END_PREPARATION").StringValue = endPreps[0];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes each non-null result and then empties the list. Callers must not touch the
        /// results after this call.
        /// </summary>
        private void FreeResultList(List<AutoFittingResult> resultList)
        {
            if (null != resultList)
            {
                foreach (AutoFittingResult afResult in resultList)
                {
                    if (null != afResult)
                    {
                        afResult.Dispose();
                    }
                }
                resultList.Clear();

                IDisposable disposableList = (object)resultList as IDisposable;
                if (null != disposableList)
                {
                    disposableList.Dispose();
                }
            } 
        }


        /// <summary>
        /// Streams the rules XML. For each Discipline element it hands the reader to
        /// ReadConditions, which consumes everything up to the matching Discipline end tag, and
        /// then stores the conditions under the discipline name. A missing name attribute gives a
        /// null key and a repeated name gives a duplicate key, and Hashtable.Add throws in both
        /// cases. A missing file or malformed XML makes XmlTextReader throw.
        /// </summary>
        private void ReadConditionRules(string fileName)
        {
            XmlTextReader reader = new XmlTextReader(fileName);
            // With no resolver, the reader does not fetch external DTDs or entities that the
            // document refers to.
            reader.XmlResolver = null;
            // Whitespace nodes are not returned, so the nested reader loops see only elements, end
            // elements and other content nodes.
            reader.WhitespaceHandling = WhitespaceHandling.None;
            while (reader.Read())
            {
                // if root node is reached then end
                if (XmlNodeType.EndElement == reader.NodeType)
                {
                    // Reading stops at the root end tag. Anything after it is ignored.
                    if ("AutoFittingOptions" == reader.Name)
                    {
                        reader.Close();
                        break;
                    }
                }
                else if (XmlNodeType.Element == reader.NodeType)
                {
                    if ("Discipline" == reader.Name)
                    {
                        string discipline = reader.GetAttribute("name");
                        List<AutoFittingCondition> conditions = new List<AutoFittingCondition>();
                        // Read the transition and bend conditions
                        ReadConditions(conditions, reader);
                        // The list is stored only after ReadConditions has consumed the whole
                        // Discipline element, so the reader is then positioned for the next
                        // sibling.
                        _conditionRules.Add(discipline, conditions);
                    }
                }
            }
            reader.Close();
        }

        /// <summary>
        /// Reads Rule elements until the enclosing Condition end tag and appends each parsed rule
        /// to condition.Rules. The loop returns only when it reads an explicit Condition end tag,
        /// so a Condition element must carry a separate end tag to stop it.
        /// </summary>
        private void ReadRule(AutoFittingCondition condition, XmlTextReader xmlReader)
        {
            List<AutoFittingRule> rules = condition.Rules;

            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        {
                            if ("Condition" == xmlReader.Name)
                            {
                                return;
                            }

                            break;
                        }
                    case XmlNodeType.Element:
                        {
                            if ("Rule" == xmlReader.Name)
                            {
                                string shapes = xmlReader.GetAttribute("allowedShapes");
                                string types = xmlReader.GetAttribute("allowedTypes");
                                // Only the exact lowercase text "true" counts. "True", "1" or a
                                // missing attribute all give false. The same rule applies to
                                // equalSizes.
                                bool coincident = "true" == xmlReader.GetAttribute("coincident") ? true : false;
                                double angle = Convert.ToDouble(xmlReader.GetAttribute("angle"), System.Globalization.NumberFormatInfo.InvariantInfo);
                                string className = xmlReader.GetAttribute("className");
                                bool equalSizes = "true" == xmlReader.GetAttribute("equalSizes") ? true : false;
                                string elbowType = "";
                                string branchType = "";
                                // A missing elbowType or branchType stays an empty string rather
                                // than null, so rule matching can compare it directly.
                                if (null != xmlReader.GetAttribute("elbowType"))
                                    elbowType = xmlReader.GetAttribute("elbowType");
                                if (null != xmlReader.GetAttribute("branchType"))
                                    branchType = xmlReader.GetAttribute("branchType");

                                List<BMdEndShape> shape = new List<BMdEndShape>();
                                // allowedShapes is parsed one character at a time: each character
                                // becomes its own string for Enum.Parse. For example, "12" yields
                                // two shapes, parsed from "1" and from "2". A missing attribute
                                // throws on Length, and a character that is neither a digit nor an
                                // enum name throws ArgumentException.
                                for (int index = 0; index < shapes.Length; ++index)
                                {
                                    shape.Add((BMdEndShape)Enum.Parse(typeof(BMdEndShape), (shapes[index].ToString())));
                                }

                                // Convert allowed types from string
                                List<BMdAllowedTypes> type = new List<BMdAllowedTypes>();
                                // allowedTypes is split character by character in the same way, so
                                // "03" gives the enum values parsed from "0" and from "3".
                                for (int index = 0; index < types.Length; ++index)
                                {
                                    type.Add((BMdAllowedTypes)Enum.Parse(typeof(BMdAllowedTypes), (types[index].ToString())));
                                }

                                // Add the rule
                                rules.Add(new AutoFittingRule(condition.Name, className, shape, type, angle, elbowType, branchType, coincident, equalSizes));
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Walks one Discipline element until its end tag. Condition children become
        /// AutoFittingCondition objects in document order, and that order later sets matching
        /// priority. Flanges and ClassMappings children feed the shared flange and class-name
        /// libraries instead of this discipline's list.
        /// </summary>
        private void ReadConditions(List<AutoFittingCondition> conditions, XmlTextReader xmlReader)
        {
            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        {
                            if ("Discipline" == xmlReader.Name)
                            {
                                return;
                            }

                            break;
                        }
                    case XmlNodeType.Element:
                        {
                            if ("Condition" == xmlReader.Name)
                            {
                                // The condition name is what GetRules compares with "Transition",
                                // "Bend", "Branch" or "Cross".
                                AutoFittingCondition condition = new AutoFittingCondition(xmlReader.GetAttribute("name"));
                                // ReadRule consumes the reader through the Condition end tag, so
                                // this loop resumes on the next sibling.
                                ReadRule(condition, xmlReader);
                                conditions.Add(condition);
                            }
                            else if ("Flanges" == xmlReader.Name)
                            {
                                ReadFlanges(xmlReader);
                            }
                            else if ("ClassMappings" == xmlReader.Name)
                            {
                                ReadHVACClassMappings(xmlReader);
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Adds the name attribute of each EndPrep element to the flange entry until the Flange end
        /// tag. A name attribute that is absent adds null.
        /// </summary>
        private void ReadEndPreps(FlangeEntry flangeEntry, XmlTextReader xmlReader)
        {
            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        {
                            if ("Flange" == xmlReader.Name)
                            {
                                return;
                            }

                            break;
                        }
                    case XmlNodeType.Element:
                        {
                            if ("EndPrep" == xmlReader.Name)
                            {
                                flangeEntry.EndPreps.Add(xmlReader.GetAttribute("name"));
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Reads Flange elements until the Flanges end tag. Each entry is completed by ReadEndPreps
        /// before it is added to the library.
        /// </summary>
        private void ReadFlanges(XmlTextReader xmlReader)
        {
            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        {
                            if ("Flanges" == xmlReader.Name)
                            {
                                return;
                            }

                            break;
                        }
                    case XmlNodeType.Element:
                        {
                            if ("Flange" == xmlReader.Name)
                            {
                                FlangeEntry flangeEntry = new FlangeEntry(xmlReader.GetAttribute("name"));
                                // Read the endpreps
                                ReadEndPreps(flangeEntry, xmlReader);

                                // Add the flange to the flange library
                                _flangeLibrary.Add(flangeEntry);
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Tracks context while reading: the most recent Branch or Bend element sets the component
        /// type and the most recent Map sets the shape, and each ClassName element records an entry
        /// with that context. For example, Bend, then Map with Shape ROUND, then ClassName with
        /// Name A and DisplayName B adds (Bend, ROUND, A, B). The context carries over to later
        /// siblings until a new Bend, Branch or Map element resets it.
        /// </summary>
        private void ReadHVACClassMappings(XmlTextReader xmlReader)
        {
            string componentType = "";
            string shape = "";

            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        {
                            if ("ClassMappings" == xmlReader.Name)
                            {
                                return;
                            }

                            break;
                        }
                    case XmlNodeType.Element:
                        {
                            if (xmlReader.Name == "Branch")
                                componentType = "Branch";
                            else if (xmlReader.Name == "Bend")
                                componentType = "Bend";
                            else if (xmlReader.Name == "Map")
                                shape = xmlReader.GetAttribute("Shape");
                            else if (xmlReader.Name == "ClassName")
                            {
                                ClassEntry classEntry = new ClassEntry(componentType, shape, xmlReader.GetAttribute("Name"), xmlReader.GetAttribute("DisplayName"));
                                _classNameLibrary.Add(classEntry);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Finds the condition list whose key equals the discipline exactly and delegates to
        /// FindMatchingRule. It returns null when no key matches or when no rule in that discipline
        /// fits.
        /// </summary>
        private AutoFittingRule GetRule(string discipline, List<BMdEndShape> shapes, List<BMdAllowedTypes> types, bool coincident, double angle, string elbowType, string branchType, bool matchingSizes, double misalignmentAllowance)
        {
            foreach (DictionaryEntry entry in _conditionRules)
            {
                string discName = (string)entry.Key;
                if (discipline == discName)
                {
                    List<AutoFittingCondition> conditions = entry.Value as List<AutoFittingCondition>;
                    return FindMatchingRule(conditions, shapes, types, coincident, angle, elbowType, branchType, matchingSizes, misalignmentAllowance);
                }
            }

            return null;
        }

        /// <summary>
        /// Maps the fitting type to a condition name and returns the Rules of the first condition
        /// in that discipline with that exact name. Types other than the four listed, such as
        /// AutoFitting, return null, and so does a discipline or condition that is not found.
        /// </summary>
        private List<AutoFittingRule> GetRules(string discipline, BMdAutoFittingType fittingType)
        {
            string typeString = "";

            // Convert AutoFitting transition type to string
            switch (fittingType)
            {
                case BMdAutoFittingType.Transition:
                    {
                        typeString = "Transition";
                        break;
                    }
                case BMdAutoFittingType.Bend:
                    {
                        typeString = "Bend";
                        break;
                    }
                case BMdAutoFittingType.Branch:
                    {
                        typeString = "Branch";
                        break;
                    }
                case BMdAutoFittingType.Cross:
                    {
                        typeString = "Cross";
                        break;
                    }
            }

            if ("" == typeString)
            {
                return null;
            }

            // Find the list of conditions for this discipline
            foreach (DictionaryEntry entry in _conditionRules)
            {
                string discName = (string)entry.Key;
                if (discipline == discName)
                {
                    List<AutoFittingCondition> conditions = entry.Value as List<AutoFittingCondition>;
                    // Find the matching condition for this resultType
                    foreach (AutoFittingCondition condition in conditions)
                    {
                        string name = condition.Name;
                        if (typeString == name)
                        {
                            return condition.Rules;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Tries each condition in XML order, packing the search criteria into RuleMatchingArgs and
        /// calling the overload that takes those args. The first non-null rule is returned, so a
        /// condition listed earlier wins over a later one that would also match.
        /// </summary>
        private AutoFittingRule FindMatchingRule(List<AutoFittingCondition> conditions, List<BMdEndShape> shapes, List<BMdAllowedTypes> types, bool coincident, double angle, string elbowType, string branchType, bool matchingSizes, double misalignmentAllowance)
        {
            if (null == conditions)
            {
                return null;
            }

            foreach (AutoFittingCondition condition in conditions)
            {
                RuleMatchingArgs args = new RuleMatchingArgs();
                args.RuleList = condition.Rules;
                args.ShapeList = shapes;
                args.TypeList = types;
                args.Coincident = coincident;
                args.Angle = angle;
                args.ElbowType = elbowType;
                args.BranchType = branchType;
                args.EqualSizes = matchingSizes;
                args.MisalignmentAllowance = misalignmentAllowance;

                AutoFittingRule rule = FindMatchingRule(args);
                // The args object is disposed only if its type implements IDisposable. It is
                // released after every condition, whether or not a rule was found.
                IDisposable disposableArgs = (object)args as IDisposable;
                if (null != disposableArgs)
                {
                    disposableArgs.Dispose();
                }

                if (null != rule)
                {
                    return rule;
                }
            }

            return null;
        }

        /// <summary>
        /// Pairs info i with trimLength[i]. The array must have at least as many entries as the
        /// list has infos, or indexing throws.
        /// </summary>
        private void TrimEnds(List<AutoFittingInfo> autoFittingInfoList, double[] trimLength)
        {
            if (null != autoFittingInfoList)
            {
                int index = 0;
                foreach (AutoFittingInfo afInfo in autoFittingInfoList)
                {
                    double length = trimLength[index++];

                    // Trim the input object
                    TrimEnd(afInfo, length);
                }
            }
        }

        /// <summary>
        /// Trims every info end by the same length.
        /// </summary>
        private void TrimEnds(List<AutoFittingInfo> autoFittingInfoList, double trimLength)
        {
            if (null != autoFittingInfoList)
            {
                foreach (AutoFittingInfo afInfo in autoFittingInfoList)
                {
                    // Trim the input object
                    TrimEnd(afInfo, trimLength);
                }
            }
        }

        /// <summary>
        /// Cached spec query. The key joins the where-clause values as strings in Hashtable
        /// enumeration order; for example, values 150 and 45 give "15045" or "45150". A hit returns
        /// fresh clones with an empty InstanceId, so callers can modify them without changing the
        /// cache. The key is built before the symbolic line filter is added, so the filter does not
        /// take part in matching.
        /// </summary>
        private ECInstanceList QuerySpec(IECClass ecClass, Hashtable whereClauseList, string specName, bool showDialog, string dialogTitle, bool useCaching)
        {
            // Build the query key
            string queryKey = "";

            foreach (DictionaryEntry entry in whereClauseList)
            {
                queryKey += entry.Value.ToString();
            }

            // The spec name is compared in lowercase, so "CS150" and "cs150" share a cache entry.
            // A null spec name throws here.
            string lowerSpecName = specName.ToLower();
            // If caching is desired check the cache first
            if (true == useCaching && true == _queryCache.Contains(ecClass))
            {
                List<QueryCacheEntry> queryCacheList = _queryCache[ecClass] as List<QueryCacheEntry>;
                foreach (QueryCacheEntry queryCacheEntry in queryCacheList)
                {
                    if (queryCacheEntry.Key == queryKey && queryCacheEntry.SpecName == lowerSpecName)
                    {
                        ECInstanceList instanceList = new ECInstanceList();
                        List<IECInstance> cachedList = queryCacheEntry.InstanceList;
                        foreach (IECInstance instance in cachedList)
                        {
                            // The cloned instances get an empty InstanceId, so they are not tied
                            // to the identity of the cached originals.
                            IECInstance newInstance = ((ICloneable)instance).Clone() as IECInstance;
                            newInstance.InstanceId = string.Empty;
                            instanceList.Add(newInstance);
                        }

                        return instanceList;
                    }
                }
            }

            // In case of non hvac disciplines a flow direction filter 
            // needs to be added. Any where clause can be added for 
            // required props and their values through this method in return.
            if ("hvac" != _currentDiscipline.ToLower())
            {
                Hashtable symbolicLineFilter = AutoFittingHelperFunctions.GetFitting_SymbolicLineNumberFilter(ecClass);

                foreach (DictionaryEntry entry in symbolicLineFilter)
                {
                    if (false == whereClauseList.ContainsKey(entry.Key as string))
                    {
                        whereClauseList.Add(entry.Key as string, entry.Value as string);
                    }
                }
            }

            // If cached value is not found perform the database query
            ECInstanceList fittingSizes = BMECApi.Instance.RunSpecQuery(ecClass, whereClauseList, specName, showDialog, dialogTitle);

            // If caching is desired add a list of query results to cache
            if (true == useCaching)
            {
                // On a new entry, the entry is appended to the class's existing list, or a new
                // list is created and registered for the class.
                QueryCacheEntry queryCacheEntry = new QueryCacheEntry(queryKey, lowerSpecName, fittingSizes);
                List<QueryCacheEntry> queryCacheList;
                if (true == _queryCache.Contains(ecClass))
                {
                    queryCacheList = _queryCache[ecClass] as List<QueryCacheEntry>;
                }
                else
                {
                    queryCacheList = new List<QueryCacheEntry>();
                }
                queryCacheList.Add(queryCacheEntry);

                // Add list to the query
                if (false == _queryCache.Contains(ecClass))
                    _queryCache.Add(ecClass, queryCacheList);
            }

            return fittingSizes;
        }

        /// <summary>
        /// Same query with caching switched on.
        /// </summary>
        private ECInstanceList QuerySpec(IECClass ecClass, Hashtable whereClauseList, string specName, bool showDialog, string dialogTitle)
        {
             return QuerySpec(ecClass, whereClauseList, specName, showDialog, dialogTitle, true);
        }

        /// <summary>
        /// Uncached query with no dialog. It applies the same non-hvac symbolic line filter merge,
        /// which modifies the caller's table.
        /// </summary>
        private ECInstanceList QuerySpec(IECClass ecClass, Hashtable whereClauseList, string specName)
        {
            BMECApi api = BMECApi.Instance;

            // In case of non hvac disciplines a flow direction filter 
            // needs to be added. Any where clause can be added for 
            // required props and their values through this method in return.
            if ("hvac" != _currentDiscipline.ToLower())
            {
                Hashtable symbolicLineFilter = AutoFittingHelperFunctions.GetFitting_SymbolicLineNumberFilter(ecClass);

                foreach (DictionaryEntry entry in symbolicLineFilter)
                {
                    if (false == whereClauseList.ContainsKey(entry.Key as string))
                    {
                        whereClauseList.Add(entry.Key as string, entry.Value as string);
                    }
                }
            }

            return api.RunSpecQuery(ecClass, whereClauseList, specName, false, "");
        }

        /// <summary>
        /// Builds a one-term where clause on the discipline's size property: hvac ROUND uses
        /// MAIN_DIAMETER, other hvac shapes use MAIN_WIDTH, and anything else uses
        /// NOMINAL_DIAMETER. For example, piping with 100 queries NOMINAL_DIAMETER = 100 through
        /// the uncached overload.
        /// </summary>
        private ECInstanceList QuerySpec(IECClass ecClass, double diameter, string specName)
        {
            string diameterProperty;
            Hashtable whereClauseList = new Hashtable();
            if ("hvac" == _currentDiscipline.ToLower())
            {
                if (_currentHvacShape == "ROUND")
                    diameterProperty = "MAIN_DIAMETER";
                else
                    diameterProperty = "MAIN_WIDTH";
            }
            else
                diameterProperty = "NOMINAL_DIAMETER";

            whereClauseList.Add(diameterProperty, diameter);

            return QuerySpec(ecClass, whereClauseList, specName);
        }

        /// <summary>
        /// Returns the first candidate that passes GetInstanceList's filters, starting in forward
        /// port order. It returns null for a null or empty list or when nothing passes.
        /// </summary>
        private IECInstance GetInstance(ECInstanceList instanceList, FilterArgs args)
        {
            if (null != instanceList)
            {
                if (0 != instanceList.Count)
                {
                    ECInstanceList filtList = GetInstanceList(instanceList, args, false);
                    IECInstance instance;

                    if (0 != filtList.Count)
                    {
                        instance = filtList[0];
                    }
                    else
                    {
                        instance = null;
                    }

                    // For Catalog specs 
                    if (null != instance)
                    {
                        // The chosen instance's UPDATE_GRAPHICS flag is switched on only when the
                        // class has that property; catalog instances without it are left as they
                        // are.
                        IECPropertyValue pValue = instance.GetPropertyValue("UPDATE_GRAPHICS");
                        if (null != pValue) pValue.NativeValue = true;
                    }

                    return instance;
                }
            }

            return null;
        }

        /// <summary>
        /// Filters by other properties, then by size, and for known disciplines by end prep. If the
        /// end-prep step removes every candidate on the first pass, the info list is reversed in
        /// place and the whole filter is rerun on the original list. Example: infos [A, B] fail and
        /// become [B, A] for the retry; when the retry reaches the end-prep step they are reversed
        /// back to [A, B] before returning.
        /// </summary>
        private ECInstanceList GetInstanceList(ECInstanceList instanceList, FilterArgs filterArgs, bool testingReverseOrder)
        {
            ECInstanceList retVal = FilterInstanceListByOtherProperties(instanceList, filterArgs);

            retVal = FilterInstanceListBySize(retVal, filterArgs);
            if (0 == retVal.Count)
            {
                return retVal;
            }

            ECInstanceList endPrepFilteredList = retVal;
            // Filter by endpreps for piping discipline only
            if (BMdDiscipline.BMdDiscipline_Unknown != filterArgs.Discipline)
            {
                endPrepFilteredList = FilterInstanceListByEndPrep(retVal, filterArgs);
                if (0 == endPrepFilteredList.Count)
                {
                    if (false == testingReverseOrder)
                    {
                        // Reverse the endpreps and test for the other order of ports
                        filterArgs.AutoFittingInfoList.Reverse();
                        return GetInstanceList(instanceList, filterArgs, true);
                    }
                }
            }

            // Restores the caller's info order after the reversed attempt, whether or not that
            // attempt found matches.
            if (true == testingReverseOrder)
            {
                // Reverse the endpreps and test for the other order of ports
                filterArgs.AutoFittingInfoList.Reverse();
            }

            return endPrepFilteredList;
        }

        /// <summary>
        /// Builds infos for at least two components and accepts a flange only when component 0 is
        /// premium and component 1 is not. If component 1 is premium, it retries once with the
        /// components reversed. Both premium fails on the retry, and neither premium returns null
        /// at once. On the accepted path the infos are reversed, so the non-premium component comes
        /// first for CreateFlange and for pipeline selection. The infos are cleared and disposed on
        /// every path.
        /// </summary>
        private unsafe AutoFittingResult InsertFlange(List<BMECObject> components, DPoint3d* pPoint, bool testingReverseOrder)
        {
            List<AutoFittingInfo> autoFittingInfoList = new List<AutoFittingInfo>();
            AutoFittingResult afResult = null;
            foreach (BMECObject ownComp in components)
            {
                autoFittingInfoList.Add(new AutoFittingInfo(ownComp, pPoint));
            }

            bool port0Premium = AutoFittingHelperFunctions.IsPremium(autoFittingInfoList[0]);
            bool port1Premium = AutoFittingHelperFunctions.IsPremium(autoFittingInfoList[1]);
            // This test rejects every combination except port0 premium with port1 not premium.
            if (false == port0Premium || true == port1Premium)
            {
                foreach (AutoFittingInfo info in autoFittingInfoList)
                {
                    info.Clear(); info.Dispose();
                }
                autoFittingInfoList.Clear();
                IDisposable disposableInfoList = (object)autoFittingInfoList as IDisposable;
                if (null != disposableInfoList)
                {
                    disposableInfoList.Dispose();
                }

                if (true == port1Premium && false == testingReverseOrder)
                {
                    List<BMECObject> reversedComponents = new List<BMECObject>();
                    reversedComponents.AddRange(components);
                    reversedComponents.Reverse();
                    return InsertFlange(reversedComponents, pPoint, true);
                }

                return null;
            }
            // After the reversal, info 0 is the non-premium component and info 1 is the premium
            // one.
            autoFittingInfoList.Reverse();

            BMECObject flange = CreateFlange(autoFittingInfoList);

            if (null != flange)
            {
                // The flange takes its network system and segment from the main or run component
                // chosen by SelectPipelineForFitting.
                SelectPipelineForFitting(autoFittingInfoList[0].Object, autoFittingInfoList[1].Object, flange);
                afResult = new AutoFittingResult();
                afResult.Object = flange;
                // Marked for writing and tagged as a Flange result, so callers persist it as a new
                // auto-inserted fitting.
                afResult.PersistChange = BMdPersistChange.Write;
                afResult.IsAutoFitting = true;
                afResult.AutoFittingResultType = BMdAutoFittingResult.Flange;
            }
            
            foreach (AutoFittingInfo info in autoFittingInfoList)
            {
                info.Clear(); info.Dispose();
            }
            autoFittingInfoList.Clear();
            IDisposable disposableList = (object)autoFittingInfoList as IDisposable;
            if (null != disposableList)
            {
                disposableList.Dispose();
            }

            return afResult;
        }

        /// <summary>
        /// Replaces the joint library with one read from the JOINT class's
        /// OpenPlant_3D_JointTypeProperties_Map custom attribute. Each JOINT_TYPE array member is a
        /// struct that yields one JointEntry with a name, two end-prep lists and the matching
        /// property names. If the JOINT class or the attribute is missing, the library stays empty.
        /// </summary>
        private void CreateJointLibrary()
        {
            _jointLibrary = new JointLibrary();

            BMECApi api = BMECApi.Instance;


            IECClass jointClass = BMECInstanceManager.Instance.Schema.GetClass("JOINT") as IECClass;
            if (null != jointClass)
            {
                IECCustomAttributeContainer container = jointClass as IECCustomAttributeContainer;
                IECInstance[] customAttributes = container.GetCustomAttributes();
                if (null != customAttributes)
                {
                    foreach (IECInstance customAttribute in customAttributes)
                    {
                        if ("OpenPlant_3D_JointTypeProperties_Map" == customAttribute.ClassDefinition.Name)
                        {
                            foreach (IECPropertyValue arrayMember in (customAttribute.GetPropertyValue("JOINT_TYPE") as IECArrayValue))
                            {
                                IECStructValue jointMapValue = (IECStructValue)arrayMember;

                                IECPropertyValue jointNameValue = jointMapValue.GetPropertyValue("JOINT_NAME");
                                IECArrayValue endPrep1ArrayValue = jointMapValue.GetPropertyValue("END_PREPARATION_1") as IECArrayValue;
                                IECArrayValue endPrep2ArrayValue = jointMapValue.GetPropertyValue("END_PREPARATION_2") as IECArrayValue;
                                IECArrayValue matchingPropertiesArrayValue = jointMapValue.GetPropertyValue("MATCH_PROPERTY") as IECArrayValue;
                                JointEntry jointEntry = new JointEntry(jointNameValue.StringValue);

                                for (int index = 0; index < endPrep1ArrayValue.Count; ++index)
                                {
                                    // Null array members are skipped, so only end preps that are
                                    // actually set go into the joint entry.
                                    if (true == endPrep1ArrayValue[index].IsNull)
                                    {
                                        continue;
                                    }
                                    string endPrep = endPrep1ArrayValue[index].StringValue;
                                    jointEntry.FirstEndPreps.Add(endPrep);
                                }

                                for (int index = 0; index < endPrep2ArrayValue.Count; ++index)
                                {
                                    if (true == endPrep2ArrayValue[index].IsNull)
                                    {
                                        continue;
                                    }
                                    string endPrep = endPrep2ArrayValue[index].StringValue;
                                    jointEntry.SecondEndPreps.Add(endPrep);
                                }

                                // MATCH_PROPERTY members are added without a null check, unlike
                                // the end-prep arrays above.
                                for (int index = 0; index < matchingPropertiesArrayValue.Count; ++index)
                                {
                                    jointEntry.MatchingProperties.Add(matchingPropertiesArrayValue[index].StringValue);
                                }
                                _jointLibrary.Add(jointEntry);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs exactly two infos. When the corner option is the pipe-bend value and the
        /// discipline is piping, a pipe bend is inserted directly. Otherwise a catalog elbow is
        /// chosen by the Bend rule and adjusted to the actual angle, or swapped for a pipe bend
        /// when the piping elbow would need trimming beyond the tolerance.
        /// </summary>
        private BMECObject InsertBend(List<AutoFittingInfo> autoFittingInfoList)
        {
            if (2 != autoFittingInfoList.Count)
            {
                return null;
            }

            BMECObject bndComp = null;

            BMECApi api = BMECApi.Instance;

            IToolStateInstanceContainer toolInstance = api.ToolStateInstanceContainer;

            IToolStateInstance bendOption = toolInstance["AUTOFIT_CORNER_OPTION"];
            if (null != bendOption)
            {
                if (CORNR_OPT_PIPE_BEND == bendOption.Value)
                {
                    if ("piping" == _currentDiscipline.ToLower())
                    {
                        return InsertPipeBend(autoFittingInfoList);
                    }
                }
            }

            FittingInsertionData data = GetFittingInsertionData(autoFittingInfoList, BMdAutoFittingType.Bend);
            string savedCornerOption = "";

            if (null != data)
            {
                if (null != data.Rule)
                {
                    if (null != data.Instance)
                    {
                        // insertedAngle is the angle actually needed between the two components,
                        // read back from the chosen instance's ANGLE property.
                        double insertedAngle = AutoFittingHelperFunctions.insert_angle(data.Instance, "ANGLE");

                        // Set up the angle adjustment feature
                        double diff = insertedAngle - data.Rule.Angle;
                        double diffTolerance = 0;

                        BMECInstanceManager instMgr = BMECInstanceManager.Instance;

                        // The value read for OPM_TRIMMED_ELBOW_ANGLE_TOL is parsed as a double. An
                        // empty or non-numeric value leaves the tolerance at 0.
                        string configVariable = BMECInstanceManager.FindConfigVariableName("OPM_TRIMMED_ELBOW_ANGLE_TOL");
                        if (false == string.IsNullOrEmpty(configVariable))
                        {
                            if (false == double.TryParse(configVariable, out diffTolerance))
                            {
                                diffTolerance = 0;
                            }
                        }

                        // Piping only: a pipe bend replaces the elbow when diff is above both 0
                        // and the tolerance. With tolerance 2, a diff of 5 switches to a pipe
                        // bend, while 88 degrees against 90 (diff -2) keeps the trimmed elbow.
                        if ("piping" == _currentDiscipline.ToLower() && diff > 0 && diff > diffTolerance)
                        {
                            IDisposable disposableData = (object)data as IDisposable;
                            if (null != disposableData)
                            {
                                disposableData.Dispose();
                            }
                            bndComp = InsertPipeBend(autoFittingInfoList);
                            string shortMessage = string.Format(CentralLocalized.Elbow_replaced_with_bend_SHORT, bndComp.Instance.ClassDefinition.Name, data.Instance.ClassDefinition.Name);
                            string longMessage = string.Format(CentralLocalized.Elbow_replaced_with_bend_LONG, data.Instance.ClassDefinition.Name, bndComp.Instance.ClassDefinition.Name);
                            // A warning naming both classes is sent to the message center, so the
                            // user sees that the elbow was replaced.
                            api.SendToMessageCenter(Bentley.DgnPlatform.OutputMessagePriority.Warning, shortMessage, longMessage);
                            return bndComp;
                        }

                        // Adjusts the catalog elbow from the rule angle to the inserted angle. A
                        // null result skips creation and the method returns null.
                        IECInstance bendInst = AutoFittingHelperFunctions.GetAngleAdjustedInstance(data.Instance, data.Rule.ClassName, data.Rule.Angle, insertedAngle);
                        if (null != bendInst)
                        {
                            bool bisHVAC90Plus = false;
                            // Above 90 degrees, the corner option is switched to the pipe-bend
                            // value for the duration of CreateBend. This happens unless
                            // USE_BEND_TABLE_FOR_AUTOFITTING is "true" (any case) or the option
                            // already holds the pipe-bend value. For example, 120 degrees with the
                            // standard elbow option set runs CreateBend under the pipe-bend option
                            // and then restores it.
                            if (insertedAngle > 90)
                            {
                                string useTableVar = "false";
                                IToolStateInstance useBendTable = toolInstance["USE_BEND_TABLE_FOR_AUTOFITTING"];
                                if (null != useBendTable)
                                {
                                    useTableVar = useBendTable.Value;
                                }

                                IToolStateInstance bendOptionTemp = toolInstance["AUTOFIT_CORNER_OPTION"];
                                if (null != bendOptionTemp && useTableVar.ToUpper() != "TRUE" && bendOptionTemp.Value != CORNR_OPT_PIPE_BEND)
                                {
                                    bisHVAC90Plus = true;
                                    bendOption = bendOptionTemp;
                                    savedCornerOption = bendOption.Value;
                                    bendOption.Value = CORNR_OPT_PIPE_BEND;
                                }
                            }
                            AutoFittingContext context = new AutoFittingContext(autoFittingInfoList, data.Rule, bendInst, _currentDiscipline);
                            bndComp = CreateBend(context);
                            context.Dispose();
                            // Restores the user's saved corner option, so the temporary switch
                            // does not outlast this insertion.
                            if (bisHVAC90Plus)
                            {
                                bendOption.Value = savedCornerOption;
                            }
                        }
                    }
                }

                // Releases the insertion data on every path that reaches here, whether or not a
                // bend was created.
                IDisposable disposableInsertionData = (object)data as IDisposable;
                if (null != disposableInsertionData)
                {
                    disposableInsertionData.Dispose();
                }
            }

            return bndComp;
        }

        /// <summary>
        /// Needs exactly three infos, for the main, run and branch ends. It returns null when the
        /// count differs or when no insertion data is found.
        /// </summary>
        private BMECObject InsertBranch(List<AutoFittingInfo> autoFittingInfoList)
        {
            if (3 != autoFittingInfoList.Count)
            {
                return null;
            }
            FittingInsertionData data = GetFittingInsertionData(autoFittingInfoList, BMdAutoFittingType.Branch);

            BMECObject brComp = null;

            if (null != data)
            {
                AutoFittingContext context = new AutoFittingContext(autoFittingInfoList, data.Rule, data.Instance, _currentDiscipline);
                brComp = CreateBranch(context);
                IDisposable disposableData = (object)data as IDisposable;
                if (null != disposableData)
                {
                    disposableData.Dispose();
                }
            }

            return brComp;
        }

        /// <summary>
        /// Needs exactly two infos. Both the context and the insertion data are disposed after
        /// CreateTransition.
        /// </summary>
        private BMECObject InsertTransition(List<AutoFittingInfo> autoFittingInfoList)
        {
            if (2 != autoFittingInfoList.Count)
            {
                return null;
            }
            FittingInsertionData data = GetFittingInsertionData(autoFittingInfoList, BMdAutoFittingType.Transition);

            BMECObject trComp = null;

            if (null != data)
            {
                AutoFittingContext context = new AutoFittingContext(autoFittingInfoList, data.Rule, data.Instance, _currentDiscipline);
                trComp = CreateTransition(context);
                context.Dispose();
                IDisposable disposableData = (object)data as IDisposable;
                if (null != disposableData)
                {
                    disposableData.Dispose();
                }
            }

            return trComp;
        }

        /// <summary>
        /// Makes one info per component, in component order. If any component has no ports, every
        /// info built so far is cleared and disposed and an empty list is returned, so the result
        /// holds either all components or none.
        /// </summary>
        private unsafe List<AutoFittingInfo> CreateAutoFittingInfoList(List<BMECObject> components, DPoint3d* pPoint)
        {
            List<AutoFittingInfo> autoFittingInfoList = new List<AutoFittingInfo>();

            foreach (BMECObject component in components)
            {
                // The port list is used only for its count and is cleared right after.
                List<Port> portList = component.CreatePortList();
                int portListCount = portList.Count;
                portList.Clear();
                IDisposable disposablePortList = (object)portList as IDisposable;
                if (null != disposablePortList)
                {
                    disposablePortList.Dispose();
                }
                if (0 == portListCount)
                {
                    foreach (AutoFittingInfo info in autoFittingInfoList)
                    {
                        info.Clear(); info.Dispose();
                    }
                    autoFittingInfoList.Clear();
                    break;
                }

                autoFittingInfoList.Add(new AutoFittingInfo(component, pPoint));
            }

            return autoFittingInfoList;
        }

        /// <summary>
        /// Runs the insertion for the fitting type. Cross and any other type insert nothing and
        /// return an empty list. On success, the result lists each input with its own persist
        /// change and IsAutoFitting false, followed by the new fitting marked Write and true. For
        /// example, a bend between A and B gives [A, B, elbow].
        /// </summary>
        private List<AutoFittingResult> CreateInsertFittingResultList(List<AutoFittingInfo> autoFittingInfoList, BMdAutoFittingType fittingType)
        {
            BMECObject insertedFitting = null;
            AutoFittingResult afResult;

            switch (fittingType)
            {
                case BMdAutoFittingType.Transition:
                    {
                        insertedFitting = InsertTransition(autoFittingInfoList);
                        break;
                    }
                case BMdAutoFittingType.Bend:
                    {
                        insertedFitting = InsertBend(autoFittingInfoList);
                        break;
                    }
                case BMdAutoFittingType.Branch:
                    {
                        
                        insertedFitting = InsertBranch(autoFittingInfoList);
                        break;
                    }
            }

            List<AutoFittingResult> result = new List<AutoFittingResult>();

            if (null == insertedFitting)
            {
                return result;
            }

            // Adjusting network info
            BMECObject networkInlet = autoFittingInfoList[0].Object;
            // The fitting inherits the network system and segment of the first info's component.
            insertedFitting.NetworkSystem = networkInlet.NetworkSystem;
            insertedFitting.NetworkSegment = networkInlet.NetworkSegment;

            BMECApi api = BMECApi.Instance;
            // Clears the fastener placement reference list and cache first, so the new fitting is
            // registered on a cleared list.
            api.FastenerPlacementUtil.ClearRefComponents();
            api.FastenerPlacementUtil.Cache.Clear();

            // Add inlets to result list

            foreach (AutoFittingInfo info in autoFittingInfoList)
            {
                afResult = new AutoFittingResult();
                afResult.Object = info.Object;
                afResult.PersistChange = info.PersistChange;
                afResult.IsAutoFitting = false;

                result.Add(afResult);
            }

            afResult = new AutoFittingResult();
            afResult.Object = insertedFitting;
            afResult.PersistChange = BMdPersistChange.Write;
            afResult.IsAutoFitting = true;

            // Set fastener placement reference component
            api.FastenerPlacementUtil.AddRefComponent(insertedFitting);
            // Turns on the wafered adjustment in fastener placement for the newly inserted
            // fitting.
            api.FastenerPlacementUtil.WaferedAdjustment = true;

            result.Add(afResult);

            return result;
        }

        /// <summary>
        /// Only Bend and Branch results are registered for fastener placement. A fresh BMECObject
        /// is created from the result's instance and added as the reference component.
        /// </summary>
        private void SetFastenerPlacementReferenceComponent(AutoFittingResult afResult)
        {
            BMECApi api = BMECApi.Instance;

            if (BMdAutoFittingResult.Bend == afResult.AutoFittingResultType || BMdAutoFittingResult.Branch == afResult.AutoFittingResultType)
            {
                BMECObject refContent = api.CreateBMECObjectForInstance(afResult.Object.Instance);
                api.FastenerPlacementUtil.AddRefComponent(refContent); // As not persistent directly add it to the refComponent
                api.FastenerPlacementUtil.WaferedAdjustment = true;
            }
        }

        /// <summary>
        /// Collects the SecondEndPreps of every joint matching the source and target pair.
        /// Duplicates across joints are kept, and an empty list means no joint matches.
        /// </summary>
        private List<string> GetValidEndPreps(string sourceEndPrep, string targetEndPrep)
        {
            List<JointEntry> matchingJoints = _jointLibrary.GetMatchingJoints(sourceEndPrep, targetEndPrep);
            List<string> endPreps = new List<string>();

            foreach (JointEntry entry in matchingJoints)
            {
                endPreps.AddRange(entry.SecondEndPreps);
            }

            return endPreps;
        }

        private List<string> GetValidEndPreps(string sourceEndPrep)
        {
            return GetValidEndPreps(sourceEndPrep, "");
        }

        /// <summary>
        /// Collects the MatchingProperties of every joint matching the end-prep pair, keeping
        /// duplicates.
        /// </summary>
        private List<string> GetMatchingProps(string sourceEndPrep, string targetEndPrep)
        {
            List<JointEntry> matchingJoints = _jointLibrary.GetMatchingJoints(sourceEndPrep, targetEndPrep);
            List<string> matchingPropNames = new List<string>();

            foreach (JointEntry entry in matchingJoints)
            {
                matchingPropNames.AddRange(entry.MatchingProperties);
            }

            return matchingPropNames;
        }


        /// <summary>
        /// Keeps candidates whose ports, taken in relationship order, match filterArgs.EndDataList
        /// position by position. The width value must equal WidthInMM exactly, and for oval or
        /// rectangular HVAC the height must also equal DepthInMM. Ports beyond the end-data count
        /// are ignored. A candidate is kept when no examined port failed. For example, data [100,
        /// 50] keeps ports [100, 50, 25] but rejects [100, 80].
        /// </summary>
        private ECInstanceList FilterInstanceListBySize(ECInstanceList instanceList, FilterArgs filterArgs)
        {
            // Filter the component list for diameter of components
            ECInstanceList filtList = new ECInstanceList();

            string portDiameterProperty = "NOMINAL_DIAMETER";
            // Only the HVAC path (Unknown discipline) with an oval or rectangular shape switches
            // to NOMINAL_WIDTH; round HVAC and piping compare NOMINAL_DIAMETER.
            if (BMdDiscipline.BMdDiscipline_Unknown == filterArgs.Discipline)
            {
                if ("OVAL" == _currentHvacShape || "RECTANGULAR" == _currentHvacShape)
                {
                    portDiameterProperty = "NOMINAL_WIDTH";
                }
            }
            bool checkHeight = false;
            if (portDiameterProperty == "NOMINAL_WIDTH")
                checkHeight = true;
            
            foreach (IECInstance instance in instanceList)
            {
                int num = 0;
                int count = 0;
                foreach (IECRelationshipInstance relationshipInstance in instance.GetRelationshipInstances())
                {
                    if (((IECNamedValueContainer)relationshipInstance).ClassDefinition.Name == filterArgs.ComponentToPortRelation)
                    {
                        if (relationshipInstance.Source == instance)
                        {
                            // Stops counting once every end data entry has been used, so extra
                            // ports do not cause a rejection.
                            if (count >= filterArgs.EndDataList.Count)
                                break;

                            BMechEndData endData = filterArgs.EndDataList[count++];

                            double dim = AutoFittingHelperFunctions.insert_dVal(relationshipInstance.Target, portDiameterProperty);
                            // Sizes are compared with exact double equality, with no tolerance.
                            if (dim != endData.WidthInMM)
                                break;
                            if (checkHeight)
                            {
                                double dim1 = AutoFittingHelperFunctions.insert_dVal(relationshipInstance.Target, "NOMINAL_HEIGHT");
                                if (dim1 != endData.DepthInMM)
                                    break;
                            }
                            ++num;
                            continue;
                        }
                    }
                }

                // count runs one past num only after a mismatch, so equality means every examined
                // port matched. A candidate with no ports gives 0 == 0 and is kept.
                if (count == num)
                {
                    if (!filtList.Contains(instance))
                    {
                        filtList.Add(instance);
                    }
                }
            }

            return filtList;
        }

        /// <summary>
        /// Keeps candidates whose port count equals the info count and whose port i forms a valid
        /// joint with info i's end prep and closest port, for every i. Checking stops at the first
        /// failing port. Because pairing follows position, GetInstanceList retries with the infos
        /// reversed. With no infos, the loop never sets jointFound and the candidate is rejected.
        /// </summary>
        private ECInstanceList FilterInstanceListByEndPrep(ECInstanceList instanceList, FilterArgs filterArgs)
        {
            ECInstanceList filtList = new ECInstanceList();
            Hashtable deprecatedQueryHitList = null;
            // Uses the default warning option value, which is passed to each ValidJointExists
            // call.
            JointValidation.WarningDialogOptions validationOption = default(JointValidation.WarningDialogOptions);
            String messageOut = null;
            List<AutoFittingInfo> autoFittingInfoList = filterArgs.AutoFittingInfoList;
            foreach (IECInstance instance in instanceList)
            {
                bool jointFound = false;
                int portCount = GetPortInstanceCount(instance, filterArgs.ComponentToPortRelation);
                if (portCount == autoFittingInfoList.Count)
                {
                    for (int index = 0; index < portCount; ++index)
                    {
                        AutoFittingInfo autoFittingInfo = autoFittingInfoList[index];
                        IECInstance portInstance = GetNthPortInstance(instance, filterArgs.ComponentToPortRelation, index);
                        string portEndPrep = AutoFittingHelperFunctions.insert_szVal(portInstance, "END_PREPARATION");


                        // A fresh hit table and message are made for each port, so the previous
                        // port's outputs do not carry into this check.
                        deprecatedQueryHitList = new Hashtable();
                        messageOut = "";
                        jointFound = false;
                        
                        // A joint class must exist for the two end preps before the instance-level
                        // joint check runs.
                        if (  JointValidation.GetJointClassName(autoFittingInfo.EndPrep, portEndPrep, ref deprecatedQueryHitList, ref messageOut, false, false)  )
                        {
                            jointFound = JointValidation.ValidJointExists(instance, portInstance, autoFittingInfo.Object.Instance, autoFittingInfo.ClosestPort.Instance, validationOption);
                        }
     
                        if (!jointFound)
                        {
                            break;
                        }
                    }

                    if (true == jointFound)
                    {
                        if (!filtList.Contains(instance))
                        {
                            filtList.Add(instance);
                        }
                    }
                }
            }

            return filtList;
        }

        /// <summary>
        /// Piping only. For each name in the semicolon-separated OPM_CUSTOM_AUTO_FIT_FILTER_PROPS
        /// value, the property's string value is added as an extra filter when filterInst has it
        /// set to a non-empty value. For example, "A;;B" checks A and B, because empty entries are
        /// dropped.
        /// </summary>
        private void SetupOtherPropertiesFilterArgs(IECInstance filterInst, FilterArgs filterArgs)
        {
            if (null != filterInst)
            {
                if (BMdDiscipline.BMdDiscipline_Piping == filterArgs.Discipline)
                {
                    string customFilterList = ConfigurationManager.GetVariable("OPM_CUSTOM_AUTO_FIT_FILTER_PROPS");
                    if ( false == string.IsNullOrEmpty(customFilterList) )
                    {
                        string[] propList = customFilterList.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        if (0 != propList.Length)
                        {
                            for (int index = 0; index < propList.Length; ++index)
                            {
                                string prop = propList[index];
                                IECPropertyValue propVal = filterInst.FindPropertyValue(prop, false, false, false);
                                if (null != propVal)
                                {
                                    if (false == propVal.IsNull && false == string.IsNullOrEmpty(propVal.StringValue))
                                    {
                                        filterArgs.OtherPropertiesToFilter.Add(prop, propVal.StringValue);
                                    }
                                }
                            }
                        }
                    }
                } 
            }
        }

        /// <summary>
        /// Returns the target of the nTh (zero-based) relationship of the given class in which the
        /// instance is the source, counted in GetRelationshipInstances order. It returns null when
        /// there are fewer.
        /// </summary>
        private IECInstance GetNthPortInstance(IECInstance instance, string hasPortName, int nTh)
        {
            int count = 0;
            foreach (IECRelationshipInstance relationshipInstance in instance.GetRelationshipInstances())
            {
                if (((IECNamedValueContainer)relationshipInstance).ClassDefinition.Name == hasPortName)
                {
                    if (relationshipInstance.Source == instance)
                    {
                        if (nTh == count)
                        {
                            return relationshipInstance.Target;
                        }

                        ++count;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Counts the relationships of the given class in which the instance is the source, which
        /// is the same set that GetNthPortInstance indexes.
        /// </summary>
        private int GetPortInstanceCount(IECInstance instance, string hasPortName)
        {
            int count = 0;
            foreach (IECRelationshipInstance relationshipInstance in instance.GetRelationshipInstances())
            {
                if (((IECNamedValueContainer)relationshipInstance).ClassDefinition.Name == hasPortName)
                {
                    if (relationshipInstance.Source == instance)
                    {
                        ++count;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// True when at least one joint in the library accepts the end-prep pair.
        /// </summary>
        private bool AreEndPrepsValid(string sourceEndPrep, string targetEndPrep)
        {
            List<string> validEndPreps = GetValidEndPreps(sourceEndPrep, targetEndPrep);
            return (0 != validEndPreps.Count);
        }

        /// <summary>
        /// For the Unknown (HVAC) discipline, the instance's COMPONENT_SHAPE picks MAIN_DIAMETER
        /// for ROUND and MAIN_WIDTH for any other shape. Every other discipline uses
        /// NOMINAL_DIAMETER.
        /// </summary>
        private string GetDiameterProperty(BMdDiscipline curDiscipline, IECInstance instance)
        {
            string diameterProperty = "NOMINAL_DIAMETER";
            if (BMdDiscipline.BMdDiscipline_Unknown == curDiscipline)
            {
                if (AutoFittingHelperFunctions.insert_szVal(instance, "COMPONENT_SHAPE") == "ROUND")
                    diameterProperty = "MAIN_DIAMETER";
                else
                    diameterProperty = "MAIN_WIDTH";
            }
            return diameterProperty;
        }

        /// <summary>
        /// Adds unsaved relationships to the instance: one from the active segment, when the
        /// segment-to-component relationship accepts the instance's class as target, and one from
        /// each associated item's parent whose relationship accepts both ends. It returns the same
        /// instance it was given.
        /// </summary>
        private IECInstance RelateAssociatedItems(Bentley.ECObjects.Instance.IECInstance Instance)
        {
            int index;
            IECRelationshipInstance instance;
            IECRelationshipClass relationshipClass;
            AssociatedItem associatedItem;
            BMECApi api = BMECApi.Instance;

            IECInstance parentInstance = api.GetActiveSegment();
            if (parentInstance != null)
            {
                instance = ((IECNamedValueContainer)Instance).ClassDefinition.Schema[api.NetworkSysInfo.NetworkSegmentToComponentRelation].CreateInstance() as IECRelationshipInstance;
                relationshipClass = ((IECNamedValueContainer)instance).ClassDefinition as IECRelationshipClass;
                // The placeholder id marks the relationship as new rather than one loaded from
                // storage.
                instance.InstanceId = "new relationship";

                if (relationshipClass.Target.SupportsClass(((IECNamedValueContainer)Instance).ClassDefinition))
                {
                    instance.Source = parentInstance;
                    instance.Target = Instance;
                    Instance.GetRelationshipInstances().Add(instance);
                }
            }

            for (index = 0; index < api.AssociatedItems.Count; index++)
            {
                associatedItem = (AssociatedItem)api.AssociatedItems[index];
                instance = ((IECClass)associatedItem.Relationship).CreateInstance() as IECRelationshipInstance;
                relationshipClass = ((IECNamedValueContainer)instance).ClassDefinition as IECRelationshipClass;
                instance.InstanceId = "new relationship";

                if (relationshipClass.Source.SupportsClass(((IECNamedValueContainer)associatedItem.ParentInstance).ClassDefinition) && relationshipClass.Target.SupportsClass(((IECNamedValueContainer)Instance).ClassDefinition))
                {
                    instance.Source = associatedItem.ParentInstance;
                    instance.Target = Instance;
                    Instance.GetRelationshipInstances().Add(instance);
                }
            }

            return Instance;
        }

        /// <summary>
        /// Applies HVAC elbow tool-state settings to the instance. The radius-to-diameter factor is
        /// always written. For OVAL, a segment count is set when the mapped class is
        /// HVAC_OVAL_ELBOW. For RECTANGULAR with autofitting enabled, vanes can be cleared and
        /// mitered throat lengths set.
        /// </summary>
        private void SetHVACElbowProperties(Bentley.ECObjects.Instance.IECInstance Instance)
        {
            bool success = true;
            BMECApi api = BMECApi.Instance;
            IToolStateInstance instance;
            IToolStateInstanceContainer tsContainer = api.ToolStateInstanceContainer;
            string zClass = "";
            double settingValue = 0;

            instance = tsContainer["AUTOFIT_ELBOW_RADIUD_TO_DIA_FACTOR"];
            if (null != instance)
            {
                // if string value can not be interpreted as a double set it to 1
                if (false == double.TryParse(instance.Value, out settingValue))
                {
                    settingValue = 1;
                    instance.Value = "1";
                }
            }

            IECInstance unitInstance = Instance;
            UnitUtility.SetUnitlessDoubleValue(ref unitInstance, "RADIUS_TO_DIAMETER", settingValue );

            if ("OVAL" == _currentHvacShape)
            {
                instance = tsContainer["AUTOFIT_OVAL_ELBOW_TYPE"];
                if (null != instance)
                    zClass = _classNameLibrary.GetClassName("Bend", _currentHvacShape, instance.Value);
                if (zClass == "HVAC_OVAL_ELBOW")
                {
                    double numSegmentsVal = 0;
                    instance = tsContainer["NUMBER_OF_SEGMENTS"];
                    if (null != instance)
                    {
                        if(true == double.TryParse(instance.Value, out numSegmentsVal) )
                        {
                            // The parsed double is truncated to int, so "3.7" sets 3 segments.
                            AutoFittingHelperFunctions.set_iVal(Instance, "NUMBER_OF_SEGMENTS", (int)numSegmentsVal);
                        }
                    }
                }
            }
            else if ("RECTANGULAR" == _currentHvacShape)
            {
                instance = tsContainer["ENABLE_HVACAUTOFITTING"];
                if ( (null != instance) && ("true" == instance.Value) )
                {
                    string useVanes = "";
                    IToolStateInstance vanesInstance = tsContainer["USE_VANES_FOR_AUTOFITTING"];
                    if ( null != vanesInstance )
                        useVanes = vanesInstance.Value as string;
                        
                    // Only the exact text "false" clears the vanes: the count is set to 0 and the
                    // sizes to an empty string.
                    if (useVanes == "false")
                    {
                        string vaneSizes = "";
                        AutoFittingHelperFunctions.set_iVal(Instance, "ELBOW_NUMBEROF_VANES", 0);
                        AutoFittingHelperFunctions.set_szVal(Instance, "ELBOW_VANE_SIZES", vaneSizes);
                    }

                    instance = tsContainer["AUTOFIT_RECTANGULAR_ELBOW_TYPE"];
                    if ( null != instance )
                        zClass = _classNameLibrary.GetClassName("Bend", _currentHvacShape, instance.Value);
                    if (zClass == "HVAC_RECTANGULAR_MITERED_ELBOW")
                    {
                        double dVal = 0;
                        instance = tsContainer["AUTOFIT_MITERED_STD_THROAT_LENGTH"];
                        if (null != instance)
                        {
                            bool result = double.TryParse(instance.Value, out dVal);

                            // success is true throughout this method, so this branch runs only
                            // when the throat length parsed.
                            if (result == success)
                            {
                                // Two variables hold the same instance because each ref argument
                                // needs its own variable. Both lengths get the same value,
                                // converted from millimetres.
                                IECInstance tempRunConnInstance = Instance;
                                IECInstance tempMainConnInstance = Instance;
                                UnitUtility.SetDoubleValueFromMM(ref tempRunConnInstance, "RUN_CONNECTION_LENGTH", dVal);
                                UnitUtility.SetDoubleValueFromMM(ref tempMainConnInstance, "MAIN_CONNECTION_LENGTH", dVal);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the bend class mapped from the shape's elbow type setting. For ROUND, it then
        /// tries that class followed by every other ROUND bend class in the library, querying the
        /// spec with port 0's diameter and the angle. The first class with spec rows wins, and the
        /// tool-state value is updated to its display name. If none has rows, the initially mapped
        /// class is returned. It needs at least two infos.
        /// </summary>
        private string SetHVACBendSettings(string shape, double angle, List<AutoFittingInfo> autoFittingInfoList)
        {
            BMECApi api = BMECApi.Instance;
            BMECInstanceManager instMgr = BMECInstanceManager.Instance;
            // Get current atrifact state settings
            IToolStateInstanceContainer tsContainer = api.ToolStateInstanceContainer;
            IToolStateInstance instance = null;
            string retVal = "";
            if (shape == "RECTANGULAR")
            {
                instance = tsContainer["AUTOFIT_RECTANGULAR_ELBOW_TYPE"];
            }
            else if (shape == "ROUND")
            {
                instance = tsContainer["AUTOFIT_ROUND_ELBOW_TYPE"];
            }
            else if (shape == "OVAL")
            {
                instance = tsContainer["AUTOFIT_OVAL_ELBOW_TYPE"];
            }

            if (null != instance)
                retVal = _classNameLibrary.GetClassName("Bend", shape, instance.Value);

            if (shape == "ROUND")
            {
                List<string> classNameList = new List<string>();
                classNameList.Add(retVal);
                for (int index = 0; index < _classNameLibrary.Classes.Count; ++index)
                {
                    if (_classNameLibrary.Classes[index].ComponentType == "Bend" && _classNameLibrary.Classes[index].Shape == shape && classNameList[0] != _classNameLibrary.Classes[index].Name)
                    {
                        classNameList.Add(_classNameLibrary.Classes[index].Name);
                    }
                }
                int index2 = 0;
                if (0 < classNameList.Count)
                {
                    while (true)
                    {
                        AutoFittingInfo port0Info = autoFittingInfoList[0];
                        AutoFittingInfo port1Info = autoFittingInfoList[1];

                        // Create an instance to pass as a dummy fitting
                        IECInstance elbowInstance = instMgr.CreateECInstance(classNameList[index2]);

                        if (null != elbowInstance)
                        {
                            // Setup query parameters
                            Hashtable whereClauseList = new Hashtable();

                            // The diameter property comes from port 0's own shape, through
                            // GetDiameterProperty.
                            BMdDiscipline curDiscipline = AutoFittingHelperFunctions.GetDisciplineFromString(_currentDiscipline);
                            string imDiameterProp = GetDiameterProperty(curDiscipline, port0Info.Object.Instance );

                            double insMainDia = AutoFittingHelperFunctions.insert_dVal(port0Info.Object.Instance, imDiameterProp);

                            // Get spec name
                            string specName = AutoFittingHelperFunctions.insert_szVal(port0Info.Object.Instance, "SPECIFICATION");

                            // The query always uses MAIN_DIAMETER as the key, whichever property
                            // supplied the value.
                            whereClauseList.Add("MAIN_DIAMETER", insMainDia);
                            whereClauseList.Add("ANGLE", angle);

                            ECInstanceList instanceList = QuerySpec(((IECNamedValueContainer)elbowInstance).ClassDefinition, whereClauseList, specName);

                            if (null != instanceList)
                            {
                                if (0 != instanceList.Count)
                                {
                                    retVal = classNameList[index2];
                                    // Updates the user-facing elbow type setting to the class that
                                    // actually has catalog data, so the setting reflects the
                                    // substitution.
                                    if (null != instance)
                                        instance.Value = _classNameLibrary.GetDisplayName("Bend", shape, retVal);
                                    break;
                                }
                            }
                        }
                        // Moves to the next candidate class and ends after the last one.
                        ++index2;
                        if (index2 >= classNameList.Count)
                        {
                            break;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Picks the HVAC branch class from tool-state options. The branch option defaults to
        /// "Takeoff" when its setting is missing. RECTANGULAR treats any non-Takeoff value as a
        /// tee. ROUND accepts only Takeoff or Tee. OVAL maps only Tee. Unmapped cases return an
        /// empty string.
        /// </summary>
        private string SetHVACBranchSettings(string shape)
        {
            BMECApi api = BMECApi.Instance;
            IToolStateInstanceContainer tsContainer = api.ToolStateInstanceContainer;
            string retVal = "";

            IToolStateInstance instance = tsContainer["AUTOFIT_HVAC_BRANCH_OPTIONS"];
            string branchType;
            if (null == instance)
            {
                branchType = "Takeoff";
            }
            else
            {
                branchType = instance.Value;
            }

            if (shape == "RECTANGULAR")
            {
                if ("Takeoff" == branchType)
                {
                    instance = tsContainer["RECTANGULAR_TAKEOFF_OPTIONS"];
                    if (null != instance)
                        retVal = _classNameLibrary.GetClassName("Branch", shape, instance.Value);
                }
                else
                {
                    instance = tsContainer["RECTANGULAR_TEE_OPTIONS"];
                    if (null != instance)
                        retVal = _classNameLibrary.GetClassName("Branch", shape, instance.Value);
                }
            }
            else if (shape == "ROUND")
            {
                if ("Takeoff" == branchType)
                {
                    instance = tsContainer["ROUND_TAKEOFF_OPTIONS"];
                    if (null != instance)
                        retVal = _classNameLibrary.GetClassName("Branch", shape, instance.Value);
                }
                else if ("Tee" == branchType)
                {
                    instance = tsContainer["ROUND_TEE_OPTIONS"];
                    if (null != instance)
                        retVal = _classNameLibrary.GetClassName("Branch", shape, instance.Value);
                }
            }
            else if (shape == "OVAL" && "Tee" == branchType)
            {
                instance = tsContainer["OVAL_TEE_OPTIONS"];
                if (null != instance)
                    retVal = _classNameLibrary.GetClassName("Branch", shape, instance.Value);
            }

            return retVal;
        }

        /// <summary>
        /// Converts the ROUND_TEE_OPTIONS display value, compared with localized names, into a
        /// branch type code. A missing setting or an unmatched value returns the default "Straight
        /// Tap".
        /// </summary>
        private string GetRoundTeeBranchType()
        {
            BMECApi api = BMECApi.Instance;
            IToolStateInstanceContainer tsContainer = api.ToolStateInstanceContainer;
            IToolStateInstance instance;
            string retVal = "Straight Tap";
            instance = tsContainer["ROUND_TEE_OPTIONS"];
            if (null != instance)
            {
                if (instance.Value == api.GetLocalizedString("StraightTap"))
                {
                    retVal = "STRAIGHT_TAP";
                }
                else if (instance.Value == api.GetLocalizedString("BootTap"))
                {
                    retVal = "BOOT_TAP";
                }
            }

            return retVal;
        }

        /// <summary>
        /// Writes BRANCH_TYPE from the OVAL_TEE_OPTIONS localized value. An unmatched value writes
        /// an empty string, and a missing setting writes nothing.
        /// </summary>
        private void SetOvalTeeBranchType(Bentley.ECObjects.Instance.IECInstance Instance)
        {
            BMECApi api = BMECApi.Instance;
            IToolStateInstanceContainer tsContainer = api.ToolStateInstanceContainer;
            IToolStateInstance instance;
            instance = tsContainer["OVAL_TEE_OPTIONS"];
            if (null != instance)
            {
                string typeString = "";
                if (instance.Value == api.GetLocalizedString("StraightTap"))
                {
                    typeString = "Straight Tap";
                }
                else if (instance.Value == api.GetLocalizedString("BootTap"))
                {
                    typeString = "Boot Tap";
                }
                else if (instance.Value == api.GetLocalizedString("ExpandedBaseTap"))
                {
                    typeString = "Expanded Base Tap";
                }
                AutoFittingHelperFunctions.set_szVal(Instance, "BRANCH_TYPE", typeString);
            }
        }

        /// <summary>
        /// Like SetOvalTeeBranchType, with one more option, but BRANCH_TYPE is written only when
        /// the value matched one of the localized names.
        /// </summary>
        private void SetOvalRoundTeeBranchType(Bentley.ECObjects.Instance.IECInstance Instance)
        {
            BMECApi api = BMECApi.Instance;
            IToolStateInstanceContainer tsContainer = api.ToolStateInstanceContainer;
            IToolStateInstance instance;
            instance = tsContainer["OVALROUND_TEE_OPTIONS"];
            if (null != instance)
            {
                string typeString = "";
                if (instance.Value == api.GetLocalizedString("StraightTap"))
                {
                    typeString = "Straight Tap";
                }
                else if (instance.Value == api.GetLocalizedString("BootTap"))
                {
                    typeString = "Boot Tap";
                }
                else if (instance.Value == api.GetLocalizedString("ExpandedBaseTap"))
                {
                    typeString = "Expanded Base Tap";
                }
                else if (instance.Value == api.GetLocalizedString("RadiussedPressedTap"))
                {
                    typeString = "Radiussed Pressed Tap";
                }
                if (typeString != "")
                {
                    AutoFittingHelperFunctions.set_szVal(Instance, "BRANCH_TYPE", typeString);
                }
            }
        }

        /// <summary>
        /// Only for HVAC_OVAL_TO_ROUND_TAKEOFF. TAPTYPE is built as the minor tap pair followed by
        /// ";" and the major tap pair; for example, Saddle and Straight give
        /// "SADDLE_TAP;90;STRAIGHT_TAP;90". An unmatched minor value leaves the string starting
        /// with ";". Both OVALROUND settings must exist, since their Value is read without a null
        /// check. Returns true when the class matched.
        /// </summary>
        private bool SetHVACTapType(Bentley.ECObjects.Instance.IECInstance Instance)
        {
            BMECApi api = BMECApi.Instance;
            bool result = false;
            string newVal;
            if (((IECNamedValueContainer)Instance).ClassDefinition.Name == "HVAC_OVAL_TO_ROUND_TAKEOFF")
            {
                result = true;
                newVal = "";

                IToolStateInstanceContainer tsContainer = api.ToolStateInstanceContainer;

                IToolStateInstance minorTakeoffIV = tsContainer["OVALROUND_MINOR_TAKEOFF_OPTIONS"];
                if (minorTakeoffIV.Value == api.GetLocalizedString("Boot Saddle"))
                {
                    newVal = "BOOT_SADDLE_TAP" + ";45";
                }
                else if (minorTakeoffIV.Value == api.GetLocalizedString("Saddle"))
                {
                    newVal = "SADDLE_TAP" + ";90";
                }
                else if (minorTakeoffIV.Value == api.GetLocalizedString("Conical Saddle"))
                {
                    newVal = "CONICAL_SADDLE_TAP" + ";90";
                }

                IToolStateInstance majorTakeoffIV = tsContainer["OVALROUND_MAJOR_TAKEOFF_OPTIONS"];
                if (majorTakeoffIV.Value == api.GetLocalizedString("Conical"))
                {
                    newVal += ";" + "CONICAL_TAP" + ";90";
                }
                else if (majorTakeoffIV.Value == api.GetLocalizedString("Straight"))
                {
                    newVal += ";" + "STRAIGHT_TAP" + ";90";
                }
                else if (majorTakeoffIV.Value == api.GetLocalizedString("Radiussed BellMouth"))
                {
                    newVal += ";" + "RADIUSSED_BELLMOUTH_TAP" + ";90";
                }
                else if (majorTakeoffIV.Value == api.GetLocalizedString("Boot"))
                {
                    newVal += ";" + "BOOT_TAP" + ";45";
                }

                AutoFittingHelperFunctions.set_szVal(Instance, "TAPTYPE", newVal);
            }
            return result;
        }

        /// <summary>
        /// True only when the value read for OPM_HVAC_AUTOFITTING_GENERICCOMPONENT is exactly "1".
        /// </summary>
        private bool GetGenericFlag()
        {
            bool generic = false;
            BMECApi api = BMECApi.Instance;
            BMECInstanceManager instMgr = BMECInstanceManager.Instance;
            string val = BMECInstanceManager.FindConfigVariableName("OPM_HVAC_AUTOFITTING_GENERICCOMPONENT");
            if ("1" == val) generic = true;

            return generic;
        }



        /// <summary>
        /// Copies the network system and segment onto the fitting from the main or the run
        /// component. When no active line is in use, the main is chosen if it has a pipeline.
        /// Otherwise a component without a pipeline GUID yields to the other, and the component
        /// whose GUID matches the active line (ignoring case) wins, with the main preferred when
        /// neither matches. A component in a reference file is swapped for the other, and if both
        /// are referenced the fitting is left unchanged.
        /// </summary>
        private void SelectPipelineForFitting(BMECObject mainObject, BMECObject runObject, BMECObject fittingObject)
        {
            // use the main if provides then main else run else do nothing

            BMECObject refComp;
            BMECApi api = BMECApi.Instance;
            string activePipelineGUID = null;
            string mainPipelineGUID = null;
            string runPipelineGUID = null;
            IECInstance standardPipelineInstance = api.StandardPreferencePipeline;

            IECInstance tempMainPipelineInstance = mainObject.NetworkSystem;

            // An unpersisted component with no network system is treated as belonging to the
            // standard preference pipeline.
            if (null == tempMainPipelineInstance && (false == api.IsPersistentId(mainObject.Instance.InstanceId)))
            {
                tempMainPipelineInstance = api.StandardPreferencePipeline;
            }

            IECInstance tempRunPipelineInstance = runObject.NetworkSystem;


            if (null == tempRunPipelineInstance && (false == api.IsPersistentId(runObject.Instance.InstanceId)))
            {
                tempRunPipelineInstance = api.StandardPreferencePipeline;
            }


            mainPipelineGUID = null;
            runPipelineGUID = null;
            activePipelineGUID = null;

            BMECInstanceManager instMgr = BMECInstanceManager.Instance;
            string val = BMECInstanceManager.FindConfigVariableName("OPM_AUTOFIT_DONT_USE_ACTIVE_LINE");
            if (false == string.IsNullOrEmpty(val))
            {
                // "true" in any case or "1" turns off use of the active line, which sends the
                // choice to the no-active-line branch below.
                if (0 == string.Compare(val, "true", true) || val == "1")
                {
                    standardPipelineInstance = null;
                }
            }

            if (null != standardPipelineInstance)
            {
                IECPropertyValue pval = standardPipelineInstance.FindPropertyValue("GUID", false, false, false);
                if (null != pval && false == pval.IsNull && false == string.IsNullOrEmpty(pval.StringValue))
                {
                    activePipelineGUID = pval.StringValue;
                }
                else
                {
                    activePipelineGUID = string.Empty;
                }
            }
            else
            {
                activePipelineGUID = string.Empty;
            }

            if (null != tempMainPipelineInstance)
            {
                IECPropertyValue pval = tempMainPipelineInstance.FindPropertyValue("GUID", false, false, false);
                if (null != pval && false == pval.IsNull && false == string.IsNullOrEmpty(pval.StringValue))
                {
                    // mainPipelineGUID stays null when the pipeline exists but has no GUID, and
                    // the IsNullOrEmpty test below treats that the same as no pipeline.
                    mainPipelineGUID = pval.StringValue;
                }
            }
            else
            {
                mainPipelineGUID = string.Empty;
            }

            if (null != tempRunPipelineInstance)
            {
                IECPropertyValue pval = tempRunPipelineInstance.FindPropertyValue("GUID", false, false, false);
                if (null != pval && false == pval.IsNull && false == string.IsNullOrEmpty(pval.StringValue))
                {
                    runPipelineGUID = pval.StringValue;
                }
            }
            else
            {
                runPipelineGUID = string.Empty;
            }

            if (null == standardPipelineInstance)
            {
                if (null != tempMainPipelineInstance)
                {
                    refComp = mainObject;
                }
                else
                {
                    refComp = runObject;
                }
            }
            else if (string.IsNullOrEmpty(mainPipelineGUID))
            {
                refComp = runObject;
            }
            else if (string.IsNullOrEmpty(runPipelineGUID))
            {
                refComp = mainObject;
            }
            else if (false == (0 == string.Compare(activePipelineGUID, mainPipelineGUID, true)) && false == (0 == string.Compare(activePipelineGUID, runPipelineGUID, true)))
            {
                if (null != tempMainPipelineInstance)
                {
                    refComp = mainObject;
                }
                else
                {
                    refComp = runObject;
                }
            }
            else if (0 == string.Compare(activePipelineGUID, mainPipelineGUID, true))
            {
                refComp = mainObject;
            }
            else if (0 == string.Compare(activePipelineGUID, runPipelineGUID, true))
            {
                refComp = runObject;
            }
            else
            {
                refComp = null;
            }

            if (null != refComp)
            {
                // A component in a reference file is not used as the source; the other one is
                // tried instead.
                if (ComponentStatus.InReferenceFile == api.GetComponentStatus(refComp))
                {
                    if (refComp == mainObject)
                    {
                        refComp = runObject;
                    }
                    else
                    {
                        refComp = mainObject;
                    }

                    if (ComponentStatus.InReferenceFile == api.GetComponentStatus(refComp))
                    {
                        return;
                    }
                }
                // A chosen component that is unpersisted and has no system makes the fitting take
                // the standard preference pipeline and segment instead.
                if (null == refComp.NetworkSystem && (false == api.IsPersistentId(refComp.Instance.InstanceId)))
                {
                    fittingObject.NetworkSystem = api.StandardPreferencePipeline;
                    fittingObject.NetworkSegment = api.StandardPreferenceSegment;
                }
                else
                {
                    fittingObject.NetworkSystem = refComp.NetworkSystem;
                    fittingObject.NetworkSegment = refComp.NetworkSegment;
                }
            }
        }

        /// <summary>
        /// Creates the rule table, the cache and the flange and class-name libraries. The joint
        /// library and the rules are loaded only by Initialize, and CurrentDiscipline stays null
        /// until it is set, so queries need both before they are used.
        /// </summary>
        public AutoFittingManager()
        {
            _conditionRules = new Hashtable();
            _queryCache = new Hashtable();
            _flangeLibrary = new FlangeLibrary();
            _classNameLibrary = new ClassNameLibrary();
            _initialized = false;
            _referencedOutMode = false;
            _disabled = false;
            _suppressSpecGrid = false;
        }

        /// <summary>
        /// Disposes the three libraries and each condition that implements IDisposable, then
        /// empties and drops the rule table. ClearCache must run before _queryCache is set to null,
        /// because it enumerates the table.
        /// </summary>
        private void ReleaseResources()
        {
            if (null != _jointLibrary)
            {
                ((IDisposable)_jointLibrary).Dispose();
                _jointLibrary = null;
            }

            if (null != _flangeLibrary)
            {
                ((IDisposable)_flangeLibrary).Dispose();
                _flangeLibrary = null;
            }

            if (null != _classNameLibrary)
            {
                ((IDisposable)_classNameLibrary).Dispose();
                _classNameLibrary = null;
            }

            foreach (DictionaryEntry entry in _conditionRules)
            {
                List<AutoFittingCondition> conditions = entry.Value as List<AutoFittingCondition>;
                if (null != conditions)
                {
                    foreach (AutoFittingCondition condition in conditions)
                    {
                        if (null != condition)
                        {
                            IDisposable disposableCondition = (object)condition as IDisposable;
                            if (null != disposableCondition)
                            {
                                disposableCondition.Dispose();
                            }
                        }
                    }
                    conditions.Clear();
                }
            }

            _conditionRules.Clear();
            _conditionRules = null;

            ClearCache();
            _queryCache = null;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize()
        {
            if (false == _initialized)
            {
                BMECApi api = BMECApi.Instance;

                // The config variable's value is joined directly to "AutoFittingRules.xml", so the
                // value must already end with a path separator.
                string configVarName = "OPM_DIR_WORKSPACE_SYSTEM";
                BMECInstanceManager instMgr = BMECInstanceManager.Instance;
                // Read the auto fitting initialization XML file
                ReadConditionRules( BMECInstanceManager.FindConfigVariableName(configVarName) + "AutoFittingRules.xml" );

                // Create joint library
                CreateJointLibrary();

                // Set only after both loading steps return, so an exception in either leaves the
                // manager uninitialized.
                _initialized = true;
            }
        }

        /// <summary>
        /// Clean up any intermediate structures once one iteration of
        /// fitting insertion is done
        /// </summary>
        public void CleanUp()
        {
            _customFilterDetails = string.Empty;
        }

        /// <summary>
        /// Clear the query cache
        /// </summary>
        public void ClearCache()
        {
            foreach (DictionaryEntry entry in _queryCache)
            {
                List<QueryCacheEntry> queryCache = entry.Key as List<QueryCacheEntry>;
                if (null != queryCache)
                {
                    foreach (QueryCacheEntry cacheEntry in queryCache)
                    {
                        IDisposable disposableEntry = (object)cacheEntry as IDisposable;
                        if (null != disposableEntry)
                        {
                            disposableEntry.Dispose();
                        }
                    }
                    queryCache.Clear();
                    IDisposable disposableCache = (object)queryCache as IDisposable;
                    if (null != disposableCache)
                    {
                        disposableCache.Dispose();
                    }
                }
            }

            // After this, the next cached QuerySpec for any class runs the spec query again.
            _queryCache.Clear();
        }

        public void ClearCachedSettings()
        {
            _bAutoElbowSelected = false;
            _cachedElbow = null;
            _cachedFlange = null;
        }

        /// <summary>
        /// Display auto fitting result
        /// </summary>
        /// <param name="components">List of Symbol Components</param>
        /// <param name="pPoint">Action Point</param>
        public unsafe void DisplayResult(List<BMECObject> components, DPoint3d* pPoint)
        {
            // Marks each component so the Undo calls below can restore its state after the trial
            // fitting run.
            foreach (BMECObject comp in components)
            {
                comp.CreateMark();
            }

            _dynamicsMode = true;

            List<AutoFittingResult> resultList = CreateResultList(components, pPoint, BMdAutoFittingType.AutoFitting);
            // More results than components means fittings were added; for example, two pipes plus
            // an elbow give 3 against 2. In that case every result not marked Delete is drawn.
            // Otherwise the original components are drawn.
            if ((null != resultList) && (0 != resultList.Count) && (resultList.Count != components.Count))
            {
                foreach (AutoFittingResult afResult in resultList)
                {
                    if (BMdPersistChange.Delete != afResult.PersistChange)
                    {
                        Display(afResult.Object);
                    }
                }

                // Components are undone in both branches, so displaying a preview never leaves the
                // trial changes behind.
                foreach (BMECObject component in components)
                {
                    component.Undo();
                }
            }
            else
            {
                foreach (BMECObject component in components)
                {
                    component.Undo();

                    Display(component);
                }
            }

            // The preview results are disposed here; only their drawing stays on screen.
            FreeResultList(resultList);

            _dynamicsMode = false;
        }

        /// <summary>
        /// Calculate resultant components
        /// </summary>
        /// <param name="afResultList">Resulting list of objects and persistence operation</param>
        /// <param name="components">List of components</param>
        /// <param name="pPoint">Action Point</param>
        /// <returns>ECInstanceList</returns>
        public unsafe BMAutoFittingCalculation CalculateResult(List<AutoFittingResult> afResultList, List<BMECObject> components, DPoint3d* pPoint)
        {
            // Moves the trial results into afResultList, which the caller then owns. The status
            // becomes InvalidPath if any result is marked Delete. If afResultList is still empty
            // afterwards, each component is added as a Write result with IsAutoFitting false.
            AutoFittingResult afResult;
            BMAutoFittingCalculation status = BMAutoFittingCalculation.Valid;
            _dynamicsMode = true;

            List<AutoFittingResult> resultList = CreateResultList(components, pPoint, BMdAutoFittingType.AutoFitting);

            if ((null != resultList) && (0 != resultList.Count) && (resultList.Count != components.Count))
            {
                foreach (AutoFittingResult instance in resultList)
                {
                    // Any single Delete result makes the whole calculation InvalidPath; the other
                    // results cannot reset it.
                    status = (BMdPersistChange.Delete != instance.PersistChange) ? status : BMAutoFittingCalculation.InvalidPath;
                }

                afResultList.AddRange(resultList);

                // Only the local list is emptied; the results themselves now live in afResultList
                // and are not disposed here.
                resultList.Clear();
                IDisposable disposableList = (object)resultList as IDisposable;
                if (null != disposableList)
                {
                    disposableList.Dispose();
                }
            }

            // This fallback runs only when the caller's list is empty, so a non-empty list passed
            // in suppresses the plain component results.
            if (0 == afResultList.Count)
            {
                foreach (BMECObject comp in components)
                {
                    afResult = new AutoFittingResult();
                    afResult.Object = comp;
                    afResult.PersistChange = BMdPersistChange.Write;
                    afResult.IsAutoFitting = false;
                    afResultList.Add(afResult);
                }
            }

            _dynamicsMode = false;

            return status;
        }

        /// <summary>
        /// Create fitting between two components
        /// </summary>
        /// <param name="components">List of components</param>
        /// <param name="pPoint">Action Point</param>
        /// <returns>int</returns>
        public unsafe int CreateFitting (List<BMECObject> components, DPoint3d* pPoint)
        {
            // Needs at least two components. Inline fitting is attempted first whenever
            // CanDoInlineAutoFitting allows it.
            if (true == CanDoInlineAutoFitting(components[0], components[1], pPoint))
            {
                return CreateInlineFitting(components[0], components[1], pPoint, BMdAutoFittingType.AutoFitting);
            }
            else
            {
                return CreateFitting(components, pPoint, BMdAutoFittingType.AutoFitting);
            }
        }

        /// <summary>
        /// Validate the result 
        /// </summary>
        /// <param name="components">List of components</param>
        /// <param name="pPoint">Action Point</param>
        /// <param name="showWarningDialog">Show warning dialog</param>
        /// <returns>bool</returns>
        public unsafe bool ValidateResult(List<BMECObject> components, DPoint3d* pPoint, int showWarningDialog)
        {
            // Validates the trial result. When fittings were added, each result is checked against
            // the result it connects to at the point, stopping at the first failure. Otherwise the
            // two components are checked directly, using a connection port when one of them has
            // several closest ports there. It returns false when no connected pair is found. The
            // components are always undone and the results freed before returning.
            BMECApi api = BMECApi.Instance;
            bool success = false;
            _validationMode = true;
            ConnectedObject connectedObject;

            foreach (BMECObject comp in components)
            {
                comp.CreateMark();
            }

            List<AutoFittingResult> resultList = CreateResultList(components, pPoint, BMdAutoFittingType.AutoFitting);
            int dialogFlag = showWarningDialog;
            if ((null != resultList) && (0 != resultList.Count) && (resultList.Count != components.Count))
            {
                foreach (AutoFittingResult afResult in resultList)
                {
                    BMECObject obj = afResult.Object;
                    Port port = obj.FindClosestPort(pPoint);

                    connectedObject = AutoFittingHelperFunctions.CreateInsertFittingResultConnection(resultList, obj, port);
                    if (null != connectedObject.AFResult)
                    {
                        success = api.ValidatePlacementCriteria(obj, port, connectedObject.AFResult.Object, connectedObject.ClosestPort, dialogFlag);
                        if (true == success)
                        {
                            // After the first success, later checks pass 2 as the dialog flag
                            // instead of the caller's value.
                            dialogFlag = 2;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            else
            {

                List<Port> ports;
                // First try inserting the fitting at first component
                ports = components[0].FindAllClosestPorts(pPoint);
                // More than one closest port on component 0 means the point is ambiguous there, so
                // component 1's valid connection port at the point is used for the check.
                if (ports.Count > 1)
                {
                    Port fittingPort = api.GetValidConnectionInfoAtPoint(pPoint, components[1]).ComponentPort;
                    success = api.ValidatePlacementCriteria(components[0], fittingPort, components[1], components[1].FindClosestPort(pPoint), showWarningDialog);
                }
                else
                {
                    // Then try inserting the fitting at second component
                    ports = components[1].FindAllClosestPorts(pPoint);
                    if (ports.Count > 1)
                    {
                        Port fittingPort = api.GetValidConnectionInfoAtPoint(pPoint, components[0]).ComponentPort;
                        success = api.ValidatePlacementCriteria(components[0], components[0].FindClosestPort(pPoint), components[1],  fittingPort, showWarningDialog);
                    }
                    else
                    {
                        // Neither component has several closest ports, so each side's single
                        // closest port is used.
                        success = api.ValidatePlacementCriteria(components[0], components[0].FindClosestPort(pPoint), components[1], components[1].FindClosestPort(pPoint), showWarningDialog);
                    }
                }
            }

            FreeResultList(resultList);

            foreach (BMECObject component in components)
            {
                component.Undo();
            }

            _validationMode = false;

            return success;
        }

        public string GetElbowTypeForBendClassFromRules(string className)
        {
            // Returns the ElbowType of the first Bend rule in the current discipline whose
            // ClassName equals the given name (case-sensitive), or an empty string when none
            // matches.
            AutoFittingRule afRule = null;
            string elbowType = "";
            string discipline = _currentDiscipline;

            List<AutoFittingRule> rules = GetRules(discipline, BMdAutoFittingType.Bend);
            foreach (AutoFittingRule rule in rules)
            {
                if (0 == string.Compare(className, rule.ClassName))
                {
                    afRule = rule;
                    break;
                }
            }

            if (null != afRule)
            {
                elbowType = afRule.ElbowType;
            }

            return elbowType;
        }

        /// <summary>
        /// GetElbowRadiusTypesCount
        /// </summary>
        /// <returns></returns>
        public int GetElbowRadiusTypesCount()
        {
            BMECApi api = BMECApi.Instance;
            BMECInstanceManager instMgr = BMECInstanceManager.Instance;

            // Counts the semicolon-separated entries of OPM_AUTOFITTING_ELBOW_TYPES, with empty
            // entries dropped. An empty or whitespace-only value falls back to the defaults, which
            // give 3.
            string defaults = "Long Radius;Short Radius;3R;";
            string stringToParse = BMECInstanceManager.FindConfigVariableName("OPM_AUTOFITTING_ELBOW_TYPES");
            if (string.IsNullOrEmpty(stringToParse)
                || stringToParse.Trim().Length <= 0)
                stringToParse = defaults;

            return stringToParse.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).Length;
        }
        /// <summary>
        /// GetElbowRadiusTypeAtIndex
        /// </summary>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public string GetElbowRadiusTypeAtIndex(int iIndex)
        {
            BMECApi api = BMECApi.Instance;
            BMECInstanceManager instMgr = BMECInstanceManager.Instance;

            string defaults = "Long Radius;Short Radius;3R;";
            string stringToParse = BMECInstanceManager.FindConfigVariableName("OPM_AUTOFITTING_ELBOW_TYPES");
            if (string.IsNullOrEmpty(stringToParse) || stringToParse.Trim().Length <= 0)
                stringToParse = defaults;

            // Uses the same list as GetElbowRadiusTypesCount, so indexes agree between the two
            // methods.
            string[] token = stringToParse.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);

            // Out-of-range indexes are clamped rather than rejected: -1 returns the first entry,
            // and 5 with three entries returns "3R".
            if (iIndex < 0)
                iIndex = 0; //snap to first element 
            else if (iIndex >= token.Length)
                iIndex = token.Length - 1; //snap to last element 

            return token[iIndex];
        }

        /// <summary>
        /// GetElbowRadiusTypeIndex
        /// </summary>
        /// <param name="radType"></param>
        /// <returns></returns>
        public int GetElbowRadiusTypeIndex(string radType)
        {
            BMECApi api = BMECApi.Instance;
            BMECInstanceManager instMgr = BMECInstanceManager.Instance;


            string defaults = "Long Radius;Short Radius;3R;";
            string stringToParse = BMECInstanceManager.FindConfigVariableName("OPM_AUTOFITTING_ELBOW_TYPES");
            if (string.IsNullOrEmpty(stringToParse) || stringToParse.Trim().Length <= 0)
                stringToParse = defaults;

            // Searches the same list with an exact, case-sensitive comparison. "Short Radius"
            // gives 1, while "3r" or any name not in the list gives -1, and so does an empty list.
            string[] token = stringToParse.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);

            int iIndex = 0;
            if (0 < token.Length)
            {
                while (0 != string.Compare(radType, token[iIndex]))
                {
                    ++iIndex;
                    if (iIndex >= token.Length)
                        break;
                }
            }

            return iIndex != token.Length ? iIndex : -1; 
        }

        /// <summary>
        /// InsertPipeBendForElbow
        /// </summary>
        public bool InsertPipeBendForElbow
        {
            get
            {
                return _insertPipeBendForElbow;
            }

            set
            {
                _insertPipeBendForElbow = value;
            }
        }
        /// <summary>
        /// Current Discipline
        /// </summary>
        /// <value></value>
        public string CurrentDiscipline
        {
            // Set this before any query or rule lookup. It is lowercased for the hvac and piping
            // checks but matched exactly against the XML discipline names.
            get
            {
                return _currentDiscipline;
            }
            set
            {
                _currentDiscipline = value;
            }
        }

        /// <summary>
        /// Flag to enable or disable autofitting globally
        /// </summary>
        /// <value cref="bool" >Enabled Flag</value>
        public bool Disabled
        {
            get
            {
                return _disabled;
            }

            set
            {
                _disabled = value;
            }
        }
        /// <summary>
        /// place generic compoent
        /// </summary>
        public bool PlaceGenericCompoent
        {
            get 
            {
                return _placeGenericCompoent;
            }

            set 
            {
                _placeGenericCompoent = value;
            }
        }

        /// <summary>
        /// BPreferred pipe size for flange between two components
        /// </summary>
        /// <value></value>
        public double PreferredSizeForFlange
        {
            get
            {
                return _preferredSizeForFlange;
            }

            set
            {
                _preferredSizeForFlange = value;
            }
        }

        /// <summary>
        /// Preferred Specification for the flange
        /// </summary>
        /// <value></value>
        public string PreferredSpecForFlange
        {
            get
            {
                return _preferredSpecForFlange;
            }

            set
            {
                _preferredSpecForFlange = value;
            }
        }
        /// <summary>
        /// Suppress Spec Grid
        /// </summary>
        /// <value cref="bool" >Suppress Flag</value>
        public bool SuppressSpecGrid
        {
            get
            {
                return _suppressSpecGrid;
            }

            set
            {
                _suppressSpecGrid = value;
            }
        }
        /// <summary>
        /// CachedComponent
        /// </summary>
        public IECInstance CachedComponent
        {
            get
            {
                return _cachedComponent;
            }

            set
            {
                _cachedComponent = value;
            }
        }

        #region Dispose methods

        /// <summary>
        /// Releases the libraries, rules and cache only when called with disposing true. The false
        /// path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because ReleaseResources has already run.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
