using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// A lookup table type with its available values and the other table types that its values
    /// refer to as parents.
    /// </summary>
    public class SpcTablePropertyType
    {
        // Note: this is NOT the definite list of parent types, but rather a set of pointers
        // to all PropertyTypes used as parents in properties in this tabletype.

        private Dictionary<string, SpcTablePropertyType> _parentArray = null;

        private SpcTablePropertyCollection _scTablePropertyList;
        private string _strName = string.Empty;
        private string _strDisplayName = string.Empty;
        private string _strID = string.Empty;
        private string _strDescription = string.Empty;

        public SpcTablePropertyType()
        {
            _scTablePropertyList = new SpcTablePropertyCollection(this);
        }

        public SpcTablePropertyType(string UID)
        {
            _strID = UID;
            _strDisplayName = _strID;
            _scTablePropertyList = new SpcTablePropertyCollection(this);
        }

        public string DisplayName
        {
            get
            {
                return _strDisplayName;
            }
            set
            {
                _strDisplayName = value;
            }
        }

        /// <summary>
        /// True once any parent has been added; a type with no parents keeps the dictionary null.
        /// </summary>
        public bool HasParents
        {
            get
            {
                return (_parentArray != null);
            }
        }

        public string Description
        {
            get
            {
                return _strDescription;
            }
            set
            {
                _strDescription = value;
            }
        }

        public string ID
        {
            get
            {
                return _strID;
            }
        }

        /// <summary>
        /// Exposed as the base Dictionary, so callers use its own Add rather than the collection's
        /// typed Add.
        /// </summary>
        public Dictionary<string, SpcTableProperty> AvailableValues
        {
            get
            {
                return _scTablePropertyList;
            }
        }

        /// <summary>
        ///  Adds a new parent id to the parents list
        /// </summary>
        /// <param name="tablePropertyType">
        ///  new parent
        /// </param>
        /// <returns></returns>
        public bool AddParent(SpcTablePropertyType tablePropertyType)
        {
            // The first parent creates the dictionary and skips the duplicate check, which cannot
            // apply to an empty set.
            if (_parentArray == null)
            {
                _parentArray = new Dictionary<string, SpcTablePropertyType>();
            }
            else if (_parentArray.ContainsKey(tablePropertyType.ID))
            {
                return false;
            }

            _parentArray.Add(tablePropertyType.ID, tablePropertyType);

            return true;
        }

        /// <summary>
        ///  Parses table property ids seperated by ':' found in an attribute value.
        /// </summary>
        /// <param name="Parents">
        /// all parent ids seperated by ':'  (string is a ':' seperated list of properties)
        /// does NOT resolve tableproperty table.
        /// </param>
        /// <returns></returns>
        public static string[] ParseParentAttribute(string Parents)
        {
            string[] parentArray = Parents.Split(':');
            for (int i = 0; i < parentArray.Length; i++)
            {
                parentArray[i] = parentArray[i].Trim();
            }

            return parentArray;
        }

        /// <summary>
        /// returns the child of a parent in a string list of 
        /// </summary>
        /// <param name="sParent">
        /// id of parent
        /// </param>
        /// <param name="propID">
        /// id of property to retrieve
        /// </param>
        /// <returns></returns>
        public SpcTableProperty GetTablePropertyFromParent(string sParent, string propID)
        {            
            SpcTableProperty prop = null;

            // Requires at least one parent, otherwise this throws a NullReferenceException. An
            // unknown parent returns null, but a known parent without propID throws
            // KeyNotFoundException.
            if (_parentArray.ContainsKey(sParent))
            {
                SpcTablePropertyType type = _parentArray[sParent];
                if (type != null)
                {
                    prop = type.AvailableValues[propID];
                }

            }
            return prop;
        }

        public string[] GetParentArray()
        {
            // Returns null rather than an empty array when empty or when no parent was ever
            // added.
            if (_parentArray != null && _parentArray.Keys.Count > 0)
            {
                return _parentArray.Keys.ToArray<string>();
            }
            else
            {
                return null;
            }
        }


        public override string ToString()
        {
            return _strDisplayName;
        }
    }
}
