/*
 * Locates EC schemas for one optional context object. GetPriority and LocateSchema both compare
 * the caller's context with a weakly held target, so the locator answers only for that context, or
 * for every context when none was given. LocateSchema first looks in a per-name cache of schema
 * lists and picks either an exact version or the newest candidate for the match type. Otherwise it
 * hands off to GetSchema. GetLocaleSpecificSchemaFileNames searches culture-named subfolders of a
 * schemas directory for files matching a pattern.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using Bentley.ECObjects.XML;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.Logging;
using System.Runtime.InteropServices; // for UnmanagedType

namespace Bentley.DgnPlatformNET.DgnEC
    {
    public partial class DgnDeliveredManagedSchemaLocator : IECSchemaLocater
        {
        /// <summary>
        /// Null when constructed without a context; held weakly so the locator does not keep the
        /// context alive.
        /// </summary>
        WeakReference m_objectReference = null;
        /// <summary>
        /// Keyed by schema name; each list may hold several versions, which LocateSchema scans in
        /// list order.
        /// </summary>
        readonly Dictionary<string, IList<IECSchema>> m_schemaCache = new Dictionary<string, IList<IECSchema>>();

        // Utility to find all schemas recursively under the specified directory tree. It allows to specify the language dependent directory name to look for versioned dlv schemas.
        private string[] GetLocaleSpecificSchemaFileNames(string deliveredSchemasDir, string fileNameTemplate)
            {
            // Look for language dependent schemas (<language>/<versionedschemafile>)
            string localeSchemaDir = System.IO.Path.Combine(deliveredSchemasDir, System.Globalization.CultureInfo.CurrentUICulture.Name);
            // The full culture name is tried first, e.g. "de-DE" gives <dir>/de-DE; a missing or
            // empty folder falls through to the language-only folder.
            if (System.IO.Directory.Exists(localeSchemaDir))
                {
                string[] locSchemas = System.IO.Directory.GetFiles(localeSchemaDir, fileNameTemplate);
                if (null != locSchemas && 0 < locSchemas.Length)
                    {
                    return locSchemas;
                    }
                }

            // Language-only fallback, e.g. "de" for a de-DE culture.
            localeSchemaDir = System.IO.Path.Combine(deliveredSchemasDir, System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
            if (System.IO.Directory.Exists(localeSchemaDir))
                {
                string[] locSchemas = System.IO.Directory.GetFiles(localeSchemaDir, fileNameTemplate);
                if (null != locSchemas && 0 < locSchemas.Length)
                    {
                    return locSchemas;
                    }
                }
            // Last resort
            return null;
            }


        #region ECPropertyExtenderLocator Members

        public DgnDeliveredManagedSchemaLocator (Object context)
            {
            if (context != null)
                {
                m_objectReference = new WeakReference(context);
                }
            }

        public virtual int GetPriority (Object context)
            {
            // Use this locator only if the contect matches.
            WeakReference objReference = m_objectReference;
            if (null == objReference)
                {
                // No context was given, so the locator claims every context at the same priority
                // as a match.
                return 997;
                }
            else
            if (!objReference.IsAlive)
                {
                // The context was collected, so -1 lets another locator be chosen.
                return -1;
                }
            else
            if (m_objectReference.Target != context)
                {
                return -1; // Use the default locator.
                }

            return 997;
            }


        public virtual IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, Object context)
            {
            WeakReference objReference = m_objectReference;
            if (null != objReference)
                {
                // A collected target has a null Target, so a null context still passes this check.
                if (context != objReference.Target)
                    {
                    return null;
                    }
                }

            // Locate From Cache First.
            IList<IECSchema> schemas = null; schemas = null;
            if (m_schemaCache.TryGetValue(schemaName, out schemas))
                {
                IECSchema latestSchema = null;

                foreach (IECSchema schema in schemas)
                    {
                    // An exact hit returns at once; for Exact, non-matching entries still become
                    // candidates below and are discarded after the loop.
                    if (matchType == SchemaMatchType.Exact && schema.VersionMajor == versionMajor && schema.VersionMinor == versionMinor)
                        {
                        return schema;
                        }
                    // For Latest, only schemas of the requested major version are candidates.
                    if (matchType == SchemaMatchType.Latest && schema.VersionMajor != versionMajor)
                        continue;
                    // Seeds the candidate; for Latest, only entries of the requested major reach
                    // here.
                    if (null == latestSchema)
                        {
                        latestSchema = schema;
                        continue;
                        }
    
                    if (matchType == SchemaMatchType.Latest)
                        {
                        // Using >= lets a later entry with an equal minor replace an earlier one.
                        if (schema.VersionMajor == latestSchema.VersionMajor && schema.VersionMinor >= latestSchema.VersionMinor)
                            {
                            latestSchema = schema;
                            }
                        }
                    else if (matchType == SchemaMatchType.LatestWriteCompatible)
                        {
                        // Prefers the higher major, then the higher minor, ignoring the requested
                        // version, e.g. cached 1.5 and 2.0 give 2.0 even when 1.0 is requested.
                        if (schema.VersionMajor > latestSchema.VersionMajor || (schema.VersionMajor == latestSchema.VersionMajor && schema.VersionMinor >= latestSchema.VersionMinor))
                            {
                            latestSchema = schema;
                            }
                        }
                    }

                // Example: Latest 2.3 is requested and the cache holds 2.1, so 2.1 is rejected and
                // GetSchema is asked; with 2.4 cached, 2.4 is returned.
                if (null != latestSchema)
                    {
                    // A cached Latest candidate older than the requested minor, or any Exact
                    // candidate that did not match, is rejected, so lookup falls through to the
                    // delivered files.
                    if ((matchType == SchemaMatchType.Latest && versionMinor > latestSchema.VersionMinor) || matchType == SchemaMatchType.Exact)
                        latestSchema = null;

                    if (null != latestSchema)
                        return latestSchema;
                    }
                }

            // Reached when the name is not cached or no cached version qualifies.
            return GetSchema(schemaName, versionMajor, versionMinor, matchType);
            }
        #endregion
        }
    }
