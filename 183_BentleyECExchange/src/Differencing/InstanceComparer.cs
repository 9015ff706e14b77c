/*
 * Decides whether two EC instances hold equal property values. It walks the properties defined by
 * the target's class and recurses through arrays and structs. A PropertyCompare event lets a
 * subscriber decide any single property. Double values can be matched within a tolerance, and
 * geometry values by their string form. ComparedPair uses it only when two entries' checksums
 * differ.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.Exceptions;

namespace Bentley.ECExchange.Differencing
{
    public class InstanceComparer
    {
        /// <summary>
        /// Defaults to 0, which disables tolerance matching, so doubles then fall through to exact
        /// NativeValue.Equals.
        /// </summary>
        double _tolerance;

        public InstanceComparer()
        {
        }
        public InstanceComparer(double tolerance)
        {
            DoubleTolerance = tolerance;
        }

        public double DoubleTolerance
        {
            get { return _tolerance; }
            set 
            {
                // Negative values throw; zero is accepted and turns tolerance matching off.
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("value", value, LocalizedStrings.DoubleToleranceCannotBeLessThan0);
                }
                _tolerance = value; 
            }
        }

        /// <summary>
        /// Only properties of the target's class are visited, so a property found only on the
        /// source's class is ignored. It returns false at the first property pair that differs.
        /// </summary>
        public virtual bool Compare(IECInstance source, IECInstance target)
        {
            IECClass trgtDef = target.ClassDefinition;
            IECPropertyValue sourceVal, targetVal;
            foreach (IECProperty ecProp in trgtDef)
            {
                sourceVal = source.FindPropertyValue(ecProp.Name, false, false, false);
                targetVal = target.FindPropertyValue(ecProp.Name, false, false, false);
                if (!Compare(sourceVal, targetVal))
                {
                    return false;
                }
            }
            return true;
        }

        public event EventHandler<PropertyCompareEventArgs> PropertyCompare;

        public virtual bool Compare(IECPropertyValue sourceValue, IECPropertyValue targetValue)
        {
            if (PropertyCompare != null)
            {
                // The event is raised only when at least one side exists, because
                // PropertyCompareEventArgs throws when both values are null. If no handler sets
                // Processed, the built-in rules below decide.
                if ((sourceValue != null) || (targetValue != null))
                {
                    PropertyCompareEventArgs args = new PropertyCompareEventArgs(sourceValue, targetValue);
                    PropertyCompare(this, args);
                    if (args.Processed)
                    {
                        return args.Equal;
                    }
                }
            }
            if ((sourceValue != null) && (targetValue != null))
            {
                if ((!sourceValue.IsNull) && (!targetValue.IsNull))
                {
                    if (sourceValue.IsPrimitive)
                    {
                        // The type check reads only the source value. The test is strictly
                        // less-than: with tolerance 0.01, 1.000 against 1.005 gives 0.005 and
                        // counts as equal, while a difference of exactly 0.01 counts as different.
                        if ((_tolerance > 0) && (sourceValue.Type == ECObjects.ECObjects.DoubleType))
                        {
                            return Math.Abs(sourceValue.DoubleValue - targetValue.DoubleValue) < _tolerance;
                        }
                        else if (sourceValue is IECGeometryValue)
                        {
                            // Geometry values are matched on their StringValue text rather than
                            // their native objects.
                            return sourceValue.StringValue == targetValue.StringValue; 
                        }
                        else
                        {
                            return sourceValue.NativeValue.Equals(targetValue.NativeValue);
                        }
                    }
                    if (sourceValue.IsArray)
                    {
                        // Both values are cast to arrays because the source is one; arrays must
                        // have equal counts and equal elements index by index, with each element
                        // compared by this same method, so the event fires for elements too.
                        IECArrayValue set1 = ((IECArrayValue)sourceValue);
                        IECArrayValue set2 = ((IECArrayValue)targetValue);
                        if (set1.Count != set2.Count)
                        {
                            return false;
                        }
                        for (int i = 0; i < set1.Count; i++)
                        {
                            if (!Compare(set1[i], set2[i]))
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                    if (sourceValue.IsStruct)
                    {
                        IECStructValue sourceStructVal = (IECStructValue)sourceValue;
                        IECStructValue targetStructVal = (IECStructValue)targetValue;
                        // Struct members are taken from the target struct's class, in the same way
                        // the top-level instance comparison uses the target class.
                        IECClass trgtDef = (IECClass)targetStructVal.Type;
                        foreach (IECProperty ecProp in trgtDef)
                        {
                            if (!Compare(sourceStructVal.FindPropertyValue(ecProp.Name, false, false, false), targetStructVal.FindPropertyValue(ecProp.Name, false, false, false)))
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                    //Unknown type, treat as equal
                    else
                    {
                        return true;
                    }
                }
                else if (sourceValue.IsNull && targetValue.IsNull)
                {
                    return true;
                }
               
                return false;
            }
            // A property missing on both sides counts as equal; missing on only one side counts as
            // different.
            if ((null == sourceValue) && (null == targetValue))
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Carries the two values to a PropertyCompare handler; the handler sets Processed to true and
    /// puts its verdict in Equal to override the built-in comparison.
    /// </summary>
    public class PropertyCompareEventArgs : EventArgs
    {
        IECPropertyValue _source;
        IECPropertyValue _target;
        bool _equal;
        bool _processed;

        public PropertyCompareEventArgs(IECPropertyValue sourceValue, IECPropertyValue targetValue)
        {
            // Both values null is rejected, so the accessors below can always fall back to the
            // other side.
            if ((null == sourceValue) && (null == targetValue))
            {
                throw new ProgrammerException(LocalizedStrings.AtLeastOneOfValuesShouldBeNotNull);
            }
            _source = sourceValue;
            _target = targetValue;
        }

        public IECPropertyValue SourceValue
        {
            get { return _source; }
        }

        public IECPropertyValue TargetValue
        {
            get { return _target; }
        }
        public IECInstance SourceInstance
        {
            get { return _source == null ? null : _source.Instance; }
        }

        public IECInstance TargetInstance
        {
            get { return _target == null ? null : _target.Instance; }
        }

        public string Schema
        {
            get 
            {
                // Uses the source value's class when there is one, otherwise the target's; returns
                // an empty string when that class has no schema.
                IECClass source = (_source != null) ? _source.Instance.ClassDefinition : _target.Instance.ClassDefinition;
                return (null == source.Schema) ? "" : source.Schema.Name;
            }
        }
        public string Class
        {
            get 
            {
                IECClass source = (_source != null) ? _source.Instance.ClassDefinition : _target.Instance.ClassDefinition;
                return source.Name;
            }
        }

        public string AccessString
        {
            get
            {
                // Prefers the source value's access string, falling back to the target's when the
                // source is missing.
                if (_source == null)
                {
                    return _target.AccessString;
                }
                return _source.AccessString;
            }
        }

        public bool Equal
        {
            get { return _equal; }
            set { _equal = value; }
        }

        public bool Processed
        {
            get { return _processed; }
            set { _processed = value; }
        }
    }
}
