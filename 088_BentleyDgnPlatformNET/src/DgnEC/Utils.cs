/*
 * Builds and parses relationship instance ids. Each id joins source id, target id, schema full
 * name and relationship class name with a ":::" separator. Parsing splits on that separator and
 * succeeds only when exactly four parts result. Utils has a private constructor and only static
 * members.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.ECSystem.Repository;
using System.Runtime.InteropServices; // for UnmanagedType

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// This contains DgnPlatform ECUtil.  
    /// </summary>
    /// <remarks>
    /// This class provides some additional utilities which supports each ECSystem and ECObjects for DgnPlatform.
    /// </remarks>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public sealed class Utils
        {
        #region Private Constants
        /// <summary>
        /// This separator must never occur inside any of the four parts, or parsing will see more
        /// than four pieces.
        /// </summary>
        private static string InstanceIdSeparatorInRelationshipId = ":::";
        #endregion

        #region Private Constructor
        // No one should construct this class.
        private Utils() { }
        #endregion
        [return: MarshalAs (UnmanagedType.U1)]
        internal static bool TryParseRelationshipInstanceId (string relationshipInstanceId, out string sourceInstanceId, out string targetInstanceId)
            {
            string schemaName = null;
            string relationshipClassName = null;

            // These values are discarded; the overload below overwrites all outputs.
            schemaName = relationshipClassName = string.Empty;

            // Callers that need only the two instance ids use this overload.
            return TryParseRelationshipInstanceId (relationshipInstanceId, out sourceInstanceId, out targetInstanceId, out schemaName, out relationshipClassName);
            }
        [return: MarshalAs (UnmanagedType.U1)]
        internal static bool TryParseRelationshipInstanceId (string relationshipInstanceId, out string sourceInstanceId, out string targetInstanceId, out string schemaName, out string relationshipClassName)
            {
            // Every output is null whenever parsing fails.
            sourceInstanceId = targetInstanceId = schemaName = relationshipClassName = null;

            if (string.IsNullOrEmpty (relationshipInstanceId))
                return false;

            // StringSplitOptions.None keeps empty parts, so "a:::b:::S:::R" gives four parts,
            // while "a::::::S:::R" still gives four, one of them empty.
            string[] ids = relationshipInstanceId.Split (new string[] { InstanceIdSeparatorInRelationshipId }, System.StringSplitOptions.None);
            // Too few or too many parts fail, e.g. a source id that itself contains ":::".
            if (ids.Length != 4)
                return false;

            sourceInstanceId = ids[0];
            targetInstanceId = ids[1];
            schemaName = ids[2];
            relationshipClassName = ids[3];
            return true;
            }
        internal static string CreateRelationshipInstanceId (string sourceInstanceId, string targetInstanceId, IECRelationshipClass relationshipClass)
            {
            // Joins the four parts, e.g. source "a", target "b", schema "S", class "R" give
            // "a:::b:::S:::R".
            return sourceInstanceId + InstanceIdSeparatorInRelationshipId + targetInstanceId + InstanceIdSeparatorInRelationshipId +
                   relationshipClass.Schema.FullName + InstanceIdSeparatorInRelationshipId + relationshipClass.Name;
            }
        internal static string CreateRelationshipInstanceId (IECRelationshipInstance relationshipInstance)
            {
            // ClassDefinition must be an IECRelationshipClass, or the cast throws
            // InvalidCastException.
            return CreateRelationshipInstanceId (relationshipInstance.Source.InstanceId, relationshipInstance.Target.InstanceId, (IECRelationshipClass) relationshipInstance.ClassDefinition);
            }

        }   // Utils
    }
