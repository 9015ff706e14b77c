using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;

namespace Bentley.Transformation.Denormalization
    {
    /// <summary>
    /// This class is the node that is representative of an EC class. It holds the name, the schema, and a list of the properties to denormalize off the class
    /// </summary>
    public class DenormalizationClass
        {
        #region "Serialized Members"
        /// <summary>
        /// The name of the class we are going to be denormalizing.
        /// </summary>
        [XmlElement("Name")]
        public string ClassName;

        /// <summary>
        /// the schemaname of the class we are going to be denormalizing.
        /// </summary>
        [XmlElement("Schema")]
        public string Schema;

        /// <summary>
        /// This denormalization class is actually a RollUp, a placeholder class data structure that we need to populate the collumns 
        /// of dataN properties. This Structure is the special version of the generic class, that has the collumns slightly differently.
        /// This is a special case and requires RollUpProperties to be non null.
        /// </summary>
        [XmlElement("IsRollUp")]
        public bool IsRollUp;

        /// <summary>
        /// This denormalization class is actually a RollUp Of a relationship class, a placeholder class data structure that we need to populate the collumns 
        /// of dataN properties. This Structure is the special version of the generic class, that has the collumns slightly differently.
        /// This is a special case and requires RollUpProperties to be non null.
        /// </summary>
        [XmlElement("IsRelationshipRollup")]
        public bool IsRollUpRelationship;

        /// <summary>
        /// Whether or to show the classname on the Results.
        /// </summary>
        [XmlElement("ShowClassName")]
        public bool ShowClassName;

        /// <summary>
        /// The name of the class, to display on the output. This can be differnt from the ClassName parameter.
        /// </summary>
        [XmlElement("ClassNameLabel")]
        public string ClassNameHeader;

        /// <summary>
        /// The set of properties on the class we are going to denormalize.
        /// </summary>
        [XmlElement("Properties")]
        public List<DenomalizationProperty> Properties;

        /// <summary>
        /// Used only in the case of a RollUp Class, this is the proprties settings that should be applied when we process a rollup.
        /// </summary>
        [XmlElement("RollUpProperties")]
        public string RollUpProperties;
        #endregion
        #region "Constructors"
        /// <summary>
        /// The serializers require this constructor to be non-dynamic.
        /// </summary>
        public DenormalizationClass()
            : this(null, null)
            {

            }

        /// <summary>
        /// The constructor where the user specifies the class name and it's fully qualified schema.
        /// </summary>
        /// <param name="classname"></param>
        /// <param name="schemaname"></param>
        public DenormalizationClass(string classname, string schemaname)
            {
            Properties = new List<DenomalizationProperty>();
            ClassName = classname;
            Schema = schemaname;
            ShowClassName = false;
            if (ClassName == null)
                {
                ClassNameHeader = null;
                }
            else
                {
                ClassNameHeader = CreateDefaultClassNameHeader();
                }
            }

        /// <summary>
        /// Deep Copy Constructor.
        /// </summary>
        /// <param name="copy"></param>
        public DenormalizationClass(DenormalizationClass copy)
            {
            ClassName = copy.ClassName;
            Schema = copy.Schema;
            ShowClassName = copy.ShowClassName;
            ClassNameHeader = copy.ClassNameHeader;
            IsRollUp = copy.IsRollUp;
            IsRollUpRelationship = copy.IsRollUpRelationship;
            this.Properties = new List<DenomalizationProperty>(copy.Properties.Count);
            foreach(DenomalizationProperty property in copy.Properties)
                {
                Properties.Add(new DenomalizationProperty(property));
                }
            RollUpProperties = copy.RollUpProperties;
            }
        #endregion
        #region "Convenient functions"

        /// <summary>
        /// Allows the old user interface to query for a property denormalization label given a key. We now return the first one we can find.
        /// </summary>
        /// <param name="propertyname">key</param>
        /// <returns>the corresponding property Name or null of none exists or none is selected.</returns>
        public string GetPropertyDisplayName(string propertyname)
            {
            foreach (DenomalizationProperty denormalizationProperty in this.Properties)
                {
                if (denormalizationProperty.ClassPropertyName == propertyname)
                    {
                    if (denormalizationProperty.Selected)
                        {
                        return denormalizationProperty.TargetName;
                        }
                    }
                }
            return null;
            }

        /// <summary>
        /// returns the entire DenormalizationProperty object back for evaluation.
        /// </summary>
        /// <param name="propertyname">the name of the classProperty we are looking for</param>
        /// <returns>The entire DenormalizationProperty Object</returns>
        public DenomalizationProperty GetProperty(string propertyname)
            {
            foreach (DenomalizationProperty denormalizationProperty in this.Properties)
                {
                if (denormalizationProperty.ClassPropertyName == propertyname)
                    {
                    return denormalizationProperty;
                    }
                }
            return null;
            }

        /// <summary>
        /// Convenience method for the rich list controls
        /// </summary>
        /// <param name="includeUnselected"></param>
        /// <returns></returns>
        public List<string> GetPropertyDisplayNamesAsStringList(bool includeUnselected)
            {
            List<string> displayNames = new List<string>();
            foreach (DenomalizationProperty property in Properties)
                {
                if(includeUnselected || property.Selected)
                    {
                    displayNames.Add(property.TargetName);
                    }
                }
            if (!IsRollUp)
                {
                foreach (string targetName in GetRollUpTargetNames())
                    {
                    displayNames.Add(targetName);
                    }
                }
            return displayNames;
            }

        /// <summary>
        /// Creates a Denormalization Property label that is named after the current classname + _ + propertyname.
        /// </summary>
        /// <param name="propertyname">the property in which to create a Denormalization Property Label for</param>
        /// <returns>The default label for the property</returns>
        /// <seealso cref="CreateDefaultClassNameHeader"/>
        public string GetDefaultDenormalizationPropertyLabel(string propertyname)
            {
            return ClassName + "_" + propertyname;
            }
        
        /// <summary>
        /// Generates a default Denormalization Property, populates it, and returns it, but does not store it in the Constructor
        /// </summary>
        /// <param name="propertyname">The name of the property, basically the class field label</param>
        /// <returns>The new Denormalization Poperty, populated with the correct settings</returns>
        public DenomalizationProperty CreateDefaultDenormalizationProperty(string propertyname)
            {
            return new DenomalizationProperty(GetDefaultDenormalizationPropertyLabel(propertyname), propertyname);
            }

        /// <summary>
        /// Generates a Default Denormalization Property and inserts it into the class.
        /// </summary>
        /// <param name="propertyname">The name of the property, basically the class field label</param>
        /// <returns>the new denormalization property, in case you want to do some more changes to it.</returns>
        public DenomalizationProperty AddDefaultDenormalizationProperty(string propertyname)
            {
            DenomalizationProperty result = CreateDefaultDenormalizationProperty(propertyname);
            Properties.Add(result);
            return result;
            }

        /// <summary>
        /// Generates a default classname display name given the current set of property options and the class name.
        /// </summary>
        /// <returns>the default ClassNameHeader to generate.</returns>
        public string CreateDefaultClassNameHeader()
            {
            return ClassName + "_ClassName_";
            }

        /// <summary>
        /// convenient method for iterating over all selectred or unselected List items,
        /// since it's an iterator, you'll get better performance, since you won't have to iterate over the entire
        /// collection just to end up with the field you want, but will instead get exactly what you need as you need it.
        /// </summary>
        /// <param name="selected"></param>
        /// <returns></returns>
        public IEnumerable<DenomalizationProperty> GetProperties(bool selected)
            {
            foreach (DenomalizationProperty property in this.Properties)
                {
                if (property.Selected == selected)
                    {
                    yield return property;
                    }
                }
            }

        /// <summary>
        /// gets all the target column names from the Rollup
        /// </summary>
        /// <returns></returns>
        public List<string> GetRollUpTargetNames()
            {
            var rollups = GetRollUpPropertiesDictionary();
            List<string> results = new List<string>(rollups.Count);
            foreach(var kvp in rollups)
                {
                results.Add(kvp.Key);
                }
            return results;
            }

        /// <summary>
        /// Only of importance for the RollUp class type.
        /// parses the RollUpProperties, and stores the key/value pairs as a dictionary
        /// to make them much easier to parse.
        /// </summary>
        /// <returns>A dictionary with the key being the name of the Custom Expression, and the value being a list of column names</returns>
        public Dictionary<string, List<string>> GetRollUpPropertiesDictionary()
            {
            Dictionary<string, List<string>> results = new Dictionary<string, List<string>>();
            if (null == RollUpProperties || RollUpProperties == "")
                {
                return results;
                }
            string[] rollups = RollUpProperties.Split(';');
            foreach(string rollupData in rollups)
                {
                string[] entry = rollupData.Split(':');
                if(entry.Length < 2)
                    {
                    continue;
                    }
                string rollupName = entry[0].Trim();
                if(rollupName == "")
                    {
                    continue;
                    }
                string[] columnNames = entry[1].Split(',');
                List<string> columnValues;
                if(results.ContainsKey(rollupName))
                    {
                    columnValues = results[rollupName];
                    }
                else
                    {
                    columnValues = new List<string>();
                    results.Add(rollupName, columnValues);
                    }
                foreach(string columnName in columnNames)
                    {
                    string trimmedName = columnName.Trim();
                    if(trimmedName == "")
                        {
                        continue;
                        }
                    columnValues.Add(trimmedName);
                    }                
                }
            return results;
            }

        /// <summary>
        /// returns a dictionary that indicates which properties this classData will add to the final result.
        /// Under normal conditions, the dictionary will have a single key and a List that has 1 value.
        /// However, rollups can insert as many keys as they need to to populate their columns in the analysis.
        /// Should never return null.
        /// </summary>
        /// <returns>A dictionary keyed with the target column names, whose value indicates all the class fields that need to be resolved to put in that column.</returns>
        public Dictionary<string,List<string>> GetAllPropertiesDictionary()
            {
            Dictionary<string, List<string>> results = new Dictionary<string, List<string>>();
            foreach (DenomalizationProperty property in this.GetProperties(true))
                {
                var displayName = property.TargetName;
                var classPropertyName = property.ClassPropertyName;
                if (results.ContainsKey(displayName))
                    {
                    if (!results[displayName].Contains(classPropertyName))
                        {
                        results[displayName].Add(classPropertyName);
                        }
                    }
                else
                    {
                    results.Add(displayName, new List<string>() { classPropertyName });
                    }
                }
            Dictionary<string, List<string>> rollups = GetRollUpPropertiesDictionary();
            foreach (var rollupResult in rollups)
                {
                var displayName = rollupResult.Key;
                foreach (var classPropertyName in rollupResult.Value)
                    {
                    if (results.ContainsKey(displayName))
                        {
                        if (!results[displayName].Contains(classPropertyName))
                            {
                            results[displayName].Add(classPropertyName);
                            }
                        }
                    else
                        {
                        results.Add(displayName, new List<string>() { classPropertyName });
                        }
                    }
                }
            return results;
            }
        #endregion
        #region "File preparation"
        /// <summary>
        /// cleans this class so that it can be properly serialized.
        /// removes unselected elements from Properties.
        /// the class name header is cleared when it is not shown.
        /// </summary>
        internal void Compress()
            {
            this.Properties = new List<DenomalizationProperty>(this.GetProperties(true));
            if (!ShowClassName)
                {
                ClassNameHeader = null;
                }
            }
        #endregion
        }
    }
