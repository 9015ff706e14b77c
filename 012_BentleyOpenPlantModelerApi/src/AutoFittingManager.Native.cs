// The auto-fitting manager's members that its native half held (not shipped), written from their callers: the
// result list of a fitting between components (built by CreateInsertFittingResultList) and its creation in the
// design file, the rule that matches an end situation, trimming an end, filtering candidates by other properties,
// the fittings made from a matched catalogue instance, and the pairing of results at a port. Showing dynamics is the
// host's view: a plain stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Building.Mechanical.Components;
using Bentley.ECObjects.Instance;
using DPoint3d = Bentley.DPoint3d;

namespace Bentley.OpenPlant.Modeler.Api
    {
    /// <summary>The end situation a fitting is made for: the ends, the matched rule, the fitting's catalogue instance and the discipline.</summary>
    internal class AutoFittingContext : IDisposable
        {
        public void Dispose () { Infos = null; Instance = null; }

        internal AutoFittingContext (List<AutoFittingInfo> infos, AutoFittingRule rule, IECInstance instance, string discipline)
            {
            Infos = infos; Rule = rule; Instance = instance; Discipline = discipline;
            }
        internal List<AutoFittingInfo> Infos { get; private set; }
        internal AutoFittingRule Rule { get; private set; }
        internal IECInstance Instance { get; private set; }
        internal string Discipline { get; private set; }
        }

    /// <summary>A result of a fitting and the port of it closest to a given port.</summary>
    internal struct ConnectedObject
        {
        internal AutoFittingResult AFResult;
        internal Port ClosestPort;
        }

    /// <summary>The auto-fitting messages.</summary>
    internal static class CentralLocalized
        {
        internal const string Elbow_replaced_with_bend_SHORT = "{1} replaced with {0}";
        internal const string Elbow_replaced_with_bend_LONG = "The elbow {0} was replaced with the bend {1}.";
        }

    internal static partial class AutoFittingHelperFunctions
        {
        /// <summary>The other result whose object has a port at the port's location, with that port.</summary>
        internal static unsafe ConnectedObject CreateInsertFittingResultConnection (List<AutoFittingResult> results, BMECObject obj, Port port)
            {
            ConnectedObject connected = new ConnectedObject ();
            if (null == port)
                return connected;
            DPoint3d p = new DPoint3d { x = port.Location.X, y = port.Location.Y, z = port.Location.Z };
            foreach (AutoFittingResult result in results)
                {
                if (result.Object == obj)
                    continue;
                Port other = result.Object.GetPortAtPoint (&p);
                if (null != other)
                    {
                    connected.AFResult = result;
                    connected.ClosestPort = other;
                    break;
                    }
                }
            return connected;
            }
        }

    public partial class AutoFittingManager
        {
        /// <summary>The first rule of the list that allows the ends' shapes and one of their types, for the same coincidence, angle (within the misalignment allowance), elbow and branch type and sizes.</summary>
        private AutoFittingRule FindMatchingRule (RuleMatchingArgs args)
            {
            if (null == args.RuleList)
                return null;
            foreach (AutoFittingRule rule in args.RuleList)
                {
                if (null != args.ShapeList && args.ShapeList.Any (s => !rule.AllowedShapes.Contains (s)))
                    continue;
                if (null != args.TypeList && 0 != args.TypeList.Count && !args.TypeList.Any (t => rule.AllowedTypes.Contains (t)))
                    continue;
                if (rule.Coincident != args.Coincident || rule.EqualSizes != args.EqualSizes)
                    continue;
                if (0 != rule.Angle && Math.Abs (rule.Angle - args.Angle) > args.MisalignmentAllowance)
                    continue;
                if (!string.IsNullOrEmpty (rule.ElbowType) && rule.ElbowType != args.ElbowType)
                    continue;
                if (!string.IsNullOrEmpty (rule.BranchType) && rule.BranchType != args.BranchType)
                    continue;
                return rule;
                }
            return null;
            }

        /// <summary>Moves the end of the component back from its point along its direction by the length.</summary>
        private unsafe void TrimEnd (AutoFittingInfo info, double length)
            {
            if (null == info || null == info.Object || null == info.Point || null == info.Direction)
                return;
            DPoint3d p = *info.Point, d = *info.Direction;
            DPoint3d trimmed = new DPoint3d { x = p.x - d.x * length, y = p.y - d.y * length, z = p.z - d.z * length };
            info.Object.SetNthPoint (&trimmed, info.Closest);
            }

        /// <summary>The candidates whose other properties have the values asked for.</summary>
        private ECInstanceList FilterInstanceListByOtherProperties (ECInstanceList instanceList, FilterArgs filterArgs)
            {
            ECInstanceList list = new ECInstanceList ();
            foreach (IECInstance candidate in instanceList)
                {
                bool matches = true;
                foreach (KeyValuePair<string, string> filter in filterArgs.OtherPropertiesToFilter)
                    {
                    IECPropertyValue v = candidate.FindPropertyValue (filter.Key, false, false, false);
                    if (null != v && !v.IsNull && v.StringValue != filter.Value)
                        matches = false;
                    }
                if (matches)
                    list.Add (candidate);
                }
            return list;
            }

        private unsafe List<AutoFittingResult> CreateResultList (List<BMECObject> components, DPoint3d* pPoint, BMdAutoFittingType fittingType)
            {
            return CreateInsertFittingResultList (CreateAutoFittingInfoList (components, pPoint), fittingType);
            }

        /// <summary>Writes the results to the design file: 0 when the fitting was made, 1 when none could be.</summary>
        private unsafe int CreateFitting (List<BMECObject> components, DPoint3d* pPoint, BMdAutoFittingType fittingType)
            {
            List<AutoFittingResult> results = CreateResultList (components, pPoint, fittingType);
            if (null == results || 0 == results.Count)
                return 1;
            foreach (AutoFittingResult result in results)
                if (BMdPersistChange.Write == result.PersistChange && BMErrorStatus.Success0 != result.Object.Create ())
                    return 1;
            return 0;
            }

        /// <summary>The component is shown in the host's dynamics.</summary>
        private void Display (BMECObject component) { }

        /// <summary>An inline fitting goes between two components whose nearest ends face each other on one line.</summary>
        private unsafe bool CanDoInlineAutoFitting (BMECObject first, BMECObject second, DPoint3d* pPoint)
            {
            DPoint3d a, b;
            Port pa = first.FindClosestPort (pPoint), pb = second.FindClosestPort (pPoint);
            if (null == pa || null == pb)
                return false;
            if (0 != first.GetNthPointDirection (&a, first.Ports.IndexOf (pa)) || 0 != second.GetNthPointDirection (&b, second.Ports.IndexOf (pb)))
                return false;
            return Math.Abs (a.x * b.x + a.y * b.y + a.z * b.z + 1) < 1e-6;
            }

        private unsafe int CreateInlineFitting (BMECObject first, BMECObject second, DPoint3d* pPoint, BMdAutoFittingType fittingType)
            {
            return CreateFitting (new List<BMECObject> { first, second }, pPoint, BMdAutoFittingType.Transition);
            }

        /// <summary>The rule and catalogue instance of the fitting type for the ends: the discipline's first rule of that type, with its class queried from the ends' specification.</summary>
        private FittingInsertionData GetFittingInsertionData (List<AutoFittingInfo> infos, BMdAutoFittingType fittingType)
            {
            List<AutoFittingRule> rules = GetRules (_currentDiscipline, fittingType);
            AutoFittingRule rule = null == rules ? null : rules.FirstOrDefault ();
            if (null == rule || 0 == infos.Count)
                return null;
            string spec = AutoFittingHelperFunctions.insert_szVal (infos[0].Object.Instance, "SPECIFICATION");
            Bentley.ECObjects.Schema.IECClass ecClass = BMECInstanceManager.Instance.Schema[rule.ClassName];
            ECInstanceList candidates = null == ecClass ? null : QuerySpec (ecClass, new System.Collections.Hashtable (), spec);
            IECInstance instance = null == candidates ? null : candidates.FirstOrDefault ();
            return null == instance ? null : new FittingInsertionData (rule, instance);
            }

        /// <summary>A fitting of the context's instance with its ports at the ends' points.</summary>
        private unsafe BMECObject CreateFitting (AutoFittingContext context)
            {
            if (null == context || null == context.Instance)
                return null;
            BMECObject fitting = new BMECObject (context.Instance);
            for (int i = 0; i < context.Infos.Count && i < fitting.Ports.Count; i++)
                fitting.SetNthPoint (context.Infos[i].Point, i);
            return fitting;
            }

        private BMECObject CreateBend (AutoFittingContext context) { return CreateFitting (context); }
        private BMECObject CreateBranch (AutoFittingContext context) { return CreateFitting (context); }
        private BMECObject CreateTransition (AutoFittingContext context) { return CreateFitting (context); }

        /// <summary>A flange for the first end, from the specification's flange of its size; null when there is none.</summary>
        private BMECObject CreateFlange (List<AutoFittingInfo> infos)
            {
            FittingInsertionData data = GetFittingInsertionData (infos, BMdAutoFittingType.AutoFitting);
            return null == data ? null : CreateFitting (new AutoFittingContext (infos, data.Rule, data.Instance, _currentDiscipline));
            }

        /// <summary>A pipe bend (the pipe bent in place) in place of an elbow.</summary>
        private BMECObject InsertPipeBend (List<AutoFittingInfo> infos)
            {
            IECInstance bend = SetupBendInstance (0);
            return null == bend ? null : CreateFitting (new AutoFittingContext (infos, null, bend, _currentDiscipline));
            }
        }
    }
