using System;
using System.Collections.Generic;
using System.Text;
using Bentley.Exceptions;
using System.Xml.Serialization;

namespace Bentley.ECObjects.Schema
    {
    // Schema Attributes that aren't part of the original schema should be placed here. In general, items stored here should be
    // serialized, clearly derived from the serialized data stored elsewhere and may not require a schema version change.

    /// <summary>
    /// Class to hold compatibility information for a schema i.e., to aid in ensuring that a schema with the same version
    /// may still be used even when supplemental schemas are necessary for proper operation.
    /// </summary>
    public class SupplementalSchemaInfo
        {
        /// <summary>
        /// m_supplementedKey caches the identifier from FullyQualifiedSupplementedSchemaIdentifier.
        /// The map is held by reference, so changes made to it afterwards are not reflected in a
        /// key that was already built.
        /// </summary>
        private string m_primarySchemaFullName;
        private string m_supplementedKey;
        //schemaFullName->Purpose
        private Dictionary<string, string> m_supplementalSchemaNamesAndPurpose;

        /// <summary>
        /// Constructs a new instance of the SupplementalSchemaInfo class.
        /// </summary>
        /// <param name="primarySchemaFullName">The full name of the primary schema.</param>
        /// <param name="schemaFullNameToPurposeMapping">The mapping of supplemental schema full names to their purpose.</param>
        /// <exception cref="ArgumentNullException">If either argument is NULL.</exception>
        public SupplementalSchemaInfo (string primarySchemaFullName, Dictionary<string, string> schemaFullNameToPurposeMapping)
            {
            // An empty name is rejected the same way as a null one.
            if (string.IsNullOrEmpty (primarySchemaFullName))
                throw ThrowingPolicy.Apply (new ArgumentNullException ("primarySchemaFullName"));

            if (schemaFullNameToPurposeMapping == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("schemaFullNameToPurposeMapping"));
            m_primarySchemaFullName = primarySchemaFullName;
            // The caller's dictionary is stored as-is, not copied, so the caller still shares it.
            m_supplementalSchemaNamesAndPurpose = schemaFullNameToPurposeMapping;
            }

        /// <summary>
        /// Gets the full name of the primary schema.
        /// </summary>
        public string GetPrimarySchemaFullName
            {
            get {return m_primarySchemaFullName; }
            }

        /// <summary>
        /// Gets the full names of supplemental schemas used by this primary schema.
        /// </summary>
        public string[] SupplementalSchemaNames
            {
            get
                {
                if (null != m_supplementalSchemaNamesAndPurpose)
                    {
                    string[] names = new string[m_supplementalSchemaNamesAndPurpose.Count];
                    int index = 0;
                    foreach (var nameAndContext in m_supplementalSchemaNamesAndPurpose)
                        names[index++] = nameAndContext.Key;
                    return names;
                    }
                return null;
                }
            }

        /// <summary>
        /// Gets the purpose of a supplemental schema.
        /// </summary>
        /// <param name="fullSchemaName">The full name of the supplemental schema</param>
        /// <returns>NULL if no purpose is mapped to the schema.</returns>
        public string GetPurposeOfSupplementalSchema (string fullSchemaName)
            {
            string purpose = null;
            if (null != m_supplementalSchemaNamesAndPurpose)
                {
                m_supplementalSchemaNamesAndPurpose.TryGetValue (fullSchemaName, out purpose);
                }

            return purpose;
            }

        /// <summary>
        /// Gets the list of supplemental schemas with the given purpose.
        /// </summary>
        /// <param name="purpose">The purpose assigned to the supplemental schema.</param>
        /// <returns>null if there are no schemas with the given purpose.</returns>
        public IList<string> GetSupplementalSchemasWithPurpose (string purpose)
            {
            // A null or empty purpose always gives null, never an empty list.
            if (null != m_supplementalSchemaNamesAndPurpose && !string.IsNullOrEmpty (purpose))
                {
                List<string> namesFound = new List<string>();
                foreach (var nameAndPurpose in m_supplementalSchemaNamesAndPurpose)
                    {
                    // Purposes are compared with ordinal, case-sensitive string equality.
                    if (nameAndPurpose.Value == purpose)
                        namesFound.Add (nameAndPurpose.Key);
                    }
                if (namesFound.Count > 0)
                    return namesFound;
                }
            return null;
            }

        /// <summary>
        /// Determines whether two schemas supplemental schema information are compatible with each other.
        /// </summary>
        /// <param name="secondSchema">The schema to compare compatibility with this one.</param>
        /// <param name="purpose">The purpose of any supplemental schemas that need to be compared.</param>
        /// <returns>Whether the two schemas are compatible based on existing schema references and the purpose.</returns>
        public bool HasSameSupplementalSchemasForPurpose (IECSchema secondSchema, string purpose)
            {
            if (null == secondSchema)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("secondSchema"));

            bool retVal = true;

            IList<string> schemasInFirst = GetSupplementalSchemasWithPurpose (purpose);
            IList<string> schemasInSecond = secondSchema.SupplementalInformation.GetSupplementalSchemasWithPurpose (purpose);
            if (null == schemasInFirst || null == schemasInSecond)
                {
                if (null == schemasInFirst != (null == schemasInSecond))
                    return false;
                else
                    {
                    // both are null - no supplemental info for this purpose - return true
                    return true;
                    }
                }

            // With equal counts and unique keys, checking that each name in the first list is in
            // the second proves the two sets are equal.
            if (schemasInFirst.Count != schemasInSecond.Count)
                {
                return false;
                }
            // first - make sure we are set up for the same set of overrides
            foreach (string name in schemasInFirst)
                if (!schemasInSecond.Contains (name))
                    {
                    retVal = false;
                    break;
                    }

            return retVal; 
            }

        internal Dictionary<string, string> SupplementalSchemasAndPurpose
            {
            get { return m_supplementalSchemaNamesAndPurpose; }
            }

        /// <summary>
        /// Compares 2 SupplementalSchemaInfo instances and returns whether they are the same.
        /// </summary>
        public bool IsEqualTo (SupplementalSchemaInfo secondSchemaInfo)
            {
            if (null == m_supplementalSchemaNamesAndPurpose != (null == secondSchemaInfo.SupplementalSchemasAndPurpose))
                return false;
            if (null != m_supplementalSchemaNamesAndPurpose)
                {
                if (m_supplementalSchemaNamesAndPurpose.Count != secondSchemaInfo.SupplementalSchemasAndPurpose.Count)
                    return false;
                foreach (KeyValuePair<string, string> firstSchemaKeyValuePair in m_supplementalSchemaNamesAndPurpose)
                    {
                    if (!secondSchemaInfo.SupplementalSchemasAndPurpose.ContainsKey (firstSchemaKeyValuePair.Key))
                        return false;
                    }
                }
            return true;
            }

        /// <summary>
        /// Returns a fully qualified identifier for a schema that does include supplemental schema information used to reference a specific supplementation.
        /// </summary>
        /// <returns>Something like "Bentley_Structural_Piping_Data::Bentley_Standard_PipingData:SupplementalData_Model_Values:SupplementalData_Model_Data"</returns>
        public string FullyQualifiedSupplementedSchemaIdentifier()
            {
            if (null != m_supplementedKey)
                return m_supplementedKey;

            StringBuilder builder = new StringBuilder (m_primarySchemaFullName);
            builder.Append (":");
            List<string> orderedNames = new List<string>(m_supplementalSchemaNamesAndPurpose.Keys);
            orderedNames.Sort();
            foreach (string s in orderedNames)
                {
                builder.Append (":");
                builder.Append (s);
                }
            m_supplementedKey = builder.ToString ();
            return m_supplementedKey;
            }

        /// <summary>
        /// Parses a schema identifier in the form of FullNameOfPrimarySchema::FullNameOfSupplementalSchema1:FullNameOfSupplementalSchema2...
        /// </summary>
        /// <param name="supplementedSchemaIdentifier">The identifier.</param>
        /// <param name="primarySchemaFullName">The full name of the primary schema.</param>
        /// <returns>An array of supplemental schema full names.</returns>
        public static string[] ParseSupplementedSchemaIdentifier (string supplementedSchemaIdentifier, out string primarySchemaFullName)
            {
            // The exception from ThrowingPolicy.Apply is not thrown here, so a null identifier
            // fails in IndexOf instead.
            if (string.IsNullOrEmpty (supplementedSchemaIdentifier))
                ThrowingPolicy.Apply (new ArgumentNullException ("supplementedSchemaIdentifier"));

            int separator = supplementedSchemaIdentifier.IndexOf ("::", StringComparison.CurrentCulture);
            if (separator < 0)
                {
                primarySchemaFullName = supplementedSchemaIdentifier.TrimEnd (':');
                return new string[0];
                }
            primarySchemaFullName = supplementedSchemaIdentifier.Substring (0, separator);
            string suppPortion = supplementedSchemaIdentifier.Substring (separator + 2);
            return suppPortion.Split (new char[]{':'});
            }
        }
    }
