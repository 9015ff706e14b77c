/*
 * Copies property values from a source EC instance onto a target instance, limited to the property
 * names set per discipline in a MatchOptions.xml file that is read once at construction. The
 * constructor fills _properties through LoadOptionsFile and LoadPropertyList. Callers then set
 * Source and Target and call FindMatches with a discipline name. FindMatches records the
 * discipline for MatchProperty and writes matching values into the target through the recursive
 * CopyValue, CopyStruct and CopyArray methods. It then compares a clone taken beforehand with the
 * edited target to report which configured properties actually changed.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.Xml;

namespace Bentley.OpenPlant.Modeler.Api
{
    /// <summary>
    /// Copy property values shared by the same-named properties
    /// on two BMECInstances
    /// </summary>
    public partial class BMECInstanceMatchTool : IDisposable
	{
        /// <summary>
        /// Only the explicit Dispose path runs cleanup; a call with false does nothing.
        /// </summary>
        protected virtual void Dispose(bool fromDisposeMethod)
        {
            if (fromDisposeMethod == true)
            {
                cleanup();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #region private data
        private String _discipline;
        private IECInstance _source;
        private IECInstance _target;
        /// <summary>
        /// Maps each discipline name to its configured property entries in file order; keys compare
        /// case-sensitively under the default dictionary comparer, while property names are later
        /// compared ignoring case.
        /// </summary>
        private Dictionary<string, List<MatchPropertyData>> _properties;
        #endregion

        /// <summary>
        /// Test for a property in the list of properties to be copied
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        private bool MatchProperty(IECInstance instance, IECProperty property)
		{
            // A discipline absent from the options file matches nothing, so no value is copied for
            // it.
            if (!_properties.ContainsKey(_discipline))
                return false;

            foreach (MatchPropertyData curProp in _properties[_discipline])
            {
                // Configured names compare ignoring case, so "lineNumber" in the file selects a
                // property named LINENUMBER; the property must also exist on the given instance,
                // or there is nothing to copy from it.
                if (string.Compare(curProp.propName, property.Name, true) == 0)
                {
                    if (instance.FindPropertyValue(property.Name, false, false, false) == null)
                        return false;

                    return true;
                }
            }

            return false;
		}

        private void LoadPropertyList(List<MatchPropertyData> propertyList, XmlTextReader xmlReader)
        {
            if (xmlReader.Read())
            {
                while (true)
                {
                    XmlNodeType nType = xmlReader.NodeType;
                    if (XmlNodeType.Element == nType) 
                    {
                        if ("MatchProperty" == xmlReader.Name) 
                        {
                            MatchPropertyData matchData = new MatchPropertyData();
                            String value = xmlReader.GetAttribute("value");
                            if (null != value && 0 < value.Length) 
                            {
                                matchData.propName = value;
                                String bValue = xmlReader.GetAttribute("includeInQuery");
                                // Only a case-insensitive "true" sets the query flag; a missing,
                                // empty or other value leaves it false.
                                if (null != bValue && 0 < bValue.Length && 0 == string.Compare("true", bValue, true))
                                    matchData.bIncludeInQuery = true;
                                else
                                    matchData.bIncludeInQuery = false;
                                propertyList.Add(matchData);
                            }
                        }
                    }
                    else if (XmlNodeType.EndElement == nType) 
                    {
                        // The end tag of a non-self-closing MatchProperty is passed over; any
                        // other end tag, normally the closing Discipline, ends this discipline's
                        // list and leaves the reader on it.
                        if ("MatchProperty" != xmlReader.Name)
                            break;
                    }
                    if (!xmlReader.Read())
                        break;
                }
            }
        }

        private void LoadOptionsFile()
        {
            BMECApi bme = BMECApi.Instance;
            BMECInstanceManager bmeMgr = BMECInstanceManager.Instance;
            // The file name is appended directly to the workspace directory value, so that value
            // has to end in a path separator for the file to be found inside it.
            String path = BMECInstanceManager.FindConfigVariableName("OPM_DIR_WORKSPACE_SYSTEM") + "MatchOptions.xml";
            XmlTextReader xmlReader = new XmlTextReader(path);
            // With a null resolver, DTDs and other external references in the file are not
            // fetched.
            xmlReader.XmlResolver = null;
            xmlReader.WhitespaceHandling = WhitespaceHandling.None;

            if (xmlReader.Read()) 
            {
                while (true)
                {
                    String value;
                    XmlNodeType nType = xmlReader.NodeType;
                    if (XmlNodeType.Element == nType)
                    {
                        if ("Discipline" == xmlReader.Name) 
                        {
                            value = xmlReader.GetAttribute("name");
                            if (null != value && 0 < value.Length) 
                            {
                                List<MatchPropertyData> properties = new List<MatchPropertyData>();
                                // LoadPropertyList advances the shared reader through this
                                // discipline's entries, so the outer loop resumes after its end
                                // tag; the children of a Discipline with an empty or missing name
                                // are never loaded, because this loop handles only Discipline
                                // elements.
                                LoadPropertyList(properties, xmlReader);
                                // Dictionary.Add throws ArgumentException when two Discipline
                                // elements share a name, and that aborts construction.
                                _properties.Add(value, properties);
                            }
                        }
                    }
                    else if (XmlNodeType.EndElement == nType) 
                    {
                        // Reading stops at the closing MatchOptions tag or at the end of input.
                        if ("MatchOptions" == xmlReader.Name)
                            break;
                    }
                    if (!xmlReader.Read())
                        break;
                }
            }

            xmlReader.Close();
        }

        /// <summary>
        /// Copy a simple value
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        private void CopyValue(IECPropertyValue source, IECPropertyValue target)
		{
			// copy primitives
			if (source.IsPrimitive && !source.IsReadOnly)
			{
				// Two null values need no write; otherwise a null source nulls the target, and any
				// other difference is copied through StringValue, so primitive values travel in
				// their string form.
				if (!source.IsNull || !target.IsNull)
				{
					// test for difference
					if (source.IsNull && !target.IsNull)
					{
						target.SetToNull();
					}
					else if (!source.IsNull && target.IsNull)
					{
						target.StringValue = source.StringValue;
					}
                    else if (source.StringValue != target.StringValue)
					{
						target.StringValue = source.StringValue;
					}
				}
			}
			// copy structs
			else if (source.IsStruct)
			{
				// The target is cast to the same kind as the source; a target of another kind
				// throws InvalidCastException.
				CopyStruct((IECNamedValueContainer)source, (IECNamedValueContainer)target);
			}
			// copy arrays
			else if (source.IsArray)
			{
				CopyArray((IECArrayValue)source, (IECArrayValue)target);
			}
		}

		/// <summary>
		/// Copy a struct
		/// </summary>
		/// <param name="source"></param>
		/// <param name="target"></param>
		private void CopyStruct(IECNamedValueContainer source, IECNamedValueContainer target)
		{
            // Members are paired by enumeration position, not by name, and CopyValue recurses into
            // nested structs and arrays.
            System.Collections.IEnumerator sourceIterator = ((IECValueContainer)source).GetEnumerator(true);
            System.Collections.IEnumerator targetIterator = ((IECValueContainer)target).GetEnumerator(true);

			sourceIterator.Reset();
			targetIterator.Reset();

			while (sourceIterator.MoveNext())
			{
                // The copy stops at the shorter container: a 3-member source and a 2-member target
                // copy only the first two members.
                if (targetIterator.MoveNext() == false)
                    break;

				IECPropertyValue curValueS = (IECPropertyValue)sourceIterator.Current;
				IECPropertyValue curValueT = (IECPropertyValue)targetIterator.Current;

				CopyValue(curValueS, curValueT);
			}
		}

		/// <summary>
		/// Copy an array
		/// </summary>
		/// <param name="source"></param>
		/// <param name="target"></param>
		private void CopyArray(IECArrayValue source, IECArrayValue target)
		{
			// shrink the target
			if (source.Count < target.Count)
			{
				// Trailing elements are removed one at a time: a source of 2 and a target of 5
				// removes indexes 4, 3 and 2.
				while (source.Count < target.Count)
				{
					target.RemoveAt(target.Count - 1);
				}
			}

			// grow the target
			if (source.Count > target.Count)
			{
				while (source.Count > target.Count)
				{
					// A source of 4 and a target of 1 gives three Add calls, after which both
					// counts are 4 and every index in the loop below is valid for both arrays.
					target.Add();
				}
			}

			for (int i = 0; i < source.Count; i++)
			{
				// Each element goes through CopyValue, so arrays of structs or nested arrays are
				// copied recursively.
				CopyValue(source[i], target[i]);
			}
		}
        #region constructors and destructors
        /// <summary>
        /// Creates the tool and loads the match options
        /// </summary>
        public BMECInstanceMatchTool()
		{
            // The dictionary must exist before LoadOptionsFile adds to it; an unreadable or
            // malformed file raises an exception out of the constructor.
            _properties = new Dictionary<string, List<MatchPropertyData>>();
            LoadOptionsFile();
		}
        #endregion
        /// <summary>
        /// This method can find properties to match up on components of different disciplines.
        /// This by choice does not place properties on the component; nor will it change their value.
        /// </summary>
        /// <param name="discipline"></param>
        /// <param name="macthedProperties"></param>
        /// <returns></returns>
        public MatchStatus FindMatches(string discipline, List<string> macthedProperties, List<string> queryProperties)
        {
            // Source, Target, a non-empty discipline and the matched list must all be supplied, or
            // ParameterError is returned and nothing changes; queryProperties is appended to and
            // never cleared.
            if (null != _source && null != _target && !string.IsNullOrEmpty(discipline) && null != macthedProperties)
            {
                macthedProperties.Clear();
                _discipline = discipline;

                MatchStatus status = MatchStatus.NoMatches;
                // The clone is taken before any write, so the comparison below can tell real
                // changes from values that were already equal.
                IECInstance originalTarget = (IECInstance)((ICloneable)_target).Clone();

                // just overlay existing values.  Ignore spec 
                foreach (IECProperty p in _target.ClassDefinition)
                {
                    // The loop runs over the target class's properties, so a configured name that
                    // exists only on the source is never copied.
                    if (MatchProperty(_source, p))
                    {
                        // Values are written into the Target instance itself, the same object the
                        // caller set.
                        CopyValue(_source[p.Name], _target[p.Name]);
                        status = MatchStatus.MatchesFound;
                    }
                }

                // check if anything changed
                var diff = Bentley.ECObjects.Instance.ECInstanceDifferences.GetInstanceDifferences(originalTarget, _target);
                if (null != diff)
                {
                    // An empty difference set replaces either earlier status with NoDifference;
                    // MatchesFound remains only if at least one copied value changed the target.
                    status = (diff.IsEmpty) ? MatchStatus.NoDifference : status;
                }

                // gather properties
                if (status == MatchStatus.MatchesFound)
                {
                    List<MatchPropertyData> properties = _properties[_discipline];
                    // Only access strings that equal a configured name, ignoring case, are
                    // reported; the inner break stops at the first configured entry that matches
                    // each changed property.
                    foreach (string diffProperty in diff.DifferenceAccessStrings)
                    {
                        foreach (MatchPropertyData curProp in properties)
                        {
                            if (string.Compare(curProp.propName, diffProperty, true) == 0)
                            {
                                macthedProperties.Add(diffProperty);
                                if (curProp.bIncludeInQuery)
                                    queryProperties.Add(diffProperty);
                                break;
                            }
                        }
                    }
                }
                return status;    
            }
            return MatchStatus.ParameterError;
        }
        /// <summary>
        /// Source instance
        /// </summary>
        public IECInstance Source
		{
			get { return _source; }
			// Setting either instance to null makes the next FindMatches return ParameterError.
			set { _source = value; }
		}

		/// <summary>
		/// Target instance
		/// </summary>
		public IECInstance Target
		{
			get { return _target; }
			set { _target = value; }
		}

	}
}
