using System;
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Facilitates the remapping of parameter sets and variables between a parametric cell
    /// and its definition, according to user-defined name resolution rules.
    /// </summary>
    /// <remarks>
    /// Parametric cells store in their XAttributes the names and, for parameter sets, 'revision numbers'
    /// of parameter sets defined in their originating cell library. When placing that parameterized cell
    /// in a new host database whose library contains either differently-named imports of those same
    /// parameter sets (same revision number) or other parameter sets with the same names but different
    /// definitions (different revision numbers), we need to update the names of the parameter sets in
    /// the cell instance, and the names of the variables which reference those parameter sets, to match
    /// the native definition and its variables in the host.
    /// <para>
    /// A simple conceptual example:  Parameter set "Job" in the host file's library has been imported into
    /// the host file's library from another file's library, and prefixed with the name of its originating
    /// file.  So the host library now has a parameter set named "File1_Job", with the same revision number
    /// as "Job".  File1 contains a parameterized cell named "bubba" whose revision and parameter set are
    /// cached in the cell's XAttributes, and which itself references the parameter set in a variable
    /// named "Job.Service".
    /// </para>
    /// <para>
    /// When you Alt+Drag "bubba" into the host file, its XAttributes contain the name "Job" and a '7'
    /// for the revision number, and its variable references "Job.Service".  "File1_Job" in the host
    /// has the same revision number.  To make the cell work in the host, we want to update its
    /// XAttributes to say "File1_Job" and its variable to "File1_Job.Service".
    /// </para>
    /// <para>
    /// Without custom remapping, old-style MicroStation behavior would verbatim copy the parameter
    /// set and its variables into the host file (ignoring the parameter set already in the host file,
    /// whose definition might be different), leaving the copied cell broken.  The default ECXA-aware
    /// behavior is to accept the different-but-similar parameter set name in the host and update
    /// the cell accordingly; we call that non-verbatim remapper functionality "upgrade mode".
    /// </para>
    /// <para>
    /// Having further knowledge of the host library and its semantics, different applications will
    /// have various other reasonable things they'd like to do to resolve the differences between
    /// the names in source and host; for example because this remapper is called once per cell placed,
    /// the host module might like to rename all instances of "Job" in the source file to "GlobalJob"
    /// in the host file, to reconcile any cells in a given drawing that refer to the same job.
    /// </para>
    /// </remarks>
    public class ParametricCellRemapTable
        {
        /// <summary>
        /// Parameter set names and variable access strings are kept in two independent maps, so the
        /// same key can be remapped differently in each.
        /// </summary>
        private IDictionary<String, String> m_parameterSets;
        private IDictionary<String, String> m_variables;

        /// <summary>
        /// Instantiate a new parameterized cell remapping context, with default (empty)
        /// remapping tables.
        /// </summary>
        public ParametricCellRemapTable()
            {
            // Both maps start empty, so every lookup returns null until a remapping is added.
            this.m_parameterSets = new Dictionary<String, String>();
            this.m_variables = new Dictionary<String, String>();
            }

        /// <summary>
        /// Look up the name of the parameter set to use for a cell, based on its cached name.
        /// </summary>
        /// <param name="oldParameterSetName">The name of the parameter set currently cached in the cell's XAttributes.</param>
        /// <returns>The name of the parameter set which should be used for the placed cell, or null if unknown.</returns>
        public String ResolveParameterSet(String oldParameterSetName)
            {
            // Returns null for a null or empty name and for a name with no mapping. Callers treat
            // null as unknown.
            IDictionary<String, String> pTable = this.m_parameterSets;
            return GetRemappedValue(oldParameterSetName, pTable);
            }

        /// <summary>
        /// Look up the fully qualified name of a variable to use for a cell's variable, based on
        /// the verbatim value copied from the source cell's variable.
        /// </summary>
        /// <param name="oldVariableAccessString">The fully qualified name of the variable as copied verbatim from the source cell.</param>
        /// <returns>The fully qualified name of the variable to use for the placed cell, or null if unknown.</returns>
        /// <remarks>
        /// There may be multiple variables in the cell instance which reference a given parameter set and
        /// revision; in a given library, parameter set names must be unique so there should be no possibility
        /// of accidental collision.
        /// </remarks>
        public String ResolveVariable(String oldVariableAccessString)
            {
            // Matching is exact and case-sensitive on the whole access string. For example, a
            // mapping from "Job.Service" does not cover "Job.Cost".
            IDictionary<String, String> vTable = this.m_variables;
            return GetRemappedValue(oldVariableAccessString, vTable);
            }

        /// <summary>
        /// Set up a remapping of from one name to a different name.
        /// </summary>
        /// <param name="fromName">The name cached in the source cell's XAttributes for a given parameter set.</param>
        /// <param name="toName">The name to use for the cell instance's parameter set in the destination database.</param>
        /// <returns>True if a remapping was successfully added for subsequent queries to resolveParameterSet.</returns>
        public bool RemapParameterSet(String fromName, String toName)
            {
            // Passing null or empty as toName removes an existing mapping for fromName instead of
            // storing an empty value.
            IDictionary<String, String> pTable = this.m_parameterSets;
            return SetRemappedValue(fromName, toName, pTable);
            }

        /// <summary>
        /// Set up a remapping of between a source cell's variables and the instance cell's variables.
        /// </summary>
        /// <param name="fromAccessString">The fully-qualified name of the variable as copied verbatim from the source cell into its new instance and/or the host's center for edit.</param>
        /// <param name="toAccessString">The name to use for the cell instance's variable in the destination database.</param>
        /// <returns>True if a remapping was successfully added for subsequent queries to resolveVariable.</returns>
        public bool RemapVariable(String fromAccessString, String toAccessString)
            {
            // The same add, replace and remove rules apply as for parameter sets.
            IDictionary<String, String> vTable = this.m_variables;
            return SetRemappedValue(fromAccessString, toAccessString, vTable);
            }

        /// <summary>
        /// Gets the contents of the remapping table of parameter set name remappings encapsulated in this instance.
        /// </summary>
        public IDictionary<String, String> ParameterSets
            {
            // Returns the live map rather than a copy, so changes made through it bypass the null
            // and empty checks in the setters.
            get { return this.m_parameterSets; }
            }

        /// <summary>
        /// Gets the contents of the remapping table of variable name remappings encapsulated in this instance.
        /// </summary>
        public IDictionary<String, String> Variables
            {
            get { return this.m_variables; }
            }

        /// <summary>
        /// Clear any added lookup table entries so that variables and parameter sets are
        /// remapped with the upgrade (default) policy rather than the last-user-provided.
        /// </summary>
        public void Clear()
            {
            // Empties both maps, so every lookup returns null again.
            this.m_parameterSets.Clear();
            this.m_variables.Clear();
            }

        // Factor the checks for null keys or values out of queries
        private static String GetRemappedValue(String toRemap, IDictionary<String, String> table)
            {
            String returnValue = null;
            // Checking for null first keeps a null key from reaching TryGetValue, which would
            // throw.
            if (String.IsNullOrEmpty(toRemap))
                {
                return null;
                }
            returnValue = null;
            if (table.TryGetValue(toRemap, out returnValue))
                {
                return returnValue;
                }
            return null;
            }

        // Factor the checks for null keys or values out of mutations
        private static Boolean SetRemappedValue(String from, String to, IDictionary<String, String> table)
            {
            String existingValue = null;
            // A null or empty source name is rejected and is the only case that returns false.
            if (String.IsNullOrEmpty(from))
                {
                return false;
                }

            existingValue = null;
            // When fromName already has a mapping, a null or empty toName deletes it and any other
            // value replaces it.
            if (table.TryGetValue(from, out existingValue))
                {
                if (String.IsNullOrEmpty(to))
                    {
                    table.Remove(from);
                    }
                else
                    {
                    table[from] = to;
                    }
                }
            else if (!String.IsNullOrEmpty(to))
                {
                table[from] = to;
                }
            // True means the request was accepted, not that the table changed.
            return true;
            }
        }
}
